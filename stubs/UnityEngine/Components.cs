// Stand-in for Unity's built-in components (audio, animation, camera, physics, renderers, particles) and Android Java bridge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Nothing is heard: Play and PlayOneShot only append the clip's name to Played. isPlaying
        /// stays true until Stop, whereas in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Played.Add(clip != null ? clip.name : null); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Played.Add(clip != null ? clip.name : null); }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip clip_;
        public AnimationClip clip { get { return clip_ ?? (clip_ = this[name].clip); } set { clip_ = value; } }

        public AnimationState this[string name]
        {
            get
            {
                // Unity gives null for a name with no clip; here any name makes a new state with a
                // blank clip, so Play of any name returns true.
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }

        public bool Play() { return Play(clip.name); }
        public bool Play(string animation) { return this[animation] != null; }
        public void Stop() { }
        public IEnumerator GetEnumerator() { _ = clip; return states.Values.ToArray().GetEnumerator(); } // reading clip lists the default clip's state too
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) { return state == name; }
        public float normalizedTime { get; }
        public float length { get { return 0.5f; } }
    }

    // No controller: Play enters the state at once; a state lasts 0.5 s of game time.
    public sealed class Animator : Behaviour
    {
        string state;
        float entered;
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { state = stateName; entered = Time.time; }
        public void SetInteger(string name, int value) { } // no controller: no transition follows a parameter
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, Mathf.Clamp01((Time.time - entered) * speed / 0.5f));
        }
    }

    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
        /// <summary>
        /// Ignores the camera's transform and projection and only shifts x and y by half the screen
        /// size, where Unity projects through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z); }
    }

    public class Collider : Behaviour { }
    public class Collider2D : Behaviour { }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Renderer : Behaviour
    {
        Material material_;
        public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
        public float startSize { get; set; } = 1f;
        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true) { }
        public void Clear() { }
    }

    // Prints each Java call it would make; returns defaults ("" for strings, a proxy for Java objects). The billing
    // call StartBuyItem answers unpaid: a Cancel PayComplete sent to the callback object named by SetGameObject.
    public class AndroidJavaObject : IDisposable
    {
        static string callbackObject, callbackMethod;
        readonly string cls;
        internal AndroidJavaObject(string className, bool quiet) { cls = className; }
        public AndroidJavaObject(string className, params object[] args) : this(className, true) { Print("new", args); }

        void Print(string what, object[] args, string method = null)
        {
            Console.WriteLine("[Java] " + cls + "." + what + "(" + string.Join(", ", new object[] { method }.Where(m => m != null).Concat(args ?? new object[0])) + ")");
        }
        T Result<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(cls + "." + member, true);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Print("Call", args, methodName);
            if (methodName == "StartBuyItem")
                Engine.Post(() => GameObject.Find(callbackObject)?.SendMessage(callbackMethod, "{\"command\":\"PayComplete\",\"sc\":\"Cancel\",\"root\":\"unpaid\"}"));
        }
        public T Call<T>(string methodName, params object[] args) { Print("Call", args, methodName); return Result<T>(methodName); }
        public void CallStatic(string methodName, params object[] args)
        {
            Print("CallStatic", args, methodName);
            if (methodName == "SetGameObject") (callbackObject, callbackMethod) = ((string)args[0], (string)args[1]);
        }
        public T CallStatic<T>(string methodName, params object[] args) { Print("CallStatic", args, methodName); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { Print("GetStatic", null, fieldName); return Result<T>(fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
