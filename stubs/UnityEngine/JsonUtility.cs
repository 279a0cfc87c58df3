// Stand-in for the Unity engine (Unity is the host and cannot run here): JsonUtility with Unity's rules, on Newtonsoft.Json.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Public and [SerializeField] fields of [Serializable] types only; keys are case-sensitive; missing keys keep
    // the defaults; nested objects and lists are never null after reading; strings may stay null.
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        internal static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            object target = Serialization.Create(type);
            Read(Parse(json), target, 0);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            Read(Parse(json), objectToOverwrite, 0);
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal)
            {
                return "{}";
            }
            JObject json = Write(obj, 0);
            StringWriter text = new StringWriter();
            JsonTextWriter writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 };
            json.WriteTo(writer);
            writer.Flush();
            return text.ToString();
        }

        private static JObject Parse(string json)
        {
            JToken token;
            try
            {
                token = JToken.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (!(token is JObject jsonObject))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return jsonObject;
        }

        private static void Read(JObject json, object target, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                object current = f.GetValue(target);
                if (json.TryGetValue(f.Name, StringComparison.Ordinal, out JToken token))
                {
                    f.SetValue(target, ReadValue(token, f.FieldType, current, depth));
                }
                else if (current == null)
                {
                    f.SetValue(target, Empty(f.FieldType, depth));
                }
            }
        }

        private static object ReadValue(JToken token, Type type, object current, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return current;
            }
            if (type == typeof(string))
            {
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                try
                {
                    return token.Type == JTokenType.Null ? current : token.ToObject(type);
                }
                catch (Exception)
                {
                    return current;
                }
            }
            Type element = Serialization.ElementType(type);
            if (element != null)
            {
                if (!(token is JArray array) || depth >= MaxDepth)
                {
                    return Serialization.NewCollection(type, 0);
                }
                IList list = Serialization.NewCollection(type, array.Count);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = ReadValue(array[i], element, Empty(element, depth + 1), depth + 1);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            if (Serialization.IsSerializableClass(type) && depth < MaxDepth)
            {
                object value = current ?? Serialization.Create(type);
                if (token is JObject nested)
                {
                    Read(nested, value, depth + 1);
                }
                else
                {
                    Complete(value, depth + 1);
                }
                return value;
            }
            return current;
        }

        // The value Unity gives a field that the JSON leaves out: empty objects and lists, nothing else.
        private static object Empty(Type type, int depth)
        {
            if (depth >= MaxDepth || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (Serialization.ElementType(type) != null)
            {
                return Serialization.NewCollection(type, 0);
            }
            if (Serialization.IsSerializableClass(type))
            {
                object value = Serialization.Create(type);
                Complete(value, depth + 1);
                return value;
            }
            return null;
        }

        private static void Complete(object target, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                if (f.GetValue(target) == null)
                {
                    f.SetValue(target, Empty(f.FieldType, depth));
                }
            }
        }

        private static JObject Write(object obj, int depth)
        {
            JObject json = new JObject();
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                JToken value = WriteValue(f.GetValue(obj), f.FieldType, depth);
                if (value != null)
                {
                    json[f.Name] = value;
                }
            }
            return json;
        }

        private static JToken WriteValue(object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return new JObject { ["instanceID"] = 0 };
            }
            if (type == typeof(string))
            {
                return new JValue((string)value ?? "");
            }
            if (type.IsEnum)
            {
                return new JValue(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return new JValue(value);
            }
            Type element = Serialization.ElementType(type);
            if (element != null)
            {
                JArray array = new JArray();
                if (value != null && depth < MaxDepth)
                {
                    foreach (object item in (IList)value)
                    {
                        array.Add(WriteValue(item ?? Empty(element, depth + 1), element, depth + 1) ?? JValue.CreateNull());
                    }
                }
                return array;
            }
            if (Serialization.IsSerializableClass(type) && depth < MaxDepth)
            {
                return Write(value ?? Serialization.Create(type), depth + 1);
            }
            return null;
        }
    }
}
