// Stand-in for the Unity engine's JsonUtility: JSON of an object's public and [SerializeField] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Object.AnyInstance | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when value.GetType().IsPrimitive: return JsonValue.Create(c.ToDecimal(null));
                case IList list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list) array.Add(ToNode(item));
                    return array;
            }
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                object v = f.GetValue(value);
                if (v == null && f.FieldType == typeof(string)) v = "";
                else if (v == null && typeof(IList).IsAssignableFrom(f.FieldType)) v = new object[0];
                // A null field of a [Serializable] class type is written as JSON null here, where
                // Unity writes an instance with default field values.
                o[f.Name] = ToNode(v);
            }
            return o;
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(type == typeof(float) || type == typeof(double) ? (object)e.GetDouble() : e.GetDecimal(), type);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Read(item, element), i++);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            // This also builds MonoBehaviour types, which Unity's FromJson refuses with an
            // exception.
            object target = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, Read(value, f.FieldType));
            return target;
        }
    }
}
