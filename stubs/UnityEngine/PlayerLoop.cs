// Stand-in for the Unity player loop: Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke and Destroy; RunFrame steps one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; }

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Runs frames until Application.Quit or the count is reached, at most Application.targetFrameRate
        /// frames a second when that is set; returns the frames run.
        /// </summary>
        public static int RunFrames(int count)
        {
            int n = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (n < count && !QuitRequested)
            {
                RunFrame();
                n++;
                if (Application.targetFrameRate > 0)
                {
                    double wait = n * 1000.0 / Application.targetFrameRate - clock.Elapsed.TotalMilliseconds;
                    if (wait > 0) Thread.Sleep((int)wait);
                }
            }
            return n;
        }

        static MainThreadContext s_Context;
        static bool s_SceneLoaded;

        /// <summary>
        /// Starts the player on this thread: installs its synchronization context (work posted to it runs
        /// each frame) and runs the [RuntimeInitializeOnLoadMethod] methods that come before the scene.
        /// Those after the scene run at the first frame.
        /// </summary>
        public static void Initialize(params Assembly[] scripts)
        {
            if (s_Context != null) return;
            s_Context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_Scripts = scripts.Length > 0 ? scripts : ScriptAssemblies();
            RunInitializers(t => t != RuntimeInitializeLoadType.AfterSceneLoad);
        }
        static Assembly[] s_Scripts = new Assembly[0];

        /// <summary>
        /// Makes the calling thread the player's, once the player has started, as each frame does: the
        /// work that the scripts it calls post (an await's continuation) runs in the frames.
        /// </summary>
        public static void Join()
        {
            if (s_Context != null) SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        // The loaded assemblies built on this stand-in, and those that the loaded ones reference.
        static Assembly[] ScriptAssemblies()
        {
            string stubs = typeof(Object).Assembly.GetName().Name;
            var found = new Dictionary<string, Assembly>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                var names = a.GetReferencedAssemblies();
                if (names.Any(n => n.Name == stubs)) found[a.FullName] = a;
                foreach (AssemblyName n in names)
                {
                    if (found.ContainsKey(n.FullName) || n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft") || n.Name == stubs) continue;
                    try
                    {
                        Assembly r = Assembly.Load(n);
                        if (r.GetReferencedAssemblies().Any(x => x.Name == stubs)) found[r.FullName] = r;
                    }
                    catch (Exception) { }
                }
            }
            return found.Values.ToArray();
        }

        static void RunInitializers(Func<RuntimeInitializeLoadType, bool> when)
        {
            var methods = new List<(RuntimeInitializeLoadType, MethodInfo)>();
            foreach (Assembly a in s_Scripts)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute at && when(at.loadType))
                            methods.Add((at.loadType, m));
            }
            // Only BeforeSceneLoad is moved to the end. The other load types keep the order in
            // which their methods were found, whereas Unity runs them in a fixed order:
            // SubsystemRegistration, AfterAssembliesLoaded, then BeforeSplashScreen.
            foreach (var (_, m) in methods.OrderBy(p => p.Item1 == RuntimeInitializeLoadType.BeforeSceneLoad ? 1 : 0))
            {
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        // Runs the action on the main thread in the next frame.
        internal static void Later(Action action)
        {
            Initialize();
            s_Context.Post(_ => action(), null);
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> m_Queue = new Queue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { lock (m_Queue) m_Queue.Enqueue((d, state)); }
            /// <summary>
            /// Send runs the callback at once on whatever thread calls it. Unity's main-thread
            /// context does that only on the main thread; from any other thread it queues the
            /// callback and blocks until a frame has run it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            public void RunPosted()
            {
                int n;
                lock (m_Queue) n = m_Queue.Count;
                for (int i = 0; i < n; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (m_Queue) item = m_Queue.Dequeue();
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void RunFrame()
        {
            Initialize();
            if (!s_SceneLoaded) { s_SceneLoaded = true; RunInitializers(t => t == RuntimeInitializeLoadType.AfterSceneLoad); }
            Join();
            Time.BeginFrame();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (Ready(b, false) && !b.m_Started)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                    // As the player does once an object has started: the application is not paused.
                    if (FindMethod(b.GetType(), "OnApplicationPause", 1) is MethodInfo pause && pause.GetParameters()[0].ParameterType == typeof(bool))
                        Call(b, pause, false);
                }
            // FixedUpdate runs exactly once per frame here, just before Update, however long the
            // frame took; Unity runs it zero or more times a frame to keep a fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            s_Context.RunPosted();
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.time > Time.time || !s_Invokes.Contains(e)) continue;
                if (!e.owner) { s_Invokes.Remove(e); continue; }
                if (e.rate > 0f) e.time += e.rate; else s_Invokes.Remove(e);
                MethodInfo m = FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m);
            }
            AsyncOperation.FinishAll();
            StepCoroutines(false);
            Each("LateUpdate");
            StepCoroutines(true);
            foreach (var d in s_Destroys.ToArray())
                if (d.Value <= Time.time) { s_Destroys.Remove(d); if (d.Key) d.Key.DestroyNow(); }
        }

        static bool Ready(MonoBehaviour b, bool started) => b.m_EnabledCalled && !b.m_Destroyed && (!started || b.m_Started);
        static void Each(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (Ready(b, true)) Call(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
            return s_Methods[key] = found;
        }

        static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m != null) Call(c, m);
        }
        static void Call(Component c, MethodInfo m, params object[] args)
        {
            try
            {
                object result = m.Invoke(c, args.Length == 0 ? null : args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Brings a component in line with its game object's active state and its enabled flag.
        internal static void UpdateEnabled(Component c)
        {
            if (c.m_Destroyed || c.m_TornDown || c.m_GameObject == null) return;
            bool active = c.m_GameObject.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
                c.OnStandInAwake();
                Call(c, "Awake");
                if (c.m_Destroyed) return;
            }
            bool enable = active && c.m_Awoken && (!(c is Behaviour b) || b.m_Enabled);
            if (enable && !c.m_EnabledCalled) { c.m_EnabledCalled = true; Call(c, "OnEnable"); }
            else if (!enable && c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                Call(c, "OnDisable");
                if (!active && c is MonoBehaviour owner) StopCoroutines(owner, co => true);
            }
        }

        internal static void Teardown(Component c)
        {
            if (c.m_TornDown) return;
            c.m_TornDown = true;
            if (c.m_EnabledCalled) { c.m_EnabledCalled = false; Call(c, "OnDisable"); }
            if (c.m_Awoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Remove(mb);
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Each("OnApplicationQuit");
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
            => s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => s_Invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => s_Invokes.Any(e => e.owner == owner && (method == null || e.method == method));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        sealed class Runner : MonoBehaviour { }
        static Runner s_Runner;

        // Runs the routine as a coroutine of a hidden object; the task ends when the routine does.
        internal static System.Threading.Tasks.Task Await(IEnumerator routine)
        {
            if (!s_Runner)
            {
                var go = new GameObject("PlayerLoop.Await") { hideFlags = HideFlags.HideAndDontSave };
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<Runner>();
            }
            var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
            StartCoroutine(s_Runner, Then(routine, () => done.TrySetResult(true)), null);
            return done.Task;
        }
        static IEnumerator Then(IEnumerator routine, Action after)
        {
            yield return routine;
            after();
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if ((object)co.m_Owner == owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        // A coroutine that ran to its end resumes those that yielded it, in the same frame.
        static void Complete(Coroutine co)
        {
            Finish(co);
            foreach (Coroutine waiting in s_Coroutines.ToArray())
                if (waiting.m_Wait == co && !waiting.m_Done) { waiting.m_Wait = null; Step(waiting); }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (co.m_EndOfFrame != endOfFrame) continue;
                bool ready = co.m_Wait switch
                {
                    Coroutine other => other.m_Done,
                    AsyncOperation op => op.isDone,
                    WaitForSeconds w => Time.time >= co.m_WaitUntil,
                    _ => Time.frameCount > co.m_WaitFrame,
                };
                if (ready) Step(co);
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Complete(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is Coroutine other && other.m_Done) continue;
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                co.m_EndOfFrame = y is WaitForEndOfFrame;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
