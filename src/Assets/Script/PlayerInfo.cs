/*
 * Holds the local player profile as a singleton component: identity, platform login state, coins,
 * experience, chapter and PK progress, sign-in record, hint cache and best scores per game type.
 * On Start it reads the user data file, or seeds a fresh guest profile and writes it, then one
 * frame later starts the person-data load and the avatar download. Save and Load mirror each other
 * on the same JSON keys, and most flows that change state (token set, login type change, logout
 * restore, reset) end in Save. Platform login gets a token through QQSDK, then the user info, then
 * syncs through LoadPersonDataManager. Logout sends progress to the server and, when it answers,
 * restores the cached profile or a fresh one.
 */
using UnityEngine;
using System.Collections;
using MiniJson;
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家信息管理
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    public static bool USER_LOGIN = false;
    /// <summary>
    /// Set in Start, so GetInstance returns null until this component's Start has run.
    /// </summary>
    private static PlayerInfo instance_;
    /// <summary>
    /// File name handed to HTUtility for the main profile; Save writes it, and InitUserData and
    /// Load read it.
    /// </summary>
    public static string USER_DATA_PATH = "userdata";
    /// <summary>
    /// Profile read back on logout; when this file yields nothing, logout falls back to a fresh
    /// guest profile instead.
    /// </summary>
    public static string USER_DATA_CACHE_PATH = "userdataCache";
    /// <summary>
    /// 登陆后的游戏帐号
    /// </summary>
    private string gpId_ = string.Empty;
    /// <summary>
    /// 登陆ID
    /// </summary>
    private string loginId_ = string.Empty;
    /// <summary>
    /// 登陆ID缓存，保存最新操作的ID，点退出游戏后不对其清空
    /// </summary>
    private string loginIdCatch_ = "默认不能为空！";

    /// <summary>
    /// An incoming token or stored profile that carries an empty type leaves this value as it was,
    /// so a known type is not wiped.
    /// </summary>
    private string loginType_ = string.Empty;
    private string name_ = string.Empty;
    private string signature_ = string.Empty;
    private bool gender_ = true;
    private string headUrl_ = string.Empty;
    /// <summary>
    /// 金币容量
    /// </summary>
    private int coinCapacity_ = 10000; 
    /// <summary>
    /// 是否是平台登陆，默认登陆无效
    /// </summary>
    private bool loginState_ = false;
    /// <summary>
    /// 存储平台登陆的信息
    /// </summary>
    private JsonValue platformLoginInfo_ = null;
    /// <summary>
    /// 平台用户信息
    /// </summary>
    private JsonValue platformUserInfo_ = null;
    /// <summary>
    /// 用户头像
    /// </summary>
    private Texture2D headPic_ = null;

    private int coin_;       //金币数
    private int exp_;       //经验总值
    private int level_;     //等级
    /// <summary>
    /// 1 and -1 are the values both reset paths write; Save stores these two fields under the keys
    /// chapter and story.
    /// </summary>
    private int curChapterId_ = 1;  //当前正在进行的章节
    private int curLevelIndex_ = -1;//当前正在进行的关卡

    /// <summary>
    /// 19 and the name on the next line are the starting PK rank, restored by both reset paths.
    /// </summary>
    private int pkLevel_ = 19;      //当前pk等级
    private string pkLevelName_ = "平民";//当前pk等级名称
    private int pkStar_;    //当前星级
    private int pkStarSum_; //总星数
    private int pkCrownNum_;//皇冠数
    /// <summary>
    /// Saved under the key contribution; EmptyLoginData does not reset it.
    /// </summary>
    private int matchUpNum_;//排位赛贡献
    /// <summary>
    /// 当前关卡配置
    /// </summary>
    private string levelId_;
    /// <summary>
    /// 缓存的答案
    /// </summary>
    private string[] hintAnswers_;
    /// <summary>
    /// 未购买信息
    /// </summary>
    private bool unBuyInfo_;
    /// <summary>
    /// 签到信息
    /// </summary>
    private JsonValue signInJsonObject_ = JsonValue.Object();
    /// <summary>
    /// 广告观看次数
    /// </summary>
    private int adTestNum_;
    /// <summary>
    /// pk 无极模式最高数据
    /// </summary>
    private Dictionary<string, int> highestDic = new Dictionary<string, int>();
    /// <summary>
    /// 支付ID
    /// </summary>
    private string storeOrderID_ = string.Empty;

    private int account_;           //貌似记录账号打开的次数
    private bool isHasBuyCoin_;    //是否购买过金币

    /// <summary>
    /// Save does not write this field, so it lasts only for the session.
    /// </summary>
    private int matchRank_;      // 匹配赛排名

    /// <summary>
    /// 作为单机玩家 pk赛的最后一次场次星级情况
    /// </summary>
    private LastRanTypeInfo pkLastTypeInfo_ = new LastRanTypeInfo(string.Empty, 0);
    /// <summary>
    /// 作为单机玩家 闯关赛的最后一次场次星级情况
    /// </summary>
    private LastRanTypeInfo lastTypeInfo_ = new LastRanTypeInfo(string.Empty, 0);

	// Use this for initialization
	void Start ()
    {
        instance_ = this;
        InitUserData();
	}

    public static PlayerInfo GetInstance()
    {
        return instance_;
    }
    #region login
    public bool LoginState
    {
        get { return loginState_; }
        set { loginState_ = value; }
    }
    
    public string GpId
    {
        get { return gpId_; }
    }
    
    public string LoginId
    {
        get { return loginId_; }
    }

    public string LoginIdCatch
    {
        get { return loginIdCatch_; }
    }

    public string LoginTypeStr
    {
        get { return loginType_; }
        set
        {
            loginType_ = value;
            // Each change of login type is written to the user data file at once.
            Save();
        }
    }
    
    /// <summary>
    /// 平台登录请求, 获取UserId
    /// </summary>
    public void PlatformLogin(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate error)
    {
        // When both the token and the user info are already held, the stored user info goes
        // straight to func and no SDK call is made.
        if (IsPlatformLogin)
        {
            if (func != null)
            {
                func(platformUserInfo_);
            }
            if (error != null)
            {
                error(string.Empty);
            }
            return;
        }
        
        // Shared final step for both request paths below. It stores the user info and fills name,
        // avatar URL and gender from it. It then marks the platform login as active, syncs person
        // data with func as the completion callback and clears the cached ranking data.
        SDKCallbackContr.SuccessDelegate progressUserInfoFunc = (JsonValue json) =>
            {
                this.platformUserInfo_ = json;
                this.name_ = json.Get("nickname").GetString();
                // The nickname is shortened by HTUtility.SubString with limit 12 and an ellipsis.
                this.name_ = HTUtility.SubString(this.name_, 12, "…");
                this.headUrl_ = json.Get("headUrl").GetString();
                // The avatar URL arrives escaped and is unescaped before it is used as a download
                // address.
                this.headUrl_ = MiniJson.JsonUtility.UnEscapeJavascriptString(this.headUrl_);
                Debug.Log("-----------------headUrl_ is：" + this.headUrl_);
                this.gender_ = (json.Get("gender").GetString() == "男");
            
                loginState_ = true;
                LoadPersonDataManager.GetInstance().NetSync(true, false, func);
                RankDataManager.Instance().ClearDataInfo();
            };
        SDKCallbackContr.ErrorDelegate errorFunc=(string er)=>
            {
                if (error != null)
                {
                    error(er);
                }
            };

        // Without a token the SDK login runs first. On success it copies the ID held before the
        // new token into loginIdCatch_, stores the token through SetLoginToken and only then asks
        // for the user info.
        if (platformLoginInfo_ == null)
            {
                QQSDK.GetInstance().DoLogin(true, (JsonValue json) =>
                    {
                        this.loginIdCatch_ = this.loginId_;
                        this.SetLoginToken(json);
                        QQSDK.GetInstance().GetUserInfo(progressUserInfoFunc, errorFunc);
                    }, errorFunc);
            }
        // With a token but no user info, only the user info request is needed.
        if (platformLoginInfo_ != null && platformUserInfo_ == null)
        {
            QQSDK.GetInstance().GetUserInfo(progressUserInfoFunc, errorFunc);
        }
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public void PlatformLogout(SDKCallbackContr.SuccessDelegate callFun)
    {
        // Local state is torn down only inside the server's reply to this command, so a request
        // that is never answered leaves the player logged in.
        SocketNetCommand socketNetCommand = new SocketNetCommand(NetProtocol.EXPERIENCE_PROGRESS, (JsonValue json) =>
        {
            this.loginState_ = false;
            this.platformLoginInfo_ = null;
            this.platformUserInfo_ = null;
            this.headPic_ = null;
            this.loginId_ = string.Empty;
            this.loginType_ = string.Empty;
            this.headUrl_ = string.Empty;
            signInJsonObject_ = JsonValue.Object();

            RankDataManager.Instance().ClearDataInfo();
            JsonValue cacheData = HTUtility.ReadJsonFromFile(USER_DATA_CACHE_PATH);
            Debug.Log(cacheData+")))))))))))))))))))))))))))))))))))))))PlatformLogout" + (cacheData == null || cacheData.IsNull()));
            // With no cache, the profile is reset to a new guest (which also saves) and the
            // person-data load restarts. With a cache, Load restores it (which also saves to the
            // main file) and a resync follows.
            if (cacheData == null || cacheData.IsNull())
            {
                this.EmptyLoginData();
                LoadPersonDataManager.GetInstance().OnStart(callFun);
            }
            else
            {
                this.Load(cacheData);
                LoadPersonDataManager.GetInstance().NetSync(true, false, callFun);
            }
            TaskManager.GetInstance().ProgressTask();
            QQSDK.GetInstance().DoLogout(false);
        }, null);
        socketNetCommand.IsSendAgain = true;
        //关卡数据
        socketNetCommand.Add("levelData", LevelDataLogManager.Instance().ReadCacheFileToJson());

        SocketManager.GetInstance().Send(socketNetCommand);
    }
    
    public void SetLoginToken(JsonValue json)
    {
        //这里的userID是唯一标示，username可能重复
        string temp = json.Get("uid").GetString();
        // An empty uid or type keeps the previous value; the raw token JSON is stored either way
        // and the result saved.
        this.loginId_ = string.IsNullOrEmpty(temp) ? this.loginId_ : temp;
        temp = json.Get("type").GetString();
        this.loginType_ = string.IsNullOrEmpty(temp) ? this.loginType_ : temp;
        this.platformLoginInfo_ = json;
        
        Save();
    }
    
    public bool IsPlatform
    { 
        get
        {
            // Counts as platform only with both a login ID and an avatar URL; a login ID alone is
            // not enough.
            return ((!string.IsNullOrEmpty(this.loginId_)) && (!string.IsNullOrEmpty(this.headUrl_)));
        } 
    }
    
    public bool IsPlatformLogin
    {
        // Needs both the token record and the user info record; PlatformLogin uses this to skip
        // the SDK entirely.
        get { return (this.platformLoginInfo_ != null && this.platformUserInfo_ != null); }
    }

    public bool IsPlatformUserInfo
    {
        get { return this.platformUserInfo_ != null; }
    }
    
    public JsonValue PlatformLoginInfo
    {
        get { return this.platformLoginInfo_; }
        set { this.platformLoginInfo_ = value; }
    }
    
    public JsonValue PlatformUserInfo
    {
        get { return this.platformUserInfo_; }
        set { this.platformUserInfo_ = value; }
    }
    
    public string Name
    {
        get { return this.name_; }
        set { this.name_ = value; }
    }
    
    public Texture2D HeadPic
    {
        get { return this.headPic_; }
        set { this.headPic_ = value; }
    }
    
    public string Signature
    {
        get { return this.signature_; }
        set { this.signature_ = value; }
    }
    
    public bool Gender
    {
        get { return this.gender_; }
        set { this.gender_ = value; }
    }

    public string HeadUrl
    {
        get { return this.headUrl_; }
        set { this.headUrl_ = value; }
    }

    public int CoinCapacity
    {
        get { return this.coinCapacity_; }
        set { this.coinCapacity_ = value; }
    }

    public int Coin
    {
        get { return this.coin_; }
        set { this.coin_ = value; }
    }

    public int Exp
    {
        get { return this.exp_; }
    }

    public int Level
    {
        get { return this.level_; }
    }

    public int CurChapterId
    {
        get { return this.curChapterId_; }
        set { this.curChapterId_ = value; }
    }

    public int CurLevelIndex
    {
        get { return this.curLevelIndex_; }
        set { this.curLevelIndex_ = value; }
    }

    public int PkLevel
    {
        get { return this.pkLevel_; }
        set { this.pkLevel_ = value; }
    }

    public string PkLevelName
    {
        get { return this.pkLevelName_; }
        set { this.pkLevelName_ = value; }
    }
    public int PkStar
    {
        get { return this.pkStar_; }
        set { this.pkStar_ = value; }
    }

    public int PkStarSum
    {
        get { return this.pkStarSum_; }
        set { this.pkStarSum_ = value; }
    }

    public int PkCrownNum
    {
        get { return this.pkCrownNum_; }
        set { this.pkCrownNum_ = value; }
    }

    public int MatchUpNum
    {
        get { return this.matchUpNum_; }
        set { this.matchUpNum_ = value; }
    }

    /// <summary>
    /// Example: a stored dayNum of 45 with isTodaySignIn true reads as signed in only while
    /// DateTime.Now.DayOfYear is 45. On day 46 it turns false with no write.
    /// </summary>
    public bool IsTodaySignIn
    {
        get
        {
            if (SignInJsonObject.IsNull())
            {
                return false;
            }

            //判断时间是否超过记录时间
            bool todaySign = SignInJsonObject.Get("dayNum").GetInt() == DateTime.Now.DayOfYear ?
                SignInJsonObject.Get("isTodaySignIn").GetBoolean() : false;
            return todaySign;
        }
    }

    public int SignInNum
    {
        get
        {
            if (SignInJsonObject.IsNull())
            {
                return 0;
            }

            return SignInJsonObject.Get("signInNum").GetInt();
        }
    }
    public JsonValue SignInJsonObject
    {
        get { return signInJsonObject_; }
        set
        {
            // Null or JSON-null values are ignored, so Load with no signInJsonObject key keeps the
            // current record.
            if (value != null && value.IsNull() == false)
                signInJsonObject_ = value;
        }
    }
    public string LevelId
    {
        get { return this.levelId_; }
        set { this.levelId_ = value; }
    }

    public string[] HintAnswers
    {
        get { return this.hintAnswers_; }
        set { this.hintAnswers_ = value; }
    }

    public bool UnBuyInfo
    {
        get { return this.unBuyInfo_; }
        set { this.unBuyInfo_ = value; }
    }

    public int AdTestNum
    {
        get { return this.adTestNum_; }
        set { this.adTestNum_ = value; }
    }

    public string StoreOrderID
    {
        get { return this.storeOrderID_; }
        set { this.storeOrderID_ = value; }
    }

    public int Account
    {
        get { return account_; }
        set { account_ = value; }
    }

    public bool IsHasBuyCoin
    {
        get { return isHasBuyCoin_; }
        set { isHasBuyCoin_ = value; }
    }

    public int MatchRank
    {
        get { return matchRank_; }
        set { matchRank_ = value; }
    }

    public LastRanTypeInfo PKLastTypeInfo
    {
        get { return pkLastTypeInfo_; }
        set { pkLastTypeInfo_ = value; }
    }

    public LastRanTypeInfo LastTypeInfo
    {
        get { return lastTypeInfo_; }
        set { lastTypeInfo_ = value; }
    }

    public JsonValue GetConfigForNetSync()
    {
        JsonValue jsonValue = JsonValue.Object();
        // gpId is sent only when there is no login ID; otherwise an empty string goes in its
        // place.
        jsonValue.Add("gpId", string.IsNullOrEmpty(loginId_) ? gpId_ : string.Empty);
        jsonValue.Add("loginId", loginId_);
        jsonValue.Add("loginType", loginType_);
        jsonValue.Add("nickName", name_);
        jsonValue.Add("signature", signature_);
        jsonValue.Add("headUrl", headUrl_);
        jsonValue.Add("gender", gender_ ? 1 : 0);
        jsonValue.Add("exp", exp_);
        jsonValue.Add("level", level_);
        jsonValue.Add("pkLevel", pkLevel_);
        jsonValue.Add("pkLevelName", pkLevelName_);
        jsonValue.Add("pkStarNum", pkStar_);
        jsonValue.Add("pkStarSum", pkStarSum_);
        jsonValue.Add("crownNum", pkCrownNum_);
        jsonValue.Add("checkPoints", TranscriptLogManager.GetInstance().GetLog());
        jsonValue.Add("highest", SaveDekaronHighest());
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + loginState_);
        // A platform login sends an empty levelData object instead of the cached level log, and
        // this payload carries no coin field.
        if (loginState_ == true)//是否是平台登陆，金币数更平台数据对齐
        {
            jsonValue.Add("levelData", JsonValue.Object());
        }
        else
        {
            JsonValue cacheData = LevelDataLogManager.Instance().ReadCacheFileToJson();
            jsonValue.Add("levelData", cacheData);
        }
        return jsonValue;
    }
    #endregion

    #region 数据操作

    /// <summary>
    /// 存储
    /// </summary>
    public void Save()
    {
        // Coin capacity, match rank and the last-match records are not written here. The keys must
        // match the ones Load reads back.
        JsonValue json = JsonValue.Object();
        json.Add("account", account_);
        json.Add("isHasBuyCoin",isHasBuyCoin_);
        json.Add("gpId", this.gpId_);
        json.Add("loginId", this.loginId_);
        json.Add("loginType", this.loginType_);
        json.Add("nickName", this.name_);
        json.Add("signature", this.signature_);
        json.Add("headUrl", this.headUrl_);
        json.Add("gender", this.gender_);
        json.Add("coin", this.coin_);
        json.Add("exp", this.exp_);
        json.Add("level", this.level_);
        json.Add("chapter", this.curChapterId_);
        json.Add("story", this.curLevelIndex_);
        json.Add("pkLevel", this.pkLevel_);
        json.Add("pkLevelName", this.pkLevelName_);
        json.Add("pkStarNum", this.pkStar_);
        json.Add("pkStarSum", this.pkStarSum_);
        json.Add("crownNum", this.pkCrownNum_);
        json.Add("contribution", this.matchUpNum_);
        json.Add("signInJsonObject", SignInJsonObject);
        json.Add("highest", SaveDekaronHighest());
        json.Add("GuessHintCacheId", this.levelId_);
        json.Add("GuessHintCacheInfo", this.unBuyInfo_);
        // SaveHintAnswers enumerates hintAnswers_, so it must be assigned before the first Save;
        // both reset paths set it to four "0" entries before they save.
        json.Add("GuessHintCacheAnawers", SaveHintAnswers());
        json.Add("adTestNum", this.adTestNum_);
        json.Add("storeOrderID",this.storeOrderID_);
        HTUtility.WriteJsonToFile(json, USER_DATA_PATH);
    }

    /// <summary>
    /// 读取
    /// </summary>
    public void Load(JsonValue json)
    {
        Debug.Log("[PlayerInfo] Load~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        JsonValue userData = json;
        // A null or JSON-null argument means reload from the main file instead.
        if (userData == null || userData.IsNull())
        {
            userData = HTUtility.ReadJsonFromFile(USER_DATA_PATH);
        }
        // Each TryGet gets the current value as its fallback, so a missing key leaves that field
        // as it was.
        this.account_ = userData.Get("account").TryGetInt(this.account_);
        this.isHasBuyCoin_ = userData.Get("isHasBuyCoin").TryGetBoolean(this.isHasBuyCoin_);
        this.gpId_ = userData.Get("gpId").TryGetString(this.gpId_);
        this.loginId_ = userData.Get("loginId").TryGetString(this.loginId_);
        string temp = userData.Get("loginType").TryGetString(this.loginType_);
        // An empty stored type is treated like a missing one.
        this.loginType_ = string.IsNullOrEmpty(temp) ? this.loginType_ : temp;
        this.name_ = userData.Get("nickName").TryGetString(this.name_);
        this.signature_ = userData.Get("signature").TryGetString(this.signature_);
        this.headUrl_ = userData.Get("headUrl").TryGetString(this.headUrl_);
        this.gender_ = userData.Get("gender").TryGetBoolean(this.gender_);
        JsonValue levelData = userData.Get("levelData");
        // Level data goes to LevelDataLogManager only when it has entries, so an empty object does
        // not overwrite that cache file.
        if (levelData.GetLength() > 0)
        {
            LevelDataLogManager.Instance().WriteJsonToFile(userData.Get("levelData"));
        }
        this.coin_ = userData.Get("coin").TryGetInt(this.coin_);
        this.exp_ = userData.Get("exp").TryGetInt(this.exp_);
        this.level_ = userData.Get("level").TryGetInt(this.level_);
        this.curChapterId_ = userData.Get("chapter").TryGetInt(this.curChapterId_);
        this.curLevelIndex_ = userData.Get("story").TryGetInt(this.curLevelIndex_);
        this.pkLevel_ = userData.Get("pkLevel").TryGetInt(this.pkLevel_);
        this.pkLevelName_ = userData.Get("pkLevelName").TryGetString(this.pkLevelName_);
        this.pkStar_ = userData.Get("pkStarNum").TryGetInt(this.pkStar_);
        this.pkStarSum_ = userData.Get("pkStarSum").TryGetInt(this.pkStarSum_);
        this.pkCrownNum_ = userData.Get("crownNum").TryGetInt(this.pkCrownNum_);
        this.matchUpNum_ = userData.Get("contribution").TryGetInt(this.matchUpNum_);
        SignInJsonObject = userData.Get("signInJsonObject");
        LoadDekaronHighest(userData);
        this.levelId_ = userData.Get("GuessHintCacheId").TryGetString(this.levelId_);
        this.unBuyInfo_ = userData.Get("GuessHintCacheInfo").TryGetBoolean(this.unBuyInfo_);
        LoadHintAnswers(userData);
        this.adTestNum_ = userData.Get("adTestNum").TryGetInt(this.adTestNum_);
        this.storeOrderID_ = userData.Get("storeOrderID").TryGetString(this.storeOrderID_);
        // Re-saves what was loaded, so data restored from the logout cache replaces the main file.
        if (userData != null && userData.IsNull() == false)
        {
            this.Save();
        }
    }

    /// <summary>
    /// 数据置空
    /// </summary>
    public void EmptyLoginData()
    {
        Debug.Log("[PlayerInfo] Empty ------------------------------------");
        gpId_ = string.Empty;
        loginId_ = string.Empty;
        loginType_ = string.Empty;
        // Each reset draws a new random name and mood from DataManager.
        name_ = DataManager.Instance().GetRandomName();
        signature_ = DataManager.Instance().GetRandomMood();
        // Resets to 50 coins; coinCapacity_, headUrl_ and the sign-in record are not touched here.
        this.coin_ = 50;
        this.exp_ = 0;
        this.level_ = 0;
        this.curChapterId_ = 1;
        this.curLevelIndex_ = -1;
        this.pkLevel_ = 19;
        this.pkLevelName_ = "平民";
        this.pkStar_ = 0;
        this.pkStarSum_ = 0;
        // Each GameType except ImageGuess gets a best score of 0; the dictionary is not cleared,
        // so keys for other names stay.
        foreach (GameType type in Enum.GetValues(typeof(GameType)))
        {
            if (type == GameType.ImageGuess)
            {
                continue;
            }
            this.highestDic[type.ToString()] = 0;
        }
        this.levelId_ = "0";
        this.hintAnswers_ = new string[] { "0", "0", "0", "0" };
        this.unBuyInfo_ = true;
       
        this.Save();
    }
    
    /// <summary>
    /// 初始化用户数据，如果存在本地数据文件则读取，不存在则初始化数据，并更新存储到本地文件中
    /// </summary>
    public void InitUserData()
    {
        Debug.Log("[PlayerInfo] Load ------------------------------------");
        JsonValue json = HTUtility.ReadJsonFromFile(USER_DATA_PATH);
        // A missing or JSON-null file counts as a first launch: seed guest data and save it.
        // Otherwise Load merges the file and saves the result.
        if (json == null || json.IsNull())
        {
            Debug.Log("这是第一次进入游戏，希望能得到登陆提示，谢谢~~~~~~~~~~~~~~~~~~~~~");
            gpId_ = string.Empty;
            loginId_ = string.Empty;
            loginType_ = string.Empty;
            name_ = DataManager.Instance().GetRandomName();
            signature_ = DataManager.Instance().GetRandomMood();
            this.coin_ = 50;
            this.exp_ = 0;
            this.level_ = 0;
            this.curChapterId_ = 1;
            this.curLevelIndex_ = -1;
            this.pkLevel_ = 19;
            this.pkLevelName_ = "平民";
            this.pkStar_ = 0;
            this.pkStarSum_ = 0;
            foreach (GameType type in Enum.GetValues(typeof(GameType)))
            {
                if (type == GameType.ImageGuess)
                {
                    continue;
                }
                this.highestDic[type.ToString()] = 0;
            }
            this.levelId_ = "0";
            this.hintAnswers_ = new string[] { "0", "0", "0", "0" };
            this.unBuyInfo_ = true;
            this.Save();
            Debug.Log("Save");
        }
        else
        {
            this.Load(json);
            Debug.Log("Load");
        }
        //延时一帧，屏蔽初始化buff
        StartCoroutine(LoadPersonData());
    }

    /// <summary>
    /// 读取玩家的信息
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadPersonData() 
    {
         
        yield return 1;
        // Called here without a callback, unlike the login and logout paths.
        LoadPersonDataManager.GetInstance().OnStart();
        DownHeadPic();
    }

    /// <summary>
    /// 下载头像
    /// </summary>
    public void DownHeadPic()
    {
        // The download key is rank_ followed by gpId_, and the callback stores the fetched texture
        // in HeadPic.
        if (!string.IsNullOrEmpty(headUrl_)&&!string.IsNullOrEmpty(gpId_))
        {
            PicDownloadTool.GetInstance().Add("rank_" + gpId_, headUrl_,
                (string key, Texture2D tex) => { HeadPic = tex; }
                );
        }
        PicDownloadTool.GetInstance().Add("rank_" + gpId_, headUrl_,
                        (string key, Texture2D tex) => { HeadPic = tex; },true
                        );
    }
    /// <summary>
    /// 响应缓存的答案组
    /// </summary> 
    private void LoadHintAnswers(JsonValue json)
    {
        JsonValue answers = json.Get("GuessHintCacheAnawers");
        if (answers == null || answers.IsNull())
        {
            return;
        }
        // An absent key keeps the previous array. Otherwise it is rebuilt at the stored length,
        // with each entry taken from the element's ToString.
        hintAnswers_ = new string[answers.GetLength()];
        for (int i = 0; i < answers.GetLength(); i++)
        {
            hintAnswers_[i] = answers.Get(i).ToString();
        }
    }

    /// <summary>
    /// 保存数组
    /// </summary>
    private JsonValue SaveHintAnswers()
    {
        JsonValue jsonValue = JsonValue.Array();
        foreach (string ans in hintAnswers_)
        {
            jsonValue.Add(ans);
        }
        return jsonValue;
    }
    /// <summary>
    /// 加载pk数据
    /// </summary>
    private void LoadDekaronHighest(JsonValue json)
    {
        // Cleared first because Dictionary.Add throws on a key already present. A profile without
        // highest therefore ends with no entries, and GetDekaronHighest returns -1 for every mode.
        highestDic.Clear();
        JsonValue tmpJson = json.Get("highest");
        if (tmpJson == null || tmpJson.IsNull())
        {
            return;
        }
        foreach (string key in tmpJson.GetKeys())
        {
            int score = tmpJson.Get(key).GetInt();
            this.highestDic.Add(key, score);
        }
    }
    /// <summary>
    /// 保存pk无极模式的最高分数
    /// </summary>
    private JsonValue SaveDekaronHighest()
    {
        JsonValue jsonValue = JsonValue.Object();
        foreach (KeyValuePair<string, int> _pair in this.highestDic)
        {
            jsonValue.Add(_pair.Key, _pair.Value);
        }
        return jsonValue;
    }
    /// <summary>
    /// 返回历史最高纪录
    /// </summary>
    public int GetDekaronHighest(GameType modeType)
    {
        // -1 marks no record for this mode, apart from a stored 0.
        int score = -1;
        string key = modeType.ToString();
        if (this.highestDic.ContainsKey(key))
        {
            score = this.highestDic[key];
        }
        return score;
    }
    /// <summary>
    /// 设置历史最高纪录
    /// </summary>
    public void SetDekaronHighest(int score, GameType modeType)
    {
        string key = modeType.ToString();
        // Overwrites without comparing to the previous best, and is written to disk only by the
        // next Save.
        this.highestDic[key] = score;
    }
    #endregion

    #region Util
    /// <summary>
    /// 增加金币，如果增加收入则加收入成功，反之则不增加收入，且返回false；
    /// </summary>
    /// <param name="value"></param>
    /// <param name="force">增加后新值仍旧大于金币容量， true为增加成功，false为增加失败</param>
    /// <returns>增加或者减少后数值未超过金币容量</returns>
    public bool AddCoin(int value,bool force=false)
    {
        // Negative amounts are refused and the coin count stays unchanged.
        if (value < 0)
        {
            return false;
        }

        int temNum = this.coin_;
        temNum += value;

        // Example with capacity 10000, coin 9950 and value 100: temNum is 10050. Without force the
        // coin stays 9950. With force it clamps to 10000 and the task is credited 100 - 50 = 50.
        // Both cases return false.
        if (temNum > this.coinCapacity_)
        {
            this.coin_ = force ? Mathf.Clamp(temNum, 0, this.coinCapacity_) : this.coin_;
            if (force == true)
            {
                TaskManager.GetInstance().UpdateTaskAdd(TaskType.CoinGetted, value -( temNum - coinCapacity_));
            }
            return false;
        }
        else
        {
            // Within capacity, the full amount counts toward the CoinGetted task.
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.CoinGetted, value);
            this.coin_ = temNum;
            return true;
        }
    }


    /// <summary>
    /// 减少金币，如果减少成功则减少，反之则不扣除，且返回false
    /// </summary>
    public bool DecCoin(int value, bool force = false)
    {
        if (value < 0)
        {
            return false;
        }
        int temNum = this.coin_;
        temNum -= value;

        // Example with coin 30 and value 50: temNum is -20. Without force the coin stays 30; with
        // force it clamps to 0. Both cases return false.
        if (temNum < 0)
        {
            this.coin_ = force ? Mathf.Clamp(temNum, 0, this.coinCapacity_) : this.coin_;
            return false;
        }
        else
        {
            this.coin_ = temNum;
            return true;
        }
    }

    /// <summary>
    /// 添加经验值
    /// </summary>
    public void AddExp(int value)
    {
        // No cap and no level update; level_ changes only through Load or a reset.
        this.exp_ += value;
    }

    #endregion
}
