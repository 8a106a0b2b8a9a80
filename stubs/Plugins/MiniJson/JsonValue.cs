// Stand-in for the MiniJson library's JsonValue (a JSON DOM); parsing and writing are in JsonUtility (System.Text.Json).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MiniJson
{
    public class JsonValue
    {
        internal enum Kind { Null, Object, Array, String, Number, Bool }
        internal Kind kind;
        internal string text;   // string value, or number/bool text
        internal List<JsonValue> items;
        internal List<string> keys;
        internal Dictionary<string, JsonValue> map;

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal JsonValue(Kind k = Kind.Null, string t = null)
        {
            text = t;
            Become(k);
        }

        void Become(Kind k)
        {
            kind = k;
            if (k == Kind.Array) items = new List<JsonValue>();
            if (k == Kind.Object) { keys = new List<string>(); map = new Dictionary<string, JsonValue>(); }
        }

        public JsonValue() : this(Kind.Null) { }
        public static JsonValue Object() { return new JsonValue(Kind.Object); }
        public static JsonValue Array() { return new JsonValue(Kind.Array); }

        public JsonValue Get(string key)
        {
            JsonValue v;
            return kind == Kind.Object && key != null && map.TryGetValue(key, out v) ? v : new JsonValue();
        }

        public JsonValue Get(int index)
        {
            return kind == Kind.Array && index >= 0 && index < items.Count ? items[index] : new JsonValue();
        }

        public bool IsNull() { return kind == Kind.Null; }
        public bool IsArray() { return kind == Kind.Array; }
        public bool IsObject() { return kind == Kind.Object; }

        public int GetLength()
        {
            return kind == Kind.Array ? items.Count : kind == Kind.Object ? keys.Count : 0;
        }

        public string[] GetKeys() { return kind == Kind.Object ? keys.ToArray() : new string[0]; }

        public string GetString()
        {
            if (kind == Kind.Null) return null;
            if (kind == Kind.Object || kind == Kind.Array) return JsonUtility.ToString(this);
            return text;
        }

        double? Number()
        {
            if (kind == Kind.Bool) return text == "true" ? 1 : 0;
            double d;
            if ((kind == Kind.Number || kind == Kind.String) && double.TryParse(text, NumberStyles.Float, Inv, out d)) return d;
            return null;
        }

        long? Long()
        {
            long l;
            if ((kind == Kind.Number || kind == Kind.String) && long.TryParse(text, NumberStyles.Integer, Inv, out l)) return l;
            double? d = Number();
            return d.HasValue ? (long?)(long)d.Value : null;
        }

        public int GetInt() { return (int)(Long() ?? 0); }
        public long GetLong() { return Long() ?? 0; }
        public float GetFloat() { return (float)(Number() ?? 0); }
        public double GetDouble() { return Number() ?? 0; }

        public bool GetBoolean() { return TryGetBoolean(false); }

        public int TryGetInt(int defaultValue) { long? l = Long(); return l.HasValue ? (int)l.Value : defaultValue; }

        public bool TryGetBoolean(bool defaultValue)
        {
            bool b;
            if (kind == Kind.String && bool.TryParse(text, out b)) return b;
            double? d = Number();
            return d.HasValue ? d.Value != 0 : defaultValue;
        }

        public string TryGetString(string defaultValue) { return kind == Kind.Null ? defaultValue : GetString(); }

        public void Add(string key, JsonValue value)
        {
            if (kind == Kind.Null) Become(Kind.Object);
            if (!map.ContainsKey(key)) keys.Add(key);
            map[key] = value ?? new JsonValue();
        }

        public void Add(string key, string value) { Add(key, value == null ? new JsonValue() : new JsonValue(Kind.String, value)); }
        public void Add(string key, int value) { Add(key, new JsonValue(Kind.Number, value.ToString(Inv))); }
        public void Add(string key, long value) { Add(key, new JsonValue(Kind.Number, value.ToString(Inv))); }
        public void Add(string key, float value) { Add(key, new JsonValue(Kind.Number, value.ToString("R", Inv))); }
        public void Add(string key, double value) { Add(key, new JsonValue(Kind.Number, value.ToString("R", Inv))); }
        public void Add(string key, bool value) { Add(key, new JsonValue(Kind.Bool, value ? "true" : "false")); }

        public void Add(JsonValue value)
        {
            if (kind == Kind.Null) Become(Kind.Array);
            items.Add(value ?? new JsonValue());
        }

        public void Add(string value) { Add(value == null ? new JsonValue() : new JsonValue(Kind.String, value)); }
        public void Add(int value) { Add(new JsonValue(Kind.Number, value.ToString(Inv))); }

        public override string ToString() { return kind == Kind.String ? text : JsonUtility.ToString(this); }
    }
}
