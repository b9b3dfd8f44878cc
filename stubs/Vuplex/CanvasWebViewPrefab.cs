// Stand-in for Vuplex 3D WebView (Vuplex.WebView): a browser view that keeps its URL and messages and reports each page load; no page is drawn.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Vuplex.WebView
{
    public enum DragMode
    {
        DragToScroll,
        DragWithinPage
    }

    public enum ProgressChangeType
    {
        Started,
        Updated,
        Finished,
        Failed
    }

    public partial class EventArgs<T> : EventArgs
    {
        public readonly T Value;
        public EventArgs(T value) { Value = value; }
    }

    public partial class ProgressChangedEventArgs : EventArgs
    {
        public readonly ProgressChangeType Type;
        public readonly float Progress;
        public ProgressChangedEventArgs(ProgressChangeType type, float progress) { Type = type; Progress = progress; }
    }

    public partial interface IWebView
    {
        event EventHandler<EventArgs<string>> MessageEmitted;
        event EventHandler<ProgressChangedEventArgs> LoadProgressChanged;
        event EventHandler CloseRequested;
        void PostMessage(string message);
        void LoadUrl(string url);
        Task WaitForNextPageLoadToFinish();
    }

    /// <summary>
    /// The web view: a page load is reported as started and finished on the next frame. The page
    /// itself is outside: only a test's own Emit sends the program a message, as the page's script would.
    /// </summary>
    public sealed class StandInWebView : IWebView
    {
        public event EventHandler<EventArgs<string>> MessageEmitted;
        public event EventHandler<ProgressChangedEventArgs> LoadProgressChanged;
        public event EventHandler CloseRequested;
        string url;
        /// <summary>Messages posted to the page, oldest first.</summary>
        internal readonly List<string> posted = new List<string>();
        TaskCompletionSource<bool> pageLoad = new TaskCompletionSource<bool>();
        bool loading;

        internal StandInWebView(string url) { this.url = url; loading = true; }

        public void PostMessage(string message) { posted.Add(message); }
        public void LoadUrl(string url) { this.url = url; loading = true; }
        public void Emit(string message) => MessageEmitted?.Invoke(this, new EventArgs<string>(message));
        public Task WaitForNextPageLoadToFinish() => pageLoad.Task;

        internal void Step(object sender)
        {
            if (!loading) return;
            loading = false;
            bool ok = Uri.TryCreate(url, UriKind.Absolute, out _);
            LoadProgressChanged?.Invoke(sender, new ProgressChangedEventArgs(ProgressChangeType.Started, 0));
            LoadProgressChanged?.Invoke(sender, new ProgressChangedEventArgs(ok ? ProgressChangeType.Finished : ProgressChangeType.Failed, 1));
            TaskCompletionSource<bool> done = pageLoad;
            pageLoad = new TaskCompletionSource<bool>();
            done.SetResult(ok);
        }
    }

    public partial class CanvasWebViewPrefab : MonoBehaviour
    {
        public string InitialUrl;
        public DragMode DragMode = DragMode.DragToScroll;
        public IWebView WebView { get; private set; }

        /// <summary>Creates the web view, which starts loading InitialUrl.</summary>
        public Task WaitUntilInitialized()
        {
            if (WebView == null)
            {
                WebView = new StandInWebView(InitialUrl);
            }
            return Task.CompletedTask;
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        void Update()
        {
            (WebView as StandInWebView)?.Step(this);
        }
    }
}
