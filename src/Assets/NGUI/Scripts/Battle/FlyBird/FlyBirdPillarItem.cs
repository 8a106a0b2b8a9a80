/*
 * One word block in a column. Init sets its word and height and keeps the label refreshed every
 * frame. PlayBlink blinks the block and then drops it by one cell height. GoAway sends a hit block
 * flying and spinning off, and triggers the blocks above it through the parent column.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class FlyBirdPillarItem : MonoBehaviour 
{
    public UILabel lbWord;
    public UISprite sptBG;

    public Color errorColor;

    public Animation ani;

    public int aniCount = 2;

    public float aniSpeed;

	public float delayDownTime;

	public float donwTime;

    // index
    private int pillarLayer_;

    // 数据
    private MoleItemInfo info_;

    // UI
    private int cellHeight;

    // 动态设置item大小和展示的文字
    public void Init(MoleItemInfo info, int height)
    {
        info_ = info;
        sptBG.autoResizeBoxCollider = true;
        lbWord.text = info_.Char;

        sptBG.height = height;
        cellHeight = height;
        StartCoroutine(LoopSetText());
    }

    IEnumerator LoopSetText()
    {
        while (true)
        {
            lbWord.text = string.Empty;
            lbWord.text = Char;
            // Yielding a plain value waits one frame, so the text is reset every frame.
            yield return 15;
        }
    }

    // 数据访问
    public string Char
    {
        get
        {
            return info_.Char;
        }
    }

    // 数据访问
    public MoleItemInfo Info
    {
        get
        {
            return info_;
        }
    }

    public int PillarLayer
    {
        get
        {
            return pillarLayer_;
        }

        set
        {
            pillarLayer_ = value;
        }
    }
    // 播放下坠动画＋状态切换
    public void PlayBlink()
    {
		ani["PillarBlink"].speed = aniSpeed;
		ani.Play("PillarBlink");
		// The blink lasts clip length divided by speed, times the count: a 0.5 s clip at speed 2,
		// twice, gives 0.5 s.
		StartCoroutine(AutoDown(ani["PillarBlink"].clip.length/aniSpeed * aniCount));
    }

	IEnumerator AutoDown(float dt)
	{
		// 停止动画
		yield return new WaitForSeconds(dt);
				// The second wait is delayDownTime minus the blink time, so the fall starts
				// delayDownTime after PlayBlink.
				ani.Stop();
		
				// 延时下坠
				yield return new WaitForSeconds(delayDownTime - dt);

		// The move is relative, so the block drops exactly one cell height.
		HOTween.To(transform, donwTime, new TweenParms().Prop("localPosition", new Vector3(0, -cellHeight, 0), true));
	}

    // 被砸中后的下坠动作
    public void GoAway()
    {
		// The collider is turned off first so the flying block is not hit again. The move and spin
		// are relative; the scale goes to half.
		sptBG.GetComponent<Collider2D>().enabled = false;
        HOTween.To(transform, 2f, new TweenParms().Prop("localPosition", new Vector3(AdjustScreen.width, AdjustScreen.length, 0), true));
        HOTween.To(transform, 2f, new TweenParms().Prop("localRotation", new Vector3(0, 0, 2000), true));
        HOTween.To(transform, 2f, new TweenParms().Prop("localScale", new Vector3(0.5f, 0.5f, 1f))).Play();

        // 垂直连锁反应
        GetComponentInParent<FlyBirdPillar>().PlayDownAni(pillarLayer_);
    }

    // 变成红色
    public void ErrorRed()
    {
        sptBG.color = errorColor;
    }
}
