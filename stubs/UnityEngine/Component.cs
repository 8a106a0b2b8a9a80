// Stand-in for Unity's Component, Behaviour, MonoBehaviour, Transform and coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledSeen, started;
        internal virtual bool IsEnabled { get { return true; } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool active { get { return go.active; } set { go.active = value; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        internal override bool IsEnabled { get { return enabled_; } }
        public bool enabled
        {
            get { return enabled_; }
            set { if (enabled_ == value) return; enabled_ = value; if (go != null) Engine.SyncComp(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parent_; } set { SetParent(value); } }
        public void SetParent(Transform p)
        {
            // Keeps localPosition unchanged, so the world position shifts with the new parent;
            // Unity's parent setter and SetParent(p) keep the world position and adjust the local
            // one instead.
            if (ReferenceEquals(p, parent_)) return;
            if (parent_ != null) parent_.children.Remove(this); else Engine.roots.Remove(go);
            parent_ = p;
            if (p != null) p.children.Add(this); else if (!go.asset) Engine.roots.Add(go);
            Engine.Sync(go);
        }

        // world space = local positions and scales up the chain (rotation is not applied)
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = t.children.Find(c => c.go.name == part);
                if (next == null)
                {
                    // For an object built from a prefab, a missing path part is created through
                    // MakeChild instead of giving null as Unity does; other objects still get
                    // null.
                    if (!go.prefabMade) return null;
                    next = t.go.MakeChild(part).transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal float resumeAt;
        internal object waitOn;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
