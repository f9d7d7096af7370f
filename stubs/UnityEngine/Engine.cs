// Stand-in for the Unity player loop: the life cycle of the objects (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destruction, scene loading, 3D triggers,
// pauses, and the controls that the host needs (step a frame, pause the app, register a scene,
// reset for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step moves the clocks by exactly this much, so runs repeat frame for frame; in
        /// Unity, the length of a frame varies with the device.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Object> toDestroy = new List<Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly long bootMilliseconds = Environment.TickCount64;
        static double hostSeconds;

        internal static int Frame;
        internal static string ActiveScene = "";

        /// <summary>Runs once a frame after the updates (DOTween's tweens).</summary>
        public static event Action Tick;

        public static bool QuitRequested { get; internal set; }

        /// <summary>The device's uptime: this machine's, taken at program start, plus the host's time since.</summary>
        public static long DeviceMilliseconds { get { return bootMilliseconds + (long)(hostSeconds * 1000); } }

        /// <summary>
        /// A new engine, as at a program start: every object goes, and every static field of the game
        /// and its stand-ins returns to its default. The device clock keeps running.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            foreach (var type in typeof(Engine).Assembly.GetTypes())
            {
                if (type == typeof(Engine) || type.ContainsGenericParameters) continue;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            Tick = null;
            Objects = new List<GameObject>();
            Behaviours = new List<MonoBehaviour>();
            routines = new List<Coroutine>();
            invokes = new List<(MonoBehaviour, string, float)>();
            toDestroy = new List<Object>();
            touching = new HashSet<(Collider, Collider)>();
            scenes = new Dictionary<string, Action>();
            sceneToLoad = null;
            loading = false;
            Frame = 0;
            ActiveScene = "";
            QuitRequested = false;
            Time.timeScale = 1;
            Random.InitState(1);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void LoadScene(string name) { sceneToLoad = name; }

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            Frame++;
            hostSeconds += FrameTime;
            Time.Advance(FrameTime);
            Triggers();
            StartNew();
            foreach (var b in Behaviours.ToList())
                if (b.enabledCalled && !b.destroyed && b.started)
                    Call(b, "Update");
            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (var c in routines.ToList())
                if (!c.done && !c.atEndOfFrame && Frame >= c.frame && Time.time >= c.until)
                    Advance(c);
            Guard("Tick", () => Tick?.Invoke());
            foreach (var c in routines.ToList())
                if (!c.done && c.atEndOfFrame)
                {
                    c.atEndOfFrame = false;
                    Advance(c);
                }
            routines.RemoveAll(c => c.done);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (sceneToLoad != null) SwitchScene();
            Input.EndFrame();
        }

        /// <summary>The app goes to the background for the given seconds and comes back.</summary>
        public static void Pause(float seconds)
        {
            // Only OnApplicationPause(true) marks the move to the background. Unity also sends
            // OnApplicationFocus(false) at that point, which this stub never sends, so the only
            // focus message here comes on the return.
            Broadcast("OnApplicationPause", true);
            hostSeconds += seconds;
            Time.unscaled += seconds;
            Broadcast("OnApplicationPause", false);
            Broadcast("OnApplicationFocus", true);
        }

        public static void Broadcast(string method, bool value)
        {
            foreach (var b in Behaviours.ToList())
                if (b.enabledCalled && !b.destroyed) Call(b, method, value);
        }

        static void SwitchScene()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            var old = SceneManager.GetActiveScene();
            foreach (var go in Objects.ToList())
                if (go.transform.parent == null && !go.kept) DestroyNow(go);
            ActiveScene = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var go in Objects.Where(g => g.scene == name).ToList())
                foreach (var c in go.components.ToList())
                    Sync(c);
            StartNew();
            SceneManager.RaiseActiveSceneChanged(old, SceneManager.GetActiveScene());
        }

        /// <summary>Start, once, for each running behaviour that has not had it, object by object in creation order.</summary>
        static void StartNew()
        {
            foreach (var go in Objects.ToList())
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                    if (c.enabledCalled && !c.destroyed && !c.started)
                    {
                        c.started = true;
                        Call(c, "Start");
                    }
        }

        /// <summary>Brings a component's callbacks in line with its object's state.</summary>
        internal static void Sync(Component c)
        {
            if (loading || c.destroyed || !(c is MonoBehaviour b)) return;
            if (b.go.activeInTree && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool run = b.go.activeInTree && b.on && !b.destroyed;
            if (run && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!run && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
            if (!b.go.activeInTree)
                foreach (var r in routines.Where(r => r.owner == (object)b)) r.done = true;
        }

        internal static void Refresh(GameObject go)
        {
            var parent = go.transform.parent;
            bool active = go.active && (parent == null || parent.gameObject.activeInTree);
            if (active == go.activeInTree) return;
            go.activeInTree = active;
            foreach (var c in go.components.ToList()) Sync(c);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour d && d.awoken) Call(d, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                Behaviours.Remove(c as MonoBehaviour);
                return;
            }
            // A Transform passed here destroys its whole object; Unity refuses to destroy a
            // Transform and logs an error instead.
            var go = o as GameObject ?? ((Component)o).gameObject;
            var tree = go.Tree(true).ToList();
            foreach (var b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
            foreach (var b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.awoken) Call(b, "OnDestroy");
            foreach (var g in tree)
            {
                g.destroyed = true;
                foreach (var comp in g.components) comp.destroyed = true;
            }
            go.transform.parent?.children.Remove(go.transform);
            Objects.RemoveAll(g => g.destroyed);
            Behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        /// <summary>
        /// Copies a hierarchy with its components and their field values; references inside the
        /// hierarchy point at the copies.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var wasLoading = loading;
            loading = true;
            GameObject copy = null;
            try
            {
                foreach (var g in source.Tree(true))
                {
                    var n = new GameObject(g.name + (g == source ? "(Clone)" : "")) { layer = g.layer, active = g.active };
                    map[g] = n;
                    map[g.transform] = n.transform;
                    if (g != source) n.transform.SetParent((Transform)map[g.transform.parent], false);
                    else copy = n;
                    n.transform.localPosition = g.transform.localPosition;
                    n.transform.localScale = g.transform.localScale;
                    n.transform.localEulerAngles = g.transform.localEulerAngles;
                    foreach (var c in g.components.Skip(1))
                        map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType()));
                }
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        if (c is Behaviour b) ((Behaviour)pair.Value).on = b.on;
                        // Every instance field below the engine classes is copied, private ones
                        // without SerializeField included, and a list or other reference that is
                        // not in the map stays shared with the original; Unity's Instantiate
                        // copies only serialized fields and gives the clone its own serialized
                        // lists and arrays.
                        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                                f.SetValue(pair.Value, Remap(f.GetValue(c), map));
                    }
                foreach (var g in copy.Tree(true)) Refresh(g);
            }
            finally { loading = wasLoading; }
            foreach (var g in copy.Tree(true).ToList())
                foreach (var c in g.components.ToList()) Sync(c);
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Events.UnityEvent e) return e.Remapped(o => map.TryGetValue(o, out var m) ? m : o);
            if (value is Array array && value.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                var copy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInTree)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            bool more = false;
            Guard(c.owner.GetType().Name + " coroutine", () => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            c.frame = Frame + 1;
            c.until = 0;
            // Any other yielded value, a Coroutine included, waits only one frame; Unity waits for
            // a yielded Coroutine to finish.
            if (c.routine.Current is WaitForSeconds w) c.until = Time.time + w.seconds;
            else if (c.routine.Current is WaitForEndOfFrame) c.atEndOfFrame = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + Math.Max(delay, FrameTime / 2)));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        static void Triggers()
        {
            var colliders = Objects.Where(g => g.activeInTree).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            // Only enter and exit are sent, and neither collider needs a Rigidbody; Unity also
            // sends OnTriggerStay while a pair overlaps, and sends trigger messages only when at
            // least one of the two has a Rigidbody.
            foreach (var pair in now.Except(touching)) Touch(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now)) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string method)
        {
            foreach (var mb in pair.a.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, pair.b);
            foreach (var mb in pair.b.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, pair.a);
        }

        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            Guard(target.GetType().Name + "." + name, () =>
            {
                try { method.Invoke(target, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            });
        }

        /// <summary>As the player does, an exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(string where, Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message); }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool atEndOfFrame, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
