/*
 * Controls the first UISpriteAnimation in this object's children. Each method changes its prefix,
 * frame rate or looping and then restarts it with Reset.
 */
using UnityEngine;

/*
	单帧动画的重置
 */
public class FrameAniReset : MonoBehaviour {

	private UISpriteAnimation sptAni_;

	// Use this for initialization
	void Awake () {	
		sptAni_ = gameObject.GetComponentInChildren<UISpriteAnimation>();
	}
	
	public void IsAni(string aniName) {
		// Restarts only when the current prefix differs; the prefix itself is left unchanged.
		if(sptAni_.namePrefix != aniName) {
			sptAni_.Reset();
		}
	}

	/*
		重置帧动画
	 */
	public void ResetAni() {	
		sptAni_.Reset();
	}

	/*
		改变动画名并且重置
	 */
	public void RenameAni(string aniName) {
		sptAni_.namePrefix = aniName;
		sptAni_.Reset();
	}

	/*
		改变帧数
	 */
	public void ReframeAni(int frames) {
		sptAni_.framesPerSecond = frames;
		sptAni_.Reset();
	}


	public void RenameAniLoop(string aniName) {
		sptAni_.loop = true;
		sptAni_.namePrefix = aniName;
		sptAni_.Reset();
	}


	/*
		设置动画-格式必须是
		frames,loop,aniName

		比如 15,true,Fragment  15帧，循环播放，Fragmentxxx.png
	 */
	public void ReformatAni(string format) {
		string[] fragments = format.Split(',');
		// Any string that does not split into exactly three parts is ignored.
		if(fragments.Length != 3) {
			return;
		}

		// int.Parse and bool.Parse throw on malformed parts.
		int frames = int.Parse(fragments[0]);
		bool isAni = bool.Parse(fragments[1]);
		string aniName = fragments[2];

		sptAni_.framesPerSecond = frames;
		sptAni_.namePrefix = aniName;
		sptAni_.loop = isAni;
		sptAni_.Reset();

	}

	public void RandomAni(string format) {
		string[] fragments = format.Split(',');
		// Integer Random.Range excludes its max, so every listed name can be chosen; "a,b,c" gives
		// an index from 0 to 2.
		int index = Random.Range(0 , fragments.Length);

		RenameAni(fragments[index]);
	}
}
