// Stand-in for Unity's player loop and scene/asset machinery: the host-facing StandIn.Engine that
// plays Unity's part (frames, messages, coroutines, destroy, scenes, views, field fill, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public static event Action<float> FrameUpdate;
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }

        internal sealed class Scope
        {
            public bool View;
            public readonly List<Component> Comps = new List<Component>();
            public readonly HashSet<Component> Filled = new HashSet<Component>();
        }

        internal sealed class InvokeItem
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
        }

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> sCameras = new List<Camera>();
        internal static readonly List<BoxCollider2D> sBoxes = new List<BoxCollider2D>();
        internal static readonly List<Animator> sAnimators = new List<Animator>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<InvokeItem> sInvokes = new List<InvokeItem>();
        static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> sDelayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, AsyncOperation>> sPendingScenes = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Stack<Scope> sScopes = new Stack<Scope>();
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Func<GameObject>> sViewMakers = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Object> sAssetCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<long> sOverlaps = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<BoxCollider2D, BoxCollider2D>> sOverlapPairs = new Dictionary<long, KeyValuePair<BoxCollider2D, BoxCollider2D>>();
        static float sFixedAccumulator;
        static bool sInFrame;
        static bool sDirty;
        internal static string sActiveScene = "";

        // ---- host control ----

        public static void Reset(string persistentDataPath)
        {
            foreach (var go in sObjects.ToArray())
            {
                // Each object is only marked dead: no OnDisable or OnDestroy is sent, and the
                // clears below drop its coroutines and pending invokes, whereas Unity sends
                // OnDisable and OnDestroy when play ends.
                KillSilently(go);
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sCameras.Clear();
            sBoxes.Clear();
            sAnimators.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sPendingDestroy.Clear();
            sDelayedDestroy.Clear();
            sPendingScenes.Clear();
            sScopes.Clear();
            sAssetCache.Clear();
            sOverlaps.Clear();
            sOverlapPairs.Clear();
            sFixedAccumulator = 0;
            sActiveScene = "";
            QuitRequested = false;
            Time.ResetClock();
            Input.ResetState();
            Resources.ResetIndex();
            Debug.unityLogger.logEnabled = true;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => sScenes[name] = build;

        public static void RegisterView(string path, Func<GameObject> make) => sViewMakers[Normalize(path)] = make;

        public static void ClearRegistrations()
        {
            sScenes.Clear();
            sViewMakers.Clear();
        }

        /// <summary>Inside a frame the load happens at its end (as SceneManager does); outside a frame at once.</summary>
        public static void LoadScene(string name)
        {
            sPendingScenes.Add(new KeyValuePair<string, AsyncOperation>(name, null));
            if (!sInFrame)
            {
                EndOfFrame();
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame(1f / 60f);
            }
        }

        public static void Frame(float dt)
        {
            sInFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                foreach (var mb in sBehaviours.ToArray())
                {
                    if (!mb.mStarted && mb.mAwoken && IsLive(mb))
                    {
                        mb.mStarted = true;
                        Send(mb, "Start");
                    }
                }
                sFixedAccumulator += Time.deltaTime;
                // Only the fixed-step backlog is capped, at 1/3 s (with a 0.02 s step that is at
                // most 16 FixedUpdates in one frame); Update still gets the full dt, whereas Unity
                // caps Time.deltaTime itself at maximumDeltaTime.
                if (sFixedAccumulator > 1f / 3f)
                {
                    sFixedAccumulator = 1f / 3f;
                }
                float frameDelta = Time.deltaTime;
                while (Time.fixedDeltaTime > 0 && sFixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    sFixedAccumulator -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    SendAll("FixedUpdate");
                    StepPhysics();
                }
                Time.deltaTime = frameDelta;
                SendAll("Update");
                RunCoroutines();
                RunInvokes();
                foreach (var animator in sAnimators.ToArray())
                {
                    if (!animator.mDead && animator.isActiveAndEnabled)
                    {
                        animator.Advance(Time.deltaTime);
                    }
                }
                try
                {
                    FrameUpdate?.Invoke(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                SendAll("LateUpdate");
                EndOfFrame();
                Input.EndFrame();
            }
            finally
            {
                sInFrame = false;
            }
        }

        public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        public static void SetMouseButton(int button, bool held) => Input.SetKey(KeyCode.Mouse0 + button, held);

        /// <summary>Sends a message (e.g. OnApplicationFocus, OnApplicationPause) to every live behaviour.</summary>
        public static void SendMessageToAll(string name, object arg)
        {
            foreach (var mb in sBehaviours.ToArray())
            {
                if (!mb.mDead && mb.mAwoken && mb.gameObject.activeInHierarchy)
                {
                    var m = FindMessage(mb.GetType(), name, arg == null ? 0 : 1);
                    if (m != null)
                    {
                        Call(mb, m, arg == null ? null : new[] { arg });
                    }
                }
            }
        }

        /// <summary>Root objects of the scene (creation order), then those kept by DontDestroyOnLoad.</summary>
        public static IEnumerable<GameObject> RootObjects()
        {
            var roots = sObjects.Where(g => !g.mDead && !g.mIsView && g.transform.parent == null).ToList();
            return roots.Where(g => !g.mKeep).Concat(roots.Where(g => g.mKeep)).ToList();
        }

        // ---- object registry, scopes and messages ----

        internal static bool IsLive(MonoBehaviour mb) => !mb.mDead && !mb.mDeferred && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void OnGameObjectCreated(GameObject go)
        {
            if (sScopes.Count > 0 && sScopes.Peek().View)
            {
                go.mIsView = true;
            }
            sObjects.Add(go);
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            if (!go.mIsView)
            {
                switch (c)
                {
                    case MonoBehaviour mb: sBehaviours.Add(mb); break;
                    case Camera cam: sCameras.Add(cam); break;
                    case BoxCollider2D box: sBoxes.Add(box); break;
                    case Animator animator: sAnimators.Add(animator); break;
                }
            }
            if (c is Canvas && c.transform is RectTransform rt)
            {
                // Sized once, when the Canvas is added, to the screen size of that moment; Unity
                // keeps a screen-space overlay canvas matched to the screen as it changes.
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            }
            if (sScopes.Count > 0)
            {
                c.mDeferred = true;
                sScopes.Peek().Comps.Add(c);
            }
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            // Only the first type of each RequireComponent attribute is added; Unity's attribute
            // can name up to three types and adds each one that is missing.
            foreach (var attr in type.GetCustomAttributes<RequireComponent>(true))
            {
                var need = attr.m_Type0;
                if (need != null && typeof(Component).IsAssignableFrom(need) && !need.IsAbstract && go.GetComponent(need) == null)
                {
                    AddComponent(go, need);
                }
            }
            bool own = sScopes.Count == 0;
            var scope = own ? PushScope(go.mIsView) : null;
            var c = Attach(go, type);
            if (own)
            {
                EndScope(scope, true);
            }
            return c;
        }

        internal static Scope PushScope(bool view)
        {
            var s = new Scope { View = view };
            sScopes.Push(s);
            return s;
        }

        /// <summary>Fills null serialized fields, closes the scope, then runs Awake/OnEnable of its live components.</summary>
        internal static void EndScope(Scope scope, bool fill)
        {
            if (fill)
            {
                for (int i = 0; i < scope.Comps.Count; i++)
                {
                    var c = scope.Comps[i];
                    if (scope.Filled.Add(c) && !c.mDead)
                    {
                        FillFields(c, c.GetType(), c, 0, scope);
                    }
                }
            }
            sScopes.Pop();
            foreach (var c in scope.Comps)
            {
                c.mDeferred = false;
            }
            if (scope.View)
            {
                return;
            }
            foreach (var c in scope.Comps)
            {
                if (!c.mDead && !c.gameObject.mIsView && c.gameObject.activeInHierarchy)
                {
                    Activate(c);
                }
            }
        }

        internal static void RunBuild(Action build, bool view)
        {
            var scope = PushScope(view);
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndScope(scope, true);
            }
        }

        internal static void Activate(Component c)
        {
            if (c.mDeferred || c.mDead)
            {
                return;
            }
            c.mAwoken = true;
            if (!(c is MonoBehaviour mb))
            {
                return;
            }
            if (!mb.mAwakeSent)
            {
                mb.mAwakeSent = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.mEnabledSent && !mb.mDead && mb.gameObject.activeInHierarchy)
            {
                mb.mEnabledSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.mEnabledSent)
                {
                    mb.mEnabledSent = false;
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.mActiveSelf)
            {
                return;
            }
            foreach (var c in go.mComponents.ToArray())
            {
                Activate(c);
            }
            foreach (var child in go.transform.mChildren.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        internal static void DeactivateTree(GameObject go)
        {
            if (!go.mActiveSelf)
            {
                return;
            }
            foreach (var c in go.mComponents.ToArray())
            {
                Deactivate(c);
            }
            foreach (var child in go.transform.mChildren.ToArray())
            {
                DeactivateTree(child.gameObject);
            }
        }

        internal static void OnActiveChanged(GameObject go, bool now)
        {
            if (go.mIsView)
            {
                return;
            }
            if (now)
            {
                ActivateTree(go);
            }
            else
            {
                bool keep = go.mActiveSelf;
                go.mActiveSelf = true;
                DeactivateTree(go);
                go.mActiveSelf = keep;
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && !mb.mDeferred && mb.mAwakeSent && !mb.gameObject.mIsView && mb.gameObject.activeInHierarchy)
            {
                if (mb.enabled && !mb.mEnabledSent)
                {
                    mb.mEnabledSent = true;
                    Send(mb, "OnEnable");
                }
                else if (!mb.enabled && mb.mEnabledSent)
                {
                    mb.mEnabledSent = false;
                    Send(mb, "OnDisable");
                }
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> sMessages = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            if (sMessages.TryGetValue((type, name, argc), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                // Only name and parameter count are matched, so a message with a wrongly typed
                // parameter is still tried and its failure logged by Call; Unity reports such a
                // signature as a script error and ignores the message.
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
                if (found != null)
                {
                    break;
                }
            }
            sMessages[(type, name, argc)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var m = FindMessage(mb.GetType(), name, withArg ? 1 : 0);
            if (m != null)
            {
                Call(mb, m, withArg ? new[] { arg } : null);
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                // Any message that returns an IEnumerator becomes a coroutine here, Awake and
                // Update included; in Unity, Awake and Update cannot be coroutines, though Start
                // and the trigger messages can.
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.mDead)
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        static void SendAll(string name)
        {
            // Behaviours are called in the order they were registered; no script execution order,
            // such as [DefaultExecutionOrder], is applied, which Unity would honour.
            foreach (var mb in sBehaviours.ToArray())
            {
                if (mb.mStarted && IsLive(mb))
                {
                    var m = FindMessage(mb.GetType(), name, 0);
                    if (m != null)
                    {
                        Call(mb, m, null);
                    }
                }
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy && !owner.mDeferred)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { mOwner = owner };
            co.mStack.Push(routine);
            co.Step();
            if (!co.mDone)
            {
                sCoroutines.Add(co);
            }
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in sCoroutines)
            {
                if (co.mOwner == (object)owner)
                {
                    co.mDone = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in sCoroutines.ToArray())
            {
                if (!co.mDone && co.mOwner.mDead)
                {
                    co.mDone = true;
                }
                if (!co.mDone && co.Ready())
                {
                    co.Step();
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        static void RunInvokes()
        {
            foreach (var item in sInvokes.ToArray())
            {
                if (item.Target.mDead)
                {
                    sInvokes.Remove(item);
                }
                else if (Time.time >= item.Time && sInvokes.Remove(item))
                {
                    var m = FindMessage(item.Target.GetType(), item.Method, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + item.Target.GetType().Name + "." + item.Method + " couldn't be called.");
                    }
                    else
                    {
                        Call(item.Target, m, null);
                    }
                }
            }
        }

        // ---- destroy and scenes ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            if (t > 0)
            {
                sDelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
            else if (!sPendingDestroy.Contains(obj))
            {
                sPendingDestroy.Add(obj);
            }
        }

        static void EndOfFrame()
        {
            for (int i = sDelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (sDelayedDestroy[i].Value <= Time.time)
                {
                    Destroy(sDelayedDestroy[i].Key, 0);
                    sDelayedDestroy.RemoveAt(i);
                }
            }
            FlushDestroys();
            while (sPendingScenes.Count > 0)
            {
                var load = sPendingScenes[0];
                sPendingScenes.RemoveAt(0);
                LoadSceneNow(load.Key);
                // An async load finishes at the next end of frame, its progress going straight
                // from 0 to 1; Unity's LoadSceneAsync runs over later frames and reports progress
                // in between.
                load.Value?.Finish();
                FlushDestroys();
            }
            if (sDirty)
            {
                sDirty = false;
                sObjects.RemoveAll(o => o.mDead);
                sBehaviours.RemoveAll(o => o.mDead);
                sCameras.RemoveAll(o => o.mDead);
                sBoxes.RemoveAll(o => o.mDead);
                sAnimators.RemoveAll(o => o.mDead);
            }
        }

        static void FlushDestroys()
        {
            for (int i = 0; i < sPendingDestroy.Count; i++)
            {
                DestroyNow(sPendingDestroy[i]);
            }
            sPendingDestroy.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.mDead)
            {
                return;
            }
            sDirty = true;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    OnActiveChanged(go, false);
                }
                DestroyTree(go);
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c.gameObject.activeInHierarchy)
                {
                    Deactivate(c);
                }
                KillComponent(c);
                c.gameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mDead = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.mComponents.ToArray())
            {
                KillComponent(c);
            }
            foreach (var child in go.transform.mChildren.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.mDead = true;
        }

        static void KillComponent(Component c)
        {
            if (c.mDead)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.mAwakeSent)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.mDead = true;
        }

        static void KillSilently(GameObject go)
        {
            go.mDead = true;
            foreach (var c in go.mComponents)
            {
                c.mDead = true;
            }
        }

        static void LoadSceneNow(string name)
        {
            if (!sScenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in sObjects.ToArray())
            {
                if (!go.mDead && !go.mIsView && !go.mKeep && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();
            foreach (var pair in sDelayedDestroy.ToArray())
            {
                if (pair.Key == null)
                {
                    sDelayedDestroy.Remove(pair);
                }
            }
            sActiveScene = name;
            RunBuild(build, false);
        }

        internal static AsyncOperation QueueScene(string name, bool async)
        {
            var op = async ? new AsyncOperation() : null;
            sPendingScenes.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        // ---- views and resources ----

        internal static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        internal static GameObject LoadView(string path)
        {
            path = Normalize(path);
            if (sAssetCache.TryGetValue("view:" + path, out var cached) && cached != null)
            {
                return (GameObject)cached;
            }
            GameObject view = null;
            if (sViewMakers.TryGetValue(path, out var make))
            {
                RunBuild(() => view = make(), true);
            }
            else
            {
                string last = path.Substring(path.LastIndexOf('/') + 1);
                var type = FindComponentType(last);
                if (type == null)
                {
                    return null;
                }
                RunBuild(() =>
                {
                    view = new GameObject(last);
                    view.AddComponent(type);
                }, true);
            }
            if (view != null)
            {
                MarkView(view);
                sAssetCache["view:" + path] = view;
            }
            return view;
        }

        static void MarkView(GameObject go)
        {
            go.mIsView = true;
            foreach (var child in go.transform.mChildren)
            {
                MarkView(child.gameObject);
            }
        }

        static Dictionary<string, Type> sTypesByName;

        internal static Type FindComponentType(string name)
        {
            if (sTypesByName == null)
            {
                sTypesByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in types)
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !sTypesByName.ContainsKey(t.Name))
                        {
                            sTypesByName[t.Name] = t;
                        }
                    }
                }
            }
            sTypesByName.TryGetValue(name ?? "", out var found);
            return found;
        }

        // ---- serialized-field fill (Unity never leaves serialized references null) ----

        static readonly Dictionary<Type, FieldInfo[]> sFieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Fields Unity would serialize: public or [SerializeField], not [NonSerialized], not static or readonly; engine types: every non-[NonSerialized] field.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (sFieldCache.TryGetValue(type, out var fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Compiler-generated fields, such as auto-property backing fields, are skipped
                    // even when marked [field: SerializeField], which Unity does serialize.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(CompilerGeneratedAttribute)) && !engine)
                    {
                        continue;
                    }
                    if (engine || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        if (CanSerialize(f.FieldType, engine))
                        {
                            list.Add(f);
                        }
                    }
                }
            }
            fields = list.ToArray();
            sFieldCache[type] = fields;
            return fields;
        }

        internal static bool CanSerialize(Type t, bool engine)
        {
            // Every value type passes here; Unity serializes only primitives, enums, its own
            // structs and structs marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // The element check recurses, so collections of collections such as List<int[]>
                // pass, which Unity does not serialize.
                return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), engine);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CanSerialize(t.GetGenericArguments()[0], engine);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return engine;
            }
            if (t.IsInterface || t.IsAbstract || t == typeof(object) || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return t.IsClass && (IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false));
        }

        static void FillFields(object target, Type type, Component owner, int depth, Scope scope)
        {
            // Filling stops after three levels of nested objects; Unity's serializer goes down to
            // a depth of ten.
            if (IsEngineType(type) && depth > 0 || depth > 3 || target is Component && IsEngineType(type))
            {
                return;
            }
            foreach (var f in SerializedFields(type))
            {
                if (IsEngineType(f.DeclaringType) || f.GetValue(target) != null)
                {
                    continue;
                }
                var value = MakeFill(f.FieldType, f.Name, owner, depth, scope);
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        static object MakeFill(Type t, string name, Component owner, int depth, Scope scope)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            // A null GameObject or component field gets a new child object named after the field,
            // carrying that component (itself filled in turn), and other Object fields below get a
            // new instance; in Unity an unassigned object reference simply stays null.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (depth >= 3 || t.IsAbstract)
                {
                    return null;
                }
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject))
                {
                    return child;
                }
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    return child.transform;
                }
                var c = child.AddComponent(t);
                if (c != null && scope.Filled.Add(c))
                {
                    FillFields(c, t, c, depth + 1, scope);
                }
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t == typeof(Object))
                {
                    return null;
                }
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                if (typeof(ScriptableObject).IsAssignableFrom(t) && depth < 3)
                {
                    FillFields(asset, t, owner, depth + 1, scope);
                }
                return asset;
            }
            if (depth < 3 && CanSerialize(t, false) && t.IsClass && !IsEngineType(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                || t.IsClass && IsEngineType(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var inst = Activator.CreateInstance(t, true);
                if (!IsEngineType(t))
                {
                    FillFields(inst, t, owner, depth + 1, scope);
                }
                return inst;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            bool own = sScopes.Count == 0;
            var scope = own ? PushScope(false) : sScopes.Peek();
            var root = CopyTree(srcGo, null, map, scope);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
                else if (pair.Key is Transform tf)
                {
                    CopyFields(tf, pair.Value, map);
                }
            }
            root.name = srcGo.name + "(Clone)";
            if (own)
            {
                EndScope(scope, false);
            }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, Scope scope)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.mActiveSelf = src.mActiveSelf;
            if (parent != null)
            {
                go.transform.mParent = parent;
                parent.mChildren.Add(go.transform);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            scope.Filled.Add(go.transform);
            foreach (var c in src.mComponents)
            {
                if (!(c is Transform) && !c.mDead)
                {
                    var copy = Attach(go, c.GetType());
                    scope.Filled.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (var child in src.transform.mChildren)
            {
                if (!child.gameObject.mDead)
                {
                    CopyTree(child.gameObject, go.transform, map, scope);
                }
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out var m) ? m : o;
            }
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || depth > 10)
            {
                return v;
            }
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            // Within one clone, a plain object held by several fields is copied once and stays
            // shared; Unity's serializer gives each field its own copy unless [SerializeReference]
            // is used.
            if (map.TryGetValue(v, out var done))
            {
                return done;
            }
            if (CanSerialize(t, false) || IsEngineType(t))
            {
                var inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = inst;
                foreach (var f in SerializedFields(t))
                {
                    f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
                }
                return inst;
            }
            return v;
        }

        // ---- 2D triggers ----

        static void StepPhysics()
        {
            var live = new List<BoxCollider2D>();
            foreach (var b in sBoxes)
            {
                if (!b.mDead && b.enabled && b.gameObject.activeInHierarchy)
                {
                    live.Add(b);
                }
            }
            BlockBodies(live);
            var now = new HashSet<long>();
            for (int i = 0; i < live.Count; i++)
            {
                var a = live[i];
                // Overlap is tested between axis-aligned Rects, touching edges included; Unity's
                // 2D physics tests the boxes' actual, possibly rotated, shapes.
                var ra = a.WorldBox();
                var bodyA = a.attachedRigidbody;
                for (int j = i + 1; j < live.Count; j++)
                {
                    var b = live[j];
                    if (bodyA != null && (object)bodyA == b.attachedRigidbody || a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    var rb = b.WorldBox();
                    // Every overlapping pair gets OnTriggerEnter2D and later OnTriggerExit2D,
                    // whether or not either box is a trigger or has a Rigidbody2D, and no
                    // OnTriggerStay2D is sent; Unity needs a trigger and a Rigidbody2D in the
                    // pair, sends collision messages for solid pairs, and sends stay messages
                    // while they overlap.
                    if (ra.xMin <= rb.xMax && rb.xMin <= ra.xMax && ra.yMin <= rb.yMax && rb.yMin <= ra.yMax)
                    {
                        long key = PairKey(a, b);
                        now.Add(key);
                        if (!sOverlaps.Contains(key))
                        {
                            sOverlapPairs[key] = new KeyValuePair<BoxCollider2D, BoxCollider2D>(a, b);
                            Trigger(a, b, "OnTriggerEnter2D");
                        }
                    }
                }
            }
            foreach (var key in sOverlaps)
            {
                if (!now.Contains(key) && sOverlapPairs.TryGetValue(key, out var pair))
                {
                    sOverlapPairs.Remove(key);
                    Trigger(pair.Key, pair.Value, "OnTriggerExit2D");
                }
            }
            sOverlaps.Clear();
            sOverlaps.UnionWith(now);
        }

        /// <summary>
        /// Unity's solver keeps a dynamic body out of other solid colliders: a body whose own solid box
        /// moved since the last step (MovePosition or a transform write) into another enabled solid box
        /// not of its body has that move cut back, on the axis it came in by, so the boxes touch.
        /// </summary>
        static void BlockBodies(List<BoxCollider2D> live)
        {
            const float eps = 1e-4f;
            foreach (var box in live)
            {
                var body = box.attachedRigidbody;
                if (box.isTrigger || body == null || body.gameObject != box.gameObject)
                {
                    continue;
                }
                var t = box.transform;
                foreach (var other in live)
                {
                    if (!body.mStepped || other.isTrigger || (object)other.attachedRigidbody == body)
                    {
                        continue;
                    }
                    Rect r = box.WorldBox(), o = other.WorldBox();
                    if (r.xMax <= o.xMin + eps || o.xMax <= r.xMin + eps || r.yMax <= o.yMin + eps || o.yMax <= r.yMin + eps)
                    {
                        continue;
                    }
                    // Which side each box was on at the last step (the other body may have moved too).
                    var otherBody = other.attachedRigidbody;
                    Vector3 d = t.position - body.mStepPosition, cut = Vector3.zero;
                    Vector3 g = d - (otherBody != null && otherBody.mStepped ? otherBody.transform.position - otherBody.mStepPosition : Vector3.zero);
                    if (d.x > 0 && r.xMax - g.x <= o.xMin + eps || d.x < 0 && r.xMin - g.x >= o.xMax - eps)
                    {
                        cut.x = d.x > 0 ? Math.Max(o.xMin - r.xMax, -d.x) : Math.Min(o.xMax - r.xMin, -d.x);
                    }
                    else if (d.y > 0 && r.yMax - g.y <= o.yMin + eps || d.y < 0 && r.yMin - g.y >= o.yMax - eps)
                    {
                        cut.y = d.y > 0 ? Math.Max(o.yMin - r.yMax, -d.y) : Math.Min(o.yMax - r.yMin, -d.y);
                    }
                    t.position += cut;
                }
                body.mStepped = true;
                body.mStepPosition = t.position;
            }
        }

        static long PairKey(Object a, Object b)
        {
            long x = RuntimeHelpers.GetHashCode(a), y = RuntimeHelpers.GetHashCode(b);
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        static void Trigger(BoxCollider2D a, BoxCollider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (self.mDead)
            {
                return;
            }
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (var go in targets)
            {
                foreach (var c in go.mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDead && mb.mAwakeSent && go.activeInHierarchy)
                    {
                        Send(mb, message, other, true);
                    }
                }
            }
        }
    }
}
