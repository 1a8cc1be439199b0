// Stands in for Unity's JsonUtility: real JSON over the fields Unity serializes (public or [SerializeField], of
// supported types); fields missing from the text keep their values, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// For types from UnityEngine's own assembly only public instance fields are taken, so a
        /// Rect, whose fields are private here, is written as {} and reads nothing back, where
        /// Unity writes and reads its x, y, width and height.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t) => t.Assembly == typeof(Object).Assembly
            ? t.GetFields(BindingFlags.Instance | BindingFlags.Public)
            : Serialized.Of(t).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType));

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            return (T)FromJsonOverwrite(json, Serialized.New(typeof(T)));
        }

        internal static object FromJsonOverwrite(string json, object target)
        {
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            // A component or other object given to overwrite takes the text's fields, as Unity's does.
            return target is Object && !(target is ScriptableObject) ? Members(doc.RootElement, target.GetType(), target) : Read(doc.RootElement, target.GetType(), target);
        }

        static object Read(JsonElement e, Type t, object into)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : into;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(Number(e)));
            // 64-bit whole numbers are read exactly: a double holds no more than 53 bits of them.
            if (t == typeof(ulong) && e.ValueKind == JsonValueKind.Number && e.TryGetUInt64(out var u)) return u;
            if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out var l)) return l;
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(Number(e), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, elem, null)).ToList() : new List<object>();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t)) return into;
            if (e.ValueKind != JsonValueKind.Object) return into;
            return Members(e, t, into ?? Serialized.New(t));
        }

        static object Members(JsonElement e, Type t, object o)
        {
            foreach (var f in Fields(t))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            return o;
        }

        static double Number(JsonElement e) => e.ValueKind == JsonValueKind.Number ? e.GetDouble()
            : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType(), 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v, Type t, int depth)
        {
            if (t == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)v ?? "")); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            // A whole float is written without a decimal point here (1f comes out as 1), where
            // Unity writes 1.0; both texts read back to the same number.
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (v is IList list)
            {
                var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(sb, list[i], elem, depth + 1); }
                sb.Append(']');
                return;
            }
            if (t.IsArray || t.IsGenericType) { sb.Append("[]"); return; }
            if (v == null) v = depth < 10 ? Serialized.New(t) : null;   // Unity writes a blank object for null
            sb.Append('{');
            bool first = true;
            if (v != null)
                foreach (var f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                    Write(sb, f.GetValue(v), f.FieldType, depth + 1);
                }
            sb.Append('}');
        }
    }
}
