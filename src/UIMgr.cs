using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One view that UIMgr has loaded: its name, its object and its layer. It leaves the cache when
/// the view is closed and destroyed; instance is null only when its object was destroyed otherwise.
/// </summary>
public class UICfg
{
    public string name;
    public GameObject instance;
    public UIBase ui;
    public UIType uiType;
}

/// <summary>
/// Opens views by name from their prefabs under Resources/UI, keeps one instance of each until closed,
/// and tells the views through the UIBase hooks when they open, close, or stop being the top one.
/// Normal pages, popups and top views each have their own layer, drawn in that order.
/// </summary>
public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance
    {
        get;
        private set;
    }

    public static Canvas UICanvas;
    public static Camera UICamera;
    public static RectTransform UIRoot;

    /// <summary>
    /// The layer above all views, for what must cover everything, such as a full-screen video.
    /// </summary>
    public Transform TopRoot
    {
        get { return layers[UIType.Top]; }
    }

    private Dictionary<UIType, Transform> layers = new Dictionary<UIType, Transform>();
    private Dictionary<string, UICfg> cacheUIs = new Dictionary<string, UICfg>();
    /// <summary>
    /// Open views in opening order; the last one is the top view.
    /// </summary>
    private List<UICfg> openUIs = new List<UICfg>();
    /// <summary>
    /// Each HideAllPage or HidePage call pushes the pages it hid, and ShowTopHide pops them.
    /// </summary>
    private List<List<UICfg>> hideUIs = new List<List<UICfg>>();
    private CanvasGroup canvasGroup;

    void Awake()
    {
        Instance = this;
        GameObject root = new GameObject("UIRoot", typeof(RectTransform));
        DontDestroyOnLoad(root);
        UICamera = new GameObject("UICamera").AddComponent<Camera>();
        UICamera.transform.SetParent(root.transform, false);
        UICanvas = root.AddComponent<Canvas>();
        UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
        UICanvas.worldCamera = UICamera;
        canvasGroup = root.AddComponent<CanvasGroup>();
        UIRoot = root.GetComponent<RectTransform>();
        foreach (UIType type in new[] { UIType.Normal, UIType.Popup, UIType.Top })
        {
            RectTransform layer = new GameObject(type.ToString(), typeof(RectTransform)).GetComponent<RectTransform>();
            layer.SetParent(UIRoot, false);
            layer.anchorMin = Vector2.zero;
            layer.anchorMax = Vector2.one;
            layer.offsetMin = Vector2.zero;
            layer.offsetMax = Vector2.zero;
            layers.Add(type, layer);
        }
    }

    public static GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>("Prefab/" + path);
    }

    public static Texture2D LoadPic(string path)
    {
        return Resources.Load<Texture2D>("Pic/" + path);
    }

    /// <summary>
    /// Hint, affirm and loading frames are popups over the pages; the loading view covers all.
    /// </summary>
    private static UIType GetUIType(string name)
    {
        if (name == "LoadingView")
            return UIType.Top;
        if (name.EndsWith("FrameView") || name.StartsWith("Hint"))
            return UIType.Popup;
        return UIType.Normal;
    }

    public void Open(string name, Action<GameObject> callBack)
    {
        Open(name, false, callBack);
    }

    /// <summary>
    /// Opens the view under parent instead of its layer.
    /// </summary>
    public void Open(string name, GameObject parent, Action<GameObject> callBack)
    {
        Open(name, false, callBack, parent.transform);
    }

    /// <summary>
    /// Opens the view, or brings an open one to the top, then calls callBack with its object.
    /// With isHideOther the pages open before it are hidden, as HideAllPage does.
    /// </summary>
    public void Open(string name, bool isHideOther = false, Action<GameObject> callBack = null)
    {
        Open(name, isHideOther, callBack, null);
    }

    private void Open(string name, bool isHideOther, Action<GameObject> callBack, Transform parent)
    {
        if (isHideOther)
        {
            HideAllPage();
        }
        UICfg cfg = GetCacheUI(name);
        if (cfg == null || cfg.instance == null)
        {
            GameObject prefab = LoadPrefab("UI/" + name);
            if (prefab == null)
            {
                Debug.LogError("UI prefab not found: " + name);
                return;
            }
            cfg = new UICfg { name = name, uiType = GetUIType(name) };
            cfg.instance = Instantiate(prefab, parent != null ? parent : layers[cfg.uiType], false);
            cfg.instance.name = name;
            cfg.ui = cfg.instance.GetComponent<UIBase>();
            cacheUIs[name] = cfg;
        }
        else if (parent != null)
        {
            cfg.instance.transform.SetParent(parent, false);
        }
        UICfg lastTop = openUIs.Count > 0 ? openUIs[openUIs.Count - 1] : null;
        openUIs.Remove(cfg);
        openUIs.Add(cfg);
        if (lastTop != null && lastTop != cfg && lastTop.ui != null)
        {
            lastTop.ui.OnBecomeSecondaryUI(cfg.uiType, name);
        }
        cfg.instance.transform.SetAsLastSibling();
        cfg.instance.SetActive(true);
        if (cfg.ui != null)
        {
            cfg.ui.OnOpen();
            cfg.ui.OnBecomeTopUI(cfg.uiType);
            cfg.ui.OnAfterPlayOpenAnimation();
        }
        callBack?.Invoke(cfg.instance);
    }

    /// <summary>
    /// Closes an open view and destroys it: the next Open makes it anew, as the views that destroy
    /// on close the parts they took out of themselves (EditorView's camera and lights) need.
    /// </summary>
    public void Close(string name)
    {
        UICfg cfg = GetCacheUI(name);
        if (cfg == null || !openUIs.Contains(cfg))
        {
            return;
        }
        CloseUI(cfg, false, true);
        TopChanged();
    }

    private void CloseUI(UICfg cfg, bool isForce, bool isDestroy)
    {
        openUIs.Remove(cfg);
        foreach (List<UICfg> hides in hideUIs)
        {
            hides.Remove(cfg);
        }
        if (cfg.instance == null)
        {
            return;
        }
        if (cfg.ui != null)
        {
            if (isForce)
            {
                cfg.ui.OnForceClose();
            }
            else
            {
                cfg.ui.OnBeforePlayCloseAnimation();
                cfg.ui.OnClose();
            }
        }
        if (isDestroy)
        {
            cfg.instance.SetActive(false);
            Destroy(cfg.instance);
            cacheUIs.Remove(cfg.name);
        }
        else
        {
            cfg.instance.SetActive(false);
        }
    }

    private void TopChanged()
    {
        if (openUIs.Count > 0)
        {
            UICfg top = openUIs[openUIs.Count - 1];
            if (top.ui != null && top.instance != null && top.instance.activeSelf)
            {
                top.ui.OnBecomeTopUI(top.uiType);
            }
        }
    }

    /// <summary>
    /// Closes every open view; with isDestroy they are destroyed and leave the cache.
    /// </summary>
    public void CloseAll(bool isDestroy = true)
    {
        for (int i = openUIs.Count - 1; i >= 0; i--)
        {
            CloseUI(openUIs[i], false, isDestroy);
        }
        hideUIs.Clear();
    }

    /// <summary>
    /// Closes every open view through OnForceClose and destroys them all.
    /// </summary>
    public void ForceCloseAll()
    {
        for (int i = openUIs.Count - 1; i >= 0; i--)
        {
            CloseUI(openUIs[i], true, true);
        }
        hideUIs.Clear();
    }

    /// <summary>
    /// Hides the open pages (not popups or top views) until ShowTopHide or ShowAllHide.
    /// </summary>
    public void HideAllPage()
    {
        List<UICfg> hides = new List<UICfg>();
        foreach (UICfg cfg in openUIs)
        {
            if (cfg.uiType == UIType.Normal && cfg.instance != null && cfg.instance.activeSelf)
            {
                cfg.instance.SetActive(false);
                hides.Add(cfg);
            }
        }
        hideUIs.Add(hides);
    }

    /// <summary>
    /// Shows again the pages of the last HideAllPage; with isRefresh they are told OnRefresh.
    /// </summary>
    public void ShowTopHide(bool isRefresh = false)
    {
        if (hideUIs.Count == 0)
        {
            return;
        }
        List<UICfg> hides = hideUIs[hideUIs.Count - 1];
        hideUIs.RemoveAt(hideUIs.Count - 1);
        ShowHides(hides, isRefresh);
    }

    /// <summary>
    /// Shows again every page hidden by HideAllPage.
    /// </summary>
    public void ShowAllHide()
    {
        while (hideUIs.Count > 0)
        {
            ShowTopHide();
        }
    }

    private void ShowHides(List<UICfg> hides, bool isRefresh)
    {
        foreach (UICfg cfg in hides)
        {
            if (cfg.instance == null)
            {
                continue;
            }
            cfg.instance.SetActive(true);
            if (isRefresh && cfg.ui != null)
            {
                cfg.ui.OnRefresh();
            }
        }
        TopChanged();
    }

    /// <summary>
    /// Hides one open page until ShowTopHide, or ShowPage, shows it again.
    /// </summary>
    public void HidePage(string name)
    {
        UICfg cfg = GetCacheUI(name);
        if (cfg != null && cfg.instance != null && openUIs.Contains(cfg))
        {
            cfg.instance.SetActive(false);
            hideUIs.Add(new List<UICfg> { cfg });
        }
    }

    /// <summary>
    /// Shows a hidden page again; it leaves the hidden groups, and a group it empties goes with it.
    /// </summary>
    public void ShowPage(string name)
    {
        UICfg cfg = GetCacheUI(name);
        if (cfg != null && cfg.instance != null && openUIs.Contains(cfg))
        {
            cfg.instance.SetActive(true);
            hideUIs.RemoveAll(hides => hides.Remove(cfg) && hides.Count == 0);
        }
    }

    /// <summary>
    /// Fades the whole UI; at 0 it takes no input either.
    /// </summary>
    public void SetCanvasGroup(float alpha = 1)
    {
        canvasGroup.alpha = alpha;
        canvasGroup.blocksRaycasts = alpha > 0;
        canvasGroup.interactable = alpha > 0;
    }

    public void SetCanvasGroup(bool isShow)
    {
        SetCanvasGroup(isShow ? 1 : 0);
    }

    /// <summary>
    /// The object of an open view, or null when it is not open.
    /// </summary>
    public GameObject GetUI(string name)
    {
        UICfg cfg = GetCacheUI(name);
        if (cfg == null || cfg.instance == null || !openUIs.Contains(cfg))
        {
            return null;
        }
        return cfg.instance;
    }

    public UICfg GetCacheUI(string name)
    {
        UICfg cfg;
        cacheUIs.TryGetValue(name, out cfg);
        return cfg;
    }

    public bool IsOpen(string name)
    {
        GameObject ui = GetUI(name);
        return ui != null && ui.activeSelf;
    }
}
