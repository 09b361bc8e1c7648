// Stand-in for the Unity engine (UnityEngine): the player loop, scenes and main thread that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int frame;
        internal static bool inFrame;
        internal static bool inEndOfFrame;
        internal static int sceneIndex = -1;
        internal static string sceneName = "";
        static List<MonoBehaviour> deferredWake;
        static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static MainThread mainThread = new MainThread();

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            sceneNames[buildIndex] = name;
            builders[buildIndex] = build;
        }

        public static void LoadScene(int buildIndex)
        {
            mainThread.Run(delegate { Load(buildIndex); });
        }

        /// <summary>
        /// Runs a host command on the main loop, as a button press or touch would.
        /// </summary>
        public static void Run(Action work)
        {
            mainThread.Run(work);
        }

        public static void RunFrame()
        {
            mainThread.Run(Frame);
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds * FrameRate(), MidpointRounding.AwayFromZero);
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            mainThread.Run(delegate
            {
                foreach (MonoBehaviour script in scripts.ToArray())
                {
                    if (script.onEnabled)
                    {
                        Send(script, "OnApplicationPause", paused);
                    }
                }
            });
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            loads.Clear();
            sceneNames.Clear();
            builders.Clear();
            deferredWake = null;
            sceneIndex = -1;
            sceneName = "";
            frame = 0;
            Time.Reset();
            Application.targetFrameRate = -1;
            Resources.loaded.Clear();
            TouchScreenKeyboard.last = null;
            LeanTween.cancelAll();
            mainThread = new MainThread();
        }

        static int FrameRate()
        {
            // Without a target frame rate, every frame here is given a fixed step of 1/60 s,
            // whereas Unity measures the real time each frame takes.
            return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
        }

        static void Frame()
        {
            frame++;
            inFrame = true;
            Time.Advance(1f / FrameRate());
            mainThread.RunQueued();
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.onEnabled && !script.started)
                {
                    script.started = true;
                    IEnumerator routine = Send(script, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        script.StartCoroutine(routine);
                    }
                }
            }
            // Only Update is sent. FixedUpdate, LateUpdate and OnGUI, which Unity also calls, are
            // never sent in this stub.
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.onEnabled && script.started)
                {
                    Send(script, "Update");
                }
            }
            StepCoroutines(false);
            LeanTween.Update();
            inEndOfFrame = true;
            StepCoroutines(true);
            inEndOfFrame = false;
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Sweep();
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Load(op.buildIndex);
                    op.isDone = true;
                }
            }
            inFrame = false;
        }

        static void Load(int buildIndex)
        {
            if (!Known(buildIndex))
            {
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            Sweep();
            sceneIndex = buildIndex;
            sceneName = sceneNames[buildIndex];
            deferredWake = new List<MonoBehaviour>();
            try
            {
                builders[buildIndex]();
            }
            catch (Exception e)
            {
                Report(e);
            }
            List<MonoBehaviour> built = deferredWake;
            deferredWake = null;
            foreach (MonoBehaviour script in built)
            {
                script.deferred = false;
            }
            foreach (MonoBehaviour script in built)
            {
                Refresh(script);
            }
        }

        internal static AsyncOperation LoadAsync(int buildIndex)
        {
            if (!Known(buildIndex))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.buildIndex = buildIndex;
            loads.Add(op);
            return op;
        }

        static bool Known(int buildIndex)
        {
            if (!builders.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
            }
            return builders.ContainsKey(buildIndex);
        }

        // A new script: Awake and OnEnable now, or after the scene builder when one is running.
        internal static void Wake(MonoBehaviour script)
        {
            if (deferredWake != null)
            {
                script.deferred = true;
                deferredWake.Add(script);
            }
            else
            {
                Refresh(script);
            }
        }

        // Sends Awake, OnEnable or OnDisable so that the script matches its object's state.
        internal static void Refresh(MonoBehaviour script)
        {
            if (script.deferred || script.destroyed)
            {
                return;
            }
            bool active = script.gameObject.activeInHierarchy;
            if (active && !script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            bool on = script.awoken && script.enabled_ && !script.destroyed && script.gameObject.activeInHierarchy;
            if (on && !script.onEnabled)
            {
                script.onEnabled = true;
                Send(script, "OnEnable");
            }
            else if (!on && script.onEnabled)
            {
                script.onEnabled = false;
                Send(script, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null)
                {
                    if (!active)
                    {
                        StopCoroutines(script, null);
                    }
                    Refresh(script);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf_)
                {
                    ActiveChanged(child.gameObject);
                }
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component component = o as Component;
            // A Transform passed here is silently left alone, whereas Unity logs an error when
            // asked to destroy a transform component.
            if (go != null)
            {
                Transform parent = go.transform.parent;
                DestroyTree(go);
                if (parent != null)
                {
                    parent.children.RemoveAll(delegate (Transform t) { return (object)t == go.transform; });
                }
            }
            else if (component != null && !(component is Transform))
            {
                component.gameObject.components.Remove(component);
                Disable(component);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
            }
            go.destroyed = true;
        }

        static void Disable(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                StopCoroutines(script, null);
                if (script.onEnabled)
                {
                    script.onEnabled = false;
                    Send(script, "OnDisable");
                }
            }
            // OnDestroy is never sent in this stub, whereas Unity calls it on each destroyed
            // script that was awakened.
            c.destroyed = true;
        }

        static void Sweep()
        {
            objects.RemoveAll(delegate (GameObject go) { return go.destroyed; });
            scripts.RemoveAll(delegate (MonoBehaviour s) { return s.destroyed; });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, name);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines)
            {
                if ((object)c.owner == owner && (name == null || c.name == name))
                {
                    c.done = true;
                }
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(delegate (Coroutine c) { return c.done; });
        }

        // The most derived declaration of a message, private ones too.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            string key = name + "/" + argCount;
            MethodInfo found;
            if (byName.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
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
            byName[key] = found;
            return found;
        }

        internal static object Send(MonoBehaviour script, string name, params object[] args)
        {
            MethodInfo method = FindMethod(script.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(script, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        // Printed like Unity's console, and the loop goes on.
        internal static void Report(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Only the first stack frame is printed, whereas Unity's console keeps the whole
            // trace.
            string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + where);
        }

        // Frames run inside tasks on this scheduler, so continuations queued to it run on the main loop.
        class MainThread : TaskScheduler
        {
            List<Task> queue = new List<Task>();
            Thread thread;

            public void Run(Action work)
            {
                thread = Thread.CurrentThread;
                Task task = new Task(work);
                task.RunSynchronously(this);
                if (task.IsFaulted)
                {
                    Report(task.Exception);
                }
            }

            public void RunQueued()
            {
                Task[] tasks;
                lock (queue)
                {
                    tasks = queue.ToArray();
                    queue.Clear();
                }
                foreach (Task task in tasks)
                {
                    TryExecuteTask(task);
                    if (task.IsFaulted)
                    {
                        Report(task.Exception);
                    }
                }
            }

            protected override void QueueTask(Task task)
            {
                lock (queue)
                {
                    queue.Add(task);
                }
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return !taskWasPreviouslyQueued && Thread.CurrentThread == thread && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue)
                {
                    return queue.ToArray();
                }
            }
        }
    }
}
