using UnityEngine;
using System.Collections;

// The first scene: its Awake adds the boot objects the scene held, in the order their Awake/Start need
// (PlayerInfo sets its instance in Start, before LevelManager opens the hub and the SDK sends 20037).
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        Add<SocketManager>("SocketManager").Init();
        Add<GameManager>("GameManager");
        Add<CaptureScreen>("CaptureScreen");
        Add<AdjustScreen>("AdjustScreen");
        Add<GameSettingManager>("GameSettingManager");
        GameObject audio = Add<AudioSource>("AudioManager").gameObject;
        Add<AudioSource>("Music").transform.parent = audio.transform;
        audio.AddComponent<AudioManager>();
        Add<PiecesManager>("PiecesManager");
        Add<TranscriptLogManager>("TranscriptLogManager");
        Add<TranscriptManager>("TranscriptManager");
        Add<TaskManager>("TaskManager");
        Add<BagManager>("BagManager");
        Add<BuildSDKType>("BuildSDKType");
        Add<MoleManager>("MoleManager");
        Add<MoleFactory>("MoleFactory");
        Add<FlyBirdManager>("FlyBirdManager");
        Add<BalluteManager>("BalluteManager");
        Add<BalluteFactory>("BalluteFactory");
        Add<UIManager>("UIManager");
        Add<PlayerInfo>("PlayerInfo");
        Add<LoadPersonDataManager>("LoadPersonDataManager");
        Add<LevelManager>("LevelManager");
        GameObject sdk = Add<SDKCallbackContr>("SDKCallback").gameObject;
        sdk.AddComponent<QQSDKHelper>();
        sdk.AddComponent<PaymentSDKHelper>();
        sdk.AddComponent<AdSDKHelper>();
        GameObject back = Add<UIButton>("BtnGoBackWidget").gameObject; // the scene's back button (games hide it by its tag)
        back.tag = "BtnGoBackWidget";
        EventDelegate.Add(back.GetComponent<UIButton>().onClick, RootIDCtrler.GoBackPreviousRoot);
    }

    // the scene's coin widget beside the back button (games hide it by its tag); its Awake reads PlayerInfo's coins
    IEnumerator Start()
    {
        while (PlayerInfo.GetInstance() == null) yield return null;
        GameObject coin = NGUITools.AddChild(gameObject, Resources.Load("Widgets/CoinBtnWidget") as GameObject);
        coin.GetComponent<CoinBtnWidget>().gameObject.tag = "CoinBtnWidget";
    }

    T Add<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        return go.AddComponent<T>();
    }
}
