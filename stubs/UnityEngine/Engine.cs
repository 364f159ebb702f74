// Stand-in for the Unity engine (not Unity itself): the frame loop that the host program drives, with
// scenes, assets, messages sent by name, coroutines, the mouse and the small static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool building, assetMode;
        private static GameObject pressed;
        internal static string sceneName = "", sceneToLoad;

        public static int frameCount { get; private set; }
        public static bool quit { get; internal set; }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        // --- what the host registers ---

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object asset) { assets[path] = asset; }

        // Objects made by make() are assets: in no scene, never awoken, only copied.
        public static GameObject Asset(Func<GameObject> make)
        {
            assetMode = true;
            try { return make(); }
            finally { assetMode = false; }
        }

        // --- the frame ---

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            if (sceneToLoad != null)
                loadScene();
            // Start runs before the frame's mouse events and Updates, as in the engine.
            foreach (MonoBehaviour mb in liveBehaviours())
                start(mb);
            mouseEvents();
            // Only Start and Update are sent each frame; Unity's FixedUpdate, LateUpdate,
            // OnEnable, OnDisable and OnDestroy are never sent by this stub, not even when an
            // object is destroyed.
            foreach (MonoBehaviour mb in liveBehaviours())
            {
                start(mb);
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    send(mb, "Update");
            }
            runRoutines();
            destroyPending();
            Input.down = Input.up = false;
        }

        private static void start(MonoBehaviour mb)
        {
            if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy)
                return;
            mb.started = true;
            send(mb, "Start");
        }

        public static void MouseDown(Vector2 world) { moveMouse(world); Input.down = true; }

        public static void MouseMove(Vector2 world) { moveMouse(world); }

        public static void MouseUp(Vector2 world) { moveMouse(world); Input.up = true; }

        // the pointer stays on the screen
        private static void moveMouse(Vector2 world)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(Math.Clamp(screen.x, 0, Screen.width), Math.Clamp(screen.y, 0, Screen.height), screen.z);
        }

        private static void loadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray())
                destroyNow(go);
            routines.Clear();
            toDestroy.Clear();
            pressed = null;
            sceneName = name;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no such scene.");
                return;
            }
            building = true;
            try { build(); }
            finally { building = false; }
            // Awake waits until the whole scene exists, then runs in the order the objects were made.
            foreach (GameObject go in objects.ToArray())
                awakeOne(go);
        }

        private static List<MonoBehaviour> liveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb)
                            list.Add(mb);
            return list;
        }

        // OnMouseOver goes to the topmost object under the mouse; OnMouseUp to the object pressed.
        private static void mouseEvents()
        {
            if (Camera.main == null)
                return;
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject over = null;
            int overOrder = int.MinValue;
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                Collider2D col = go.GetComponent<Collider2D>();
                // Hits come from the collider's box bounds and the SpriteRenderer sortingOrder,
                // with a later object winning ties, not from a physics raycast as in Unity.
                if (col == null || !col.enabled || !col.bounds.meets(point, point))
                    continue;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                int order = sr == null ? int.MinValue : sr.sortingOrder;
                if (order >= overOrder)
                {
                    over = go;
                    overOrder = order;
                }
            }
            // Only OnMouseOver and OnMouseUp are sent; Unity also sends OnMouseDown, OnMouseEnter,
            // OnMouseExit, OnMouseDrag and OnMouseUpAsButton, which this stub never does.
            if (Input.down)
                pressed = over;
            if (over != null)
                sendAll(over, "OnMouseOver");
            if (Input.up)
            {
                if (pressed != null)
                    sendAll(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        private static void sendAll(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled)
                    send(mb, message);
        }

        // Calls a message method by name, private ones included; an exception is logged, as the engine does.
        private static void send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // --- life cycle ---

        internal static void register(GameObject go)
        {
            if (assetMode)
                go.isAsset = true;
            else
                objects.Add(go);
        }

        internal static void awaken(GameObject go)
        {
            if (building || go.isAsset || !go.activeInHierarchy)
                return;
            awakeOne(go);
        }

        private static void awakeOne(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    send(mb, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                awakeOne(child.gameObject);
        }

        // Copies the object with its children and components; references inside the copied tree
        // point at the copies.
        internal static GameObject clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    remap(c, map);
            copy.transform.position = position;
            awaken(copy);
            return copy;
        }

        private static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name);
            go.activeSelf = original.activeSelf;
            go.transform.setParent(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = c.copy();
                copy.attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                copyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(c, copy);
                }
            }
        }

        internal static void destroyLater(Object obj)
        {
            if (obj == null || toDestroy.Contains(obj))
                return;
            toDestroy.Add(obj);
        }

        private static void destroyPending()
        {
            foreach (Object obj in toDestroy.ToArray())
            {
                if (obj is GameObject go)
                {
                    go.transform.setParent(null);
                    destroyNow(go);
                }
                else if (obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            toDestroy.Clear();
        }

        private static void destroyNow(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                destroyNow(child.gameObject);
        }

        // --- coroutines ---

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (step(r))
                routines.Add(r);
        }

        // Runs the routine to its next yield; false when it has ended.
        private static bool step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            r.frame = frameCount;
            // Only WaitForSeconds delays a routine; any other yielded value, a nested IEnumerator
            // or null alike, resumes next frame, whereas Unity runs a yielded IEnumerator as a
            // nested coroutine.
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        private static void runRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.until - 0.0001f && !step(r))
                    routines.Remove(r);
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
                return asset;
            return null;
        }
    }

    public static class Input
    {
        internal static bool down, up;

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Buttons other than 0 always give false here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
    }

    /// <summary>
    /// Unity measures deltaTime from the last frame; here time grows by a fixed 0.02 each time the
    /// host calls Frame.
    /// </summary>
    public static class Time
    {
        // Every frame lasts the same fixed time.
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        /// <summary>
        /// Settable and set to the working directory here; in Unity it is read-only and points at a
        /// per-user folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();

        /// <summary>
        /// Only raises the flag for the host to read; Unity closes the player.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// These write to standard error rather than to Unity's Console.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene is loaded at the start of the next frame.
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
    }
}
