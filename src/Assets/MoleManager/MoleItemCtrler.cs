/*
 * Runs a board of nine mole slots. Awake clones the slots from a template, and Progress raises
 * queued rounds one at a time; each round is a MoleInfo plus a map from slot to content. Once a
 * round's moles are up, a timer lowers them on its own unless the player clicks one first. Both
 * paths end by calling Progress for the next round. clickedCount_ is a generation number that
 * cancels stale timers, bCanClicked_ locks input while a round ends, and bAI_ records which path
 * owns the ending so the other path's Progress call is dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoleItemCtrler : MonoBehaviour {
	
	public MoleHammer hammer;
	public GameObject preItem;
	public UITable uiTable;
	private static int MAX_ITEM_NUMS = 9;
	
	/// <summary>
	/// Pending rounds in FIFO order; the dictionary maps slot index (0–8) to that slot's content.
	/// </summary>
	private Queue	<KeyValuePair<MoleInfo,Dictionary<int,MoleItemInfo>>> queue_ = new Queue<KeyValuePair<MoleInfo,Dictionary<int,MoleItemInfo>>>();

	/// <summary>
	/// Holds every slot, fixed after Awake.
	/// </summary>
	private Dictionary <int , MoleItem> itemDict_ = new Dictionary <int , MoleItem>();
	/// <summary>
	/// Holds only the slots used by the current round; Progress rebuilds it each round.
	/// </summary>
	private Dictionary <int , MoleItem> curItemDict_ = new Dictionary <int , MoleItem>();

	private MoleInfo 	curMoleInfo_;
	private MoleItem 	curItem;
	private bool 		bCanClicked_ = true;

	/// <summary>
	/// Bumped on every click and un-stop, so an AutoDownCmd scheduled earlier sees a different
	/// value and does nothing.
	/// </summary>
	private int clickedCount_ = 0;
	/// <summary>
	/// Counts raised rounds; while it is 0, clearing IsStop schedules nothing.
	/// </summary>
	private int downCount_ = 0;

	/// <summary>
	/// Auto-down delay in hundredths of a second: 150 waits 1.5 s.
	/// </summary>
	public float time;
	
	public delegate bool AddDelegate(GameObject go);
	/// <summary>
	/// Called when the queue is empty; true makes Progress retry, false leaves the board idle.
	/// </summary>
	public AddDelegate				addTaskfunc;

	
	public delegate void FuncDelegate(GameObject go,MoleInfo moleInfo);
	public FuncDelegate				clickedFunc;

	public FuncDelegate				readyUpFunc;

	public FuncDelegate				readyDownFunc;


	private bool bAI_ = true;

	private bool bStop_ = false;
	public bool IsStop
	{
		get{return bStop_;}
		set{
			bStop_ = value;
			// Bumping clickedCount_ first voids any timer from before the stop, so only the fresh
			// one can fire.
			if (!bStop_ && downCount_ != 0)
			{
				clickedCount_++;
				StartCoroutine(AutoDownCmd(clickedCount_));
			}
		}
	}
	
	void Awake()
	{
		
		// The template is shown while cloning so the copies start active, then hidden again.
		preItem.active = true;
		for (int i=0; i < MAX_ITEM_NUMS; i++)
		{
			GameObject go = NGUITools.AddChild(uiTable.gameObject,preItem);
			go.name = go.name + i;
			MoleItem item = go.GetComponent<MoleItem>();
			item.Clickfunc = OnItemClicked;
			itemDict_[i] = item;
			
			curItemDict_[i] = item;
		}
		preItem.active = false;
		uiTable.repositionNow = true;
	}
	
	
	public int GetTaskCount()
	{
		return queue_.Count;
	}

	public void AddTask(MoleInfo info,Dictionary<int,MoleItemInfo> dict)
	{
		queue_.Enqueue(new KeyValuePair<MoleInfo, Dictionary<int, MoleItemInfo>>(info,dict));
	}

	public void ClickedAtMoleFadeOut(string stateName)
	{
		hammer.Play (curItem.transform.localPosition);
		
		if (clickedFunc != null)
		{
			clickedFunc(curItem.gameObject,curMoleInfo_);
		}
		
		Debug.Log("stateName  ] "+stateName);
		
		// The item goes from the given state to MoleLaugh, then fades out, and only then starts
		// the next round as the player path.
		curItem.GetAniHelper().PlayAniBlock(180,new string[]{stateName},new string[]{"MoleLaugh"},"intNull",1,
		                                    delegate(string cmd,AnimatorStateInfo aniInfo) 
		                                    {
			curItem.GetAniHelper().PlayAniBlock(30,new string[]{"MoleDownWait"},new string[]{"MoleFadeOut"},"intState",2,
			                                    delegate(string cmd2,AnimatorStateInfo aniInfo2) 
			                                    {
				Progress(false);
			}
			                                    );//隐藏 进入下一轮
		}
		                                    );//一直保持laugh
	}
	
	public void OnItemClicked(GameObject obj)
	{
		if (!bCanClicked_)
		{
			return;
		}
		curItem = NGUITools.FindInParents<MoleItem>(obj);

		
		
		AnimatorStateInfo info = curItem.GetAniHelper().GetAnimator().GetCurrentAnimatorStateInfo(0);
		
		// Clicks count during the first half of a fade-out (normalizedTime 0.3 counts, 0.7 does
		// not) or while the mole is down. Null/Null2 falls through to the full hit below, and any
		// other state is ignored.
		if (info.IsName("MoleFadeOut") && info.normalizedTime < 0.5f)
		{
			clickedCount_++;
			bCanClicked_ = false;
			bAI_ = false;
			ClickedAtMoleFadeOut("MoleFadeOut");
			return ;
		}
		else if (info.IsName("MoleDownWait"))
		{
			clickedCount_++;
			bCanClicked_ = false;
			bAI_ = false;
			ClickedAtMoleFadeOut("MoleFadeOut");
			return ;
		}
		else if (info.IsName("Null") || info.IsName("Null2"))
		{
		}
		else
		{
			return ;
		}



		// The bump cancels the pending auto-down, the lock blocks further clicks and PlayDown, and
		// bAI_ = false makes any Progress(true) still in flight return early.
		clickedCount_++;
		bCanClicked_ = false;
		bAI_ = false;

		hammer.Play (curItem.transform.localPosition);
		
		if (clickedFunc != null)
		{
			clickedFunc(curItem.gameObject,curMoleInfo_);
		}

		// The other moles are pushed down first; after the clicked item's wait, they fade out
		// alongside it.
		foreach(MoleItem item in curItemDict_.Values)
		{
			if (curItem != item)
			{
				item.GetAniHelper().
					PlayAniBlock(30,new string[]{"Null","Null2"},new string[]{"MoleDownWait"},"intNull",3,null);
			}
		}


		curItem.GetAniHelper().PlayAniWait("intNull",1,
		                                   delegate(string cmd,AnimatorStateInfo aniInfo) 
		                                   {

			if (readyDownFunc != null)
			{
				readyDownFunc(gameObject,curMoleInfo_);
			}

			foreach(MoleItem item in curItemDict_.Values)
			{
				if (curItem != item)
				{
					item.GetAniHelper().
						PlayAniBlock(30,new string[]{"MoleDownWait"},new string[]{"MoleFadeOut"},"intState",2,null);
				}
			}
			 
			curItem.GetAniHelper().PlayAniBlock(30,new string[]{"MoleDownWait"},new string[]{"MoleFadeOut"},"intState",2,
			                                    delegate(string cmd2,AnimatorStateInfo aniInfo2) 
			                                    {
				Progress(false);
			}
			                                    );
		}
		                                   );//一直保持laugh



	}

	public void PlayDown()
	{
		// A player hit is already ending the round, so the timer must not start a second ending.
		if (!bCanClicked_)
		{
			return ;
		}
		// Set so the Progress(true) that DownAction eventually calls passes the ownership check.
		bAI_ = true;
		// Shared by every item's callback, so DownAction runs once no matter how many items
		// report.
		bool bTemp = true;
		foreach(MoleItem item in curItemDict_.Values)
		{
			item.GetAniHelper().
				PlayAniBlock(30,new string[]{"Null","Null2"},new string[]{"MoleDownWait","MoleFadeOut"},"intNull",3,
			             delegate(string cmd,AnimatorStateInfo aniInfo) 
			             {
				
				if (bTemp)
				{
					bTemp = false;
					DownAction();
				}
				
			}
			                                    );
		}
	}

	private void DownAction()
	{
		// Same run-once guard: only the first fade-out callback advances the round.
		bool bProgress = true;
		if (readyDownFunc != null)
		{
			readyDownFunc(gameObject,curMoleInfo_);
		}
		foreach(MoleItem item in curItemDict_.Values)
		{
			item.GetAniHelper().
				PlayAniBlock(30,new string[]{"MoleDownWait"},new string[]{"MoleFadeOut"},"intState",2,
			             delegate(string cmd2,AnimatorStateInfo aniInfo2) 
			             {
				if (bProgress)
				{
					bProgress = false;
					Progress(true);
				}
			}
			                                    );
		}
	}

	IEnumerator AutoDownCmd(int clickedCount)
	{
		yield return new WaitForSeconds(time/100f);
		// Runs only if no click or un-stop happened during the wait and the board is not stopped.
		if (clickedCount_ == clickedCount && !bStop_)
		{
			PlayDown();
		}
	}
	
	public void Progress(bool bAi)
	{
		Debug.Log(bAi+"KD"+bAI_);

		
		// Drops calls from the path that does not own the current ending.
		if (bAi != bAI_)
		{
			return ;
		}

		if(queue_.Count==0 && addTaskfunc != null)
		{
			if (addTaskfunc((gameObject)))
			{
				Progress(bAi);
			}
			return ;
		}
		// Dequeue throws on an empty queue, so this relies on the queue being filled here or by
		// addTaskfunc above.
		KeyValuePair<MoleInfo,Dictionary<int,MoleItemInfo>> pair = queue_.Dequeue();

		curMoleInfo_ = pair.Key;
		Dictionary<int,MoleItemInfo> _dict =  pair.Value;

		curItemDict_.Clear();
		
		if (readyUpFunc != null)
		{
			readyUpFunc(gameObject,curMoleInfo_);
		}


		bCanClicked_ = true;
		bool bRunOnce = true;
		// Slots missing from the round's map stay out of curItemDict_ and are not animated; keys
		// outside 0–8 are ignored.
		for (int i =0;i<itemDict_.Count;i++)
		{
			if (_dict.ContainsKey(i))
			{
				itemDict_[i].UpdateItem(_dict[i]);
				curItemDict_[i] = itemDict_[i];
				itemDict_[i].GetAniHelper().PlayAniBlock(30,new string[]{"MoleUpWait"},new string[]{"MoleFadeIn"},"intState",1,
				                                         delegate(string cmd,AnimatorStateInfo aniInfo) 
				                                         {
					// Many items report their fade-in, but only the first starts UpAction.
					if (bRunOnce)
					{
						bRunOnce = false;
						curItem = null;
						bAi = true;
						
						downCount_++;
						UpAction();
					}
				}
				                                         );
			}
			
		}
	}
	
	private void UpAction()
	{
		int total = UnityEngine.Random.Range(1,3);
		int index = 0;
		bool bOk = true;
		foreach(MoleItem item in curItemDict_.Values)
		{
			index ++;
			// Alternates the value per item: the first gets 2, the second 1, the third 2.
			item.GetAniHelper().PlayAniBlock(30,new string[]{"MoleFadeIn"},new string[]{"Null","Null2"},"intFadeIn",(index%2)+1,
			                                 delegate(string cmd,AnimatorStateInfo aniInfo) 
			                                 {
				if (bOk)
				{
					bOk = false;
					// Captures the current clickedCount_ so a later click voids this timer.
					StartCoroutine(AutoDownCmd(clickedCount_));
				}
			}
			                                 
			                                 );
		}
	}
}
