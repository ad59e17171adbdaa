// Stand-in for UnityEngine.JsonUtility, backed by Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// Newtonsoft rules apply, so public properties are written too, unlike in Unity.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type);
    }
}
