// Stand-in for the AsyncAwaitUtil package's await of WaitForSeconds: it runs as a coroutine of the player loop.
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class IEnumeratorAwaitExtensions
{
    public static TaskAwaiter GetAwaiter(this WaitForSeconds instruction) => PlayerLoop.Await(YieldOnce(instruction)).GetAwaiter();
}
