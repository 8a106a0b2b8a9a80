// Stand-in for the HOTween tween library: tweens public properties/fields by name over game time (ease out quad),
// driven by a runner MonoBehaviour on an object named "HOTween", made on demand.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent callbackData);
    }

    public class TweenEvent
    {
        public object[] parms { get; internal set; }
    }

    public class TweenParms
    {
        internal readonly List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        public TweenParms Prop(string propName, object endValOrPlugin) { return Prop(propName, endValOrPlugin, false); }

        public TweenParms Prop(string propName, object endValOrPlugin, bool isRelative)
        {
            props.Add(Tuple.Create(propName, endValOrPlugin, isRelative));
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
        {
            onCompleteWParms = function;
            completeParms = funcParms;
            return this;
        }
    }

    public class Tweener
    {
        class Channel { public Func<object> get; public Action<object> set; public object end; public bool relative; public float[] from, to; public Type type; }

        readonly object target_;
        readonly float duration_;
        readonly TweenParms parms_;
        readonly List<Channel> channels_ = new List<Channel>();
        float time_;
        bool paused_, started_;
        internal bool killed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            target_ = target; duration_ = duration; parms_ = parms;
            foreach (var p in parms.props)
            {
                var c = new Channel { end = p.Item2, relative = p.Item3 };
                PropertyInfo pi = target.GetType().GetProperty(p.Item1, BindingFlags.Public | BindingFlags.Instance);
                FieldInfo fi = target.GetType().GetField(p.Item1, BindingFlags.Public | BindingFlags.Instance);
                if (pi != null && pi.CanWrite) { c.type = pi.PropertyType; c.get = () => pi.GetValue(target); c.set = v => pi.SetValue(target, v); }
                else if (fi != null) { c.type = fi.FieldType; c.get = () => fi.GetValue(target); c.set = v => fi.SetValue(target, v); }
                else { Debug.LogWarning("HOTween: no property " + p.Item1 + " on " + target.GetType().Name); continue; }
                channels_.Add(c);
            }
        }

        public void Play() { paused_ = false; }
        public void Pause() { paused_ = true; }
        public void Kill() { killed = true; }

        internal void Update(float dt)
        {
            if (paused_ || killed) return;
            if (target_ is UnityEngine.Object && (UnityEngine.Object)target_ == null) { killed = true; return; }
            if (!started_)
            {
                started_ = true;
                foreach (Channel c in channels_)
                {
                    c.from = ToFloats(c.get());
                    c.to = ToFloats(c.end);
                    if (c.relative) for (int i = 0; i < c.to.Length; i++) c.to[i] += c.from[i];
                }
            }
            time_ += dt;
            float t = duration_ > 0f ? Mathf.Clamp01(time_ / duration_) : 1f;
            // The ease here is always out-quad, which is HOTween's default ease, but TweenParms in
            // this stub offers no way to choose another.
            float e = -t * (t - 2f);
            foreach (Channel c in channels_)
            {
                float[] v = new float[c.from.Length];
                for (int i = 0; i < v.Length; i++) v[i] = c.from[i] + (c.to[Math.Min(i, c.to.Length - 1)] - c.from[i]) * e;
                c.set(FromFloats(c.type, v));
            }
            if (t < 1f) return;
            killed = true;
            if (parms_.onComplete != null) parms_.onComplete();
            if (parms_.onCompleteWParms != null) parms_.onCompleteWParms(new TweenEvent { parms = parms_.completeParms });
        }

        static float[] ToFloats(object v)
        {
            if (v is Vector3) { Vector3 a = (Vector3)v; return new[] { a.x, a.y, a.z }; }
            if (v is Vector2) { Vector2 a = (Vector2)v; return new[] { a.x, a.y }; }
            if (v is Color) { Color a = (Color)v; return new[] { a.r, a.g, a.b, a.a }; }
            if (v is Quaternion) { Vector3 a = ((Quaternion)v).eulerAngles; return new[] { a.x, a.y, a.z }; }
            // Any end value other than Vector3, Vector2, Color or Quaternion goes through
            // Convert.ToSingle, so this stub cannot take a tween plugin object as endValOrPlugin,
            // unlike HOTween, which accepts a plugin in place of an end value.
            return new[] { Convert.ToSingle(v) };
        }

        static object FromFloats(Type type, float[] v)
        {
            if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
            if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
            if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v[3]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
            if (type == typeof(int)) return Mathf.RoundToInt(v[0]);
            return Convert.ChangeType(v[0], type);
        }
    }

    public class HOTween
    {
        static readonly List<Tweener> tweens_ = new List<Tweener>();
        static Runner runner_;

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tweener t in tweens_.ToArray()) t.Update(Time.deltaTime);
                tweens_.RemoveAll(t => t.killed);
            }
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner_ == null)
            {
                tweens_.Clear();
                runner_ = new GameObject("HOTween").AddComponent<Runner>();
            }
            Tweener t = new Tweener(target, duration, parms);
            tweens_.Add(t);
            return t;
        }

        public static Tweener To(object target, float duration, string propName, object endVal)
        {
            return To(target, duration, new TweenParms().Prop(propName, endVal));
        }
    }
}
