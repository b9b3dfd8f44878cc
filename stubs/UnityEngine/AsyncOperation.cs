// Stand-in for UnityEngine.AsyncOperation (the loop's part): operations that are done at once, such as a scene load.
namespace UnityEngine
{
    public partial class AsyncOperation
    {
        public int priority { get; set; }

        internal static AsyncOperation Done() { var op = new AsyncOperation(); op.SetDoneNow(); return op; }
        internal void SetDoneNow() => m_IsDone = true;
    }
}
