/*
 * Wraps the CanvasWebViewPrefab on the same GameObject so a caller can load a URL, receive the
 * page's messages through one callback and post messages back. Init stores the callback and starts
 * OpenUrl. OpenUrl shows the view, loads the URL, waits for the prefab to initialize, and only
 * then hooks the message, progress and close events, once. Showing and hiding work through the
 * CanvasGroup. Closing the view, or a window.close() from the page, destroys the prefab.
 */
using Vuplex.WebView;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 国代项目的Canvas WebView
/// </summary>
public class CanvasWebView : UIBase
{
    /// <summary>
    /// Fetched with GetComponent on first use and cached; if nothing is found, the lookup repeats
    /// on each access.
    /// </summary>
    private CanvasWebViewPrefab _webView;
    /// <summary>
    /// 注入的浏览器
    /// </summary>
    private CanvasWebViewPrefab webView
    {
        get
        {
            if (_webView == null)
                _webView = GetComponent<CanvasWebViewPrefab>();
            return _webView;
        }
    }

    private CanvasGroup _webCanvas;
    private CanvasGroup webCanvas
    {
        get
        {
            if (_webCanvas == null)
                _webCanvas = GetComponent<CanvasGroup>();
            return _webCanvas;
        }
    }

    public GameObject objLoading;
    public Text textProgress;

    public Action<string> CallBack;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="url"></param>
    public void Init(string url, Action<string> _CallBack)
    {
        this.CallBack = _CallBack;
        OpenUrl(url);
    }

    /// <summary>
    /// Stops the same handlers from being subscribed twice when OpenUrl runs again; it is cleared
    /// in OnCloseRequested so that a later load subscribes afresh.
    /// </summary>
    private bool initEvent = false;
    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        if (!initEvent)
        {
 
            // 当H5页面处理完成后，客户端接收数据处理事件
            //第二个参数是event回传参数
            webView.WebView.MessageEmitted += OnMessageEmitted;
            //加载过程事件
            webView.WebView.LoadProgressChanged += OnLoadProgressChanged;
            //关闭请求事件
            webView.WebView.CloseRequested += OnCloseRequested;
            initEvent = true;
        }
    }

    private void OnCloseRequested(object sender, EventArgs eventArgs)
    {
        initEvent = false;
        Debug.Log("Destroying the WebViewPrefab because window.close() was called.");
        webView.Destroy();
    }

    private void OnMessageEmitted(object sender, EventArgs<string> eventArgs)
    {
        string receiveMessage = eventArgs.Value;
        Debug.Log("收到消息: " + receiveMessage);
        // Messages that arrive while no callback is set are logged and then dropped.
        CallBack?.Invoke(receiveMessage);
    }

    private void OnLoadProgressChanged(object sender, ProgressChangedEventArgs eventArgs)
    {
        Debug.Log(string.Format("Load progress changed: {0}, {1}", eventArgs.Type, eventArgs.Progress));
        switch (eventArgs.Type)
        {
            case ProgressChangeType.Started:
                objLoading?.gameObject.SetActive(true);
                textProgress.text = "Loading...";
                break;
            case ProgressChangeType.Updated:
                // Progress is a fraction, so 0.456 is shown as 46%.
                textProgress.text = Mathf.RoundToInt(eventArgs.Progress * 100).ToString() + "%";
                break;
            case ProgressChangeType.Finished:
                objLoading?.gameObject.SetActive(false);
                Debug.Log("The page finished loading");
                break;
            case ProgressChangeType.Failed:
                objLoading?.gameObject.SetActive(false);
                Debug.Log("The page Failed loading");
                break;
        }
    }

    /// <summary>
    /// Being async void, this cannot be awaited, and its exceptions never reach the caller. A
    /// WebView that already exists loads the URL at once; otherwise the URL becomes InitialUrl for
    /// the prefab to open when it initializes. Events are hooked only after WaitUntilInitialized
    /// because the subscription needs WebView to exist.
    /// </summary>
    private async void OpenUrl(string url)
    {
        ShowView();
        //打开url
        if (webView != null)
        {
            if (webView.WebView != null)
                webView.WebView.LoadUrl(url);
            else
                webView.InitialUrl = url;
            await webView.WaitUntilInitialized();
            InitEvent();
            await webView.WebView.WaitForNextPageLoadToFinish();
        }
    }

    public void SetDragWithinPage()
    {
        if (webView != null)
        {
            webView.DragMode = DragMode.DragWithinPage;
        }
    }

    public void SetDragToScroll()
    {
        if (webView != null)
        {
            webView.DragMode = DragMode.DragToScroll;
        }
    }


    /// <summary>
    /// 给前端传递数据
    /// </summary>
    /// <param name="postContent"></param>
    public void PostMessageToJS(string postContent)
    {
        Debug.Log("发送消息: " + postContent);
        if (webView != null && webView.WebView != null)
            webView.WebView.PostMessage(postContent);//回传数据
    }

    public void HideView()
    {
        Debug.Log("隐藏内嵌网页页面");
        webCanvas.alpha = 0;
        webCanvas.interactable = false;
        webCanvas.blocksRaycasts = false;
        webCanvas.gameObject.SetActive(false);
    }


    public void ShowView()
    {
        // The GameObject is activated first, undoing HideView's SetActive(false), before the
        // CanvasGroup is made visible and interactive again.
        webCanvas.gameObject.SetActive(true);
        Debug.Log("显示内嵌网页页面");
        webCanvas.alpha = 1;
        webCanvas.interactable = true;
        webCanvas.blocksRaycasts = true;
    
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
        webView.Destroy();
    }
}
