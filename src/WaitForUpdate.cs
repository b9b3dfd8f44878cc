/*
 * Makes main-thread scheduling awaitable. Awaiting a WaitForUpdate posts a coroutine to the main
 * thread through MainThreadUtil; the coroutine yields this instruction, and its awaiter then
 * completes and runs the code after the await.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// 不然会在主线程中进行多线程异步 操作 调用频率很高 产生了随机性
/// </summary>
public class WaitForUpdate : CustomYieldInstruction
{
    /// <summary>
    /// Always false, so yielding this adds no waiting condition of its own.
    /// </summary>
    public override bool keepWaiting
    {
        get
        {
            return false;
        }
    }
    public MainThreadAwaiter GetAwaiter()
    {
        //创建一个等待器
        var awaiter = new MainThreadAwaiter();
        //在主线程中运行协程 预判一下是否 需要执行成功
        MainThreadUtil.Run(CoroutineWrapper(this, awaiter));
        return awaiter;
    }
    public static IEnumerator CoroutineWrapper(IEnumerator theWorker, MainThreadAwaiter awaiter)
    {
        yield return theWorker;
        awaiter.Complete();
    }

    // 实现自定义等待器
    public class MainThreadAwaiter : INotifyCompletion
    {
        Action continuation;
        readonly object sync = new object();

        public bool IsCompleted { get; set; }

        public void GetResult()
        {

        }

        /// <summary>
        /// The continuation is read under the lock but invoked outside it; whichever of Complete
        /// and OnCompleted runs second invokes it, so it still runs when completion races the
        /// await.
        /// </summary>
        public void Complete()
        {
            Action pending;
            lock (sync)
            {
                IsCompleted = true;
                pending = continuation;
            }
            pending?.Invoke();
        }
        #region IAwaiter 成员
        void INotifyCompletion.OnCompleted(Action continuation)
        {
            bool done;
            lock (sync)
            {
                done = IsCompleted;
                if (!done) this.continuation = continuation;
            }
            if (done) continuation();
        }

        #endregion
    }
}
