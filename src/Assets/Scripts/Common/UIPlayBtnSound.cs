/*
 * On Awake, loads the button click clip from AudioManager's audio folder into the required
 * UIPlaySound component; AudioManager must have awoken first.
 */
using UnityEngine;

[RequireComponent(typeof(UIPlaySound))]
public class UIPlayBtnSound : MonoBehaviour {
	public const string sound = "buttonclick";
    void Awake() {
		string path = AudioManager.GetInstance().AUDIO_PATH_FORMAT;
        GetComponent<UIPlaySound>().audioClip = (AudioClip)Resources.Load(string.Format(path + sound, ""));
    }
}
