// Stand-in for Unity's GameObject, plus prefab cloning (Instantiate) and inspector-reference filling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelf_ = true, prefabMade, asset, dying;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false) { Engine.roots.Add(this); }
        internal GameObject(string name, Transform parent, bool prefabMade)
        {
            this.name = name;
            this.prefabMade = prefabMade;
            var t = new Transform { go = this };
            comps.Add(t);
            if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
        }

        internal GameObject MakeChild(string name) { return new GameObject(name, transform, prefabMade); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)comps[0]; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return activeSelf_ && (transform.parent_ == null || transform.parent_.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool Live { get { return !destroyed && !dying && activeSelf_ && (transform.parent_ == null ? !asset : transform.parent_.go.Live); } }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            Engine.Sync(this);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            int stop = name.StartsWith("/") ? 1 : 0;
            foreach (var g in Engine.ActiveObjects())
            {
                var t = g.transform;
                int i = path.Length - 1;
                while (i >= stop && t != null && t.go.name == path[i]) { t = t.parent_; i--; }
                if (i < stop && (stop == 0 || t == null)) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that matches no active object gives null here, with no check that the tag is
            // defined; Unity throws for a tag that is not defined.
            return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = FindType(className);
            if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
            return AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (Has(rc.m_Type0) == null && CanMake(rc.m_Type0)) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            // On a prefab-made object, Inspector.Fill gives the new component's unset public
            // references generated children; Unity's AddComponent leaves such fields at their
            // defaults.
            if (prefabMade) Inspector.Fill(c);
            Engine.SyncComp(c);
            return c;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (!typeCache.TryGetValue(name, out Type t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
                if (t != null) typeCache[name] = t;
            }
            return t;
        }

        internal static bool CanMake(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform) && !t.ContainsGenericParameters;
        }

        internal Component Has(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = Has(type);
            // When the component is missing on a prefab-made, undestroyed object and the type can
            // be made, this stub adds and returns a new one; Unity's GetComponent never adds a
            // component and gives null.
            return c == null && prefabMade && !destroyed && CanMake(type) ? AddComponent(type) : c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal void Collect<T>(List<T> list, bool includeInactive, bool first)
        {
            if (!includeInactive && !activeSelf_) return;
            foreach (var c in comps) if (c is T t) { list.Add(t); if (first) return; }
            foreach (var child in transform.children.ToArray())
            {
                if (first && list.Count > 0) return;
                child.go.Collect(list, includeInactive, first);
            }
        }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(list, false, true);
            // When nothing is found, or the object is inactive, a prefab-made object falls back to
            // GetComponent, which may add the component; Unity gives null here.
            return list.Count == 0 && prefabMade ? GetComponent<T>() : list.FirstOrDefault(); // a prefab child carries it
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(list, includeInactive, false);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Ancestors are searched whether or not they are active, whereas Unity by default
            // skips components on inactive objects.
            for (var t = transform; t != null; t = t.parent_)
                foreach (var c in t.go.comps) if (c is T r) return r;
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Engine.Invoke(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    // Instantiate: deep clone of a hierarchy; references into the source hierarchy are remapped to the clones.
    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(GameObject src, Object wanted)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var top = Build(src, null, map, pairs);
            // Every instance field declared from the component's own type up to Component is
            // copied, private ones included, except delegates and collections other than arrays
            // and List<T>; Unity's Instantiate copies only serialized fields.
            foreach (var p in pairs)
                for (Type t = p.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(All))
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        object v = f.GetValue(p.Key);
                        if (v is ICollection && !(v is Array) && !IsList(v.GetType())) continue;
                        f.SetValue(p.Value, Remap(v, map));
                    }
            top.name = src.name + "(Clone)";
            Engine.roots.Add(top);
            Engine.Sync(top);
            return map[wanted];
        }

        static GameObject Build(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var d = new GameObject(s.name, parent, s.prefabMade) { activeSelf_ = s.activeSelf_, tag = s.tag, layer = s.layer };
            Transform st = s.transform, dt = d.transform;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            map[s] = d; map[st] = dt;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d;
                d.comps.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in st.children) Build(child.go, dt, map, pairs);
            return d;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (v != null && IsList(v.GetType()))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }

    // Null inspector references of prefab-made objects get children; sizes/values from InspectorValues.json
    // (a string value for a reference field is the child's path, for objects the prefab nests deeper; ".." climbs to the
    // parent, whose own component is used only if it has one; a prefab path as key lists the scripts that prefab held
    // though no code names them, and "child:inactive" for a child it held inactive; a key "object/type.field" is a value
    // for that script on an object of that name only).
    static class Inspector
    {
        static Dictionary<string, JsonElement> table;
        static readonly List<Type> making = new List<Type>();

        static Dictionary<string, JsonElement> Table
        {
            get
            {
                if (table == null)
                {
                    table = new Dictionary<string, JsonElement>();
                    var file = Resources.FindFile("InspectorValues");
                    if (file != null)
                        foreach (var p in JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement.EnumerateObject())
                            table[p.Name] = p.Value.Clone();
                }
                return table;
            }
        }

        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            making.Add(type);
            try
            {
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly) continue;
                        bool known = Table.TryGetValue(c.gameObject.name + "/" + type.Name + "." + f.Name, out JsonElement e) || Table.TryGetValue(type.Name + "." + f.Name, out e) || Table.TryGetValue(t.Name + "." + f.Name, out e);
                        Type ft = f.FieldType;
                        object cur = f.GetValue(c);
                        if (ft.IsArray)
                        {
                            if (cur == null || known) f.SetValue(c, MakeArray(c.gameObject, f.Name, ft.GetElementType(), known ? e : default(JsonElement)));
                        }
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        {
                            if (cur == null || known)
                            {
                                var list = (IList)Activator.CreateInstance(ft);
                                foreach (var v in MakeArray(c.gameObject, f.Name, ft.GetGenericArguments()[0], known ? e : default(JsonElement))) list.Add(v);
                                f.SetValue(c, list);
                            }
                        }
                        else if (known && IsRef(ft) && e.ValueKind == JsonValueKind.String) f.SetValue(c, MakeRef(c.gameObject, e.GetString(), ft));
                        else if (known) f.SetValue(c, Convert(e, ft));
                        else if (cur == null && IsRef(ft)) f.SetValue(c, MakeRef(c.gameObject, f.Name, ft));
                    }
            }
            finally { making.RemoveAt(making.Count - 1); }
        }

        internal static GameObject Parts(GameObject prefab, string path)
        {
            if (Table.TryGetValue(path, out JsonElement e))
                foreach (var p in e.EnumerateArray())
                {
                    string[] s = p.GetString().Split(':');
                    GameObject at = s.Length > 1 ? prefab.transform.Find(s[0]).gameObject : prefab;
                    if (s[s.Length - 1] == "inactive") at.SetActive(false); else at.AddComponent(s[s.Length - 1]);
                }
            return prefab;
        }

        static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object MakeRef(GameObject owner, string name, Type t)
        {
            bool up = name.StartsWith("..");
            for (; name.StartsWith(".."); name = name.Substring(2).TrimStart('/')) owner = owner.transform.parent.gameObject;
            if (t != typeof(GameObject) && t != typeof(Transform) && (!GameObject.CanMake(t) || making.Contains(t) && !up)) return null;
            var child = name == "" ? owner : owner.transform.Find(name).gameObject;
            if (up && child == owner && t != typeof(GameObject)) return child.Has(t);
            if (t == typeof(GameObject)) return child;
            return t == typeof(Transform) ? child.transform : child.GetComponent(t);
        }

        static Array MakeArray(GameObject owner, string name, Type elem, JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Array)
            {
                var vals = e.EnumerateArray().ToArray();
                var arr = Array.CreateInstance(elem, vals.Length);
                for (int i = 0; i < vals.Length; i++) arr.SetValue(Convert(vals[i], elem), i);
                return arr;
            }
            int n = e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;
            var a = Array.CreateInstance(elem, n);
            if (IsRef(elem)) for (int i = 0; i < n; i++) a.SetValue(MakeRef(owner, name + i, elem), i);
            return a;
        }

        static object Convert(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble(), t);
            return JsonSerializer.Deserialize(e.GetRawText(), t, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
