/*
 * Binds one scheme entry in a scrolling list: it shows the thumbnail and name, then shows or
 * enables the action buttons according to the scheme's mode and upload state.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class SchemViewItem : MonoBehaviour
{
    public RawImage imageIcon;

    public Button btnModify;
    public Button btnShare;
    public Button btnTop;
    public Button btnUpLoad;

    public Toggle togSelect;
    public Text textProjectName;
    public Toggle togSelectOpen;
    [HideInInspector]
    public BelraDor.BasicComponent info;
    [HideInInspector]
    public UIMultiScrollIndex uiScrollIndex;
    public void Init(BelraDor.BasicComponent data = null)
    {
        uiScrollIndex = this.gameObject.GetComponent<UIMultiScrollIndex>();
        info = data;
        // data must not be null, since its fields are read directly; thumbnail loading is skipped
        // when there is no thumbnail name.
        var imageLoadVisible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(imageIcon.gameObject);
        if(!string.IsNullOrEmpty(info.thumbnail)){
            // Loads from the local output path, with a remote URL as a second source unless mode
            // is -1, where only the local file is given.
            imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(info)), info.mode == -1 ? null : CommFun.CommFuns.GetUrlForFileName(info.thumbnail));
        }
        
        textProjectName.text = data.name;
        CheckButtonIsShow();
    }
    /// <summary>
    /// 检查按钮显示状态
    /// </summary>
    public void CheckButtonIsShow()
    {
        // Modes other than 0, -1 and 1 leave the buttons as they are.
        if(info.mode == 0){//官方方案仅仅查看
            this.btnTop.gameObject.SetActive(false);
            this.btnUpLoad.gameObject.SetActive(false);
            this.btnShare.gameObject.SetActive(false);
            this.btnModify.interactable = false;
        }else if(info.mode == -1){//未登录账号，可以上传
            this.btnTop.gameObject.SetActive(true);
            this.btnUpLoad.gameObject.SetActive(true);
            this.btnUpLoad.interactable = true;
            this.btnShare.gameObject.SetActive(true);
            this.btnShare.interactable = false;
            this.btnModify.interactable = true;
        }else if(info.mode == 1){//已登录且自己的 可以分享和编辑，此时则判断isNeedUp上传按钮是否处于不可点击
            this.btnTop.gameObject.SetActive(true);
            this.btnShare.gameObject.SetActive(true);
            // Share and upload are opposites here: with pending changes only upload is clickable,
            // and otherwise only share is.
            this.btnShare.interactable = !info.isNeedUp;
            this.btnModify.interactable = true;
            this.btnUpLoad.gameObject.SetActive(true);
            this.btnUpLoad.interactable = info.isNeedUp;
        }
    }
}
