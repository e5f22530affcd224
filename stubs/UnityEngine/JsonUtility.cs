// Stand-in for Unity's engine part JsonUtility (Unity itself can't be had here) and the serialized
// fields Instantiate copies: public (or [SerializeField]) instance fields, no properties or statics;
// nested [Serializable] classes/structs, List<T> and arrays, enums as numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(stream, options))
            {
                WriteObject(w, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            // Nothing here keeps out types derived from Object: FromJson builds a new instance of
            // any type, MonoBehaviour included. Unity throws an ArgumentException for such types
            // and allows only FromJsonOverwrite on them.
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        // Fields missing from the JSON keep their value.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
            {
                ReadObject(doc.RootElement, objectToOverwrite, 0);
            }
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serial.Fields(obj.GetType()))
            {
                if (Serial.Kind(f.FieldType) != Serial.None && Serial.Kind(f.FieldType) != Serial.Ref)
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            switch (Serial.Kind(t))
            {
                case Serial.Plain:
                    if (t == typeof(string))
                    {
                        w.WriteStringValue((string)v ?? "");
                    }
                    else if (v is bool flag)
                    {
                        w.WriteBooleanValue(flag);
                    }
                    else if (v is float f)
                    {
                        w.WriteNumberValue(float.IsFinite(f) ? f : 0);
                    }
                    else if (v is double d)
                    {
                        w.WriteNumberValue(double.IsFinite(d) ? d : 0);
                    }
                    else
                    {
                        w.WriteNumberValue(Convert.ToInt64(v));
                    }
                    break;
                case Serial.Array:
                case Serial.List:
                    w.WriteStartArray();
                    if (v != null)
                    {
                        foreach (object e in (IEnumerable)v)
                        {
                            WriteValue(w, e, Serial.ElementType(t), depth);
                        }
                    }
                    w.WriteEndArray();
                    break;
                case Serial.Nested:
                    // Null nested objects are written as default ones, as Unity does (10 levels deep).
                    if (v == null && depth <= 10)
                    {
                        v = Activator.CreateInstance(t, true);
                    }
                    if (v == null)
                    {
                        w.WriteStartObject();
                        w.WriteEndObject();
                    }
                    else
                    {
                        WriteObject(w, v, depth);
                    }
                    break;
                default:
                    w.WriteNullValue();
                    break;
            }
        }

        private static void ReadObject(JsonElement e, object obj, int depth)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in Serial.Fields(obj.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v))
                {
                    f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj), depth + 1));
                }
            }
        }

        // Returns the value read, or `existing` when the JSON does not fit the type.
        private static object ReadValue(JsonElement e, Type t, object existing, int depth)
        {
            switch (Serial.Kind(t))
            {
                case Serial.Plain:
                    if (t == typeof(string))
                    {
                        return e.ValueKind == JsonValueKind.String ? e.GetString() : existing;
                    }
                    if (t == typeof(bool))
                    {
                        return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : existing;
                    }
                    if (e.ValueKind != JsonValueKind.Number)
                    {
                        return existing;
                    }
                    if (t.IsEnum)
                    {
                        return Enum.ToObject(t, e.TryGetInt64(out long n) ? n : (long)e.GetDouble());
                    }
                    if (t == typeof(float) || t == typeof(double) || !e.TryGetInt64(out long l))
                    {
                        return Convert.ChangeType(e.GetDouble(), t);
                    }
                    return Convert.ChangeType(l, t);
                case Serial.Array:
                case Serial.List:
                    if (e.ValueKind != JsonValueKind.Array)
                    {
                        return existing;
                    }
                    Type et = Serial.ElementType(t);
                    IList list = t.IsArray ? Array.CreateInstance(et, e.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                    int i = 0;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        object val = ReadValue(item, et, Serial.Kind(et) == Serial.Nested ? Activator.CreateInstance(et, true) : Default(et), depth);
                        if (t.IsArray)
                        {
                            list[i++] = val;
                        }
                        else
                        {
                            list.Add(val);
                        }
                    }
                    return list;
                case Serial.Nested:
                    object target = existing ?? Activator.CreateInstance(t, true);
                    if (depth <= 10)
                    {
                        ReadObject(e, target, depth);
                    }
                    return target;
                default:
                    return existing;
            }
        }

        private static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
    }

    internal static class Serial
    {
        public const int None = 0, Plain = 1, Array = 2, List = 3, Nested = 4, Ref = 5;
        private static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Dictionary<Type, int> kinds = new Dictionary<Type, int>();

        // Serialized fields, base class first: public or [SerializeField], not static/readonly/[NonSerialized].
        public static List<FieldInfo> Fields(Type type)
        {
            if (!fields.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = list;
            }
            return list;
        }

        public static int Kind(Type t)
        {
            if (!kinds.TryGetValue(t, out int k))
            {
                kinds[t] = None;
                k = KindOf(t);
                kinds[t] = k;
            }
            return k;
        }

        private static int KindOf(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return t == typeof(IntPtr) || t == typeof(UIntPtr) || t == typeof(char) ? None : Plain;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Ref;
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return (t.IsArray && t.GetArrayRank() != 1) || Kind(ElementType(t)) == None ? None : t.IsArray ? Array : List;
            }
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
            return serializable && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) ? Nested : None;
        }

        public static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // Copies the serialized fields of src into dst; references into the cloned hierarchy are remapped.
        public static void Copy(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (Kind(f.FieldType) != None)
                {
                    f.SetValue(dst, Clone(f.GetValue(src), f.FieldType, map, depth + 1));
                }
            }
        }

        private static object Clone(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            switch (Kind(t))
            {
                case Ref:
                    return map.TryGetValue((Object)v, out Object m) ? m : v;
                case Array:
                case List:
                    Type et = ElementType(t);
                    var src = (IList)v;
                    IList list = t.IsArray ? System.Array.CreateInstance(et, src.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < src.Count; i++)
                    {
                        object e = Kind(et) == None ? src[i] : Clone(src[i], et, map, depth);
                        if (t.IsArray)
                        {
                            list[i] = e;
                        }
                        else
                        {
                            list.Add(e);
                        }
                    }
                    return list;
                case Nested:
                    if (depth > 10 || t.IsValueType)
                    {
                        return v;
                    }
                    object copy = Activator.CreateInstance(t, true);
                    Copy(v, copy, map, depth);
                    return copy;
                default:
                    return v;
            }
        }
    }
}
