// Stand-in for the AsyncAwaitUtil package's await of WaitForEndOfFrame: it runs as a coroutine of the player loop.
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class IEnumeratorAwaitExtensions
{
    public static TaskAwaiter GetAwaiter(this WaitForEndOfFrame instruction) => PlayerLoop.Await(YieldOnce(instruction)).GetAwaiter();

    static IEnumerator YieldOnce(object instruction)
    {
        yield return instruction;
    }
}
