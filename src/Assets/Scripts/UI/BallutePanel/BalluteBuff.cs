using UnityEngine;
using System.Collections;

// A buff: OnStart runs startFunc, then cancelFunc after BuffTime seconds.
public class BalluteBuff : MonoBehaviour {
	public delegate void BuffDelegate();

	public float BuffTime;
	public BuffDelegate startFunc;
	public BuffDelegate cancelFunc;

	public void OnStart() {
		StartCoroutine(Run());
	}

	/// <summary>
	/// cancelFunc runs BuffTime seconds of scaled time after startFunc. If the object is destroyed
	/// first, the coroutine stops and cancelFunc never runs.
	/// </summary>
	IEnumerator Run() {
		if (startFunc != null) startFunc();
		yield return new WaitForSeconds(BuffTime);
		if (cancelFunc != null) cancelFunc();
	}
}
