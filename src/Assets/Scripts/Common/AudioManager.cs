/*
 * Scene singleton owning two AudioSources: the one on this object plays one-shot effects, and the
 * one on the child "Music" loops background music. Start applies the "sound" section of
 * GameSettingManager's JSON, or full volume when that section is absent. The properties expose
 * mute and volume, and SaveAudioSetting writes them back into that shared JSON. Clips are loaded
 * from Resources under AUDIO_PATH_FORMAT followed by the clip name.
 */
using UnityEngine;
using System;
using System.Collections;
using MiniJson;

public class AudioManager : MonoBehaviour {

    public delegate void AudioDelegate ();

    const string JSON_KEY = "sound";

    private AudioSource musicPlayer_;
    private AudioSource audioPlayer_;
    public Transform cameraTrans;
	/// <summary>
	/// Public so other scripts build clip paths from the same folder prefix.
	/// </summary>
	public string AUDIO_PATH_FORMAT = "Audio/";
	
    static private AudioManager instance_ = null;
    static public AudioManager GetInstance() {
        return instance_;
    }
    void Awake() {
        instance_ = this;
        // gameObject.audio and .audio are the legacy shortcuts for the attached AudioSource;
        // either may be null, which is only logged.
        audioPlayer_ = gameObject.audio;
        musicPlayer_ = transform.Find("Music").audio;
        if (audioPlayer_ == null || musicPlayer_ == null)
            Debug.Log("Error at AudioManager Awake()");

        if (audioPlayer_ != null && musicPlayer_ != null) {
            musicPlayer_.loop = true;
            audioPlayer_.loop = false;
        }
    }

    void Start () {
		// Runs in Start so that GameSettingManager's Awake has already loaded the settings JSON.
		JsonValue j = GameSettingManager.GetInstance().GetJson().Get(JSON_KEY);
        if (j != null && !j.IsNull()) {
            LoadAudioSetting(j);
		} else {	
	        // GetComponentsInChildren includes this object's own source and the Music child, so
	        // both players start at volume 1.
	        foreach (AudioSource player in this.audio.GetComponentsInChildren<AudioSource>()) {
	            player.volume = 1;
	        }
	        musicPlayer_.volume = 1;
		}
	}

    // Set/Get

    public bool IsMusicEnabled {
        get { return !musicPlayer_.mute; }
        set { musicPlayer_.mute = !value; }
    }

    public bool IsAudioEnabled {
        get { return !audioPlayer_.mute; }
        set { audioPlayer_.mute = !value; }
    }

    public float MusicVolume {
        get { return musicPlayer_.volume; }
        set { musicPlayer_.volume = value; }
    }

    public float AudioVolume {
        get { return audioPlayer_.volume; }
        set { audioPlayer_.volume = value; }
    }

    // Play Functions

    public void PlayMusic(string name) {
		
		AudioClip backgroundMusic = (AudioClip)Resources.Load(string.Format(AUDIO_PATH_FORMAT + name, ""));
        // Returns early when the same clip name is already playing, so calling this from each
        // scene start does not restart the track.
        if (musicPlayer_.isPlaying && musicPlayer_.clip != null && musicPlayer_.clip.name == name) {
            // the clip is already on 
            return;
        }
        if (backgroundMusic == null) {
            Debug.Log("[AudioManager] Error : not found clip name :" + name);
        }
        // A missing clip is still assigned after logging, which leaves the music player with no
        // clip.
        musicPlayer_.clip = backgroundMusic;
        musicPlayer_.Play();
    }

    public void PlayClipAtCamera(string name, AudioDelegate func = null) {

        AudioClip clip = (AudioClip)Resources.Load(string.Format(AUDIO_PATH_FORMAT + name, ""));
        // When effects are muted, neither the sound nor the callback runs.
        if (IsAudioEnabled) {
			NGUITools.PlaySound(clip, AudioVolume);
			
            if (clip == null) {
                Debug.Log("[AudioManager] Error : not found clip name :" + name);
            }
            // The callback waits for the clip's length, or zero seconds when the clip was not
            // found.
            StartCoroutine(AfterPlayedClip(clip != null ? clip.length : 0f, func));
        }
    }

    IEnumerator AfterPlayedClip(float cliplength, AudioDelegate func) {
        yield return new WaitForSeconds(cliplength);
        if (func != null) {
            func();
        }
    }

    public void LoadAudioSetting(JsonValue json) {
		// Resets every child source to 1 before the saved values override the two players.
		foreach (AudioSource player in this.audio.GetComponentsInChildren<AudioSource>()) {
            player.volume = 1;
        }
        musicPlayer_.volume = json.Get("MusicVolume").GetFloat();
        audioPlayer_.volume = json.Get("AudioVolume").GetFloat();
        
		musicPlayer_.mute = json.Get("MusicMute").GetBoolean();
        audioPlayer_.mute = json.Get("AudioMute").GetBoolean();
    }

    public void SaveAudioSetting() {
        JsonValue json = GameSettingManager.GetInstance().GetJson();

        JsonValue set = JsonValue.Object();
        set.Add("MusicVolume", (double)musicPlayer_.volume);
        set.Add("AudioVolume", (double)audioPlayer_.volume);
        set.Add("MusicMute", musicPlayer_.mute);
        set.Add("AudioMute", audioPlayer_.mute);
        // Stored under the same key Start reads; the whole settings file is then written by
        // GameSettingManager.Save.
        json.Add(JSON_KEY, set);
        GameSettingManager.GetInstance().Save();
    }

}
