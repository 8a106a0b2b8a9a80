/*
 * Data holder for one PK opponent, built by the challenge row when a paid fight starts and read by
 * the challenge result panel.
 */
using UnityEngine;

public class OpponentInfo
{
	public string ptId;
	public int score;
	public string gpId;
	public string nickName;
	public int pkLevel;
	public int pkStar;
	public int pkStarSum;
	public string pkLevelName;
	/// <summary>
	/// Null if no avatar was downloaded yet; the result panel then keeps its default sprite.
	/// </summary>
	public Texture2D headPic;

	public OpponentInfo(string ptId, int score, string gpId, string nickName, int pkLevel, int pkStar, int pkStarSum, string pkLevelName, Texture2D headPic)
	{
		this.ptId = ptId;
		this.score = score;
		this.gpId = gpId;
		this.nickName = nickName;
		this.pkLevel = pkLevel;
		this.pkStar = pkStar;
		this.pkStarSum = pkStarSum;
		this.pkLevelName = pkLevelName;
		this.headPic = headPic;
	}
}
