/*
 * Moves the hammer to a local position, then activates and restarts both its legacy Animation and
 * its Animator.
 */
using UnityEngine;

public class MoleHammer : MonoBehaviour {
	
	public Animation ainHammer;
	public Animator hitAnimator;
	
	public MoleHammer () {
	}
	
	public void Play (Vector3 posi) {
		this.transform.localPosition = posi;
		ainHammer.gameObject.SetActive (true);
		ainHammer.Play();
		
		hitAnimator.gameObject.SetActive(true);
		hitAnimator.Play("NULL");
	}
}
