// The host side of the engine stand-in, not part of the engine's API: the example and the tests say
// here what each scene index holds, build objects as a scene would, step frames and give or take the
// application's focus. Time advances only when a frame is stepped, by a fixed step, so runs repeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Seconds of game time in one frame.</summary>
        public const float FrameTime = 0.02f;
        const double Epsilon = 1e-6;

        /// <summary>Every line the game logged, in order.</summary>
        public static readonly List<string> log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Component> building;
        internal static int pendingScene = -1;
        internal static Scene activeScene;
        internal static double now;
        internal static int frameCount;
        internal static bool quit;

        /// <summary>Raised at every frame after Start and before Update; the Photon stand-in
        /// delivers its callbacks here.</summary>
        internal static event Action frameStarted;
        /// <summary>Raised by Reset, so that each stand-in clears its own state.</summary>
        internal static event Action resetting;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double due;
            internal readonly float rate;

            internal Invocation(MonoBehaviour owner, string method, double due, float rate)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
                this.rate = rate;
            }
        }

        /// <summary>True once the game called Application.Quit: Run steps no more frames.</summary>
        public static bool hasQuit
        {
            get { return quit; }
        }

        /// <summary>Says what a scene holds: the builder creates its objects when the scene loads.</summary>
        public static void SetScene(int buildIndex, Action builder)
        {
            scenes[buildIndex] = builder;
        }

        /// <summary>A prefab: a template outside the world whose copies the builder makes (Instantiate).</summary>
        public static GameObject Prefab(string name, Func<GameObject> builder)
        {
            return new GameObject(name, builder);
        }

        /// <summary>Says what a Resources path holds: a prefab made by the builder.</summary>
        public static void SetResource(string path, Func<GameObject> builder)
        {
            resources[path] = Prefab(path, builder);
        }

        /// <summary>Runs the builder as a scene's objects come up: components wake (Awake, then OnEnable)
        /// only once it has returned, with the fields it wired.</summary>
        public static void Build(Action builder)
        {
            List<Component> outer = building;
            List<Component> created = new List<Component>();
            building = created;
            try
            {
                builder();
            }
            finally
            {
                building = outer;
            }
            if (building != null)
            {
                building.AddRange(created);
            }
            else
            {
                created.ForEach(Activate);
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                StepFrame();
            }
        }

        /// <summary>Steps frames for the given seconds of game time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (!quit && now < end - Epsilon)
            {
                StepFrame();
            }
        }

        /// <summary>Gives or takes the application's focus: OnApplicationFocus goes to every script.</summary>
        public static void Focus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        /// <summary>Destroys every object and clears all state, for a new start.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            resources.Clear();
            log.Clear();
            microphones.Clear();
            pendingScene = -1;
            activeScene = new Scene(0);
            now = 0;
            frameCount = 0;
            quit = false;
            if (resetting != null)
            {
                resetting();
            }
        }

        static void StepFrame()
        {
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            frameCount++;
            now = frameCount / 50.0; // FrameTime (0.02 s) exactly, so invoke times fall on frames
            RunStarts();
            if (frameStarted != null)
            {
                frameStarted();
            }
            // FixedUpdate runs exactly once per frame and always before Update, unlike Unity,
            // which runs it zero or more times per frame to keep pace with its own fixed timestep.
            foreach (Behaviour b in Running())
            {
                Send(b, "FixedUpdate");
            }
            foreach (Behaviour b in Running())
            {
                Send(b, "Update");
            }
            RunInvokes();
            RunCoroutines();
            foreach (Behaviour b in Running())
            {
                Send(b, "LateUpdate");
            }
            foreach (KeyValuePair<Object, double> due in destroyQueue.Where(d => d.Value <= now + Epsilon).ToList())
            {
                destroyQueue.Remove(due);
                DestroyNow(due.Key);
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.ToList().SelectMany(go => go.components.ToList()).OfType<Behaviour>().Where(b => b.live && !b.destroyed);
        }

        static IEnumerable<Behaviour> Running()
        {
            return Live().Where(b => b.started).ToList().Where(b => b.live && !b.destroyed);
        }

        static void RunStarts()
        {
            List<Behaviour> waiting = Live().Where(b => !b.started).ToList();
            while (waiting.Count > 0)
            {
                foreach (Behaviour b in waiting.Where(w => w.live && !w.destroyed && !w.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                waiting = Live().Where(b => !b.started).ToList();
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.Where(i => i.due <= now + Epsilon).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.rate > 0)
                {
                    inv.due += inv.rate;
                }
                else
                {
                    invokes.Remove(inv);
                }
                Call(inv.owner, inv.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && co.lastFrame != frameCount && Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitingOn is WaitForSeconds)
            {
                return now >= co.resumeAt - Epsilon;
            }
            if (co.waitingOn is Coroutine)
            {
                return ((Coroutine)co.waitingOn).done;
            }
            // Any other yielded value, null included, resumes on the next frame, because the
            // lastFrame check in RunCoroutines holds back a coroutine already advanced this frame;
            // Unity resumes some yield instructions, such as WaitForEndOfFrame, later in the same
            // frame instead.
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("No coroutine starts on the inactive object " + owner.name + ".");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.owner.destroyed)
            {
                co.done = true;
                return;
            }
            object yielded = co.routine.Current;
            if (yielded is IEnumerator)
            {
                yielded = StartCoroutine(co.owner, (IEnumerator)yielded, null);
            }
            co.waitingOn = yielded;
            if (yielded is WaitForSeconds)
            {
                co.resumeAt = now + ((WaitForSeconds)yielded).seconds;
            }
        }

        internal static void Added(Component c)
        {
            if (building != null)
            {
                building.Add(c);
            }
            else
            {
                Activate(c);
            }
        }

        /// <summary>Awake the first time a component's object is active, then OnEnable if it is enabled.</summary>
        internal static void Activate(Component c)
        {
            if (building != null || c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool objectDeactivated)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (objectDeactivated)
            {
                coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, c));
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.children.ToList().ForEach(child => DestroyNow(child.gameObject));
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            List<Component> parts = go != null ? go.components.ToList() : obj is Component ? new List<Component> { (Component)obj } : new List<Component>();
            foreach (Component c in parts)
            {
                Deactivate(c, true);
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
                if (go == null)
                {
                    c.gameObject.components.Remove(c);
                }
            }
            // As in the engine, a component's OnDestroy still finds the others on its object.
            parts.ForEach(c => c.destroyed = true);
            obj.destroyed = true;
            objects.Remove(go);
        }

        internal static void LoadScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        static void LoadNow(int buildIndex)
        {
            objects.Where(go => go.transform.parent == null && !go.keptOnLoad).ToList().ForEach(DestroyNow);
            activeScene = new Scene(buildIndex);
            Action builder;
            if (scenes.TryGetValue(buildIndex, out builder))
            {
                Build(builder);
            }
            SceneManager.RaiseSceneLoaded(activeScene);
        }

        /// <summary>Sends a message by name to every script on an active object.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToList()).OfType<MonoBehaviour>())
            {
                if (!m.destroyed)
                {
                    Send(m, message, args);
                }
            }
        }

        /// <summary>Calls the named method, private ones included, as the engine sends a message; an
        /// exception is logged and the frame goes on. A method that returns IEnumerator runs as a
        /// coroutine.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            object result = Call(target, method, args);
            if (result is IEnumerator && target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
            }
        }

        internal static object Call(Component target, string methodName)
        {
            MethodInfo method = Find(target.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to call " + methodName + " on " + target.name + ", which has no such method.");
                return null;
            }
            return Call(target, method, new object[0]);
        }

        static object Call(Component target, MethodInfo method, object[] args)
        {
            int count = method.GetParameters().Length;
            object[] given = new object[count];
            Array.Copy(args, given, Math.Min(count, args.Length));
            try
            {
                return method.Invoke(target, given);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[key] = found;
            }
            return found;
        }

        static void LogException(Exception e)
        {
            // An exception thrown by a script is written as an ordinary error line with its stack
            // trace in the text, whereas Unity reports it under its own exception log type.
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
