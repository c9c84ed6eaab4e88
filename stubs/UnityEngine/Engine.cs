// Stand-in for Unity's engine: the player loop, scenes and messages, driven by the host (Engine is not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
            public bool cancelled;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Repeat> repeats = new List<Repeat>();
        static readonly List<GameObject[]> touching = new List<GameObject[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> nextKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static string pendingScene;
        static int depth;
        static int frame;
        internal static double now;

        public static event Action<string> SceneLoading;
        public static event Action FrameStarted;

        public static string SceneName { get; private set; } = "";
        public static bool LoadPending { get { return pendingScene != null; } }
        public static bool Building { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadSceneNow(string name)
        {
            if (!Known(name))
                return;
            Switch(name);
            if (depth == 0)
                FlushDestroys();
        }

        // One frame; never sleeps. Start runs before FrameStarted, so network messages find started
        // objects (as with PUN, which dispatches in an Update).
        public static void Step(float dt)
        {
            depth++;
            try
            {
                if (pendingScene != null)
                    Switch(pendingScene);
                frame++;
                keys.UnionWith(nextKeys);
                nextKeys.Clear();
                Time.deltaTime = dt;
                now += dt;
                StartAll();
                if (FrameStarted != null)
                {
                    foreach (Action handler in FrameStarted.GetInvocationList())
                        Run(handler);
                }
                MoveBodies(dt);
                foreach (GameObject[] pair in touching.ToArray())
                    Triggers(pair[0], pair[1], "OnTriggerStay", false);
                // Only Update is sent each frame; unlike Unity, no FixedUpdate or LateUpdate
                // message is ever sent.
                UpdateAll();
                ResumeCoroutines();
                CallRepeats();
            }
            finally
            {
                depth--;
                keys.Clear();
            }
            FlushDestroys();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in objects)
            {
                // Only whole names match, and the first match in creation order wins; Unity's
                // GameObject.Find also reads a name containing '/' as a path through the
                // hierarchy.
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        // Calls `method` on every MonoBehaviour of every active object.
        public static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
                SendToObject(go, method, args);
        }

        public static void Touch(GameObject a, GameObject b)
        {
            HostEvent(() =>
            {
                if (touching.FindIndex(p => IsPair(p, a, b)) < 0)
                    touching.Add(new[] { a, b });
                Triggers(a, b, "OnTriggerEnter", true);
            });
        }

        public static void Part(GameObject a, GameObject b)
        {
            HostEvent(() =>
            {
                touching.RemoveAll(p => IsPair(p, a, b));
                Triggers(a, b, "OnTriggerExit", true);
            });
        }

        public static void Hit(GameObject a, GameObject b)
        {
            HostEvent(() =>
            {
                // Unlike Unity, which spreads these over physics steps and sends OnCollisionStay
                // in between, enter and exit arrive together in one host event, with no stay and
                // no 2D collision messages.
                SendToObject(a, "OnCollisionEnter", new object[] { new Collision(b) });
                SendToObject(b, "OnCollisionEnter", new object[] { new Collision(a) });
                SendToObject(a, "OnCollisionExit", new object[] { new Collision(b) });
                SendToObject(b, "OnCollisionExit", new object[] { new Collision(a) });
            });
        }

        public static void MouseDown(GameObject go)
        {
            HostEvent(() => SendToObject(go, "OnMouseDown", new object[0]));
        }

        public static void MouseUp(GameObject go)
        {
            HostEvent(() => SendToObject(go, "OnMouseUp", new object[0]));
        }

        public static void HoldKey(string key)
        {
            nextKeys.Add(key);
        }

        // The visible screen as text, one line per Text, Image, InputField and Button.
        public static string Show()
        {
            StringBuilder text = new StringBuilder("Scene: " + SceneName);
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!Visible(c))
                        continue;
                    string name = "\"" + go.name + "\": ";
                    if (c is Text t)
                        text.Append("\nText " + name + t.text);
                    else if (c is Image i)
                        text.Append("\nImage " + name + (i.sprite ? i.sprite.name : "none"));
                    else if (c is InputField f)
                        text.Append("\nInputField " + name + f.text);
                    else if (c is Button b)
                        text.Append("\nButton " + name + (b.interactable ? "clickable" : "not clickable"));
                }
            }
            return text.ToString();
        }

        // Tests: everything goes, as before the first scene.
        public static void Clear()
        {
            ClearScene();
            scenes.Clear();
            keys.Clear();
            nextKeys.Clear();
            SceneName = "";
            Building = false;
            QuitRequested = false;
            depth = 0;
            frame = 0;
            now = 0;
            Time.deltaTime = 0;
            Input.mousePosition = Vector3.zero;
        }

        static bool Known(string name)
        {
            if (scenes.ContainsKey(name))
                return true;
            Console.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        internal static void RequestLoad(string name)
        {
            if (Known(name))
                pendingScene = name;
        }

        // The loaded scene's objects all go, with what waits on them.
        static void ClearScene()
        {
            pendingScene = null;
            foreach (GameObject go in objects)
                MarkDestroyed(go);
            objects.Clear();
            toAwake.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            repeats.Clear();
            touching.Clear();
        }

        static void Switch(string name)
        {
            ClearScene();
            SceneName = name;
            Raise(SceneLoading, name);
            Building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                Building = false;
            }
            MonoBehaviour[] awake = toAwake.ToArray();
            toAwake.Clear();
            foreach (MonoBehaviour mb in awake)
                Awake(mb);
        }

        static void Raise(Action<string> handlers, string name)
        {
            if (handlers == null)
                return;
            foreach (Action<string> handler in handlers.GetInvocationList())
                Run(() => handler(name));
        }

        internal static void Created(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                if (Building)
                    toAwake.Add(mb);
                else
                    Awake(mb);
            }
        }

        /// <summary>
        /// Neither this method nor Added checks activeInHierarchy, so a behaviour on an inactive
        /// object is awoken as soon as it is added, whereas Unity waits until the object becomes
        /// active. Unity also calls OnEnable after Awake; no OnEnable is sent here.
        /// </summary>
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
                return;
            mb.awoken = true;
            Send(mb, "Awake", new object[0]);
        }

        internal static List<T> FindAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T t)
                        found.Add(t);
                }
            }
            return found;
        }

        // Objects made during this pass are started in it too.
        static void StartAll()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count; j++)
                {
                    if (go.components[j] is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.enabled && go.activeInHierarchy)
                    {
                        mb.started = true;
                        Send(mb, "Start", new object[0]);
                    }
                }
            }
        }

        static void MoveBodies(float dt)
        {
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody body && !body.isKinematic)
                    {
                        // Unlike Unity's Rigidbody, which falls under gravity by default, these
                        // bodies get no gravity. Velocity changes only through drag, applied once
                        // per Step with that Step's dt rather than at a fixed timestep.
                        body.velocity *= Math.Max(0, 1 - body.drag * dt);
                        go.transform.position += body.velocity * dt;
                    }
                }
            }
        }

        static void UpdateAll()
        {
            List<MonoBehaviour> started = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.started)
                        started.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in started)
            {
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    Send(mb, "Update", new object[0]);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds waits game time.
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            co.resumeFrame = frame + 1;
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (frame >= co.resumeFrame && now >= co.resumeAt)
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float delay, float rate)
        {
            repeats.Add(new Repeat { owner = owner, method = method, next = now + delay, rate = rate });
        }

        static void CallRepeats()
        {
            foreach (Repeat r in repeats.ToArray())
            {
                if (r.cancelled || r.owner.destroyed)
                    r.cancelled = true;
                else if (now >= r.next)
                {
                    r.next += r.rate;
                    r.cancelled = r.rate <= 0;
                    Send(r.owner, r.method, new object[0]);
                }
            }
            repeats.RemoveAll(r => r.cancelled);
        }

        internal static void RequestDestroy(Object obj)
        {
            if (obj is not null && !obj.destroyed && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in list)
                    DestroyNow(obj);
            }
            touching.RemoveAll(p => p[0].destroyed || p[1].destroyed);
            coroutines.RemoveAll(co => co.owner.destroyed);
            repeats.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>
        /// Destroying only sets flags and drops the object from the lists. No OnDisable or
        /// OnDestroy message is sent, here or when ClearScene empties a scene, whereas Unity calls
        /// OnDestroy on each destroyed MonoBehaviour.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                Transform parent = go.transform.parent;
                if (parent is not null)
                    parent.children.Remove(go.transform);
                MarkDestroyed(go);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                // A Transform is silently left in place, whereas Unity logs an error when asked to
                // destroy one.
                if (c is Transform)
                    return;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        static bool IsPair(GameObject[] pair, GameObject a, GameObject b)
        {
            return (ReferenceEquals(pair[0], a) && ReferenceEquals(pair[1], b)) || (ReferenceEquals(pair[0], b) && ReferenceEquals(pair[1], a));
        }

        // Each side hears about the other side's collider, 3D and (on enter and exit) 2D.
        static void Triggers(GameObject a, GameObject b, string message, bool with2D)
        {
            Trigger(a, b, message, with2D);
            Trigger(b, a, message, with2D);
        }

        static void Trigger(GameObject receiver, GameObject other, string message, bool with2D)
        {
            Collider collider = other.GetComponent<Collider>();
            if (collider is not null)
                SendToObject(receiver, message, new object[] { collider });
            Collider2D collider2D = other.GetComponent<Collider2D>();
            if (with2D && collider2D is not null)
                SendToObject(receiver, message + "2D", new object[] { collider2D });
        }

        static void SendToObject(GameObject go, string method, object[] args)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Send(mb, method, args);
            }
        }

        // Calls the method with that name (private too) taking args, else one taking none; exceptions are printed.
        static void Send(MonoBehaviour mb, string method, object[] args)
        {
            MethodInfo m = Method(mb.GetType(), method, args.Length);
            if (m == null && args.Length > 0)
                m = Method(mb.GetType(), method, 0);
            if (m == null)
                return;
            object result = null;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (result is IEnumerator routine)
                StartCoroutine(mb, routine);
        }

        static MethodInfo Method(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, argCount)] = found;
            return found;
        }

        internal static void HostEvent(Action action)
        {
            depth++;
            try
            {
                action();
            }
            finally
            {
                depth--;
            }
            if (depth == 0)
                FlushDestroys();
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool KeyHeld(string key)
        {
            return keys.Contains(key);
        }

        // Active, enabled, and no disabled Canvas on it or above it.
        public static bool Visible(Component c)
        {
            if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled))
                return false;
            for (Transform t = c.transform; t is not null; t = t.parent)
            {
                Canvas canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas is not null && !canvas.enabled)
                    return false;
            }
            return true;
        }
    }
}
