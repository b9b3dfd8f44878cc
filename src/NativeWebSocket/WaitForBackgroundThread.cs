/*
 * Awaiting an instance resumes the caller on a thread-pool thread: it awaits an empty Task.Run
 * without capturing the synchronization context.
 */
using System.Threading.Tasks;
using UnityEngine.Scripting;

namespace NativeWebSocket
{
    [Preserve]
    public class WaitForBackgroundThread
    {
        public System.Runtime.CompilerServices.ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter()
        {
            return Task.Run(() => { }).ConfigureAwait(false).GetAwaiter();
        }
    }
}
