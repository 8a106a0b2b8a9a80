using UnityEngine;

// Start and end of the "+Ns"/"-Ns" popup's move (ComboShowTimePanel).
public class TweenTimeHelper : MonoBehaviour {
	public Vector3 FromLocalPosition;
	public Vector3 ToLocalPosition = new Vector3(0, 60, 0);
}
