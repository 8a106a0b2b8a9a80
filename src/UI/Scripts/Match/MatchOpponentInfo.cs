using UnityEngine;

/// <summary>
/// Plain data holder. The constructor only copies its arguments, keeping headPic as a reference.
/// </summary>
public class MatchOpponentInfo
{
	
	/// <summary>
    /// 构造函数
	/// </summary>
	/// <param name="gpId">gpId.</param>
    /// <param name="nickName">昵称.</param>
    /// <param name="score">得分.</param>
    /// <param name="rank">排名.</param>
    /// <param name="headPic">头像.</param>
	public MatchOpponentInfo (string gpId,string nickName,int score,int rank,Texture2D headPic)
	{
		this.gpId = gpId;
		this.nickName = nickName;
		this.score = score;
		this.rank = rank;
        this.headPic = headPic;
	}

	public int score;
    public int rank;
    public string gpId;
    public string nickName;
    public Texture2D headPic; 
}
