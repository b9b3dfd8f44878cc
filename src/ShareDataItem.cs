/*
 * One row of the shared list: it shows the entry's text, loads its preview image and opens the
 * shared entry when download is pressed. Only the load callback reveals the download button and
 * fades in the preview, while a loading view is shown before OpenShared runs.
 */
using CommFun;
using DG.Tweening;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class ShareDataItem : MonoBehaviour
{
    public Button btn_DownLoad;
    public Text text_ProjectName;
    public Image image_PreviewImg;
    public Image image_LoadingImg;
    void Start()
    {
        
    }

    internal void Init(BelraDor.Shared_data shared_data)
    {
        text_ProjectName.text = shared_data.text;
        ImageLoadVisible img = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(image_PreviewImg.gameObject);
        // With no image name, no load is queued, so the callback does not fire from here and the
        // loading image and button keep their current state.
        if (!string.IsNullOrEmpty(shared_data.image))
        {
            img.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(shared_data.image)), "http://cdn.files.example/" + shared_data.image, OnImageLoadedCallBack, true);
        }

        // Clearing listeners first means a repeated Init on the same row leaves a single listener,
        // for the latest entry.
        btn_DownLoad.onClick.RemoveAllListeners();
        btn_DownLoad.onClick.AddListener(delegate ()
        {
            UIMgr.Instance.Open("LoadingView", false, (obj) =>
            {
                obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);
            });
            DOVirtual.DelayedCall(0.1f, () =>
            {

                GameManager.Instance.OpenShared(shared_data.id);
            });
        });
    }

    private void OnImageLoadedCallBack(Texture2D tex)
    {
        image_LoadingImg.gameObject.SetActive(false);
        image_PreviewImg.DOFade(1, 0.2f);
        btn_DownLoad.gameObject.SetActive(true);
    }
}
