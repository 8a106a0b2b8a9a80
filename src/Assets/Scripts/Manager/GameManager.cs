/*
 * Scene singleton that loads the asset bundles named in paths at Awake and keeps a game clock.
 * Bundles are read from the writable folder first, then from bytes in Resources, and cached by
 * name for GetAssetBundle. Update advances the clock by scaled frame time and applies Suspend by
 * setting Time.timeScale to 0 or 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class GameManager : MonoBehaviour {
    private const string AB_FOLDER = "AssetBundle/";
    
    private const string AB_FILE_FORMAT = "AssetBundle/{0}.unity3d";
    private static GameManager instance_;
    
	private string tempAbName_;
	private AssetBundle tempAb_;
	
	private bool suspend_ = false;
    public bool Suspend {
        get { return suspend_; }
        set { suspend_ = value; }
    }
	
	public string[] paths = new string[]{
	};

    private Dictionary<string, AssetBundle> mvpABMap_ = new Dictionary<string, AssetBundle>();

    void Awake () {
        if (instance_) {
            Debug.LogError("Constructor twice!!!");
        }
        instance_ = this;
        Init();
    }

    void Start() {
    }

    public static GameManager GetInstance() {
        return instance_;
    }

    private void Init() {
        foreach(string path in paths)
        {
            this.LoadMvpAB(path);
        }
    }

    public void LoadMvpAB(string abName) {
        // A name enters the map only when its coroutine finishes. A bundle found nowhere is stored
        // as null and is not loaded again.
        if (mvpABMap_.ContainsKey(abName)) 
            return;
        StartCoroutine(LoadAssetBundle(abName));
    } 

    public AssetBundle GetAssetBundle(string abName) {
        if (mvpABMap_.ContainsKey(abName))
            return mvpABMap_[abName];
        if(tempAbName_ == abName)
            return tempAb_;
        return null;
    }

    public IEnumerator LoadAssetBundle(string assetBundleName)
    {
        string finalFileName = string.Format(AB_FILE_FORMAT, assetBundleName);
        string fullPath = HTUtility.GetWritablePath(finalFileName);
        
		AssetBundle ab = null;
        if (File.Exists(fullPath)) {
            // The file load is synchronous; the Resources fallback below is asynchronous and
            // awaited with yield.
            ab = AssetBundle.CreateFromFile(fullPath);
        }
        if (ab == null) {
            TextAsset textToBundle = (TextAsset)Resources.Load(finalFileName);
            if (textToBundle != null) {
                byte[] txtBytes = textToBundle.bytes;
                AssetBundleCreateRequest abRequest = AssetBundle.CreateFromMemory(txtBytes);
                yield return abRequest;
                ab = abRequest.assetBundle;
            }
        }
        if (ab == null) {
            Debug.Log("no ab found for " + assetBundleName);
        }
        mvpABMap_[assetBundleName] = ab;
        yield return 0;
    }

    /// <summary>
    /// Seconds, kept as a double; GetCurrentTime truncates, e.g. SetCurrentTime(100) followed by
    /// 2.5 s of play reads 102.
    /// </summary>
    private double currentTime_ = 0;

    public long GetCurrentTime() {
        return (long)currentTime_;
    }

    public void SetCurrentTime(long time) {
        currentTime_ = time;
    }

    void Update() {
        // deltaTime is scaled, so the clock stops while suspended; a new timeScale affects
        // deltaTime from the next frame.
        currentTime_ += Time.deltaTime;
        if (suspend_){
            Time.timeScale = 0f;
        }else{
            Time.timeScale = 1f;
        }
    }
}
