// Stand-in for the Unity player loop: life cycle, frames, coroutines, deferred Destroy, main-thread posting.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int work;

        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }
        public static void Post(Action a) { posted.Enqueue(a); }
        public static void BeginWork() { Interlocked.Increment(ref work); }
        public static void EndWork() { Interlocked.Decrement(ref work); }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action a); n--)
            {
                try { a(); } catch (Exception e) { Report(e); }
            }
            var bs = behaviours.ToArray();
            foreach (var b in bs)
                if (b.enabledSeen && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (var b in bs)
                if (b.enabledSeen && b.started && !b.destroyed) Call(b, "Update");
            for (bool again = true; again; )
            {
                again = false;
                foreach (var co in coroutines.ToArray())
                    if (Ready(co)) { Step(co); again = true; }
            }
            foreach (var b in bs)
                if (b.enabledSeen && b.started && !b.destroyed) Call(b, "LateUpdate");
            // End-of-frame coroutines resume right after LateUpdate with nothing rendered, whereas
            // Unity resumes them after the frame has been rendered.
            foreach (var co in coroutines.Where(c => c.endOfFrame).ToArray())
                if (co.endOfFrame && !co.done) Step(co);
            foreach (var d in doomed.Where(d => d.Value <= Time.time + 1e-4f).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Wait(float seconds)
        {
            var clock = Stopwatch.StartNew();
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.Step - 1e-3));
            for (int i = 0; i < frames; i++) { Settle(clock); Frame(); }
            while ((work > 0 || !posted.IsEmpty) && clock.Elapsed.TotalSeconds < 15) { Settle(clock); Frame(); }
        }

        // lets background work in flight finish (or post) before a frame runs, so network replies take no game time
        static void Settle(Stopwatch clock)
        {
            while (work > 0 && posted.IsEmpty && clock.Elapsed.TotalSeconds < 15) Thread.Sleep(1);
        }

        public static void Reset()
        {
            foreach (var g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); doomed.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1;
            Resources.cache.Clear();
            AudioSource.Played.Clear();
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(r => r.activeSelf_ && !r.destroyed).Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                yield return g;
                var ch = g.transform.children;
                for (int i = ch.Count - 1; i >= 0; i--) if (ch[i].go.activeSelf_) stack.Push(ch[i].go);
            }
        }

        // ---- life cycle ----
        internal static void Sync(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) SyncComp(c);
            foreach (var t in g.transform.children.ToArray()) Sync(t.go);
        }

        internal static void SyncComp(Component c)
        {
            if (c.destroyed || !(c is MonoBehaviour)) return;
            if (!c.awoken && c.go.Live)
            {
                c.awoken = true;
                behaviours.Add(c);
                Call(c, "Awake");
            }
            bool live = c.go.Live;
            bool on = live && c.IsEnabled && !c.destroyed;
            if (on && !c.enabledSeen) { c.enabledSeen = true; Call(c, "OnEnable"); }
            else if (!on && c.enabledSeen)
            {
                c.enabledSeen = false;
                Call(c, "OnDisable");
                if (!live) StopCoroutines((MonoBehaviour)c, null);
            }
        }

        internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                g.dying = true;
                Sync(g);
                Kill(g);
                var p = g.transform.parent_;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity instead logs an error and
                // keeps the component.
                if (c is Transform) return;
                c.destroyed = true;
                if (c.enabledSeen) { c.enabledSeen = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                if (c.awoken) Call(c, "OnDestroy");
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
            }
            foreach (var t in g.transform.children.ToArray()) Kill(t.go);
            g.destroyed = true;
        }

        // ---- reflection calls ----
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        static void Call(Component c, string name) { Invoke(c, name, null); }

        internal static bool Invoke(Component c, string name, object arg)
        {
            var m = FindMethod(c.GetType(), name, arg != null);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                if (arg is string text && ps.Length == 1 && ps[0].ParameterType.IsPrimitive) // a typed "send" argument (slider values...)
                    arg = Convert.ChangeType(text, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                // Any message method returning IEnumerator, Update and LateUpdate included, is
                // started as a coroutine here; Unity reports an error for Update or LateUpdate
                // written as a coroutine.
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Debug.LogError(name + ": " + e.Message); }
            return true;
        }

        static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n')
                .Where(l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains(" UnityEngine.Engine.")).Select(l => l.TrimEnd())));
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (name == null || co.name == name)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || co.endOfFrame || co.lastFrame == Time.frameCount) return false;
            if (co.owner.destroyed) { co.done = true; return false; }
            if (co.waitOn is Coroutine c) return c.done;
            if (co.waitOn is WWW w) return w.isDone;
            return Time.time + 1e-4f >= co.resumeAt;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.endOfFrame = false; co.waitOn = null; co.resumeAt = 0;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator e: co.stack.Push(e); continue;
                    case Coroutine c: if (c.done) continue; co.waitOn = c; return;
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    case WWW w: co.waitOn = w; return;
                    default: return;
                }
            }
        }
    }
}
