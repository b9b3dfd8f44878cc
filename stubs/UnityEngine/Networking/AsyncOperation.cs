// Stand-in for UnityEngine.AsyncOperation: work done off the main thread, finished on a later frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Running = new List<AsyncOperation>();

        Task m_Work;
        bool m_IsDone;
        Action<AsyncOperation> m_Completed;
        TaskCompletionSource<bool> m_Awaited;

        // True from the first read on the main thread after the background work has ended;
        // that read first hands the results on (OnFinished) and calls the completed handlers.
        public bool isDone
        {
            get
            {
                if (!m_IsDone && m_Work != null && m_Work.IsCompleted) Finish();
                return m_IsDone;
            }
        }

        public float progress => isDone ? 1f : Progress();

        protected virtual float Progress() => 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        // Runs the work on a background task; the operation is done once the work has ended
        // and the main thread has seen it (isDone or FinishAll).
        internal void Run(Func<Task> work)
        {
            m_Work = Task.Run(work);
            lock (s_Running) s_Running.Add(this);
        }

        // Main thread, once a frame: finishes the operations whose work has ended, so that
        // completed handlers and awaiters run even when nothing polls isDone.
        internal static void FinishAll()
        {
            AsyncOperation[] running;
            lock (s_Running) running = s_Running.ToArray();
            foreach (AsyncOperation op in running)
            {
                if (op.isDone) lock (s_Running) s_Running.Remove(op);
            }
        }

        protected virtual void OnFinished() { }

        void Finish()
        {
            m_IsDone = true;
            lock (s_Running) s_Running.Remove(this);
            OnFinished();
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            handlers?.Invoke(this);
            m_Awaited?.TrySetResult(true);
        }

        internal Task WhenDone()
        {
            if (m_Awaited == null) m_Awaited = new TaskCompletionSource<bool>();
            if (isDone) m_Awaited.TrySetResult(true);
            return m_Awaited.Task;
        }
    }

    public static partial class AsyncOperationAwaitableExtensions
    {
        // await op: the code after it runs on the main thread in the frame that finishes op.
        public static TaskAwaiter GetAwaiter(this AsyncOperation op) => op.WhenDone().GetAwaiter();
    }
}
