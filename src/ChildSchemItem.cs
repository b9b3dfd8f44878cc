/*
 * Shows one project row, with a name and a thumbnail loaded on demand. data must not be null,
 * because its thumbnail is read. With mode -1 only the local cache path is given and no download
 * URL.
 */
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;

public class ChildSchemItem : MonoBehaviour
{
    public RawImage imageIcon;
    public Text textProjectName;
    public Toggle togSelectOpen;
    [HideInInspector]
    public BasicComponent info;
    [HideInInspector]
    public UIMultiScrollIndex uiScrollIndex;

    public void Init(BasicComponent data = null)
    {
        uiScrollIndex = gameObject.GetComponent<UIMultiScrollIndex>();
        info = data;
        var imageLoadVisible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(imageIcon.gameObject);
        if (!string.IsNullOrEmpty(info.thumbnail))
        {
            imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(info.thumbnail)), info.mode == -1 ? null : CommFun.CommFuns.GetUrlForFileName(info.thumbnail));
        }
        textProjectName.text = data.name;
    }


}
