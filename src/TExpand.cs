/*
 * Static extension helpers for Unity UI, textures, scene hierarchies, downloads and device info,
 * mostly independent of each other. Several work in pairs: dropdown binders fill options that
 * GetEnum or GetKey later read back from the caption text, and GetHashByMesh produces the key that
 * GetMeshByHash searches for. The save path runs from SaveTexture2DToLocal or SaveFileToLocal
 * through Download into SaveBytesToLocal, which writes the static NativeManager.windowsSavePath
 * before handing bytes to NativeManager. Layout refresh goes from ForceRefreshLayout through the
 * depth-sorted collector, which uses GetGameObjectDepth. ResetRootToModelCenter relies on
 * GetWholeModelWorldCenter, and RangePercentUtil's string form builds on its value-to-percent
 * mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using CommFun;
using ZalreRen;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using AspectMode = UnityEngine.UI.AspectRatioFitter.AspectMode;
using ClientFrame;

public static class TExpand
{
    /// <summary>
    ///  绑定枚举类型的选项对象
    /// </summary>
    /// <param name="dropdown"></param>
    /// <typeparam name="T"></typeparam>
    public static void BindEnumToDropdown<T>(this TMP_Dropdown dropdown, bool setDefault = true) where T : Enum
    {
        //清空原有选项
        dropdown.ClearOptions();

        //创建 Dropdown 的选项
        List<TMP_Dropdown.OptionData> optionDatas = new List<TMP_Dropdown.OptionData>();
        //默认选项
        if (setDefault)
        {
            // With the default entry, option index 0 is this placeholder, so enum members start at
            // index 1.
            optionDatas.Add(new TMP_Dropdown.OptionData("请选择"));
        }

        //支持方法 Array  GetValues(Type enumType);
        foreach (T enumValue in Enum.GetValues(typeof(T)).Cast<T>().OrderBy(v => Convert.ToInt32(v)))
        {
            // Sorting goes through Convert.ToInt32, so every underlying value must fit in Int32 or
            // sorting throws OverflowException; for an enum declared as {B = 2, A = 1} the options
            // come out as A, B, and the member names shown are what GetEnum parses back.
            optionDatas.Add(new TMP_Dropdown.OptionData(enumValue.ToString()));
        }

        dropdown.AddOptions(optionDatas);
    }
    /// <summary>
    ///  绑定枚举类型的下拉选项对象（支持筛选枚举值）
    /// </summary>
    /// <typeparam name="T">枚举类型</typeparam>
    /// <param name="dropdown">TMP 下拉框</param>
    /// <param name="filter">筛选条件（true 则保留该枚举值，null 则全部保留）</param>
    /// <param name="setDefault">是否添加默认选项</param>
    public static void BindEnumToDropdownFilter<T>(
        this TMP_Dropdown dropdown, 
        Func<T, bool> filter, 
        bool setDefault = true) 
        where T : Enum
    {
        // 清空原有选项
        dropdown.ClearOptions();

        // 创建 Dropdown 的选项列表
        List<TMP_Dropdown.OptionData> optionDatas = new List<TMP_Dropdown.OptionData>();
        // 添加默认选项
        if (setDefault)
        {
            optionDatas.Add(new TMP_Dropdown.OptionData("请选择"));
        }

        // 1. 获取所有枚举值并按数值排序（和原方法保持一致）
        var allEnumValues = Enum.GetValues(typeof(T))
            .Cast<T>()
            .OrderBy(v => Convert.ToInt32(v));

        // 2. 应用筛选条件（如果提供了filter且不为null）
        var filteredEnumValues = filter != null 
            ? allEnumValues.Where(filter).OrderBy(v => Convert.ToInt32(v)) 
            : allEnumValues;

        // 3. 构建下拉选项
        foreach (T enumValue in filteredEnumValues)
        {
            // A null filter keeps every member; a filter that rejects all members leaves only the
            // placeholder, or an empty dropdown when setDefault is false.
            optionDatas.Add(new TMP_Dropdown.OptionData(enumValue.ToString()));
        }

        // 添加选项到下拉框
        dropdown.AddOptions(optionDatas);
    }
    /// <summary>
    /// Reads the displayed caption text, not the selected index, so it works with options built by
    /// either enum binder.
    /// </summary>
    public static T? GetEnum<T>(this TMP_Dropdown dropdown) where T : struct, Enum
    {
        T outEnum;
        // This TryParse overload is case-sensitive and also accepts numeric text, so a caption of
        // "2" parses to the member with value 2.
        if (Enum.TryParse(dropdown.captionText.text, out outEnum))
        {
            return outEnum;
        }

        // Reached when the caption is not a member name, for example while the placeholder is
        // shown.
        return null;
    }

    /// <summary>
    /// 绑定字典类型的选项对象
    /// </summary>
    /// <param name="dropdown"></param>
    /// <param name="keyValuePairs"></param>
    /// <param name="setDefault"></param>
    public static void BindDictionaryToDropdown(this TMP_Dropdown dropdown, Dictionary<string, string> keyValuePairs, bool setDefault = true)
    {
        //清空原有选项
        dropdown.ClearOptions();

        //创建 Dropdown 的选项
        List<TMP_Dropdown.OptionData> optionDatas = new List<TMP_Dropdown.OptionData>();
        //默认选项
        if (setDefault)
        {
            optionDatas.Add(new TMP_Dropdown.OptionData("请选择"));
        }


        // Only the dictionary values become option texts, in the dictionary's enumeration order;
        // keys are recovered later by GetKey.
        foreach (var dec in keyValuePairs.Values)
        {
            optionDatas.Add(new TMP_Dropdown.OptionData(dec.ToString()));
        }

        dropdown.AddOptions(optionDatas);
    }

    /// <summary>
    /// Reverse lookup by caption text with a linear scan; if several keys share the same value, the
    /// first one in enumeration order wins, and null is returned for the placeholder or any text
    /// not among the values.
    /// </summary>
    public static string GetKey(this TMP_Dropdown dropdown, Dictionary<string, string> keyValuePairs)
    {
        var text = dropdown.captionText.text;
        foreach (var key1 in keyValuePairs.Keys)
        {
            var value = keyValuePairs[key1];
            if (value == text)
            {
                return key1;
            }
        }

        return null;
    }

    /// <summary>
    ///  绑定鼠标相关事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventTriggerType"></param>
    /// <param name="action"></param>
    public static void BindMouseEvent(this GameObject go, EventTriggerType eventTriggerType, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        // Reuses an existing EventTrigger on the object or adds one, so repeated bindings share
        // one component.
        var et = go.AddMissingComponent<EventTrigger>();
        EventTrigger.Entry mouseEvent = new EventTrigger.Entry();
        mouseEvent.eventID = eventTriggerType;
        mouseEvent.callback.AddListener((eventData) =>
        {
            action?.Invoke(eventData);
        });
        // Each call appends a new entry, so binding the same event type twice runs both actions;
        // RemoveMouseEvent clears every entry of a type at once, including ones not added here.
        et.triggers.Add(mouseEvent);
    }

    /// <summary>
    /// 移除 GameObject 上已绑定的鼠标/射线交互事件（指定事件类型的回调）
    /// </summary>
    /// <param name="go">需要移除事件的目标 GameObject</param>
    /// <param name="eventTriggerType">要移除的事件类型（如 EventTriggerType.Drag）</param>
    public static void RemoveMouseEvent(this GameObject go, EventTriggerType eventTriggerType)
    {
        // 获取事件触发器组件
        var eventTrigger = go.GetComponent<EventTrigger>();

        // 健壮性判空：避免空引用异常，无触发器直接返回
        // 空值检查防护：组件为空 / 无注册事件列表，直接返回
        if (eventTrigger == null || eventTrigger.triggers == null)
        {
            // An object with no trigger or no entries has nothing to remove, so the call is a
            // no-op.
            return;
        }

        // 3. 核心移除逻辑：自动匹配目标事件类型，移除所有对应回调
        // 判定条件：筛选出「事件类型 == 指定类型」的条目，全部删除
        eventTrigger.triggers.RemoveAll(e => e.eventID == eventTriggerType);
    }

    /// <summary>
    ///  加载单张网络图片
    /// </summary>
    /// <param name="img"></param>
    /// <param name="url"></param>
    public static void LoadImg(this Image img, string url, AspectMode aspectMode = AspectMode.None)
    {
        // Forwards with a null callback, so the image is only loaded and sized, with no
        // notification.
        img.LoadImg(url, aspectMode, null);
    }

    /// <summary>
    /// 加载单张网络图片
    /// </summary>
    /// <param name="img"></param>
    /// <param name="url"></param>
    /// <param name="aspectMode"></param>
    /// <param name="CallBack"></param>
    public static void LoadImg(this Image img, string url, AspectMode aspectMode, Action<Texture2D> CallBack)
    {
        // The local cache path and file name are both derived from the url, and the lambda below
        // receives the loaded texture, or null when loading produced none.
        ImageLoadVisible imageLoadVisible = img.gameObject.AddMissingComponent<ImageLoadVisible>();

        imageLoadVisible.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(url)),
            CommFuns.GetUrlForFileName(url)
            , tex =>
            {
                if (tex != null)
                {
                    // The fitter is added even for AspectMode.None, where only sizeDelta is
                    // changed; modes other than the three handled leave the fitter untouched.
                    var aspectRatioFitter = img.gameObject.AddMissingComponent<AspectRatioFitter>();
                    switch (aspectMode)
                    {
                        case AspectMode.None:
                            // None sizes the image to the texture's pixel size; FitInParent and
                            // EnvelopeParent set the fitter's aspectRatio
                            // from the texture.
                            img.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width, tex.height);
                            break;
                        case AspectMode.FitInParent:
                            aspectRatioFitter.aspectMode = AspectMode.FitInParent;
                            // Multiplying by 1.0f forces float division: a 400x800 texture gives
                            // 0.5 instead of the integer result 0.
                            aspectRatioFitter.aspectRatio = tex.width * 1.0f / tex.height;
                            break;
                        case AspectMode.EnvelopeParent:
                            aspectRatioFitter.aspectMode = AspectMode.EnvelopeParent;
                            aspectRatioFitter.aspectRatio = tex.width * 1.0f / tex.height;
                            break;
                    }

                    // Runs after the layout change so the callback sees the image already resized.
                    CallBack?.Invoke(tex);
                }
                else
                {
                    CallBack?.Invoke(null);
                }
            });
    }

    /// <summary>
    /// 加载Texture2D
    /// </summary>
    /// <param name="go"></param>
    /// <param name="url"></param>
    /// <param name="CallBack"></param>
    public static void LoadTexture2D(this GameObject go, string url,
         Action<Texture2D> CallBack)
    {
        // Adds a new ImageLoadVisible on every call rather than reusing one, and passes the
        // texture through without touching any layout.
        ImageLoadVisible imageLoadVisible = go.AddComponent<ImageLoadVisible>();

        imageLoadVisible.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(url)),
            CommFuns.GetUrlForFileName(url)
            , tex =>
            {
                CallBack?.Invoke(tex);
            });
    }

    public static void SaveTexture2DToLocal(this Texture2D texture)
    {
        if (texture == null)
        {
            return;
        }

        // Quality 100 is the top of EncodeToJPG's 1–100 range; JPG keeps no alpha channel, and
        // encoding needs a readable texture.
        var jpgBytes = texture.EncodeToJPG(100);
        SaveBytesToLocal(jpgBytes, ".jpg");
    }

    public static void SaveTexture2DToLocal(this Image image)
    {
        if (image.sprite == null)
        {
            return;
        }

        // The copy has the full size of the sprite's source texture and takes all its pixels, not
        // just the sprite rect; GetPixels requires that source to be readable.
        var texture = new Texture2D(image.sprite.texture.width, image.sprite.texture.height);
        //支持SpriteAtlas必须复制后再获取SpritesPixels
        texture.SetPixels(image.sprite.texture.GetPixels());
        texture.Apply();
        texture.SaveTexture2DToLocal();
    }


    public static void SaveFileToLocal(this MonoBehaviour monoBehaviour, string url, string suffix)
    {
        // The coroutine runs on the given MonoBehaviour, so it stops if that object is destroyed
        // or deactivated; bytes are saved only when the download succeeds.
        monoBehaviour.StartCoroutine(Download(url, (b) =>
        {
            SaveBytesToLocal(b, suffix);
        }));
    }
    public static  void SaveBytesToLocal(byte[] srcFileData, string suffix)
    {
        // A null or whitespace suffix is rejected before any native call is made.
        if (string.IsNullOrWhiteSpace(suffix))
        {
            Debug.LogError("后缀不能为空！");
            return;
        }

        try
        {
            Debug.Log("editor || windowsPlayer model");
            // The leading dot is stripped for SavePNGWindows and added back below: ".png" and
            // "png" both become "png" here and ".png" for SaveDataToGallery.
            suffix = suffix.StartsWith(".") ? suffix.Substring(1) : suffix;
            // The returned path is stored in a static field; a null or empty result ends the save
            // without writing anything.
            NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows(suffix);

            if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
            {
                return;
            }
            suffix = suffix.StartsWith(".") ? suffix : ("." + suffix);
            // The SDKCall object's name and a method name are passed as strings together with the
            // bytes and the dotted suffix.
            NativeManager.instance.SaveDataToGallery(srcFileData, SDKCall.instance.name, "CallBackSaveDataToGallery", suffix);
        }
        catch (Exception e)
        {
            // Exceptions from the native calls are only logged, so the caller gets no failure
            // signal.
            Debug.LogError("Save Texture2D Faild!" + e.Message);
        }
    }

    public static IEnumerator Download(string url, Action<byte[]> callback)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.downloadHandler = new DownloadHandlerBuffer();
        // Yielding the async operation suspends the coroutine until the request completes.
        yield return request.SendWebRequest();
        // On failure the error is only logged and the callback is never invoked, so callers
        // waiting on it receive nothing.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError(request.error);
        }
        else
        {
            byte[] fileData = request.downloadHandler.data;
            callback?.Invoke(fileData);
        }
    }

    public static async Task<byte[]> Download(string url)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.downloadHandler = new DownloadHandlerBuffer();
        await request.SendWebRequest();
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError(request.error);
            // Failure is reported as null rather than an exception, so callers must check the
            // result.
            return null;
        }
        else
        {
            byte[] fileData = request.downloadHandler.data;
            return fileData;
        }
    }
    /// <summary>
    /// 将 Sprite 转换为 PNG 字节数组
    /// </summary>
    /// <param name="sprite">要转换的 Sprite</param>
    /// <returns>PNG 字节数组，失败返回 null</returns>
    public static byte[] SpriteToPngBytes(this Sprite sprite)
    {
        // Returns null for a missing sprite instead of throwing.
        if (sprite == null)
        {
            Debug.LogError("Sprite 为空");
            return null;
        }

        // 获取 Sprite 的源纹理和裁剪区域
        Texture2D sourceTex = sprite.texture;
        // sprite.rect is in pixels of the source texture, which may be an atlas, so it gives the
        // crop offset as well as the size; GetPixels requires the source texture to be readable.
        Rect spriteRect = sprite.rect;

        // 获取 Sprite 的实际像素尺寸（避免 float 转 int 的精度问题）
        int width = Mathf.RoundToInt(spriteRect.width);
        // Rect fields are floats, so they are rounded: a width of 63.9999 becomes 64 instead of
        // being truncated to 63.
        int height = Mathf.RoundToInt(spriteRect.height);

        // 创建一个临时的 Texture2D 来存储裁剪后的 Sprite 像素数据
        Texture2D spriteTex = new Texture2D(width, height, TextureFormat.RGBA32, false);

        // 手动获取 Sprite 对应的像素数据
        Color[] pixels = sourceTex.GetPixels(
            Mathf.RoundToInt(spriteRect.x),
            Mathf.RoundToInt(spriteRect.y),
            width,
            height
        );

        // 设置临时纹理的像素数据
        spriteTex.SetPixels(pixels);
        spriteTex.Apply(); // 应用纹理更改

        // 编码为 PNG 字节数组
        byte[] pngBytes = spriteTex.EncodeToPNG();

        // 释放临时纹理资源
        UnityEngine.Object.Destroy(spriteTex);

        // Object.Destroy is deferred to the end of the frame, but the PNG bytes are already in a
        // separate array, so the result is unaffected.
        return pngBytes;
    }
    /// <summary>
    /// 强制刷新指定GameObject下的所有Layout（HorizontalOrVerticalLayoutGroup）
    /// 子→父 顺序刷新，解决嵌套布局更新错乱问题
    /// </summary>
    public static void ForceRefreshLayout(this GameObject go)
    {
        // 关键优化：按层级从深到浅 获取Layout（先刷新子对象，再父对象）
        var allLayouts = GetAllLayoutGroupsWithDepthSort(go, isAscending: true);

        // Deepest layouts are rebuilt first, so each parent rebuild sees the final sizes of its
        // nested children.
        foreach (var layout in allLayouts)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(
                layout.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// 获取目标节点下所有Layout，按层级深度从深到浅排序
    /// </summary>
    /// <param name="parentObj">父节点对象</param>
    /// <param name="isAscending">未使用，始终从深到浅排序</param>
    /// <returns>排序后的Layout数组</returns>
    private static HorizontalOrVerticalLayoutGroup[] GetAllLayoutGroupsWithDepthSort(GameObject parentObj, bool isAscending = true)
    {
        // 1. 先获取所有子节点的Layout
        var layoutList = new List<HorizontalOrVerticalLayoutGroup>();
        // includeInactive is true, and parentObj's own layout group is included if it has one.
        parentObj.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>(true, layoutList);

        // 2. 按层级深度排序（核心逻辑）
        var sortedLayouts = layoutList.OrderByDescending(layout =>
            GetGameObjectDepth(layout.gameObject)).ToArray();

        // OrderByDescending is a stable sort, so groups at equal depth keep
        // GetComponentsInChildren's hierarchy order.
        return sortedLayouts;
    }

    /// <summary>
    /// 辅助方法：计算GameObject的层级深度（核心中的核心）
    /// 深度规则：根节点/场景根节点=0，每往下一层+1
    /// </summary>
    private static int GetGameObjectDepth(GameObject targetObj)
    {
        // Depth is counted from the scene root, not from the object passed to ForceRefreshLayout;
        // ordering is still correct because every collected group shares that ancestor chain.
        // Example: a scene root's child has depth 1.
        int depth = 0;
        Transform currentTrans = targetObj.transform;

        // 一直往上找父节点，直到没有父节点（到达根节点）
        while (currentTrans.parent != null)
        {
            depth++;
            currentTrans = currentTrans.parent;
        }

        return depth;
    }

    /// <summary>
    /// 截断显示过长的文本，前面显示省略号，保持文本存储不丢失
    /// </summary>
    /// <param name="textMeshPro">要显示的文本组件</param>
    /// <param name="content">原始文本内容</param>
    /// <param name="maxWidth">文本最大限制像素宽度 200</param>
    public static void CutOutToWidth(this TextMeshProUGUI textMeshPro, string content, int maxWidth = 200)
    {
        // A null component means nothing to write.
        if (textMeshPro == null) return;

        // Null or empty content is written as is, with no measuring.
        if (string.IsNullOrEmpty(content))
        {
            textMeshPro.text = content;
            return;
        }

        // 计算原始文本实际占用的像素宽度
        float originalWidth = textMeshPro.GetPreferredValues(content).x;
        // Text that already fits is shown in full, without an ellipsis.
        if (originalWidth <= maxWidth)
        {
            textMeshPro.text = content;
            return;
        }

        // 逐步截断：从第一位开始删除字符，直到文本宽度 ≤ maxWidth
        string subText = content;
        // Characters are removed from the front and the width is re-measured each pass, so the
        // kept tail ends the text, e.g. "abcdef" may become "...def"; if even one character plus
        // "..." is too wide, the loop ends and the text is set to empty.
        while (subText.Length > 1)
        {
            subText = subText.Substring(1); // 截掉第一位
            string displayText = "..." + subText;
            float curWidth = textMeshPro.GetPreferredValues(displayText).x;

            if (curWidth <= maxWidth)
            {
                textMeshPro.text = displayText;
                return;
            }
        }

        // 极端保底：极小宽度 → 显示空文本
        textMeshPro.text = "";
    }

    /// <summary>
    /// 生成 Mesh 独立哈希（不含变换，稳定不抖动）
    /// </summary>
    /// <param name="target">目标对象</param>
    /// <param name="root">根节点边界</param>
    /// <returns>哈希值 null=无效</returns>
    public static string GetHashByMesh(this Transform target, Transform root)
    {
        // 1. 空值校验
        if (target == null || root == null) return null;
        // 2. 非子级校验
        if (!IsChildOfRoot(target, root)) return null;

        // Objects without a MeshFilter or shared mesh have no hash and return null, so
        // GetMeshByHash skips them.
        MeshFilter mf = target.GetComponent<MeshFilter>();
        if (mf == null) return null;
        Mesh mesh = mf.sharedMesh;
        if (mesh == null) return null;
        List<int> quantized = new List<int>();
        // 1. 量化包围盒中心 + 尺寸（关键！消除0.0001f 浮点误差）
        // 先取Mesh包围盒
        var bounds = mf.sharedMesh.bounds;
        // Mesh bounds are in the mesh's local space, so moving, rotating or scaling the object
        // does not change the hash.
        quantized.Add(Quantize(bounds.center.x));
        quantized.Add(Quantize(bounds.center.y));
        quantized.Add(Quantize(bounds.center.z));
        quantized.Add(Quantize(bounds.size.x));
        quantized.Add(Quantize(bounds.size.y));
        quantized.Add(Quantize(bounds.size.z));
        // triangles.Length is the index count, three per triangle, so a 12-triangle cube
        // contributes 36.
        quantized.Add(mesh.triangles.Length);
        // Logs the quantized values on every call, including each node visited by GetMeshByHash.
        Debug.Log($"{mesh.name}：{string.Join(",", quantized)}");
        // 转字节（关键）
        byte[] bytes = new byte[quantized.Count * sizeof(int)];
        // Each int is written as four bytes in BitConverter's platform byte order, at offset i *
        // 4.
        for (int i = 0; i < quantized.Count; i++)
        {
            // 将整型数据拆分到字节数组的指定位置
            Buffer.BlockCopy(BitConverter.GetBytes(quantized[i]), 0, bytes, i * sizeof(int), sizeof(int));
        }
        // Meshes with equal quantized bounds and index counts get the same hash, so lookup cannot
        // tell them apart.
        return Hash128.Compute(bytes).ToString();
    }

    /// <summary>
    /// 浮点量化（防抖动核心）
    /// </summary>
    private static int Quantize(float value)
    {
        // 先放大，减少浮点误差
        float v = value * 1000f;

        // 极小值直接置零 → 消除孔洞抖动
        if (Mathf.Abs(v) < 0.001)
            v = 0f;

        // Example: 0.12345 becomes 123.45 and floors to 123, while -0.0005 becomes -0.5 and floors
        // to -1; only inputs smaller than about 1e-6 in magnitude are zeroed first.
        return Mathf.FloorToInt(v);
    }
    /// <summary>
    /// 从父节点层级中根据哈希值获取对应的Mesh物体transform
    /// </summary>
    public static Transform GetMeshByHash(
        this Transform root,
        string targetHash)
    {
        // 1. 空值拦截
        if (root == null || string.IsNullOrEmpty(targetHash))
            return null;

        // 2. 使用队列进行层级广度遍历（递归替代，避免栈溢出）
        Queue<Transform> queue = new Queue<Transform>();
        // The search starts with root itself, so root can be returned if its own mesh matches.
        queue.Enqueue(root);

        while (queue.Count > 0)
        {
            Transform currentTrans = queue.Dequeue();

            // 3. 计算当前节点的哈希，验证是否匹配
            string curHash = currentTrans.GetHashByMesh(root);

            // Breadth-first order means the shallowest matching node is returned when several
            // share a hash.
            if (curHash == targetHash)
            {
                return currentTrans;
            }

            // 4. 遍历子节点加入队列，继续搜索
            for (int i = 0; i < currentTrans.childCount; i++)
            {
                // Inactive children are enqueued too, since childCount includes them.
                queue.Enqueue(currentTrans.GetChild(i));
            }
        }

        // 遍历结束未找到
        return null;
    }

    /// <summary>
    /// 辅助方法：判断目标Transform是否是指定根节点的子级（包含自身）
    /// </summary>
    private static bool IsChildOfRoot(Transform target, Transform root)
    {
        // 目标就是根节点，返回true
        if (target == root)
            return true;

        // 向上遍历父节点，直到找到根节点或到最顶层
        Transform parent = target.parent;
        // Walks up the parents one step at a time, so the cost grows with the target's depth.
        while (parent != null)
        {
            if (parent == root)
                return true;
            parent = parent.parent;
        }

        return false;
    }

    /// <summary>
    /// 把 Root 原点移动到模型几何中心，嵌套子节点自动保持正确位置
    /// </summary>
    public static void ResetRootToModelCenter(this Transform root)
    {
        // The size output is not used here; only the centre matters.
        Vector3 modelCenter = GetWholeModelWorldCenter(root, out var modelSize);
        // Offset from the current origin to the renderer-bounds centre, in world space.
        Vector3 offset = modelCenter - root.transform.position;

        // Root 移到模型中心
        root.transform.position = modelCenter;

        // 所有孩子反向补偿偏移（因为 Unity 嵌套会继承父级位置）
        // 由于全部孩子是同一棵树 → 反向补偿后整体世界坐标不会动
        foreach (Transform child in root.transform)
        {
            // Only direct children are adjusted, because grandchildren follow their parents;
            // example: if the root moves by (2,0,0), each child moves by (-2,0,0), so its world
            // position ends where it started.
            child.position -= offset;
        }

        // 二次保险：确保 Root 位于模型中心
        root.transform.position = modelCenter;
    }

    /// <summary>
    /// 计算整个模型（根节点下所有Renderer）的世界边界中心点
    /// </summary>
    /// <param name="root">模型根节点</param>
    /// <param name="modelSize">模型边界大小</param>
    /// <returns>模型世界边界中心坐标，无Renderer返回根节点位置</returns>
    public static Vector3 GetWholeModelWorldCenter(this Transform root, out Vector3 modelSize)
    {
        // The out parameter must be assigned on every path, including the null-root return.
        modelSize = Vector3.zero;
        if (root == null)
            return Vector3.zero;

        // 1. 搜索所有子节点的Renderer（稳定可靠）
        List<Renderer> allRenderers = new List<Renderer>();
        // Includes inactive renderers and any renderer on root itself.
        root.GetComponentsInChildren(true, allRenderers);

        if (allRenderers.Count == 0)
        {
            modelSize = Vector3.zero;
            return root.position;
        }

        // 计算包围盒
        Bounds totalBounds = new Bounds();
        // The first renderer seeds the bounds, so the default zero-size Bounds at the origin is
        // never encapsulated; otherwise a single renderer centred at (10,0,0) would be stretched
        // to include (0,0,0).
        bool isFirst = true;
        foreach (var render in allRenderers)
        {
            if (isFirst)
            {
                totalBounds = render.bounds;
                isFirst = false;
            }
            else
            {
                totalBounds.Encapsulate(render.bounds);
            }
        }

        // 输出模型物理大小（size，不含位置）
        modelSize = totalBounds.size; // 核心需求1
        // Both values are in world space, taken from Renderer.bounds.
        return totalBounds.center;      // 核心需求2
    }


    /// <summary>
    /// 把任何贴图（哪怕没开 Read/Write）强制变成可读贴图
    /// </summary>
    public static Texture2D MakeReadable(this Texture2D source)
    {
        // Null input gives null, and a readable texture is returned as the same instance.
        if (source == null)
            return null;

        // ==============================================
        // 情况1：贴图已经可读 → 直接返回，0内存
        // ==============================================
        if (source.isReadable)
            return source;

        // ==============================================
        // 情况2：贴图不可读 → 强制转为可读
        // ==============================================
        // 创建一个渲染目标
        RenderTexture renderTex = RenderTexture.GetTemporary(
            source.width,
            source.height,
            0,
            RenderTextureFormat.Default, // 默认格式
            RenderTextureReadWrite.Linear); // 线性色彩空间

        // 把原贴图复制进去
        Graphics.Blit(source, renderTex);

        // 设为当前激活渲染目标，读取像素
        RenderTexture previousRT = RenderTexture.active;
        // ReadPixels copies from the active render texture, so the blit target must be made active
        // first.
        RenderTexture.active = renderTex;

        // 创建新的可读贴图
        Texture2D newTex = new Texture2D(source.width, source.height);
        // ReadPixels fills the CPU copy and Apply uploads it to the GPU.
        newTex.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        newTex.Apply();

        // 还原环境 + 释放临时资源
        RenderTexture.active = previousRT;
        // The previous render target is restored before the temporary one is released, so the
        // caller's rendering state is left unchanged.
        RenderTexture.ReleaseTemporary(renderTex);

        // The caller owns this new texture; callers that destroy the result must check it is not
        // the source, which is returned unchanged when already readable.
        return newTex;
    }

    /// <summary>
    /// 自动格式化文件大小，输出常用单位（TB/GB/MB/KB/B），整数不显示小数
    /// 例：1.5GB 显示为 1.50 GB，1024GB 显示为 1 TB
    /// </summary>
    /// <param name="storage">文件大小，单位：字节(B)</param>
    /// <returns>格式化后的字符串，如 2.35 GB、512 MB、100 B</returns>
    public static string FormatStorageSize(long storage)
    {
        // Converted to double so that dividing by 1024 keeps fractions.
        double size = storage;
        string unit;

        // 从大到小匹配最合适的单位
        if (size >= 1024.0 * 1024 * 1024 * 1024)  // TB
        {
            // Example: 1.5 * 1024^4 bytes gives size 1.5 with unit TB.
            size /= (1024.0 * 1024 * 1024 * 1024);
            unit = "TB";
        }
        else if (size >= 1024.0 * 1024 * 1024)    // GB
        {
            size /= (1024.0 * 1024 * 1024);
            unit = "GB";
        }
        else if (size >= 1024.0 * 1024)           // MB
        {
            size /= (1024.0 * 1024);
            unit = "MB";
        }
        else if (size >= 1024.0)                   // KB
        {
            size /= 1024.0;
            unit = "KB";
        }
        else                                       // B
        {
            unit = "B";
        }

        // 格式化数值：整数不带小数，否则保留2位小数
        string formatValue = Math.Abs(size - Math.Round(size)) < 1e-6
            ? string.Format("{0:0}", size)  // 整数，无小数
            : string.Format("{0:0.00}", size); // 保留2位小数

        // Examples: 1536 gives "1.50 KB", 1048576 gives "1 MB" and 500 gives "500 B"; a value that
        // rounds to the next unit stays in its unit, e.g. "1024.00 MB".
        return $"{formatValue} {unit}";
    }

    /// <summary>
    /// 传入：开始时间 / 结束时间字符串
    /// 功能：判断当前本地时间 是否介于 开始、结束 之间（不包含开始和结束）
    /// </summary>
    /// <param name="startTimeStr">开始时间(如:2026-7-7)</param>
    /// <param name="endTimeStr">结束时间(如:2026-7-8)</param>
    public static bool IsTimeRangeInToday(string startTimeStr, string endTimeStr)
    {
        // 解析时间标签为DateTime
        if (!DateTime.TryParse(startTimeStr, out DateTime startTime) ||
            !DateTime.TryParse(endTimeStr, out DateTime endTime))
        {
            // If either string fails to parse, the result is false.
            return false;
        }

        // ✅ 真正的完整时间比较：大于开始 + 小于结束
        // 判断当前是否有效
        DateTime now = DateTime.Now;
        // Both bounds are exclusive and compared against local time; a date-only string parses to
        // midnight, so the end day itself is outside the range.
        return startTime < now && now < endTime;
    }

    public static string GetGraphicsVendor()
    {
        // The switch maps the device's PCI vendor ID to a name; any other ID falls back to the
        // default label.
        int vendorID = SystemInfo.graphicsDeviceVendorID;
        return vendorID switch
        {
            0x10DE => "NVIDIA",
            0x1002 => "AMD",
            0x8086 => "Intel",
            _ => "其他"
        };
    }

    /// <summary>
    /// 获取具体显卡系列
    /// 返回，例：RTX 40系/ (40系 等等)
    /// </summary>
    public static string GetGraphicsCardSeries()
    {
        // Upper-casing the device name makes the upper-case patterns below match regardless of the
        // driver's casing.
        string deviceName = SystemInfo.graphicsDeviceName.ToUpper();
        string vendor = GetGraphicsVendor();

        // ========= NVIDIA =========
        if (vendor == "NVIDIA")
        {
            if (deviceName.Contains("RTX 50"))
                return "RTX 50系";

            if (deviceName.Contains("RTX 40"))
                return "RTX 40系";

            if (deviceName.Contains("RTX 30"))
                return "RTX 30系";

            if (deviceName.Contains("RTX 20"))
                return "RTX 20系";

            if (deviceName.Contains("GTX 16"))
                return "GTX 16系";

            if (deviceName.Contains("GTX 10"))
                return "GTX 10系";

            if (deviceName.Contains("GTX 9"))
                return "GTX 9系";

            return "NVIDIA 其他";
        }

        // ========= AMD =========
        if (vendor == "AMD")
        {
            if (deviceName.Contains("RX 7000"))
                return "RX 7000系";

            if (deviceName.Contains("RX 6000"))
                return "RX 6000系";

            if (deviceName.Contains("RX 5000"))
                return "RX 5000系";

            // This check must stay after "RX 5000", since any name containing "RX 5000" also
            // contains "RX 500".
            if (deviceName.Contains("RX 500"))
                return "RX 500系";

            if (deviceName.Contains("RX 400"))
                return "RX 400系";

            if (deviceName.Contains("VEGA"))
                return "AMD VEGA";

            return "AMD 其他";
        }

        // ========= Intel =========
        if (vendor == "Intel")
        {
            if (deviceName.Contains("IRIS XE"))
                return "Intel Iris Xe";

            if (deviceName.Contains("UHD 770"))
                return "Intel UHD 770";

            if (deviceName.Contains("UHD 750"))
                return "Intel UHD 750";

            if (deviceName.Contains("UHD 630"))
                return "Intel UHD 630";

            // Any Intel device not matched above gets this generic label.
            return "Intel 核显";
        }

        // Reached when the vendor ID matched none of the three mapped vendors.
        return "未知显卡";
    }
    /// <summary>
    /// 判断是否为显卡系列
    /// 定义系列如： 40系
    /// </summary>
    /// <param name="series">传入独显系列类型</param>
    /// <returns></returns>
    public static bool IsGraphicsCardSeries(string series)
    {
        // Plain string equality, so series must match the returned label exactly, e.g. "RTX 40系".
        return GetGraphicsCardSeries() == series;
    }

    /// <summary>
    /// 返回NVIDIA桌面驱动版本，失败返回 null
    /// </summary>
    /// <returns></returns>
    public static string GetNVIDIAVersion()
    {
        try
        {
            // nvidia-smi must be on the search path; if it cannot be started, Start throws and the
            // catch returns null.
            System.Diagnostics.Process process = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = "nvidia-smi",
                    Arguments = "--query-gpu=driver_version --format=csv,noheader,nounits",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };

            process.Start();
            // Reading all output before WaitForExit keeps a full stdout pipe from blocking the
            // child process; the call blocks the calling thread until the tool exits.
            string output = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();

            // The trimmed output is returned as is, so it may be empty, or hold one line per GPU.
            return output;
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// 缓存下载素材
    /// </summary>
    /// <param name="go"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    public static async Task<string> CacheAsset(this GameObject go, string url)
    {
        // Reuses an existing DownTask on the object or adds one.
        DownTask downTask = go.AddMissingComponent<DownTask>();

        // 路径统一
        string localPath = CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(url));

        // 传入空Hash → 强制下载
        DownTask.DataTackClass dataTackClass = new DownTask.DataTackClass(
            url,
            localPath,
            null,     // 空=不校验 = 强制重新下载
            false
        );

        // The task is queued and the download started before the finish callback is assigned
        // below.
        downTask.AddTask(dataTackClass);
        downTask.StartDownData();

        // IsFinish 完成才放行
        bool isFinish = false;
        // The flag is captured by the lambda and polled by WaitUntil.
        dataTackClass.Ac_Finish = () => { isFinish = true; };

        // 等待
        await new WaitUntil(() => isFinish);

        // The returned path is built the same way as in LoadImg, so both resolve to the same cache
        // location for a url.
        return localPath;
    }
    #region 随机枚举
    public static T GetRandomEnumValue<T>() where T : Enum
    {
        Type enumType = typeof(T);

        if (!enumType.IsEnum)
            throw new ArgumentException($"{enumType.Name} 必须是一个枚举类型");

        // Every value returned by GetValues, including aliases sharing a number, counts as a
        // separate choice.
        Array values = Enum.GetValues(enumType);
        System.Random random = new System.Random();
        // Next(n) picks an index in [0, n); a new Random is created on every call.
        return (T)values.GetValue(random.Next(values.Length));
    }
    #endregion

    #region 获取sha256
    /// <summary>
    /// 计算数据的SHA256哈希值（用于文件完整性校验）
    /// </summary>
    /// <param name="data">文件数据</param>
    /// <returns>数据的SHA256哈希值</returns>
    public static string ComputeSha256(byte[] data)
    {
        // 空文件直接返回空字符串
        if (data == null || data.Length == 0)
            return string.Empty;

        using (SHA256 sha256 = SHA256.Create())
        {
            // 计算字节数组的SHA256哈希值
            byte[] hashBytes = sha256.ComputeHash(data);
            // Produces 64 lowercase hex characters with the dashes removed.
            return BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
        }
    }
    #endregion

    /// <summary>
    /// 获取 Texture2D 的 RGBA8 字节数据
    /// 上传给 OpenCV 的标准数据（和 aiService 能直接识别）
    /// </summary>
    public static byte[] GetTextureRGBA8Bytes(Texture2D tex)
    {
        // Non-readable textures are rejected with an exception rather than returning partial data.
        if (!tex.isReadable)
            throw new InvalidOperationException("纹理必须开启 Read/Write Enabled");

        Color32[] pixels = tex.GetPixels32();  // ✅ 只取 32位，稳
        // w is the total pixel count, not the texture width.
        int w = pixels.Length;

        // Four bytes per pixel in R, G, B, A order, following GetPixels32's pixel order: a 2x2
        // texture gives 16 bytes.
        byte[] rgba = new byte[w * 4];  // ✅ 强制固定 4 字节/像素

        for (int i = 0; i < w; i++)
        {
            Color32 c = pixels[i];
            int idx = i * 4;

            rgba[idx + 0] = c.r;
            rgba[idx + 1] = c.g;
            rgba[idx + 2] = c.b;
            rgba[idx + 3] = c.a;
        }

        return rgba;
    }

    public static class RangePercentUtil
    {
        /// <summary>
        /// 将 value 值映射为 0~1 进度百分比（通用：0~100/700~4000都生效）
        /// </summary>
        /// <param name="value">原始当前值</param>
        /// <param name="min">区间最小值</param>
        /// <param name="max">区间最大值</param>
        /// <param name="clamp">是否限制在0~1之间</param>
        public static float ValueToPercent(float value, float min, float max, bool clamp = true)
        {
            // Equal bounds would divide by zero, so 0 is returned instead.
            if (Mathf.Approximately(min, max)) return 0;

            // Example: value 2350 in 700..4000 gives 1650 / 3300 = 0.5; value 5000 gives about
            // 1.30, or 1 when clamped.
            float percent = (value - min) / (max - min);
            return clamp ? Mathf.Clamp01(percent) : percent;
        }

        /// <summary>
        /// 反向转换：0~1百分比 → 对应区间数值
        /// </summary>
        public static float PercentToValue(float percent, float min, float max, bool clamp = true)
        {
            if (clamp)
            {
                percent = Mathf.Clamp01(percent);
            }
            // Inverse of ValueToPercent: 0.5 in 700..4000 gives 700 + 3300 * 0.5 = 2350.
            return min + (max - min) * percent;
        }

        /// <summary>
        /// 直接返回百分比字符串 例如 "65%"
        /// </summary>
        public static string ValueToPercentString(float value, float min, float max, string format = "P0")
        {
            // Always clamps, and the default "P0" format scales by 100 and rounds to a whole
            // percent, so 0.654 shows as about 65%, with spacing that depends on the culture.
            return ValueToPercent(value, min, max).ToString(format);
        }
    }

    public static class GameObjectExtension
    {
        public static void Destroy(ref GameObject go)
        {
            if (go != null)
            {
                // Destroy is deferred to the end of the frame, so deactivating first hides the
                // object immediately.
                go.SetActive(false);
                GameObject.Destroy(go);
                // Passing by ref clears the caller's own variable, so a second call is a no-op.
                go = null;
            }
        }
    }

}
