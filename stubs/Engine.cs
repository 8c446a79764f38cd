// Stand-in for the Unity player loop (not Unity): the live scene, scene loading, prefabs and Instantiate,
// the life-cycle messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable), coroutines, Invoke,
// input injection and the printed log. Plain and deterministic: one frame is 1/30 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Every printed line, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Where printed lines go besides Log (Console.WriteLine by default; null for none).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Exceptions thrown by game code the engine called (also printed).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>The last scene loaded.</summary>
        public static string CurrentScene { get; private set; }
        public static int FrameCount { get; private set; }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static int building;
        static long serials;
        static int tick;              // counts the phases of the frames, for coroutines' waits
        static double now;            // game time, exact
        static long scheduled;        // counts the WaitForSeconds and Invokes scheduled, for their order

        enum Phase { Coroutines, Fixed, EndOfFrame }

        class InvokeEntry { public MonoBehaviour owner; public string name; public double due; public float rate; public bool done; public long order; }

        // ---------------------------------------------------------------- set-up

        /// <summary>Back to a blank engine: nothing live, no scene builders, time 0, default settings.</summary>
        public static void Reset()
        {
            foreach (var go in objects) MarkDestroyed(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear(); scenes.Clear();
            Exceptions.Clear(); Log.Clear();
            building = 0; tick = 0; now = 0; scheduled = 0; FrameCount = 0; CurrentScene = null; QuitRequested = false;
            Time.time = 0; Time.deltaTime = FrameTime;
            Input.Reset(); PointerInput.Reset();
            Random.InitState(System.Random.Shared.Next());   // seeded anew at each start, as Unity does
            // The screen size is fixed at 1280 by 720 here, whatever the window; in Unity,
            // Screen.width and Screen.height report the real window or display size.
            Screen.width = 1280; Screen.height = 720; Screen.sleepTimeout = 0;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Cursor.lockState = CursorLockMode.None;
            Resources.ClearCache();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void Print(string message)
        {
            string line = "[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + message;
            Log.Add(line);
            Output?.Invoke(line);
        }

        internal static string Num(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }

        /// <summary>True while a scene builder runs: Awake/OnEnable wait until it returns; nothing prints.</summary>
        internal static bool Building { get { return building > 0; } }

        // ---------------------------------------------------------------- input injection

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
        public static void MouseDown(float x, float y) { PointerInput.Queue(PointerInput.Kind.Down, x, y); }
        public static void MouseMove(float x, float y) { PointerInput.Queue(PointerInput.Kind.Move, x, y); }
        public static void MouseUp(float x, float y) { PointerInput.Queue(PointerInput.Kind.Up, x, y); }

        // ---------------------------------------------------------------- frames

        /// <summary>Runs frames for that much game time (at least one frame for a positive time); stops on quit.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            if (n == 0 && seconds > 0) n = 1;
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        /// <summary>One frame.</summary>
        public static void Step()
        {
            FrameCount++;
            // Game time is exactly FrameCount / 30 seconds, so every frame has the same deltaTime;
            // in Unity, both follow the real time each frame took.
            now = FrameCount / 30.0;
            Time.time = (float)now;
            Time.deltaTime = FrameTime;
            Input.BeginFrame();
            PointerInput.BeginFrame();

            // A load asked for in one frame finishes at the start of the next frame (op.frame <
            // FrameCount), whatever the scene; in Unity, an asynchronous load can take several
            // frames.
            foreach (var op in loads.ToArray())
                if (!op.allowSceneActivation) break;   // as in Unity, later loads wait behind one held back
                else if (!op.isDone && op.frame < FrameCount)
                {
                    loads.Remove(op);
                    op.isDone = true;
                    LoadScene(op.sceneName, op.mode);
                }

            // FixedUpdate and the WaitForFixedUpdate resumptions run exactly once each frame here;
            // in Unity, they run on their own fixed step (0.02 s by default), zero, one or several
            // times a frame.
            foreach (var b in Behaviours()) EnsureStarted(b);

            // As in Unity, a behaviour enabled while the others update waits for the next frame's pass.
            foreach (var b in Behaviours().FindAll(Runs)) if (Runs(b)) { EnsureStarted(b); Call(b, "FixedUpdate"); }
            RunCoroutines(Phase.Fixed);

            // The EventSystem runs first in the script order: pointer events come before the other Updates.
            PointerInput.Dispatch();

            foreach (var b in Behaviours().FindAll(Runs)) if (Runs(b)) { EnsureStarted(b); Call(b, "Update"); }
            RunCoroutines(Phase.Coroutines);
            RunTimed();

            // No LateUpdate is sent anywhere in this frame loop; in Unity, LateUpdate runs every
            // frame after Update and before the WaitForEndOfFrame coroutines resume.
            RunCoroutines(Phase.EndOfFrame);
            Input.EndFrame();
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var c in components) if (c is Behaviour b) list.Add(b);
            return list;
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy; }

        static void EnsureStarted(Behaviour b)
        {
            if (b.started || !Runs(b)) return;
            b.started = true;
            Call(b, "Start");
        }

        // ---------------------------------------------------------------- messages by reflection

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        internal static bool HasMethod(Type type, string name) { return FindMethod(type, name) != null; }

        internal static void Call(Component target, string name)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, target.GetType().Name + "." + name); }
        }

        /// <summary>Calls a message method with arguments (e.g. OnCollisionEnter2D) if the component has it.</summary>
        public static void SendMessage(Component target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                    {
                        try { m.Invoke(target, args); }
                        catch (TargetInvocationException e) { Report(e.InnerException ?? e, target.GetType().Name + "." + name); }
                        return;
                    }
        }

        internal static void Report(Exception e, string where)
        {
            Exceptions.Add(e);
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Print("exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        // ---------------------------------------------------------------- objects and life cycle

        internal static void RegisterObject(GameObject go)
        {
            go.live = true;
            go.serial = ++serials;
            objects.Add(go);
        }

        internal static List<GameObject> LiveObjects() { return objects.FindAll(g => !g.destroyed && g.live); }

        internal static List<Component> LiveComponents() { return components.FindAll(c => !c.destroyed); }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.live) return;
            components.Add(c);
            if (building == 0 && c is Behaviour b && c.gameObject.activeInHierarchy) AwakeAndEnable(b);
        }

        internal static void ReplaceComponent(Component old, Component now)
        {
            int i = components.IndexOf(old);
            if (i >= 0) components[i] = now;
        }

        static void AwakeAndEnable(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.live || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.destroyed || !b.enabled || b.enableCalled || !b.gameObject.activeInHierarchy) return;
            b.enableCalled = true;
            Call(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building > 0 || !b.gameObject.live || !b.gameObject.activeInHierarchy || !b.awoken) return;
            if (b.enabled) AwakeAndEnable(b); else Disable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (building > 0 || !go.live) return;
            var tree = new List<GameObject>();
            Subtree(go, tree, true);
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b)
                    {
                        if (active) AwakeAndEnable(b);
                        else
                        {
                            Disable(b);
                            if (b is MonoBehaviour mb) StopCoroutines(mb, co => true);
                        }
                    }
        }

        static void Subtree(GameObject go, List<GameObject> into, bool onlyActiveSelf)
        {
            if (onlyActiveSelf && into.Count > 0 && !go.activeSelf) return;
            into.Add(go);
            foreach (var t in go.transform.children) Subtree(t.gameObject, into, onlyActiveSelf);
        }

        internal static void Destroy(Object obj)
        {
            // Destruction happens at once: OnDisable and OnDestroy run and the object leaves the
            // live lists before this returns. Unity's Destroy waits until after the current Update
            // loop, so code later in the same frame still sees the object there.
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Subtree(go, tree, false);
                // Only objects that are active at this moment get OnDisable and OnDestroy, so an
                // object that was awoken and later deactivated is destroyed without OnDestroy;
                // Unity calls OnDestroy on any object that has been active before.
                if (go.live && go.activeInHierarchy)
                    foreach (var g in tree)
                        if (g.activeInHierarchy)
                            foreach (var c in g.components.ToArray()) if (c is Behaviour b) { Disable(b); if (b.awoken) Call(b, "OnDestroy"); }
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (var g in tree) MarkDestroyed(g);
                objects.RemoveAll(g => g.destroyed);
                components.RemoveAll(c => c.destroyed);
            }
            else if (obj is Component comp && !(obj is Transform))
            {
                if (comp is Behaviour b) { Disable(b); if (b.awoken) Call(b, "OnDestroy"); }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                components.Remove(comp);
                Forget(comp);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true; g.live = false;
            foreach (var c in g.components) { c.destroyed = true; Forget(c); }
        }

        static void Forget(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb, co => true);
            CancelInvokes(mb, null);
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Print("scene " + name + " (not registered: nothing loaded)");
                return;
            }
            Print("scene " + name);
            if (mode == LoadSceneMode.Single)
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.persistent) Destroy(go);
            CurrentScene = name;
            Build(build);
        }

        /// <summary>Runs a builder as a scene load does: components it adds get Awake/OnEnable after it returns.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.awoken) AwakeAndEnable(b);
        }

        internal static bool LoadHeld => loads.Exists(op => !op.allowSceneActivation);

        internal static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = name, mode = mode, frame = FrameCount };
            loads.Add(op);
            return op;
        }

        // ---------------------------------------------------------------- prefabs and Instantiate

        /// <summary>Takes a built object tree out of the live scene and keeps it as a prefab for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            var tree = new List<GameObject>();
            Subtree(go, tree, false);
            foreach (var g in tree)
            {
                g.live = false;
                foreach (var c in g.components) Forget(c);
            }
            objects.RemoveAll(g => !g.live);
            components.RemoveAll(c => !c.gameObject.live);
            return go;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null) { var copy = original.ShallowCopy(); copy.destroyed = false; return copy; }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(GameObject from, GameObject to)>();
            CopyTree(root, map, pairs);
            object Remap(object o) { return o != null && map.TryGetValue(o, out var m) ? m : o; }

            foreach (var (from, to) in pairs)
            {
                to.transform = (Transform)map[from.transform];
                for (int i = 0; i < from.components.Count; i++)
                {
                    var src = from.components[i];
                    var dst = to.components[i];
                    if (IsStub(src.GetType())) dst.AfterClone(Remap);
                    else CopySerialized(src, dst, Remap);
                }
            }
            var top = pairs[0].to;
            top.transform.parentTransform = null;
            top.name = root.name + "(Clone)";
            if (position.HasValue) top.transform.localPosition = position.Value;
            if (rotation.HasValue) top.transform.rotation = rotation.Value;

            foreach (var (_, to) in pairs)
            {
                RegisterObject(to);
                components.AddRange(to.components);
            }
            if (building == 0)
                foreach (var (_, to) in pairs)
                    if (to.activeInHierarchy)
                        foreach (var c in to.components.ToArray()) if (c is Behaviour b) AwakeAndEnable(b);
            return (Object)map[original];
        }

        static void CopyTree(GameObject from, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
        {
            var to = new GameObject(from.name, false) { tag = from.tag, layer = from.layer };
            if (!from.activeSelf) to.SetActive(false);
            map[from] = to;
            pairs.Add((from, to));
            foreach (var c in from.components)
            {
                Component copy = IsStub(c.GetType()) ? (Component)c.ShallowCopy() : (Component)Activator.CreateInstance(c.GetType(), true);
                copy.destroyed = false;
                copy.gameObject = to;
                if (copy is Behaviour b && !IsStub(c.GetType())) b.enabled = ((Behaviour)c).enabled;
                to.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in from.transform.children) CopyTree(child.gameObject, map, pairs);
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        // As Unity's serialisation does: the copy is a new instance (its field initialisers run) given the
        // original's public fields; references into the copied tree point at the copies, arrays and lists are new.
        static void CopySerialized(Component src, Component dst, Func<object, object> remap)
        {
            // Only public fields are copied; Unity also copies private fields marked
            // SerializeField, which keep their field-initialiser values in a copy made here.
            for (Type t = src.GetType(); t != null && !IsStub(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), remap));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsStub(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Func<object, object> remap)
        {
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i)), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(remap(e));
                return copy;
            }
            // An instance of a plain Serializable class that is not in the copied tree comes back
            // as the same reference, so the original and the copy share it; Unity's serialisation
            // gives the copy its own instance with the same values. Array and list elements of
            // such classes are shared in the same way.
            return remap(v);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || !owner.gameObject.live)
            {
                Print("error coroutine " + (methodName ?? routine.GetType().Name) + " couldn't be started: " + owner.name + " is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
            coroutines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine"); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = FrameCount;
                co.waitTick = tick;
                if (y is WaitForSeconds w) { co.resumeAt = now + w.seconds; co.order = ++scheduled; }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(Phase phase)
        {
            tick++;
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.live) continue;
                if (Ready(co, phase)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            if (co.waitTick >= tick) return false;
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                case WaitForSeconds _: return false;   // RunTimed resumes it
                case AsyncOperation op: return phase == Phase.Coroutines && op.isDone;
                case Coroutine other: return phase == Phase.Coroutines && other.done;
                default: return phase == Phase.Coroutines && co.waitFrame < FrameCount;
            }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, name = name, due = now + time, rate = rate, order = ++scheduled });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (var e in invokes) if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) e.done = true;
            invokes.RemoveAll(e => e.done);
        }

        // As Unity's delayed calls: the WaitForSeconds that have ended and the Invokes that have fallen due, in the
        // order of their times, ties in the order they were scheduled. As a real clip is not a whole number of frames,
        // in Unity a wait ends a fraction of a frame past its time: what was scheduled to the same time later comes later.
        static void RunTimed()
        {
            var ran = new HashSet<object>();
            while (true)
            {
                object next = null;
                double at = 0;
                long order = 0;
                foreach (var co in coroutines)
                    if (!ran.Contains(co) && !co.done && !co.owner.destroyed && co.owner.gameObject.live && co.wait is WaitForSeconds
                        && co.waitFrame < FrameCount && now + 1e-6 >= co.resumeAt && (next == null || Earlier(co.resumeAt, co.order, at, order)))
                    { next = co; at = co.resumeAt; order = co.order; }
                foreach (var e in invokes)
                    if (!ran.Contains(e) && !e.done && !e.owner.destroyed && now + 1e-6 >= e.due && (next == null || Earlier(e.due, e.order, at, order)))
                    { next = e; at = e.due; order = e.order; }
                if (next == null) return;
                ran.Add(next);
                if (next is Coroutine c) Advance(c); else RunInvoke((InvokeEntry)next);
            }
        }

        static bool Earlier(double time, long order, double otherTime, long otherOrder)
        {
            return time < otherTime - 1e-6 || (time <= otherTime + 1e-6 && order < otherOrder);
        }

        static void RunInvoke(InvokeEntry e)
        {
            if (e.rate > 0) { e.due += e.rate; e.order = ++scheduled; }
            else { e.done = true; invokes.Remove(e); }
            if (FindMethod(e.owner.GetType(), e.name) == null)
                Print("error Invoke: " + e.owner.GetType().Name + "." + e.name + " not found");
            else Call(e.owner, e.name);
        }

        // ---------------------------------------------------------------- Camera.main

        internal static Camera MainCamera()
        {
            foreach (var c in components)
                if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
            return null;
        }
    }
}
