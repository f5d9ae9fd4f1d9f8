// Stand-in for the Unity engine: JsonUtility, on Newtonsoft.Json with Unity's serialization rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Fields only (public or [SerializeField]; not static, const, readonly or [NonSerialized]);
    /// nested class or struct values only when [Serializable]; List&lt;T&gt; and arrays; no
    /// dictionaries, properties or object references; enums as numbers. A JSON value that does not
    /// fit its field leaves the field as it was.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Error = (sender, e) => e.ErrorContext.Handled = true
        });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var text = new StringWriter();
            using (var writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
            {
                s_Serializer.Serialize(writer, obj);
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            JObject token = Parse(json);
            return token.ToObject(type, s_Serializer);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JObject token = Parse(json);
            using (var reader = token.CreateReader())
            {
                s_Serializer.Populate(reader, objectToOverwrite);
            }
        }

        private static JObject Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            JToken token;
            try
            {
                token = JToken.Parse(json);
            }
            catch (JsonReaderException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            return token as JObject ?? throw new ArgumentException("JSON must represent an object type.");
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var names = new HashSet<string>();
                foreach (var f in Cloner.SerializedFields(objectType))
                {
                    if (Allowed(f.FieldType, 0) && names.Add(f.Name)) list.Add(f);
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.ValueProvider = new NullAsEmpty(p.ValueProvider, p.PropertyType);
                return p;
            }

            private static bool Allowed(Type t, int depth)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (typeof(Object).IsAssignableFrom(t) || depth > 0 && (t.IsArray || IsList(t))) return false;
                if (t.IsArray) return t.GetArrayRank() == 1 && Allowed(t.GetElementType(), 1);
                if (IsList(t)) return Allowed(t.GetGenericArguments()[0], 1);
                return Cloner.Serializable(t) && !t.IsGenericType;
            }

            private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Writes a null string as "" and a null array or list as [], as Unity does.</summary>
        private sealed class NullAsEmpty : IValueProvider
        {
            private readonly IValueProvider m_Inner;
            private readonly Type m_Type;

            public NullAsEmpty(IValueProvider inner, Type type)
            {
                m_Inner = inner;
                m_Type = type;
            }

            public void SetValue(object target, object value) => m_Inner.SetValue(target, value);

            public object GetValue(object target)
            {
                object v = m_Inner.GetValue(target);
                if (v != null) return v;
                if (m_Type == typeof(string)) return "";
                if (m_Type.IsArray) return Array.CreateInstance(m_Type.GetElementType(), 0);
                if (m_Type.IsGenericType && m_Type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(m_Type);
                // A null nested [Serializable] class field is written as null here, unlike Unity,
                // whose serializer writes such a field as an object holding its default values.
                return null;
            }
        }
    }
}
