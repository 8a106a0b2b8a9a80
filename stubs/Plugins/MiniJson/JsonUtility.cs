// Stand-in for the MiniJson library's JsonUtility: JSON text <-> JsonValue, done by System.Text.Json.
using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJson
{
    public static class JsonUtility
    {
        public static string ToString(JsonValue json)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, json ?? new JsonValue());
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, JsonValue v)
        {
            switch (v.kind)
            {
                case JsonValue.Kind.Object:
                    w.WriteStartObject();
                    foreach (string k in v.keys) { w.WritePropertyName(k); Write(w, v.map[k]); }
                    w.WriteEndObject();
                    break;
                case JsonValue.Kind.Array:
                    w.WriteStartArray();
                    foreach (JsonValue e in v.items) Write(w, e);
                    w.WriteEndArray();
                    break;
                case JsonValue.Kind.String: w.WriteStringValue(v.text); break;
                case JsonValue.Kind.Null: w.WriteNullValue(); break;
                default: w.WriteRawValue(v.text); break;
            }
        }

        public static JsonValue ToObject(string str) { return Parse(str, false); }

        public static JsonValue ToObjectFromJS(string str) { return Parse(str, true); }

        static JsonValue Parse(string str, bool lenient)
        {
            if (str == null) return new JsonValue();
            try
            {
                var opts = new JsonDocumentOptions { AllowTrailingCommas = lenient, CommentHandling = lenient ? JsonCommentHandling.Skip : JsonCommentHandling.Disallow };
                using (var doc = JsonDocument.Parse(lenient ? FromJS(str) : str, opts))
                    return Convert(doc.RootElement);
            }
            catch (Exception) { return new JsonValue(); }
        }

        static JsonValue Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonValue o = JsonValue.Object();
                    foreach (JsonProperty p in e.EnumerateObject()) o.Add(p.Name, Convert(p.Value));
                    return o;
                case JsonValueKind.Array:
                    JsonValue a = JsonValue.Array();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(Convert(x));
                    return a;
                case JsonValueKind.String: return new JsonValue(JsonValue.Kind.String, e.GetString());
                case JsonValueKind.Number: return new JsonValue(JsonValue.Kind.Number, e.GetRawText());
                case JsonValueKind.True: return new JsonValue(JsonValue.Kind.Bool, "true");
                case JsonValueKind.False: return new JsonValue(JsonValue.Kind.Bool, "false");
                default: return new JsonValue();
            }
        }

        // JavaScript object literal -> strict JSON: single-quoted strings and bare keys get double quotes.
        static string FromJS(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"' || c == '\'')
                {
                    sb.Append('"');
                    for (i++; i < s.Length && s[i] != c; i++)
                    {
                        if (s[i] == '\\' && i + 1 < s.Length) { i++; if (s[i] != '\'') sb.Append('\\'); sb.Append(s[i]); }
                        else if (s[i] == '"') sb.Append("\\\"");
                        else sb.Append(s[i]);
                    }
                    sb.Append('"');
                }
                else if (char.IsLetter(c) || c == '_' || c == '$')
                {
                    int j = i;
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$')) j++;
                    string word = s.Substring(i, j - i);
                    int k = j;
                    while (k < s.Length && char.IsWhiteSpace(s[k])) k++;
                    sb.Append(k < s.Length && s[k] == ':' ? "\"" + word + "\"" : word);
                    i = j - 1;
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static string UnEscapeJavascriptString(string str)
        {
            if (str == null) return null;
            var sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c != '\\' || i + 1 >= str.Length) { sb.Append(c); continue; }
                c = str[++i];
                if (c == 'u' && i + 4 < str.Length) { sb.Append((char)System.Convert.ToInt32(str.Substring(i + 1, 4), 16)); i += 4; }
                else sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c);
            }
            return sb.ToString();
        }
    }
}
