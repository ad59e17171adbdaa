// Stand-in for UnityEngine's static services: Application, Screen, Time, Input (+Touch), PlayerPrefs
// (one JSON file in persistentDataPath), Debug (+ILogger) and Resources (folder beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Platform, system language, version and reachability are fixed values in this stub, not
        /// read from the host and build as in Unity.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static string version => "1.0.0";
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        public static void Quit()
        {
            Engine.SendMessageToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920 and the safe area covers all of it, while Unity
        /// reports the actual display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // Grows only by the simulated step here, not by wall-clock time as in Unity.
            realtimeSinceStartup += dt;
            frameCount++;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sPendingDown = new HashSet<KeyCode>(), sPendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always 0 in this stub, so no touches are ever reported, and GetTouch throws for every
        /// index, as Unity does for an index past touchCount.
        /// </summary>
        public static int touchCount => 0;

        public static bool GetKey(KeyCode key) => sHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => sUp.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held && sHeld.Add(key))
            {
                sPendingDown.Add(key);
            }
            else if (!held && sHeld.Remove(key))
            {
                sPendingUp.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            sDown.UnionWith(sPendingDown);
            sUp.UnionWith(sPendingUp);
            sPendingDown.Clear();
            sPendingUp.Clear();
        }

        internal static void EndFrame()
        {
            sDown.Clear();
            sUp.Clear();
        }

        internal static void ResetState()
        {
            sHeld.Clear();
            sPendingDown.Clear();
            sPendingUp.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store sStore = new Store();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload()
        {
            sStore = new Store();
            if (File.Exists(FilePath))
            {
                sStore = JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store();
            }
        }

        public static void Save()
        {
            // With an empty persistentDataPath nothing is written, so prefs last only in memory,
            // whereas Unity writes them to its platform store.
            if (!string.IsNullOrEmpty(Application.persistentDataPath))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(sStore, Formatting.Indented));
            }
        }

        static void Remove(string key)
        {
            sStore.ints.Remove(key);
            sStore.floats.Remove(key);
            sStore.strings.Remove(key);
        }

        public static bool HasKey(string key) => sStore.ints.ContainsKey(key) || sStore.floats.ContainsKey(key) || sStore.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Remove(key);
        public static void DeleteAll() => sStore = new Store();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => sStore.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => sStore.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => sStore.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Remove(key);
            sStore.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            sStore.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            sStore.strings[key] = value;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        static readonly bool sVerbose = Environment.GetEnvironmentVariable("STANDIN_LOG") == "1";

        public static ILogger unityLogger { get; } = new Logger();
        public static bool isDebugBuild => true;

        static void Write(string kind, object message, bool always)
        {
            // Log and LogWarning print only when the STANDIN_LOG environment variable is exactly
            // "1", whereas Unity logs them without such a switch; errors and exceptions print
            // whenever logEnabled is set, all to standard error.
            if ((always || sVerbose) && unityLogger.logEnabled)
            {
                Console.Error.WriteLine(kind + message);
            }
        }

        public static void Log(object message) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, false);
        public static void LogError(object message) => Write("Error: ", message, true);
        public static void LogException(Exception exception) => Write("Exception: ", exception, true);
    }

    public static class Resources
    {
        static Dictionary<string, List<string>> sIndex;

        internal static void ResetIndex() => sIndex = null;

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Files under Resources/ keyed by their path without extension, ignoring case.</summary>
        static List<string> Files(string path)
        {
            if (sIndex == null)
            {
                sIndex = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(Root))
                {
                    foreach (var file in Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories))
                    {
                        var rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                        int dot = rel.LastIndexOf('.');
                        var key = dot > rel.LastIndexOf('/') ? rel.Substring(0, dot) : rel;
                        if (!sIndex.TryGetValue(key, out var list))
                        {
                            sIndex[key] = list = new List<string>();
                        }
                        list.Add(file);
                    }
                }
            }
            sIndex.TryGetValue(Engine.Normalize(path), out var found);
            return found;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = Engine.Normalize(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var view = Engine.LoadView(path);
                return type == typeof(GameObject) ? view : view?.GetComponent(type);
            }
            string key = type.FullName + ":" + path;
            if (Engine.sAssetCache.TryGetValue(key, out var cached) && cached != null)
            {
                return cached;
            }
            Object result = null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                var files = Files(path);
                if (files != null)
                {
                    result = new TextAsset(File.ReadAllBytes(files[0]));
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // ScriptableObject assets come from a .json file at the same path, filled through
                // Json.NET, where Unity loads imported asset data; a parse error is logged and the
                // partly filled object is still returned and cached.
                var file = Files(path)?.Find(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
                if (file != null)
                {
                    var so = ScriptableObject.CreateInstance(type);
                    so.name = name;
                    Engine.sAssetCache[key] = so;
                    try
                    {
                        JsonConvert.PopulateObject(File.ReadAllText(file), so, AssetSettings);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Resources.Load " + path + ": " + e.Message);
                    }
                    return so;
                }
            }
            else if (!type.IsAbstract && type != typeof(Object))
            {
                // A fresh instance is made for any other concrete type even when no file exists at
                // path, unlike Unity, which returns null for a missing asset.
                result = (Object)Activator.CreateInstance(type, true);
            }
            if (result != null)
            {
                result.name = name;
                Engine.sAssetCache[key] = result;
            }
            return result;
        }

        static JsonSerializerSettings sSettings;

        static JsonSerializerSettings AssetSettings => sSettings ??= new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new AssetResolver(),
            Converters = { new AssetReferenceConverter() },
        };

        sealed class AssetResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = base.GetSerializableMembers(objectType);
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(SerializeField), false) && !members.Contains(f))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo)
                {
                    p.Writable = true;
                    p.Readable = true;
                }
                return p;
            }
        }

        /// <summary>UnityEngine.Object members are stored as resource paths (or inline objects for assets).</summary>
        sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.String)
                {
                    return Load((string)token, objectType);
                }
                if (token is JObject obj)
                {
                    var type = objectType;
                    if (obj["$type"] is JValue typeName)
                    {
                        var parts = ((string)typeName).Split(',', 2);
                        type = serializer.SerializationBinder.BindToType(parts.Length > 1 ? parts[1].Trim() : null, parts[0].Trim());
                        obj.Remove("$type");
                    }
                    if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        var so = ScriptableObject.CreateInstance(type);
                        serializer.Populate(obj.CreateReader(), so);
                        return so;
                    }
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue((value as Object)?.name);
        }
    }
}
