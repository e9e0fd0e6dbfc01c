// Stand-in for the Unity engine's player loop (UnityEngine). Not the real engine: this is the one
// place where a host (play/, tests/) registers scenes and resources, gives input and steps frames.
// Frame order: Start, FixedUpdate, physics contacts, Update, coroutines, Invoke, LateUpdate,
// WaitForEndOfFrame, scene load (its Awake and OnEnable), destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, double time)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Scene activeScene;
        internal static double clock;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();
        static bool building;
        static int frame, pendingScene = -1;

        /// <summary>Registers a scene; its build index is the order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void AddResource(string name, Object asset) => resources[name] = asset;

        /// <summary>Takes an object built in a scene builder out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        public static void Load(string name) => LoadNow(scenes.FindIndex(s => s.name == name));

        public static void Mouse(bool pressed, float x, float y)
        {
            Input.pressed = pressed;
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void Run(float seconds)
        {
            for (int i = Mathf.FloorToInt(seconds / FrameTime + 0.5f); i > 0; i--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            Send("Start");
            // FixedUpdate runs exactly once per frame here, with the same deltaTime as Update,
            // whereas Unity runs it zero or more times per frame on its own fixed time step.
            Send("FixedUpdate");
            Simulate();
            Send("Update");
            RunRoutines(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!Object.Alive(i.owner)) invokes.Remove(i);
                else if (clock >= i.time)
                {
                    if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                    Call(i.owner, i.method);
                }
            }
            Send("LateUpdate");
            RunRoutines(true);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            foreach (var d in destroyQueue.ToArray())
                if (d.time <= clock)
                {
                    destroyQueue.Remove(d);
                    Kill(d.target);
                }
            Input.wasPressed = Input.pressed;
            Input.keys.Clear();
        }

        /// <summary>Removes every object, scene, resource and timer, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) DestroyTree(go);
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            resources.Clear();
            contacts.Clear();
            pendingScene = -1;
            clock = 0;
            Time.time = 0f;
            Time.timeScale = 1f;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Input.pressed = Input.wasPressed = false;
        }

        internal static void RequestLoad(int index) => pendingScene = index;
        internal static void RequestLoad(string name) => pendingScene = scenes.FindIndex(s => s.name == name);

        static void LoadNow(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList()) DestroyTree(go);
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) Refresh(go);
            SceneManager.RaiseLoaded(activeScene);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.activeInHierarchy);

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(child => Tree(child.gameObject)));

        /// <summary>Brings each behaviour of the tree up to date: Awake once, OnEnable/OnDisable on change.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.asset || go.destroyed) return;
            foreach (MonoBehaviour b in Tree(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) Sync(b);
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (building || b.destroyed || b.gameObject.asset) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = active && b.enabled && !b.destroyed;
            if (live != b.live)
            {
                b.live = live;
                Call(b, live ? "OnEnable" : "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy) StopRoutines(b);
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.live).ToList())
            {
                if (!b.live) continue;
                if (message == "Start")
                {
                    if (b.started) continue;
                    b.started = true;
                }
                else if (!b.started) continue;
                Call(b, message);
            }
        }

        /// <summary>Calls a method by name, private or public, as Unity sends its messages.</summary>
        internal static void Call(MonoBehaviour b, string name, object argument = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            if (parent) copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            building = wasBuilding;
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = c.CloneTo(go);
            foreach (Transform child in source.transform)
                Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Fields of the game's own types that point inside the original point at the copy; arrays are copied.</summary>
        static void Remap(Component c, Dictionary<object, object> map)
        {
            // Every instance field of the game's own types is walked, private or public,
            // serialized or not, but only Object values and arrays of them are rewritten, so a
            // List of objects still points at the original; Unity remaps serialized fields, Lists
            // included.
            for (Type t = c.GetType(); t != null && t.Namespace?.StartsWith("UnityEngine") != true; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(c, mapped);
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        static void Kill(Object target)
        {
            if (!Object.Alive(target)) return;
            if (target is GameObject go) DestroyTree(go);
            else if (target is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                StopRoutines(b);
            }
            c.destroyed = true;
        }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeTime;
            public int frame;
            public bool endOfFrame, done;
        }

        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float repeat;
            public double time;

            public Invocation(MonoBehaviour owner, string method, float delay, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.repeat = repeat;
                time = clock + delay;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner)) r.done = true;
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                r.done = true;
                return;
            }
            r.frame = frame;
            // Any other yielded value, including a Coroutine or a nested IEnumerator, resumes on
            // the next frame here, whereas Unity waits for a nested routine to finish first.
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.resumeTime = r.body.Current is WaitForSeconds w ? clock + w.seconds : 0;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || !Object.Alive(r.owner)) r.done = true;
                else if (r.endOfFrame == endOfFrame && (endOfFrame || (r.frame < frame && clock >= r.resumeTime - 1e-6)))
                    Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }

        /// <summary>Sphere overlaps: trigger or collision messages when a pair starts to touch, exit when it parts.</summary>
        static void Simulate()
        {
            List<GameObject> live = Live().ToList();
            foreach (Rigidbody body in live.SelectMany(go => go.components).OfType<Rigidbody>().Where(r => !r.isKinematic).ToList())
            {
                body.velocity += Physics.gravity * Time.deltaTime;
                // Bodies only move under gravity and their own velocity here, so overlapping solid
                // colliders pass through each other, with none of the push or bounce that Unity's
                // physics would give.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = live.SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two overlapping colliders report contact here, even when neither object
                    // has a Rigidbody, whereas Unity sends these messages only when at least one
                    // of the pair has one.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
                    now[key] = (a, b);
                    if (!contacts.ContainsKey(key)) entered.Add((a, b));
                }
            foreach (var (a, b) in entered)
            {
                if (!a || !b) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b));
                Tell(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a));
            }
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList())
            {
                (Collider a, Collider b) = pair;
                // Trigger pairs get no exit message here, and no pair ever gets a stay message,
                // while Unity sends OnTriggerExit as well as OnTriggerStay and OnCollisionStay.
                if (!a || !b || a.isTrigger || b.isTrigger) continue;
                Tell(a.gameObject, "OnCollisionExit", new Collision(b));
                Tell(b.gameObject, "OnCollisionExit", new Collision(a));
            }
            contacts = now;
        }

        static void Tell(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b) Call(b, message, argument);
        }
    }
}
