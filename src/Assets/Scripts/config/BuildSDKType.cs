/*
 * Scene singleton exposing the inspector-set login SDK type and SMS flag once its Awake has run.
 */
using UnityEngine;

public class BuildSDKType : MonoBehaviour {
    public LoginType SDKType;
    public bool IsSMS;
    private static BuildSDKType instance_;
    public static BuildSDKType Instance() {
        return instance_;
    }
    void Awake() {
        instance_ = this;
    }
}
