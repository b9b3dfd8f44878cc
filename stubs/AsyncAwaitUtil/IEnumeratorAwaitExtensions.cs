// Stand-in for the AsyncAwaitUtil package's await support: awaiting a yield instruction runs it as a coroutine of the player loop.
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class IEnumeratorAwaitExtensions
{
    public static TaskAwaiter GetAwaiter(this WaitUntil instruction) => PlayerLoop.Await(instruction).GetAwaiter();
}
