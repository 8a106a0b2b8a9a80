/*
 * Holds one ranking entry read from server JSON; Init copies seven fields and the read-only
 * properties expose them.
 */
using UnityEngine;

public class MatchRankDataConfig
{
    private string gpId_;
    private int rank_;
    private string headUrl_;
    private string nickName_;
    private string signature_;
    private int score_;
    private int chapter_;

    public string GpId
    {
        get { return gpId_; }
    }
    public int Rank
    {
        get { return rank_; }
    }
    public string HeadUrl
    {
        get { return headUrl_; }
    }
    public string NickName
    {
        get { return nickName_; }
    }
    public string Signature
    {
        get { return signature_; }
    }
    public int Score
    {
        get { return score_; }
    }
    public int Chapter
    {
        get { return chapter_; }
    }

    /// <summary>
    /// Until this runs, the properties return null or 0; every value is taken directly from its key
    /// in the given JSON.
    /// </summary>
    public void Init(MiniJson.JsonValue json)
    {
        gpId_ = json.Get("gpId").GetString();
        rank_ = json.Get("rank").GetInt();
        headUrl_ = json.Get("headUrl").GetString();
        nickName_ = json.Get("nickName").GetString();
        signature_ = json.Get("signature").GetString();
        score_ = json.Get("score").GetInt();
        chapter_ = json.Get("chapter").GetInt();
    }
}
