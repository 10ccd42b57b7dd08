// Host side of the engine stand-in. This is not an engine class: it plays the part of the engine's
// player loop for a caller (the example, a test) that lays out a scene in code.
//
//   EngineHost.Reset();                         // cleared world, PlayerPrefs and game statics
//   var go = new GameObject("Player");          // lay out objects and set their fields; while the
//   go.AddComponent<Foo>().bar = ...;            // scene is loading no message is delivered
//   var prefab = EngineHost.Prefab("Rocket");   // an object kept outside the scene (no messages)
//   EngineHost.RegisterScene("Level", Build);    // scenes that LoadScene/LoadLevel can load by name
//   EngineHost.Begin();                         // end of loading: Awake and OnEnable, in order
//   EngineHost.SetAxis("Horizontal", 1);        // input for the next frames (keys, mouse, axes)
//   EngineHost.Step(10); EngineHost.Run(2f);    // frames of FrameTime seconds each
//
// Each frame: Start for new scripts, FixedUpdate and physics (with trigger and collision
// messages) per fixed step, Update, Invoke calls and coroutines, animators and agents,
// LateUpdate, then destroys and a requested scene load. Logs and errors are kept in Logs/Errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Real seconds per frame; Time.deltaTime is this times Time.timeScale.</summary>
        public static float FrameTime = 0.02f;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Every clip that started playing since Reset.</summary>
        public static readonly List<PlayedSound> Played = new List<PlayedSound>();
        /// <summary>When set, logs are kept but not written to the console.</summary>
        public static bool Quiet;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool loading = true;
        internal static string activeScene = "";
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pendingScene;
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static float fixedAccumulator;
        internal static bool inFrame;

        class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

        // ---------- world ----------

        /// <summary>A fresh start: no objects, scenes, input or PlayerPrefs (unless kept, as from
        /// one run of the program to the next), time at zero, and the game's static fields back at
        /// their initial values, as when the program starts.</summary>
        public static void Reset(bool keepPreferences = false)
        {
            foreach (GameObject go in AllObjects().ToList()) MarkDestroyed(go);
            roots.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); scenes.Clear();
            Logs.Clear(); Errors.Clear(); Played.Clear();
            pendingScene = null; activeScene = ""; loading = true; QuitRequested = false; fixedAccumulator = 0;
            Time.ResetClock(); Input.ResetState(); Physics.ResetContacts(); Screen.width = 1280; Screen.height = 720;
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None; RenderSettings.skybox = null;
            AudioListener.volume = 1; Application.targetFrameRate = -1;
            if (!keepPreferences) PlayerPrefs.DeleteAll();
            ResetGameStatics();
        }

        static List<KeyValuePair<FieldInfo, object>> initialStatics;

        /// <summary>Puts the static fields of the game's classes (and of the library stand-ins)
        /// back at the values their initializers gave them, read when Reset first ran.</summary>
        static void ResetGameStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new List<KeyValuePair<FieldInfo, object>>();
                foreach (FieldInfo f in GameStatics())
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
                    initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
            foreach (var pair in initialStatics) pair.Key.SetValue(null, Fresh(pair.Value));
        }

        static object Fresh(object initial)
        {
            if (initial is Array a) return a.Clone();
            if (initial is IList list && initial.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(initial.GetType());
                foreach (object item in list) copy.Add(item);
                return copy;
            }
            return initial;
        }

        static IEnumerable<FieldInfo> GameStatics()
        {
            Assembly stubs = typeof(EngineHost).Assembly;
            // The game's assembly may not be loaded yet when the first Reset runs.
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies().ToList())
                foreach (AssemblyName name in loaded.GetReferencedAssemblies())
                    try { Assembly.Load(name); } catch (Exception) { }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                if (!types.Any(t => typeof(MonoBehaviour).IsAssignableFrom(t))) continue;
                foreach (Type t in types)
                {
                    // The engine's own statics are reset above; the library stand-ins in this
                    // assembly start afresh like the game's classes.
                    if (asm == stubs && (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
                    if (t.IsGenericTypeDefinition || t.IsInterface) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) yield return f;
                }
            }
        }

        /// <summary>An object kept outside the scene, as a prefab asset: it and its children get no
        /// messages, and Instantiate makes live copies of it in the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        /// <summary>Makes a scene loadable by name (and by index, in registration order).</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

        /// <summary>Ends loading: Awake and OnEnable reach every active object, in hierarchy order.</summary>
        public static void Begin()
        {
            loading = false;
            foreach (GameObject go in roots.ToList()) if (go.InScene) RefreshTree(go.transform);
        }

        /// <summary>Loads a registered scene at once, as the engine does between frames.</summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (GameObject go in roots.ToList())
                if (go.InScene && !go.keepOnLoad) DestroyNow(go);
            activeScene = name;
            loading = true;
            scenes[index].Value();
            Begin();
        }

        internal static void RequestScene(string name) { if (SceneIndex(name) < 0) LoadScene(name); else pendingScene = name; }
        internal static void RequestScene(int index)
        {
            if (index >= 0 && index < scenes.Count) pendingScene = scenes[index].Key;
            else Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
        }
        static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);

        // ---------- input ----------

        public static void SetKey(KeyCode key, bool held) { if (held) Input.keys.Add(key); else Input.keys.Remove(key); }
        public static void SetMouseButton(int button, bool held) { if (held) Input.buttons.Add(button); else Input.buttons.Remove(button); }
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        // ---------- frames ----------

        public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }

        /// <summary>Steps frames until the given scaled seconds have passed (or nothing moves).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            int guard = 0;
            while (Time.time < end - 1e-5f && !QuitRequested && guard++ < 1000000)
            {
                if (Time.timeScale <= 0) { Frame(); break; }
                Frame();
            }
        }

        static void Frame()
        {
            if (loading) Begin();
            inFrame = true;
            Time.BeginFrame(FrameTime);
            StartPass();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate", true);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            StartPass();
            Broadcast("Update", true);
            RunInvokes();
            RunCoroutines();
            foreach (Component c in ActiveComponents().ToList())
                if (c is IFrameUpdated f && !c.destroyed && (!(c is Behaviour b) || b.enabled)) f.FrameUpdate(Time.deltaTime);
            Broadcast("LateUpdate", true);
            RunDestroys();
            inFrame = false;
            Input.EndFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static void StartPass()
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.started && mb.onState && !mb.destroyed && mb.gameObject.activeInHierarchy && mb.enabled)
                {
                    mb.started = true;
                    Send(mb, "Start", null);
                }
        }

        static void Broadcast(string message, bool startedOnly)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && (!startedOnly || mb.started))
                    Send(mb, message, null);
        }

        // ---------- traversal ----------

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in Tree(root.transform)) yield return go;
        }
        static IEnumerable<GameObject> Tree(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform c in t.children.ToList())
                foreach (GameObject go in Tree(c)) yield return go;
        }
        internal static IEnumerable<GameObject> SceneObjects() => AllObjects().Where(g => g.InScene);
        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) if (!c.destroyed) yield return c;
        }
        static IEnumerable<MonoBehaviour> Behaviours() => ActiveComponents().OfType<MonoBehaviour>();

        internal static void Register(GameObject go) => roots.Add(go);

        // ---------- activation ----------

        internal static void Refresh(GameObject go) => RefreshTree(go.transform);
        static void RefreshTree(Transform t)
        {
            Refresh(t.gameObject, null);
            foreach (Transform c in t.children.ToList()) RefreshTree(c);
        }
        internal static void Refresh(Component c) => Refresh(c.gameObject, c);

        static void Refresh(GameObject go, Component only)
        {
            if (go.destroyed) return;
            bool live = !loading && go.InScene;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToList())
            {
                if (only != null && c != only) continue;
                if (!(c is Behaviour b) || c.destroyed) continue;
                if (live && go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    if (b is MonoBehaviour) Send(b, "Awake", null);
                }
                if (!b.awoken) continue;
                bool on = b.enabled && go.activeInHierarchy && live;
                if (on && !b.onState) { b.onState = true; if (b is MonoBehaviour) Send(b, "OnEnable", null); }
                else if (!on && b.onState) { b.onState = false; if (b is MonoBehaviour) Send(b, "OnDisable", null); }
            }
            if (!active) foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
        }

        // ---------- messages ----------

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault(); // Invoke takes the overload without parameters
                if (found != null) break;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on a script; a missing method is skipped. An exception is logged
        /// and the loop goes on, as in the engine.</summary>
        internal static object Send(Component target, string message, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            return Call(target, m, arg);
        }

        internal static object CallMethod(MonoBehaviour target, string name, object arg, bool logMissing)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                if (logMissing) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Call(target, m, arg);
        }

        static object Call(Component target, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // An IEnumerator returned by Awake is also started here as a coroutine; in Unity
                // only Start, not Awake, can run as a coroutine.
                if (result is IEnumerator routine && target is MonoBehaviour mb && (m.Name == "Start" || m.Name == "Awake")) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy || !go.InScene) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Send(mb, message, arg);
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + Math.Max(0, time), repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).FirstOrDefault();
                if (next == null) return;
                if (next.target.destroyed) { invokes.Remove(next); continue; }
                if (next.repeat > 0) next.time += next.repeat; else invokes.Remove(next);
                if (next.repeat == 0) { invokes.Remove(next); }
                CallMethod(next.target, next.method, null, true);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); more = false; }
            if (!more) { co.done = true; return; }
            co.resumeAt = 0; co.waitingOn = null;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                case Coroutine inner: co.waitingOn = inner; break;
                case IEnumerator nested: co.waitingOn = StartCoroutine(co.owner, nested); break;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed || co.lastFrame == Time.frameCount) continue;
                if (co.waitingOn != null && !co.waitingOn.done) continue;
                if (co.resumeAt > Time.time + 1e-5f) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- destroy ----------

        internal static void ScheduleDestroy(Object obj, float t) =>
            destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : -1));

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (d.Value > Time.time + 1e-5f) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                Transform p = go.transform.parentT;
                if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole game object, children included;
                // Unity refuses to destroy a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.onState)
            {
                b.onState = false;
                if (b is MonoBehaviour) Send(b, "OnDisable", null);
            }
            if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy", null);
            if (c is MonoBehaviour m) { CancelInvoke(m, null); StopCoroutines(m); }
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is Component comp)
            {
                var map0 = new Dictionary<object, object>();
                CloneTree(comp.gameObject, position, rotation, map0);
                return (Object)map0[comp];
            }
            if (!(original is GameObject source)) return original.ShallowCopy();
            var map = new Dictionary<object, object>();
            return CloneTree(source, position, rotation, map);
        }

        static GameObject CloneTree(GameObject source, Vector3? position, Quaternion? rotation, Dictionary<object, object> map)
        {
            Vector3 p = position ?? source.transform.position;
            Quaternion r = rotation ?? source.transform.rotation;
            Vector3 s = source.transform.lossyScale;
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map, new Dictionary<object, object>());
            copy.transform.localPosition = p;
            copy.transform.localRotation = r;
            copy.transform.localScale = s;
            loading = wasLoading;
            if (!loading) RefreshTree(copy.transform);
            return copy;
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)c.ShallowCopy();
                cc.go = copy;
                if (cc is Behaviour b) { b.awoken = false; b.started = false; b.onState = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        static void RemapFields(object target, Dictionary<object, object> map, Dictionary<object, object> copies)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    object v = f.GetValue(target);
                    object nv = RemapValue(v, map, copies);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object RemapValue(object v, Dictionary<object, object> map, Dictionary<object, object> copies)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (copies.TryGetValue(v, out object done)) return done;
            Type type = v.GetType();
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                copies[v] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map, copies), i);
                return copy;
            }
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                copies[v] = copy;
                foreach (object item in list) copy.Add(RemapValue(item, map, copies));
                return copy;
            }
            if (v is IDictionary dict && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                copies[v] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = RemapValue(e.Value, map, copies);
                return copy;
            }
            if (type.IsSerializable && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                copies[v] = copy;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, RemapValue(f.GetValue(v), map, copies));
                return copy;
            }
            return v;
        }

        // ---------- logs ----------

        internal static void Log(string message, bool error)
        {
            Logs.Add(message);
            if (error) Errors.Add(message);
            if (!Quiet) (error ? Console.Error : Console.Out).WriteLine(message);
        }
    }

    /// <summary>Engine components that advance once a frame (animators, agents, audio).</summary>
    internal interface IFrameUpdated { void FrameUpdate(float deltaTime); }
}
