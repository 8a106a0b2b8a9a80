/*
 * Moves the bird and detects pillar crossings. Init stores the flap and gravity values and puts
 * the bird at startPosi. Each Update checks every pillar before looking at the stop flags, so
 * crossings are handled even while the bird is stopped. A flap sets an upward velocity that is
 * held for uptime seconds before gravity starts lowering it. birdIsDeadFunc and IsRightFunc are
 * called without null checks, so the owner must set both.
 */
using UnityEngine;
using System.Collections.Generic;

// The bird: a tap flaps, gravity pulls. Flying into a pillar block asks IsRightFunc; a wrong block or the ground kills it.
public class FlyBirdCtrler : MonoBehaviour {
	public delegate void BoolDelegate(GameObject go, bool value);
	public delegate bool IsRightDelegate(MoleItemInfo info);

	public BoolDelegate birdIsDeadFunc;
	public IsRightDelegate IsRightFunc;
	public GameObject currentPillar { get; private set; }
	public Vector3 startPosi = new Vector3(-200f, 0, 0);

	private float uppower_;
	private float uptime_;
	private float gravity_;
	private float velocity_;
	private float upTimer_;
	private bool bStop_ = true;
	//复活后等待点击再起飞
	private bool bStop2_;
	/// <summary>
	/// Each pillar's x on the previous frame. A pillar can only count as crossed from its second
	/// frame on, because its first frame just records x.
	/// </summary>
	private Dictionary<FlyBirdPillar, float> lastX_ = new Dictionary<FlyBirdPillar, float>();

	public void Init(float uppower, float uptime, float gravity) {
		uppower_ = uppower;
		uptime_ = uptime;
		gravity_ = gravity;
		Reset();
	}

	public void Reset() {
		transform.localPosition = startPosi;
		velocity_ = 0;
		upTimer_ = 0;
	}

	public void SetIsStop(bool value) {
		bStop_ = value;
	}

	public void SetIsStop2(bool value) {
		bStop2_ = value;
	}

	void OnClick() {
		if (bStop_) {
			return;
		}
		bStop2_ = false;
		velocity_ = uppower_;
		upTimer_ = uptime_;
	}

	void Update() {
		Transform pillars = NGUITools.FindInParents<FlyBirdPanel>(gameObject).pillarCtrler.transform;
		float height = 0;
		foreach (FlyBirdPillar pillar in pillars.GetComponentsInChildren<FlyBirdPillar>()) {
			// Height ends up as the last enumerated pillar's height. With no pillars it stays 0,
			// which puts both the ceiling and the floor at y 0.
			height = pillar.TotalHeight;
			float x = pillars.localPosition.x + pillar.transform.localPosition.x;
			float lastX;
			// A hit is a pillar that was at or to the right of the bird's x last frame and is to
			// the left of it now, so each pass fires once.
			if (lastX_.TryGetValue(pillar, out lastX) && lastX >= transform.localPosition.x && x < transform.localPosition.x) {
				Hit(pillar);
			}
			lastX_[pillar] = x;
		}
		if (bStop_ || bStop2_) {
			return;
		}
		if (upTimer_ > 0) {
			upTimer_ -= Time.deltaTime;
		} else {
			velocity_ -= gravity_ * Time.deltaTime;
		}
		Vector3 pos = transform.localPosition;
		// The bird cannot rise above the top half-height, and touching the top reports no death.
		pos.y = Mathf.Min(pos.y + velocity_ * Time.deltaTime, height / 2);
		transform.localPosition = pos;
		if (pos.y < -height / 2) {
			birdIsDeadFunc(gameObject, true);
		}
	}

	void Hit(FlyBirdPillar pillar) {
		List<FlyBirdPillarItem> items = pillar.GetUpperLayers(-1);
		if (items.Count == 0) {
			return;
		}
		float cell = (float)pillar.TotalHeight / items.Count;
		// Layers count down from the top in equal cells. With TotalHeight 400 and 4 layers the
		// cell is 100; y 50 gives (200 − 50) / 100 = 1.5, which is layer 1, and y −250 gives 4.5,
		// which is clamped to layer 3.
		int layer = Mathf.Clamp((int)((pillar.TotalHeight / 2f - transform.localPosition.y) / cell), 0, items.Count - 1);
		FlyBirdPillarItem item = items.Find(it => it.PillarLayer == layer);
		currentPillar = item.gameObject;
		pillar.MarkHittedTag();
		if (IsRightFunc(item.Info)) {
			item.GoAway();
		} else {
			item.ErrorRed();
			birdIsDeadFunc(gameObject, true);
		}
	}
}
