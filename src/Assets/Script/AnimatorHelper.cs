using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Drives a mole's Animator by state names; holds the controller's transitions (int parameter -> state, exits).
public class AnimatorHelper : MonoBehaviour {
	public delegate void AniDelegate(string cmd, AnimatorStateInfo info);

	/// <summary>
	/// Key is the parameter name plus its value, e.g. "intState" with 1 gives "intState1", which
	/// plays MoleFadeIn.
	/// </summary>
	static Dictionary<string, string> paramStates_ = new Dictionary<string, string> {
		{"intState1", "MoleFadeIn"}, {"intState2", "MoleFadeOut"}, {"intFadeIn1", "Null"}, {"intFadeIn2", "Null2"},
		{"intNull1", "MoleLaugh"}, {"intNull3", "MoleDownWait"}};
	/// <summary>
	/// A state in this table is replaced by its mapped state once it has played through one full
	/// loop.
	/// </summary>
	static Dictionary<string, string> exits_ = new Dictionary<string, string> {
		{"MoleLaugh", "MoleDownWait"}, {"MoleFadeOut", "MoleUpWait"}};

	Animator animator_;

	void Awake() {
		animator_ = GetComponent<Animator>();
		animator_.Play("MoleUpWait");
	}

	public Animator GetAnimator() {
		return animator_;
	}

	void Update() {
		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);
		foreach (var exit in exits_) {
			// normalizedTime reaches 1 at the end of the first loop; break so at most one exit
			// fires per frame.
			if (info.IsName(exit.Key) && info.normalizedTime >= 1f) {
				animator_.Play(exit.Value);
				break;
			}
		}
	}

	// when in one of waitStates, set param to value; func once a blockState is reached
	public void PlayAniBlock(int frames, string[] waitStates, string[] blockStates, string param, int value, AniDelegate func) {
		StartCoroutine(Run(waitStates, blockStates, param, value, func));
	}

	// set param to value; func when the state it leads to has played through
	public void PlayAniWait(string param, int value, AniDelegate func) {
		StartCoroutine(Run(null, null, param, value, func));
	}

	IEnumerator Run(string[] waitStates, string[] blockStates, string param, int value, AniDelegate func) {
		// A null waitStates starts at once; otherwise it polls every frame until one of them is
		// current.
		while (waitStates != null && !IsIn(waitStates)) {
			yield return null;
		}
		// An unmapped name-value pair throws KeyNotFoundException from the dictionary.
		string state = paramStates_[param + value];
		animator_.Play(state);
		// At least one frame passes before the first check. Without blockStates it waits for the
		// current state to finish one loop.
		do {
			yield return null;
		} while (blockStates != null ? !IsIn(blockStates) : animator_.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);
		if (func != null) {
			func(state, animator_.GetCurrentAnimatorStateInfo(0));
		}
	}

	bool IsIn(string[] states) {
		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);
		foreach (string s in states) {
			if (info.IsName(s)) return true;
		}
		return false;
	}
}
