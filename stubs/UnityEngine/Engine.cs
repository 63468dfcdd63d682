// Stand-in for the Unity engine (UnityEngine): the one scene, its frames, the lifecycle calls
// (Awake, OnEnable, Start, Update), coroutines, Invoke, SendMessage, Instantiate and Destroy.
// Engine is this stand-in's own host-facing class: the host uses it to start the scene, run
// frames, press a key for one frame and set the screen and core count.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs a single simulated scene. The host calls NewScene, builds objects, calls StartScene to
    /// deliver Awake and OnEnable, and then calls RunFrame once per frame. RunFrame sleeps to keep
    /// the frame rate, then runs Start, Update, due Invokes, coroutines, grid layout, end-of-frame
    /// coroutines and queued destroys, in that order. The roots, coroutine and Invoke lists are
    /// shared static state that NewScene clears.
    /// </summary>
    public static class Engine
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object waitFor;
            public float resumeAt;
            public int frame;
            public int stamp;
        }

        sealed class Delayed
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float due;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static KeyCode keyDown;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Delayed> invokes = new List<Delayed>();
        static readonly Stopwatch clock = new Stopwatch();
        static KeyCode pressed;
        static bool running;
        static int frame;
        static int stamps;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Coroutines and Invokes still waiting.</summary>
        public static int Pending
        {
            get { return routines.Count + invokes.Count; }
        }

        /// <summary>Destroys the previous scene's objects and resets the engine.</summary>
        public static void NewScene()
        {
            foreach (GameObject root in roots.ToArray())
                MarkDestroyed(root);
            roots.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            keyDown = pressed = KeyCode.None;
            running = false;
            frame = 0;
            QuitRequested = false;
            Time.time = Time.deltaTime = 0;
            // These are fixed defaults of this stub: a 1080 by 1920 screen and the machine's own
            // core count, kept until the host calls SetScreen or SetCores.
            SetScreen(1080, 1920);
            SetCores(Environment.ProcessorCount);
            Application.targetFrameRate = -1;
            clock.Restart();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetCores(int count)
        {
            SystemInfo.processorCount = count;
        }

        /// <summary>Gives Awake and OnEnable to every active object built so far.</summary>
        public static void StartScene()
        {
            running = true;
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeSelf)
                    Activate(root);
            }
        }

        /// <summary>Holds the key down during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        /// <summary>
        /// Runs one frame in real time at Application.targetFrameRate: Start and Update, the due
        /// Invokes, coroutines, layout, end-of-frame coroutines, destroys.
        /// </summary>
        public static void RunFrame()
        {
            // A targetFrameRate of -1 or 0 runs at 60 frames per second here, whereas in Unity -1
            // means the platform's default rate.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            double wait = Time.time + 1.0 / rate - clock.Elapsed.TotalSeconds;
            if (wait > 0)
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            frame++;
            keyDown = pressed;
            pressed = KeyCode.None;

            RunStarts();
            // Only Start and Update are called each frame; unlike Unity, this stub never calls
            // LateUpdate or FixedUpdate.
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Live(b))
                    Call(b, "Update");
            }

            foreach (Delayed p in invokes.Where(p => p.due <= Time.time).ToArray())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed)
                    Run(p.owner, () => p.method.Invoke(p.owner, null));
            }

            Resume(r => !(r.waitFor is WaitForEndOfFrame) && r.frame < frame && r.resumeAt <= Time.time);
            foreach (GameObject go in Tree())
            {
                GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
                if (grid && grid.enabled)
                    grid.Place();
            }
            RunStarts();
            int endStamp = stamps;
            Resume(r => r.waitFor is WaitForEndOfFrame && r.stamp <= endStamp);

            // Queued objects are removed and marked destroyed without any OnDisable or OnDestroy
            // call, both of which Unity makes.
            foreach (Object obj in destroyQueue.ToArray())
            {
                if (obj is GameObject go)
                {
                    go.transform.Attach(null);
                    roots.Remove(go);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.go.components.Remove(c);
                    c.destroyed = true;
                }
            }
            destroyQueue.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(p => p.owner.destroyed);
            keyDown = KeyCode.None;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo method = FindMethod(owner.GetType(), methodName, m => m.GetParameters().Length == 0);
            if (method == null)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
            else
                invokes.Add(new Delayed { owner = owner, method = method, due = Time.time + time });
        }

        /// <summary>
        /// Calls the method of that name on every component of the object, private ones too,
        /// filling optional parameters with their defaults.
        /// </summary>
        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo method = FindMethod(c.GetType(), methodName, m => Fits(m, value));
                if (method == null || !(c is MonoBehaviour))
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Select((p, i) => i == 0 && value != null ? value : p.DefaultValue).ToArray();
                Run(c, () => method.Invoke(c, args));
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static bool Fits(MethodInfo m, object value)
        {
            ParameterInfo[] parameters = m.GetParameters();
            int supplied = value == null ? 0 : 1;
            if (parameters.Count(p => !p.HasDefaultValue) > supplied || parameters.Length < supplied)
                return false;
            return supplied == 0 || parameters[0].ParameterType.IsInstanceOfType(value);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (go.GetComponent(need.m_Type0) == null)
                    AddComponent(go, need.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (running && go.activeInHierarchy && c is MonoBehaviour b)
                Wake(b);
            return c;
        }

        /// <summary>
        /// Copies the object, its children and their components, copying fields as Unity
        /// serializes them; a reference into the copied tree points at its copy.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.localPosition = original.transform.position;
            copy.name = original.name + "(Clone)";
            if (running && copy.activeSelf)
                Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, parent) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Type type = value?.GetType();
            if (value == null || value is string || type.IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Called when an object's activeInHierarchy changes.</summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!running)
                return;
            if (active)
            {
                Activate(go);
                return;
            }
            // Deactivation only stops the coroutines of the behaviours in the subtree; unlike
            // Unity, no OnDisable is called.
            var off = new HashSet<MonoBehaviour>(SubTree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()));
            routines.RemoveAll(r => off.Contains(r.owner));
        }

        static void Activate(GameObject go)
        {
            foreach (GameObject g in SubTree(go).ToArray())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (g.activeInHierarchy && !b.destroyed)
                        Wake(b);
                }
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed)
                Call(b, "OnEnable");
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();
        }

        /// <summary>Every active object, parents before children, in drawing order.</summary>
        static List<GameObject> Tree()
        {
            return roots.ToArray().Where(r => r.activeSelf).SelectMany(SubTree).Where(g => g.activeSelf).ToList();
        }

        static IEnumerable<GameObject> SubTree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject g in SubTree(child.gameObject))
                        yield return g;
                }
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && due(r))
                    Step(r);
            }
        }

        static void Step(Routine r)
        {
            bool more = false;
            Run(r.owner, () => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.waitFor = r.body.Current;
            r.resumeAt = r.waitFor is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.frame = frame;
            r.stamp = ++stamps;
        }

        /// <summary>Lifecycle methods are found on the most derived class that declares them.</summary>
        static void Call(MonoBehaviour b, string name)
        {
            // The method is invoked and its return value dropped, so a Start declared as
            // IEnumerator never runs its body here, while Unity runs it as a coroutine.
            MethodInfo method = FindMethod(b.GetType(), name, m => m.GetParameters().Length == 0);
            if (method != null)
                Run(b, () => method.Invoke(b, null));
        }

        static MethodInfo FindMethod(Type type, string name, Func<MethodInfo, bool> fits)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && fits(m));
                if (method != null)
                    return method;
            }
            return null;
        }

        /// <summary>An exception in a script is logged, and the frame goes on, as in Unity.</summary>
        static void Run(Object context, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine("Exception in " + context.name + ": " + inner);
            }
        }
    }
}
