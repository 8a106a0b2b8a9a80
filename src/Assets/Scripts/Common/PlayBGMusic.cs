/*
 * Starts the inspector-chosen background clip through AudioManager when this object starts.
 */
using UnityEngine;
using MiniJson;


public class PlayBGMusic : MonoBehaviour {
    public string clipName;
    void Start() {
        AudioManager.GetInstance().PlayMusic(clipName);
    }
}
