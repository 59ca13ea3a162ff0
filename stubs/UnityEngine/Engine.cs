// Stand-in for the Unity engine: objects, components, behaviours, coroutines and the frame loop
// that the host (example/) drives. It holds only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The running engine: the scene's objects, the clocks, the pointer and the scenes the host
    /// registered. A new Engine is a fresh start of the app.
    /// </summary>
    public class Engine
    {
        public static Engine current;

        internal readonly List<GameObject> objects = new List<GameObject>();
        readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        readonly List<(MonoBehaviour owner, IEnumerator routine, double until, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, double, int)>();
        readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal string sceneToLoad;
        bool building;

        public string scene;
        internal int frame;
        internal double realtime;
        internal float deltaTime, unscaledDeltaTime, timeScale = 1, timeSinceLevelLoad, volume = 1;
        internal bool adsReady, held;
        internal int pressFrame = -1;
        internal Vector3 pointer;

        public Engine() { current = this; }

        /// <summary>
        /// Live objects of the scene in the order they were made.
        /// </summary>
        public IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Presses (held), moves or lifts the pointer at screen pixels; a press counts from the next frame.
        /// </summary>
        public void Pointer(bool held, Vector3 at)
        {
            if (held && !this.held) pressFrame = frame + 1;
            this.held = held;
            pointer = at;
        }

        /// <summary>
        /// Removes every object not kept by DontDestroyOnLoad, builds the scene and wakes it.
        /// </summary>
        public void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("scene " + name + " is not there yet");
                return;
            }
            foreach (GameObject o in objects)
                if (!o.Root.kept) o.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            building = true;
            build();
            building = false;
            scene = name;
            timeSinceLevelLoad = 0;
            List<MonoBehaviour> built = fresh.ToList();
            fresh.Clear();
            Wake(built);
        }

        internal void Added(Component c)
        {
            // A behaviour added by AddComponent outside a scene build only waits here and gets no
            // Awake until a later Load, unlike Unity, which calls Awake at once.
            if (c is MonoBehaviour b) fresh.Add(b);
        }

        /// <summary>
        /// Awake, once, for each behaviour on an active object; prefabs and scenes being built wait.
        /// </summary>
        internal void Wake(IEnumerable<MonoBehaviour> behaviours)
        {
            if (building) return;
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.awoken || b.gameObject.prefab || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        public void Frame(float dt)
        {
            frame++;
            realtime += dt;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeSinceLevelLoad += deltaTime;

            List<Component> live = Live<Component>();
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>())
                if (b.enabled && !b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start and Update run each frame here; Unity also sends FixedUpdate and
            // LateUpdate, which this loop never calls.
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>())
                if (b.enabled && b.started && Alive(b)) Send(b, "Update");

            foreach (var c in coroutines.ToList())
            {
                // A routine stops only when its object is destroyed, not when the object is
                // deactivated, unlike Unity, which stops an object's coroutines on deactivation.
                if (c.owner.gameObject.destroyed) coroutines.Remove(c);
                else if (c.frame < frame && realtime >= c.until)
                {
                    coroutines.Remove(c);
                    Step(c.owner, c.routine);
                }
            }

            foreach (UI.ScrollRect s in Live<UI.ScrollRect>()) s.Move(dt);
            // Bodies only turn here, with no gravity, velocity or collision response, unlike
            // Unity's Rigidbody2D.
            foreach (Rigidbody2D r in Live<Rigidbody2D>()) r.transform.angle += r.angularVelocity * deltaTime;
            Collide();
            foreach (Animator a in Live<Animator>()) a.Run(dt);
            Camera cam = Camera.main;
            foreach (SpriteRenderer r in Live<SpriteRenderer>())
            {
                // Visibility is judged by the sprite's centre against this one camera, not by its
                // bounds as in Unity.
                bool inside = cam != null && cam.Sees(r.transform.position);
                if (r.seen && !inside) SendAll(r.gameObject, "OnBecameInvisible");
                r.seen = inside;
            }

            foreach (GameObject o in objects.Where(o => o.destroyed)) o.transform.parent?.children.Remove(o.transform);
            objects.RemoveAll(o => o.destroyed);
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        bool Alive(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy;

        List<T> Live<T>() => objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Runs a coroutine to its next yield and keeps it until what it waits for is over.
        /// </summary>
        internal void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            double wait = routine.Current is WaitForSecondsRealtime w ? w.seconds : 0;
            coroutines.Add((owner, routine, realtime + wait, frame));
        }

        /// <summary>
        /// Circle colliders that start to overlap: triggers get OnTriggerEnter2D, solids OnCollisionEnter2D.
        /// </summary>
        void Collide()
        {
            List<CircleCollider2D> colliders = Live<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector2 d = a.Center - b.Center;
                    // Only circle colliders meet, and contacts need no Rigidbody2D, unlike Unity,
                    // which sends neither trigger nor collision messages without a body on one
                    // side; no Stay or Exit messages are sent.
                    if (a.gameObject == b.gameObject || MathF.Sqrt(d.x * d.x + d.y * d.y) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            contacts = now;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls a message by name, private or public, on each behaviour of a live object.
        /// </summary>
        internal static void SendAll(GameObject o, string message, params object[] args)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                if (!o.destroyed) Send(b, message, args);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
                messages[(type, message)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
            m?.Invoke(b, args);
        }
    }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, t => { t.position = position; t.rotation = rotation; });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, t => { });
        }

        /// <summary>
        /// Copies the object with its children and components; references to parts of the original
        /// point at the copy's parts. The copy wakes at once.
        /// </summary>
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObject(original as GameObject ?? (original as Component).gameObject, map);
            copy.transform.parent = parent;
            place(copy.transform);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object n)) f.SetValue(c, n);
            Engine.current.Wake(map.Values.OfType<MonoBehaviour>().ToList());
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject o, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)o.MemberwiseClone();
            copy.name = o.name + "(Clone)";
            copy.prefab = copy.kept = false;
            copy.components = new List<Component>();
            map[o] = copy;
            foreach (Component c in o.components)
            {
                var n = (Component)c.MemberwiseClone();
                n.gameObject = copy;
                if (n is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(n);
                map[c] = n;
            }
            copy.transform = (Transform)map[o.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            Engine.current.objects.Add(copy);
            foreach (Transform child in o.transform.children)
                CopyObject(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// An object stops getting messages at once and goes at the end of the frame, children too.
        /// The game destroys only whole objects.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component throws here, since the object is cast to GameObject, unlike
            // Unity, which removes just that component.
            var o = (GameObject)obj;
            o.destroyed = true;
            foreach (Transform child in o.transform.children) Destroy(child.gameObject);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            (obj as GameObject ?? (obj as Component).gameObject).Root.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, destroyed, kept, prefab;
        public string tag = "Untagged";

        public Transform transform { get; internal set; }

        public GameObject(string name, bool ui = false)
        {
            this.name = name;
            transform = AddComponent(ui ? new RectTransform() : new Transform());
            Engine.current.objects.Add(this);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// An object first activated gets its Awake; its animators count from the activation.
        /// </summary>
        public void SetActive(bool value)
        {
            // Neither activation nor deactivation sends OnEnable or OnDisable here, unlike Unity,
            // which sends both.
            bool was = activeInHierarchy;
            active = value;
            if (was || !activeInHierarchy) return;
            List<Component> all = All().ToList();
            foreach (Animator a in all.OfType<Animator>()) a.clock = 0;
            Engine.current.Wake(all.OfType<MonoBehaviour>());
        }

        IEnumerable<Component> All() => components.Concat(transform.children.SelectMany(c => c.gameObject.All()));

        /// <summary>
        /// Makes this object a template the engine runs nothing on, for Instantiate.
        /// </summary>
        public GameObject Prefab()
        {
            prefab = true;
            Engine.current.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.Prefab();
            return this;
        }

        internal T AddComponent<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            Engine.current.Added(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => AddComponent(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine; the routine
        /// runs to its first yield at once, as in Unity.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.current.Step(this, routine); }
    }

    public class ScriptableObject : Object { }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
