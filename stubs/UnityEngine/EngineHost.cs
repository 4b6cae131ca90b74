// Stand-in for the Unity player loop, and the host's handle on it (the driving surface used by the
// start program and the tests): loading scenes, prefabs, running frames, the pointer and keys.
// Frame order: Start for new behaviours, OnMouse*, Update, tweens, coroutines, LateUpdate,
// trigger messages, destroys, then a scene load asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Every frame adds this fixed step to the clock, so a run repeats exactly; in Unity the
        /// frame time follows the real clock.
        /// </summary>
        public static float FrameStep = 0.02f;
        public static bool QuitRequested { get; internal set; }
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();

        const double Eps = 1e-5;
        internal static List<GameObject> objects = new List<GameObject>();   // creation order, prefabs too
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double time)> toDestroy = new List<(Object, double)>();
        static List<MonoBehaviour> deferred;   // behaviours made while a scene is built
        internal static string pendingScene;
        internal static double now;
        static int frame;

        internal static Vector2 pointer;
        internal static bool pointerOverUI, pressedThisFrame, releasedThisFrame;
        static bool held, pressPending, movePending, releasePending;
        static GameObject mouseTarget;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// A new launch: every object dropped (and == null), time 0, input cleared, Random seeded,
        /// PlayerPrefs empty, and every static field of this assembly back to its initial value
        /// (SceneBuilders and FrameStep are kept).
        /// </summary>
        public static void Reset(int seed = 1)
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            ResetStatics();
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            toDestroy = new List<(Object, double)>();
            touching = new List<(Collider2D, Collider2D)>();
            deferred = null;
            pendingScene = null;
            now = 0;
            frame = 0;
            pointer = default;
            pointerOverUI = pressedThisFrame = releasedThisFrame = held = pressPending = movePending = releasePending = false;
            mouseTarget = null;
            keys = new HashSet<KeyCode>();
            QuitRequested = false;
            Random.Seed(seed);
        }

        static void ResetStatics()
        {
            var assembly = typeof(EngineHost).Assembly;
            var types = new HashSet<Type>();
            foreach (var type in assembly.GetTypes())
                for (var t = type; t != null && t.Assembly == assembly; t = t.BaseType)
                    if (!t.ContainsGenericParameters && !t.Name.StartsWith("<") && t != typeof(EngineHost)) types.Add(t);
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in types)
                foreach (var f in t.GetFields(statics))
                    if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // Twice, so an initializer that reads another type's statics (DailyTaskControll.keys
            // reads Util's names) sees them set again whatever order the types come in.
            for (int pass = 0; pass < 2; pass++)
                foreach (var t in types) if (t.TypeInitializer != null) RerunStaticInitializer(t);
        }

        // TypeInitializer.Invoke does nothing once the type is initialized, so the static
        // constructor is called from a small emitted method instead.
        static void RerunStaticInitializer(Type type)
        {
            var method = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        /// <summary>
        /// Runs build with Awake/OnEnable held back, then wakes each behaviour made during it whose
        /// object is active, in creation order (Awake then OnEnable).
        /// </summary>
        public static void LoadScene(Action build)
        {
            var outer = deferred;
            var made = deferred = new List<MonoBehaviour>();
            try { build(); }
            finally { deferred = outer; }
            foreach (var b in made)
            {
                b.deferred = false;
                Refresh(b);
            }
        }

        /// <summary>A prefab asset: it and everything under it get no messages and are not in the scene.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefabRoot = true };
        }

        public static IEnumerable<GameObject> SceneObjects => LiveObjects().ToArray();

        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (!QuitRequested && now + Eps < end) Frame();
        }

        public static void PointerDown(Vector2 screen, bool overUI = false)
        {
            pointer = screen;
            pointerOverUI = overUI;
            held = pressPending = true;
        }

        public static void PointerMove(Vector2 screen, bool overUI = false)
        {
            // Drag is sent only after the pointer has moved while held; Unity calls OnMouseDrag on
            // every frame that the button stays down.
            if (held && (screen.x != pointer.x || screen.y != pointer.y)) movePending = true;
            pointer = screen;
            pointerOverUI = overUI;
        }

        public static void PointerUp()
        {
            held = false;
            releasePending = true;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        public static void Frame()
        {
            frame++;
            now += FrameStep;
            RunStarts();
            DeliverPointer();
            RunStarts();
            foreach (var b in behaviours.ToArray()) if (IsLive(b) && b.started) Send(b, "Update");
            DG.Tweening.ShortcutExtensions.Step();
            foreach (var c in coroutines.ToArray())
                if (!c.done && frame >= c.resumeFrame && now - Eps > c.resumeTime) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in behaviours.ToArray()) if (IsLive(b) && b.started) Send(b, "LateUpdate");
            // Trigger messages come after LateUpdate here; Unity sends OnTrigger messages from its
            // physics step, before Update.
            CheckTriggers();
            DestroyDue();
            if (pendingScene != null) SwitchScene();
            pressedThisFrame = releasedThisFrame = false;
        }

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (!IsLive(b) || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        static void DeliverPointer()
        {
            if (pressPending)
            {
                pressPending = false;
                pressedThisFrame = true;
                var cam = Camera.main;
                mouseTarget = cam == null ? null : Pick(cam.ScreenToWorldPoint(pointer));
                SendMouse(mouseTarget, "OnMouseDown");
            }
            if (movePending)
            {
                movePending = false;
                SendMouse(mouseTarget, "OnMouseDrag");
            }
            if (releasePending)
            {
                releasePending = false;
                releasedThisFrame = true;
                var target = mouseTarget;
                mouseTarget = null;
                SendMouse(target, "OnMouseUp");
            }
        }

        static void SendMouse(GameObject target, string message)
        {
            if (target != null && target.activeInHierarchy) SendToObject(target, message);
        }

        // ---------------------------------------------------------------- objects and messages

        internal static bool InScene(GameObject go) => !go.destroyed && !go.transform.Root.gameObject.prefabRoot;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(InScene);

        static bool IsLive(MonoBehaviour b) => b.enabledSent && !b.destroyed;

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
            b.deferred = deferred != null;
            deferred?.Add(b);
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.deferred || b.destroyed) return;
            var go = b.gameObject;
            bool Active() => InScene(go) && go.activeInHierarchy;
            if (!b.awoken && Active())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = Active() && b.enabled;
            if (on && !b.enabledSent)
            {
                b.enabledSent = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
            if (!Active()) StopCoroutines(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        /// <summary>Calls a message method (Awake, Update, OnMouseDown, ...) whatever its access, if the type has one.</summary>
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!messages.TryGetValue(key, out var method)) messages[key] = method = FindMessage(b.GetType(), name, arg == null ? 0 : 1);
            if (method == null) return;
            var result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
            // Any message that returns an IEnumerator runs here as a coroutine; Unity allows this
            // for Start but reports an error for Awake or Update written as coroutines.
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) return m;
            return null;
        }

        static void SendToObject(GameObject go, string message, object arg = null)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Send(b, message, arg);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !InScene(owner.gameObject) || !owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            var yielded = c.routine.Current;
            c.resumeFrame = frame + 1;
            // Any other yielded value, including a nested IEnumerator, waits only one frame here;
            // Unity waits for a yielded coroutine to finish before it resumes.
            c.resumeTime = yielded is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>Stops the owner's coroutines, or only the one run from routine when it is given.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine = null)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner) && (routine == null || c.routine == routine)) c.done = true;
        }

        // ---------------------------------------------------------------- destroy and scene loads

        internal static void DestroyAfter(Object obj, float seconds)
        {
            if (obj != null) toDestroy.Add((obj, now + seconds));
        }

        static void DestroyDue()
        {
            for (int i; (i = toDestroy.FindIndex(d => d.time <= now + Eps)) >= 0;)
            {
                var obj = toDestroy[i].obj;
                toDestroy.RemoveAt(i);
                DestroyNow(obj);
            }
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is ignored here without a message; Unity also refuses but
            // logs an error telling you to destroy the game object instead.
            if (obj.destroyed || obj is Transform) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                void Collect(GameObject g) { tree.Add(g); foreach (var t in g.transform.children) Collect(t.gameObject); }
                Collect(go);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b) Farewell(b);
                go.transform.parentTransform?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b) Farewell(b);
                component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
                component.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Farewell(MonoBehaviour b)
        {
            if (b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
            if (b.awoken) Send(b, "OnDestroy");
            StopCoroutines(b);
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!SceneBuilders.TryGetValue(name, out var build))
            {
                Console.Error.WriteLine("Scene '" + name + "' has no builder in EngineHost.SceneBuilders");
                return;
            }
            foreach (var go in LiveObjects().Where(g => g.transform.parentTransform == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
            DestroyDue();
            LoadScene(build);
        }
    }
}
