// Stand-in for UnityEngine.JsonUtility: Newtonsoft.Json over the fields Unity serializes (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            /// <summary>
            /// Unity serializes a field of a custom class type only when that class is marked
            /// [Serializable], and never serializes Dictionary fields; this resolver checks
            /// neither, so such fields are written and read here.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
            => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, s_Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
            => JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
    }
}
