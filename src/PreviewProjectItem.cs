/*
 * Presents one scheme cell in the preview list. Init stores the scheme and its target size, shows
 * a spinner, and starts a thumbnail load from a local or cached path. The cell becomes clickable
 * only when the image-loaded callback fires. Clicking either button passes the stored scheme and
 * size to GameManager.
 */
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreviewProjectItem : MonoBehaviour
{
    public Button btn_DownLoad;
    public Text text_ProjectName;
    public RawImage image_PreviewImg;
    public Image image_LoadingImg;
    public Button btnFull;
    public Transform tr_Prompt;

    private BasicComponent currdata;

    private System.Nullable<Vector3> size;

    public List<TagItem> tagItems;
    public TagItem tagItem;
    public Text textTagMatching;
    public void Start()
    {
        tagItem.gameObject.SetActive(false);
        btnFull.onClick.AddListener(OnClickFCL);
        btn_DownLoad.onClick.AddListener(OnClickFCL);
    }

    private void OnClickFCL()
    {
        if (currdata != null)
        {
            GameManager.Instance.OnClickFCL(currdata, size);
        }
    }

    public void Init(BasicComponent data, System.Nullable<Vector3> _size = null, bool isLocal = false, List<string> currTags = null)
    {
        if (SingletonMono<GuideManager>.Instance != null)
        {
            if (SingletonMono<GuideManager>.Instance.IsGuide)
            {
                // During a guide, the full-view button is tagged with "FA_" plus the scheme id so
                // the guide can locate it.
                UITools.AddMissingComponent<GuideButtonTag>(btnFull.gameObject).SetKey("FA_" + data.id);
            }
        }

        currdata = data;
        size = _size;

        image_LoadingImg.gameObject.SetActive(true);
        // The preview is faded to transparent almost at once, so a reused cell hides its old image
        // until the new one loads.
        image_PreviewImg.DOFade(0, 0.01f);
        btn_DownLoad.gameObject.SetActive(false);

        InitTag(data, currTags);

        // The cell stays unclickable until OnImageLoadedCallBack runs. With an empty thumbnail it
        // stays disabled and keeps the spinner.
        btnFull.enabled = false;
        ImageLoadVisible imageLoadVisible = UITools.AddMissingComponent<ImageLoadVisible>(image_PreviewImg.gameObject);

        if (!string.IsNullOrEmpty(data.thumbnail))
        {
            if (isLocal)
            {
                // mode -1 passes no URL, so only the file path is tried.
                imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(data, true)), data.mode == -1 ? null : CommFun.CommFuns.GetUrlForFileName(data.thumbnail), OnImageLoadedCallBack, true, false, false);
            }
            else
            {
                imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(data.thumbnail)), data.mode == -1 ? null : CommFun.CommFuns.GetUrlForFileName(data.thumbnail), OnImageLoadedCallBack, true, false, false);
            }
        }

        text_ProjectName.text = data.name;
    }

    /// <summary>
    /// 方案搜索中的Tag匹配显示度
    /// </summary>
    /// <param name="currTags"></param>
    private void InitTag(BasicComponent data, List<string> currTags = null)
    {
        if (textTagMatching != null)
        {
            textTagMatching.transform.parent.gameObject.SetActive(false);

            if (currTags != null)
            {
                if (currTags.Count > 0)
                {
                    // Shows the percentage of current tags that match. One tag out of 3 gives 33%.
                    // One out of 6 rounds to 17, which is shown as the "低于20%" text.
                    int number = Mathf.RoundToInt((float)data.TagMatch(currTags) * 100 / (float)currTags.Count);

                    if (number < 20)
                    {
                        textTagMatching.text = "低于" + 20.ToString() + "%";
                    }
                    else
                    {
                        textTagMatching.text = (number).ToString() + "%";
                    }

                    textTagMatching.transform.parent.gameObject.SetActive(true);
                }
            }
        }
    }

    private bool CheckIfCharge()
    {
        List<long> longs = new List<long>();

        if (currdata.dependency != null)
        {
            // Returns true when any dependency is reported as missing locally.
            longs = ConfigDataManger.Instance.CheckAbsenceLocalComponent(currdata.dependency);
        }

        if (longs.Count != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 图片加载成功回调
    /// </summary>
    /// <param name="tex"></param>
    private void OnImageLoadedCallBack(Texture2D tex)
    {
        btnFull.enabled = true;
        image_LoadingImg.gameObject.SetActive(false);
        image_PreviewImg.DOFade(1, 0.2f);
    }
}
