// Stand-in for Unity's engine: the player loop. It keeps every GameObject, builds scenes from
// HostTables (filling serialized references as a scene file would), calls the messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), steps coroutines and animators,
// and destroys at the end of the frame. Exceptions in game code are logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds per frame.</summary>
        public const float FrameStep = 1f / 30f;

        /// <summary>How deep the fill may grow a tree of new child objects.</summary>
        private const int MaxFillDepth = 10;

        /// <summary>Unity's serialization depth limit for nested data objects.</summary>
        private const int MaxDataDepth = 10;

        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Inspector values given to the start (--set): applied to each new component of the type before Awake.</summary>
        public static readonly Dictionary<(Type, string), string> Settings = new Dictionary<(Type, string), string>();

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Component> created = new List<Component>();
        private static readonly Queue<Component> toFill = new Queue<Component>();
        private static readonly Dictionary<Type, Component> sceneRoots = new Dictionary<Type, Component>();
        private static readonly Dictionary<(Type, string), GameObject> prefabs = new Dictionary<(Type, string), GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static SceneTable sceneTable;
        private static string pendingScene;
        private static LoadSceneMode pendingMode;
        private static bool building;
        /// <summary>The roots of the scenes that an additive load drew over (nothing of them is drawn or hit).</summary>
        private static readonly HashSet<GameObject> covered = new HashSet<GameObject>();

        /// <summary>The active scene's name.</summary>
        public static string SceneName { get; private set; }

        /// <summary>
        /// Back to before the first scene, as leaving play mode and reloading the scripts does: every
        /// object (DontDestroyOnLoad ones and prefabs too) destroyed, coroutines, pending destroys and
        /// scene loads, time, input, inspector settings, the tables and the Application values cleared.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(go => go.transform.parent == null).ToArray())
                Safe(() => DestroyNow(root));
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            created.Clear();
            toFill.Clear();
            sceneRoots.Clear();
            covered.Clear();
            prefabs.Clear();
            persistent = new Component[0];
            Settings.Clear();
            sceneTable = null;
            pendingScene = null;
            building = false;
            SceneName = null;
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            SceneManager.Reset();
            HostTables.Reset();
        }

        // ---- objects ----

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Every GameObject not yet destroyed (prefabs included; they are inactive).</summary>
        public static GameObject[] LiveObjects() => objects.ToArray();

        /// <summary>The root objects of the scene and of DontDestroyOnLoad, prefabs left out.</summary>
        public static GameObject[] Roots() => objects.Where(go => go.transform.parent == null && !go.isPrefab).ToArray();

        /// <summary>
        /// Every object in the hierarchy window's order, as the canvases draw them back to front:
        /// the loaded scenes' roots, then the DontDestroyOnLoad scene's (listed last, drawn above),
        /// each object before its children.
        /// </summary>
        internal static IEnumerable<GameObject> Hierarchy() => Roots().OrderBy(go => go.dontDestroyOnLoad).SelectMany(go => Subtree(go, false));

        /// <summary>Components of that type on active objects, in creation order.</summary>
        public static List<Component> ActiveComponents(Type type) =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToArray()).Where(type.IsInstanceOfType).ToList();

        /// <summary>
        /// What the renderer draws: active in the hierarchy, not in a scene that an additive load
        /// covers nor under an object drawn over its root (HostTables.CoveredBy), with no zero scale
        /// and no disabled canvas on it or above it (hidden windows stay active, scaled to zero), and
        /// not a button whose image the code turned off.
        /// </summary>
        public static bool IsShown(GameObject go)
        {
            if (!go.activeInHierarchy || covered.Contains(RootOf(go))
                || go.GetComponent<UI.Button>() != null && go.GetComponent<UI.Image>() is UI.Image image && !image.enabled)
                return false;
            foreach (Component under in RootOf(go).components)
                if (HostTables.CoveredBy.TryGetValue(under.GetType(), out List<(Type, string)> over)
                    && over.Any(o => SceneObject(o.Item1, true) is Component top && Alive(top) && IsShown(ObjectAt(top, o.Item2.Split('.')))))
                    return false;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.localScale == Vector3.zero || t.gameObject.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
                    return false;
            return true;
        }

        private static bool Alive(Object o) => o != null;

        /// <summary>The kept-on-load component of that type, else (if asked) the live root of the loaded scene.</summary>
        private static Component SceneObject(Type type, bool inScene) =>
            persistent.FirstOrDefault(type.IsInstanceOfType) ?? (inScene ? sceneRoots.Values.FirstOrDefault(r => Alive(r) && type.IsInstanceOfType(r)) : null);

        private static GameObject RootOf(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        private static int Depth(GameObject go)
        {
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                depth++;
            return depth;
        }

        private static IEnumerable<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (!activeOnly || child.gameObject.activeSelf)
                    foreach (GameObject g in Subtree(child.gameObject, activeOnly))
                        yield return g;
        }

        private static MonoBehaviour[] Behaviours(IEnumerable<GameObject> gos) =>
            gos.SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>().ToArray();

        // ---- messages ----

        /// <summary>Runs the action; an exception is logged, as the player does.</summary>
        public static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The parameterless method of that name, any visibility, base classes included.</summary>
        private static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                messages[(type, name)] = m;
            }
            return m;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m == null)
                return;
            Safe(() =>
            {
                if (m.Invoke(mb, null) is IEnumerator routine)
                    StartCoroutine(mb, routine);
            });
        }

        /// <summary>
        /// Calls the method of that name on every MonoBehaviour of an active object: the one-argument
        /// form with the value, else the parameterless one. An animation event passes the parameter's
        /// default when it has no argument. False when nothing received it.
        /// </summary>
        internal static bool SendMessage(GameObject go, string name, object value, bool animationEvent)
        {
            if (!go.activeInHierarchy)
                return true;
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo one = null, none = null;
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Declared).Where(m => m.Name == name))
                    {
                        int count = m.GetParameters().Length;
                        if (count == 0 && none == null)
                            none = m;
                        else if (count == 1 && one == null)
                            one = m;
                    }
                if (one != null && (value != null || none == null))
                {
                    received = true;
                    if (value == null && !animationEvent && one.GetParameters()[0].ParameterType.IsValueType)
                    {
                        Debug.LogError($"Failed to call function {name} of class {mb.GetType().Name}\nCalling function {name} with no parameters but the function requires 1.");
                        continue;
                    }
                    Safe(() => one.Invoke(mb, new[] { Convert(value, one.GetParameters()[0].ParameterType) }));
                }
                else if (none != null)
                {
                    received = true;
                    Safe(() => none.Invoke(mb, null));
                }
            }
            return received;
        }

        internal static void SendAnimationEvent(GameObject go, string method, object argument)
        {
            if (!SendMessage(go, method, argument, true))
                Debug.LogError($"AnimationEvent '{method}' on '{go.name}' has no receiver! Are you missing a component?");
        }

        private static object Convert(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // ---- life cycle ----

        /// <summary>Awake for those not awoken on active objects, then OnEnable for the enabled ones.</summary>
        private static void Awaken(IEnumerable<Component> components)
        {
            MonoBehaviour[] list = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour mb in list)
                if (Alive(mb) && !mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            foreach (MonoBehaviour mb in list)
                if (Alive(mb) && mb.awoken && mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy)
                {
                    mb.enabledCalled = true;
                    Call(mb, "OnEnable");
                }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled)
                return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The object became active or inactive in the hierarchy (SetActive).</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building)
                return;
            List<GameObject> tree = Subtree(go, true).ToList();
            if (nowActive)
            {
                Awaken(tree.SelectMany(g => g.components.ToArray()));
                return;
            }
            foreach (MonoBehaviour mb in Behaviours(tree))
            {
                Disable(mb);
                StopCoroutines(mb, c => true);
            }
            foreach (Animator a in tree.SelectMany(g => g.components).OfType<Animator>())
                a.Rebind();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Awaken(new[] { mb });
            else
                Disable(mb);
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (!Alive(obj))
                return;
            if (obj is GameObject go)
                go.pendingDestroy = true;
            else if (!(obj is Component))
            {
                obj.destroyed = true;
                return;
            }
            toDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!Alive(obj))
                return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy)
                        Disable(mb);
                    if (mb.awoken)
                        Call(mb, "OnDestroy");
                    StopCoroutines(mb, r => true);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            List<GameObject> tree = Subtree(go, false).ToList();
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in Behaviours(Subtree(go, true)))
                    Disable(mb);
            foreach (MonoBehaviour mb in Behaviours(tree))
            {
                if (mb.awoken)
                    Call(mb, "OnDestroy");
                StopCoroutines(mb, r => true);
            }
            go.transform._parent?.children.Remove(go.transform);
            go.transform._parent = null;
            foreach (GameObject g in tree)
            {
                foreach (Component comp in g.components)
                    comp.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && which(c))
                    c.done = true;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waitEndOfFrame != endOfFrame)
                    continue;
                if (!Alive(c.owner) || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if ((!endOfFrame && c.lastStepFrame == Time.frameCount) || c.Waiting(endOfFrame))
                    continue;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- frames ----

        /// <summary>
        /// One frame: Start for those not started, Update, coroutines, animators, LateUpdate,
        /// end-of-frame coroutines, destroys, then a requested scene load.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            Time.unscaledTime += FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (Alive(mb) && !mb.started && mb.isActiveAndEnabled && !mb.gameObject.pendingDestroy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (Alive(mb) && mb.started && mb.isActiveAndEnabled)
                    Call(mb, "Update");
            StepCoroutines(false);
            foreach (Animator a in ActiveComponents(typeof(Animator)).Cast<Animator>())
                if (Alive(a) && a.isActiveAndEnabled)
                    Safe(() => a.Tick(Time.deltaTime));
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (Alive(mb) && mb.started && mb.isActiveAndEnabled)
                    Call(mb, "LateUpdate");
            StepCoroutines(true);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene, pendingMode);
            }
        }

        private static MonoBehaviour[] ActiveBehaviours() => ActiveComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToArray();

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void RunFor(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 0.001));
            for (int i = 0; i < frames && !Application.QuitRequested; i++)
                RunFrame();
        }

        // ---- scenes ----

        /// <summary>SceneManager.LoadScene: the load happens at the end of this frame.</summary>
        internal static void RequestScene(string name, LoadSceneMode mode)
        {
            pendingScene = name;
            pendingMode = mode;
        }

        /// <summary>
        /// Destroys what is not DontDestroyOnLoad, builds the scene from its table (references filled
        /// before any Awake), then Awake and OnEnable, then sceneLoaded. Start comes with the next frame.
        /// Additive: nothing is destroyed and the active scene stays.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (name == null || !HostTables.Scenes.TryGetValue(name, out SceneTable table))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Roots())
                    if (!root.dontDestroyOnLoad)
                        DestroyNow(root);
                ProcessDestroys();
                covered.Clear();
                SceneName = name;
            }
            else
                covered.UnionWith(Roots().Where(root => !root.dontDestroyOnLoad));
            sceneTable = table;
            sceneRoots.Clear();
            building = true;
            try
            {
                foreach (Type type in table.Roots)
                {
                    Component c = Attach(new GameObject(type.Name), type);
                    if (!sceneRoots.ContainsKey(type))
                        sceneRoots[type] = c;
                }
                FillPending();
            }
            finally
            {
                building = false;
            }
            Awaken(TakeCreated());
            ProcessDestroys();
            SceneManager.RaiseSceneLoaded(new Scene(name), mode);
        }

        /// <summary>A new root object in the scene with that component; the values are set before Awake.</summary>
        public static Component AddRoot(Type type, IDictionary<string, string> values)
        {
            // Every value is read first, so one that can't be set puts nothing in the scene.
            var read = values.Select(v => (field: FindField(type, v.Key) ?? throw new ArgumentException($"{type.Name} has no field '{v.Key}'"), text: v.Value))
                .Select(v => (v.field, value: Parse(v.text, v.field.FieldType))).ToList();
            building = true;
            Component c;
            try
            {
                c = Attach(new GameObject(type.Name), type);
                FillPending();
                foreach ((FieldInfo field, object value) in read)
                    field.SetValue(c, value);
            }
            finally
            {
                building = false;
            }
            Awaken(TakeCreated());
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogError($"AddComponent asking for invalid type '{type?.Name}'.");
                return null;
            }
            Component c = Attach(go, type);
            FillPending();
            if (!building)
                Awaken(TakeCreated());
            return c;
        }

        private static Component[] TakeCreated()
        {
            Component[] list = created.ToArray();
            created.Clear();
            return list;
        }

        /// <summary>Creates the component on the object with what its prefab holds beside it: required
        /// components, companions (not a companion's own), and an Animator when its type has a controller table.</summary>
        private static Component Attach(GameObject go, Type type, bool withCompanions = true)
        {
            foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(a.m_Type0) == null)
                    Attach(go, a.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            if (Lookup(HostTables.Tags, type, out string tag))
                go.tag = tag;
            go.components.Add(c);
            created.Add(c);
            toFill.Enqueue(c);
            if (withCompanions && Lookup(HostTables.Companions, type, out List<Type> companions))
                foreach (Type t in companions)
                    if (go.GetComponent(t) == null)
                        Attach(go, t, false);
            if (Lookup(HostTables.Animators, type, out AnimatorTable table))
            {
                var animator = go.GetComponent<Animator>() ?? (Animator)Attach(go, typeof(Animator));
                animator.Table = animator.Table ?? table;
            }
            return c;
        }

        // ---- serialized fields ----

        /// <summary>The components on DontDestroyOnLoad objects; no Awake runs while filling, so it holds.</summary>
        private static Component[] persistent = new Component[0];

        private static void FillPending()
        {
            // Only the scene roots that survived (a companion such as their Canvas is no scene root).
            var rootTypes = HostTables.Scenes.Values.SelectMany(s => s.Roots).ToHashSet();
            persistent = Roots().Where(r => r.dontDestroyOnLoad && !r.pendingDestroy).SelectMany(r => r.components)
                .Where(k => rootTypes.Contains(k.GetType())).ToArray();
            var filled = new List<Component>();
            while (toFill.Count > 0)
            {
                filled.Add(toFill.Peek());
                Fill(toFill.Dequeue());
            }
            SetPathValues(filled);
            SetInactive(filled);
            AddListeners(filled);
        }

        /// <summary>Unity serializes public fields and [SerializeField] ones, not static, readonly or [NonSerialized].</summary>
        private static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !IsCollection(t.GetGenericArguments()[0]) && IsSerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Host).Assembly;
        }

        private static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (IsSerialized(f))
                        yield return f;
        }

        /// <summary>The entry for the type or its nearest base type.</summary>
        private static bool Lookup<T>(Dictionary<Type, T> table, Type type, out T value)
        {
            value = default;
            for (Type t = type; t != null; t = t.BaseType)
                if (table.TryGetValue(t, out value))
                    return true;
            return false;
        }

        /// <summary>The entry for (type or a base type, field) in a table keyed that way.</summary>
        private static bool Lookup<T>(Dictionary<(Type, string), T> table, Type type, string field, out T value)
        {
            value = default;
            if (table == null)
                return false;
            for (Type t = type; t != null; t = t.BaseType)
                if (table.TryGetValue((t, field), out value))
                    return true;
            return false;
        }

        /// <summary>
        /// What loading a scene does for one component: null references get scene objects or new
        /// child objects, lists get their elements, strings and data objects are never null, then the
        /// inspector values are set.
        /// </summary>
        private static void Fill(Component c)
        {
            if (!Alive(c))
                return;
            Type type = c.GetType();
            AddElements(c, null, c.gameObject);
            foreach (FieldInfo f in SerializedFields(type))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    if (!Alive(value as Object))
                        f.SetValue(c, Reference(c, f.Name, ft));
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (!Alive(value as Object) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Placeholder(ft, f.Name));
                }
                else if (IsCollection(ft))
                    f.SetValue(c, FillCollection(c, f.Name, ft, value));
                else
                    f.SetValue(c, Data(ft, value, new HashSet<Type>(), 0));
            }
            var values = (sceneTable?.Values ?? Enumerable.Empty<KeyValuePair<(Type, string), string>>()).Concat(Settings);
            foreach (KeyValuePair<(Type, string), string> v in values.Where(v => v.Key.Item1.IsInstanceOfType(c) && !v.Key.Item2.Contains('.')).ToArray())
                Safe(() => SetValue(c, v.Key.Item2, v.Value));
        }

        /// <summary>
        /// The values keyed by a path "a.b" (or "a.b.c"), once the components are filled: a is a field
        /// of the owner or the name of a child of its object, b a field of a component on the object a
        /// holds.
        /// </summary>
        private static void SetPathValues(IEnumerable<Component> filled)
        {
            var values = (sceneTable?.Values ?? Enumerable.Empty<KeyValuePair<(Type, string), string>>()).Concat(Settings)
                .Where(v => v.Key.Item2.Contains('.')).ToArray();
            foreach (Component c in filled)
                foreach (KeyValuePair<(Type, string), string> v in values)
                    if (Alive(c) && v.Key.Item1.IsInstanceOfType(c))
                        Safe(() => SetPathValue(c, v.Key.Item2.Split('.'), v.Value));
        }

        private static void SetPathValue(Component owner, string[] path, string text)
        {
            GameObject go = ObjectAt(owner, path.Take(path.Length - 1));
            string field = path[path.Length - 1];
            Component target = Holder(owner, go, field);
            SetValue(target ?? throw new ArgumentException($"{owner.GetType().Name}: nothing at '{string.Join(".", path)}'"), field, text);
        }

        /// <summary>
        /// The object a path leads to from the component: each step a field (of any component on the
        /// object reached so far, the owner first) holding an object, or the name of a child.
        /// </summary>
        private static GameObject ObjectAt(Component owner, IEnumerable<string> path)
        {
            GameObject go = owner.gameObject;
            foreach (string step in path)
            {
                Component holder = Holder(owner, go, step);
                GameObject next = holder == null ? null
                    : FindField(holder.GetType(), step).GetValue(holder) switch { GameObject g => g, Component k => k.gameObject, _ => null };
                go = (Alive(next) ? next : null) ?? go.transform.children.FirstOrDefault(t => t.gameObject.name == step)?.gameObject
                    ?? throw new ArgumentException($"{owner.GetType().Name}: no field or child '{step}'");
            }
            return go;
        }

        /// <summary>The component on the object that has the field, the owner first.</summary>
        private static Component Holder(Component owner, GameObject go, string field) =>
            (go == owner.gameObject ? go.components.Prepend(owner) : go.components).FirstOrDefault(k => FindField(k.GetType(), field) != null);

        /// <summary>The inspector's persistent calls (HostTables.Listeners) of the filled components.</summary>
        private static void AddListeners(IEnumerable<Component> filled)
        {
            foreach (Component c in filled)
                foreach (KeyValuePair<(Type, string), string> l in HostTables.Listeners)
                    if (Alive(c) && l.Key.Item1.IsInstanceOfType(c))
                    {
                        // "field.onSelect" (onValueChanged, onDeselect): that event of the input field there.
                        string[] path = l.Key.Item2?.Split('.') ?? new string[0];
                        string inputEvent = path.Length > 0 && path[^1] is "onSelect" or "onValueChanged" or "onDeselect" ? path[^1] : null;
                        Safe(() => Listen(c, ObjectAt(c, inputEvent == null ? path : path[..^1]), l.Value, inputEvent));
                    }
        }

        private static void Listen(Component owner, GameObject go, string call, string inputEvent)
        {
            string[] words = call.Split(' ', 2);
            MethodInfo m = owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == words[0])
                ?? throw new ArgumentException($"{owner.GetType().Name} has no public method {words[0]}");
            Type p = m.GetParameters().FirstOrDefault()?.ParameterType;
            object[] Args(object value) => p == null ? null : new[] { words.Length > 1 ? Parse(words[1], p) : Convert(value, p) };
            if (inputEvent != null)
                ((Events.UnityEvent<string>)typeof(TMPro.TMP_InputField).GetProperty(inputEvent).GetValue(go.GetComponent<TMPro.TMP_InputField>()))
                    .AddListener(v => Safe(() => m.Invoke(owner, Args(v))));
            else if (go.GetComponent<UI.Button>() is UI.Button button)
            {
                button.onClick.AddListener(() => Safe(() => m.Invoke(owner, Args(null))));
                button.onClick.PersistentCalls.Add((owner, call));
            }
            else if (go.GetComponent<UI.Toggle>() is UI.Toggle toggle)
                toggle.onValueChanged.AddListener(v => Safe(() => m.Invoke(owner, Args(v))));
            else if (go.GetComponent<UI.Slider>() is UI.Slider slider)
                slider.onValueChanged.AddListener(v => Safe(() => m.Invoke(owner, Args(v))));
            else
                throw new ArgumentException($"{owner.GetType().Name}: no Button, Toggle or Slider at the listener's path");
        }

        /// <summary>The objects saved inactive in the scene, and those hidden in their animator's default state.</summary>
        private static void SetInactive(IEnumerable<Component> filled)
        {
            foreach (Component c in filled)
            {
                if (!Alive(c))
                    continue;
                if (sceneTable != null)
                    foreach ((Type type, string path) in sceneTable.Inactive)
                        if (type.IsInstanceOfType(c))
                            Safe(() => ObjectAt(c, path == null ? new string[0] : path.Split('.')).SetActiveQuiet(false));
                if (Lookup(HostTables.Animators, c.GetType(), out AnimatorTable table))
                {
                    foreach (string path in Shown(table, table.DefaultState, false, s => s.Show))
                        Safe(() => ObjectAt(c, path.Split('.')).SetActiveQuiet(false));
                    foreach (string path in Shown(table, table.DefaultState, false, s => s.Visible))
                        Safe(() => ObjectAt(c, path.Split('.')).transform.localScale = Vector3.zero);
                    SetSwitches(c, table, table.DefaultState);
                }
            }
        }

        /// <summary>The paths in the state's list (shown), or those in any other state's list and not in its own (hidden).</summary>
        private static IEnumerable<string> Shown(AnimatorTable table, string state, bool shown, Func<AnimatorStateTable, List<string>> list)
        {
            List<string> own = state != null && table.States.TryGetValue(state, out AnimatorStateTable s) ? list(s) : new List<string>();
            return shown ? own : table.States.Values.SelectMany(list).Distinct().Except(own).ToList();
        }

        /// <summary>
        /// Entering a state: the objects its clip shows become active (those other states show,
        /// inactive), the ones it scales up get full size (those of other states, zero).
        /// </summary>
        internal static void ShowStateObjects(Animator animator, AnimatorTable table, string state)
        {
            Component owner = animator.gameObject.components.FirstOrDefault(k => Lookup(HostTables.Animators, k.GetType(), out AnimatorTable t) && t == table);
            if (owner == null)
                return;
            foreach (string path in Shown(table, state, false, s => s.Show))
                Safe(() => ObjectAt(owner, path.Split('.')).SetActive(false));
            foreach (string path in Shown(table, state, true, s => s.Show))
                Safe(() => ObjectAt(owner, path.Split('.')).SetActive(true));
            foreach (string path in Shown(table, state, false, s => s.Visible))
                Safe(() => ObjectAt(owner, path.Split('.')).transform.localScale = Vector3.zero);
            foreach (string path in Shown(table, state, true, s => s.Visible))
                Safe(() => ObjectAt(owner, path.Split('.')).transform.localScale = Vector3.one);
            SetSwitches(owner, table, state);
        }

        /// <summary>
        /// The Selectables and components the state's clip switches on are interactable and enabled,
        /// those other states switch on are not.
        /// </summary>
        private static void SetSwitches(Component owner, AnimatorTable table, string state)
        {
            foreach (bool on in new[] { false, true })
            {
                foreach (string path in Shown(table, state, on, s => s.Interactable))
                    Safe(() => ((UI.Selectable)ComponentAt(owner, path)).interactable = on);
                foreach (string path in Shown(table, state, on, s => s.Enabled))
                    Safe(() => ((Behaviour)ComponentAt(owner, path)).enabled = on);
            }
        }

        /// <summary>The component held by the path's last field, on the object the rest of the path leads to.</summary>
        private static Component ComponentAt(Component owner, string path)
        {
            string[] steps = path.Split('.');
            string field = steps[steps.Length - 1];
            Component holder = Holder(owner, ObjectAt(owner, steps.Take(steps.Length - 1)), field);
            return (Component)FindField(holder.GetType(), field).GetValue(holder);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            FieldInfo f = null;
            for (Type t = type; f == null && t != null; t = t.BaseType)
                f = t.GetField(name, Declared);
            return f;
        }

        /// <summary>A reference field: a prefab, a scene object, a component on the way up, or a new child.</summary>
        private static object Reference(Component owner, string field, Type ft)
        {
            GameObject go = owner.gameObject;
            if (Lookup(HostTables.Prefabs, owner.GetType(), field, out Type prefabType))
                return Part(Prefab(owner.GetType(), field, prefabType), ft);
            if (Lookup(HostTables.Shared, owner.GetType(), field, out string other))
                return Part(SharedObject(owner, other.Split('.')), ft);
            if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && !IsBase(ft))
            {
                Component found = SceneObject(ft, !RootOf(go).isPrefab);
                // The game's own components are looked for on the way up; an engine part (a Canvas,
                // Button, Image) of the field is its own new object.
                for (Transform t = go.transform; found == null && t != null && ft.Assembly != typeof(Host).Assembly; t = t.parent)
                    found = t.gameObject.GetComponent(ft);
                if (found != null)
                    return found;
            }
            // An abstract text or graphic field holds the UI's own kind.
            if (ft == typeof(TMPro.TMP_Text))
                ft = typeof(TMPro.TextMeshProUGUI);
            else if (ft == typeof(UI.Graphic) || ft == typeof(UI.MaskableGraphic))
                ft = typeof(UI.Image);
            if (ft.IsAbstract || ft.IsInterface || IsBase(ft) || Depth(go) >= MaxFillDepth)
                return null;
            GameObject child = NewChild(Lookup(HostTables.Panels, owner.GetType(), field, out string panel) ? Panel(owner, panel) : go, field);
            object part = ft == typeof(GameObject) ? child
                : typeof(Transform).IsAssignableFrom(ft) ? child.transform
                : (object)Attach(child, ft);
            if (Lookup(HostTables.FieldComponents, owner.GetType(), field, out List<Type> holds))
                foreach (Type t in holds)
                    if (child.GetComponent(t) == null)
                        Attach(child, t);
            AddElements(owner, field, child);
            return part;
        }

        /// <summary>
        /// The object another field holds (of the owner or one beside it), or for "Type.a.b" the one
        /// at that path from the component of that type on the way up; filled now if empty.
        /// </summary>
        private static GameObject SharedObject(Component owner, string[] path)
        {
            if (path.Length == 1)
                return Panel(owner.gameObject.components.FirstOrDefault(k => k != owner && FindField(k.GetType(), path[0]) != null) ?? owner, path[0]);
            Component top = null;
            for (Transform t = owner.transform; top == null && t != null; t = t.parent)
                top = t.gameObject.components.FirstOrDefault(k => k.GetType().Name == path[0]);
            GameObject go = ObjectAt(top ?? throw new ArgumentException($"{owner.GetType().Name}: no {path[0]} above"), path.Skip(1).Take(path.Length - 2));
            return Panel(Holder(top, go, path[path.Length - 1]), path[path.Length - 1]);
        }

        /// <summary>The scene table's elements for a non-list field (or none): new children of that object.</summary>
        private static void AddElements(Component owner, string field, GameObject parent)
        {
            if (Lookup(sceneTable?.Elements, owner.GetType(), field, out List<Type> types))
                for (int i = 0; i < types.Count; i++)
                    Attach(NewChild(parent, $"{field ?? types[i].Name}[{i}]"), types[i]);
        }

        /// <summary>An asset the designer would have set (a sprite, a clip): a blank one named after the field.</summary>
        private static Object Placeholder(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        private static bool IsBase(Type t) => t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        /// <summary>The GameObject itself, its transform, or its component of that type.</summary>
        private static object Part(GameObject go, Type type) =>
            type == typeof(GameObject) ? go : (object)go.GetComponent(type);

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform._parent = parent.transform;
            parent.transform.children.Add(child.transform);
            return child;
        }

        /// <summary>
        /// The object held by the field of that name (of the owner or a component beside it; filled
        /// now if empty), else the child of that name, made if missing.
        /// </summary>
        private static GameObject Panel(Component owner, string name)
        {
            GameObject go = owner.gameObject;
            Component holder = Holder(owner, go, name);
            FieldInfo f = holder == null ? null : FindField(holder.GetType(), name);
            if (f != null && !Alive(f.GetValue(holder) as Object))
                f.SetValue(holder, Reference(holder, name, f.FieldType));
            return f?.GetValue(holder) switch { GameObject g => g, Component k => k.gameObject, _ => null }
                ?? go.transform.children.FirstOrDefault(t => t.gameObject.name == name)?.gameObject ?? NewChild(go, name);
        }

        /// <summary>An inactive object outside the scene holding the component, kept for Instantiate.</summary>
        private static GameObject Prefab(Type ownerType, string field, Type type)
        {
            if (prefabs.TryGetValue((ownerType, field), out GameObject go) && Alive(go))
                return go;
            go = new GameObject(type.Name) { isPrefab = true };
            go.SetActiveQuiet(false);
            Attach(go, type);
            prefabs[(ownerType, field)] = go;
            return go;
        }

        private static object FillCollection(Component owner, string field, Type ft, object value)
        {
            Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            if (value != null)
                foreach (object item in (IEnumerable)value)
                    list.Add(item);
            if (list.Count == 0 && Lookup(sceneTable?.Elements, owner.GetType(), field, out List<Type> types))
                for (int i = 0; i < types.Count; i++)
                {
                    GameObject child = NewChild(owner.gameObject, $"{field}[{i}]");
                    Attach(child, types[i]);
                    list.Add(Part(child, element));
                }
            else if (value != null)
                return value;
            if (!ft.IsArray)
                return list;
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        /// <summary>A serialized data field as Unity leaves it: "" for a string, an empty list, a new data object.</summary>
        private static object Data(Type t, object value, HashSet<Type> chain, int depth)
        {
            if (t == typeof(string))
                return value ?? "";
            if (IsCollection(t))
                return value ?? (t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
            if (t.IsValueType || typeof(Object).IsAssignableFrom(t))
                return value;
            if (value == null)
            {
                if (depth >= MaxDataDepth || chain.Contains(t))
                    return null;
                value = t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
            }
            chain.Add(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Declared).Where(IsSerialized))
                    if (!typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(value, Data(f.FieldType, f.GetValue(value), chain, depth + 1));
            chain.Remove(t);
            return value;
        }

        // ---- inspector values ----

        /// <summary>Sets a field (any visibility, base classes included) from text: bool, number, string or enum.</summary>
        public static void SetValue(object target, string field, string text)
        {
            FieldInfo f = FindField(target.GetType(), field);
            if (f == null)
                throw new ArgumentException($"{target.GetType().Name} has no field '{field}'");
            f.SetValue(target, Parse(text, f.FieldType));
        }

        /// <summary>
        /// Text to a value of the type: bool, int, long, float, double, string, enum or a sprite's name; a data object
        /// as JSON (JsonUtility's rules); a List as its elements separated by commas.
        /// </summary>
        public static object Parse(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in SplitTopLevel(text))
                    list.Add(Parse(item, type.GetGenericArguments()[0]));
                return list;
            }
            if (text.StartsWith("{"))
                return typeof(JsonUtility).GetMethod(nameof(JsonUtility.FromJson)).MakeGenericMethod(type).Invoke(null, new object[] { text });
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(Sprite))
                return new Sprite { name = text };
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The parts of a list's text between the commas that are outside braces.</summary>
        private static IEnumerable<string> SplitTopLevel(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= text.Length; i++)
                if (i == text.Length || text[i] == ',' && depth == 0)
                {
                    if (i > start)
                        yield return text.Substring(start, i - start);
                    start = i + 1;
                }
                else
                    depth += text[i] == '{' ? 1 : text[i] == '}' ? -1 : 0;
        }

        // ---- instantiate ----

        /// <summary>
        /// A copy of the object (or of the component's object) with its children and components; field
        /// values are copied and references inside the copied tree point into the copy. The copy of an
        /// active object (or of a prefab) wakes up at once.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!Alive(source))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.SetActiveQuiet(source.activeSelf || source.isPrefab);
            foreach ((Component from, Component to) in pairs)
                CopyFields(from, to, map);
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent.children.Add(copy.transform);
            }
            if (copy.activeInHierarchy)
                Awaken(pairs.Select(p => p.Item2));
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActiveQuiet(source.activeSelf);
            map[source] = go;
            Transform from = source.transform, to = go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.pivot = rf.pivot;
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
            }
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in from.children)
            {
                GameObject cg = CopyTree(child.gameObject, map, pairs);
                cg.transform._parent = to;
                to.children.Add(cg.transform);
            }
            return go;
        }

        /// <summary>The game's components copy their serialized fields; the engine's own keep all their state.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            if (from is Animator a)
            {
                ((Animator)to).Table = a.Table;
                ((Animator)to).speed = a.speed;
                return;
            }
            bool engine = from.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsLiteral && (engine || IsSerialized(f)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Type || value is Delegate || value.GetType().IsValueType)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object)
                return value;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Host).Assembly)
                return value;
            object data = RuntimeHelpers.GetUninitializedObject(t);
            map[value] = data;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Declared))
                    f.SetValue(data, CopyValue(f.GetValue(value), map));
            return data;
        }
    }
}
