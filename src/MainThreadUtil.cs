/*
 * Captures the main thread's SynchronizationContext before the first scene loads and keeps one
 * hidden, persistent host object, so Run can be called from any thread to start a coroutine on the
 * main thread.
 */
using System.Collections;
using System.Threading;
using UnityEngine;

public class MainThreadUtil : MonoBehaviour
{
    public static MainThreadUtil Instance { get; private set; }
    public static SynchronizationContext synchronizationContext { get; private set; }



    /// <summary>
    /// 如果要运行 协程，必须隔一帧等 监听一下主线程队列 否则会导致自己正在被我监听
    /// </summary>
    /// <param name="waitForUpdate">一个运行一次的协程</param>
    public static void Run(IEnumerator waitForUpdate)
    {
        // Posting defers StartCoroutine until the context next runs queued work on the main
        // thread; Setup must have run first, or both statics are null.
        synchronizationContext.Post(_ =>
        {
            Instance.StartCoroutine(waitForUpdate);
        }, null);
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Setup()
    {
        Instance = new GameObject("MainThreadUtil").AddComponent<MainThreadUtil>();
        synchronizationContext = SynchronizationContext.Current;
    }
    private void Awake()
    {
        gameObject.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(gameObject);
    }
}
