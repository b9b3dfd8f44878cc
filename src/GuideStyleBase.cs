/*
 * Drives one guide popup. Open stores a continue callback, shows the panel, destroys the previous
 * dialog labels and fills the title, content, optional media, dialog labels and mask from a
 * GuideStep. The next button calls NextStep, which hides the panel and runs the callback; a mask
 * click hands NextStep to GuideManager.OnClickGuideTag. Short content shrinks to fit, while longer
 * content is held at the width measured in Awake. Steps with a data path hide the next button
 * until the video finishes or the RawImageShowCtrl reports it is done.
 */
using DG.Tweening;
using ZalreRen;
using RenderHeads.Media.AVProVideo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static RenderHeads.Media.AVProVideo.MediaPlayerEvent;

public class GuideStyleBase : MonoBehaviour
{
    public Text titleContent;
    public RectTransform contentWindow;
    public Text guideContent;
    ContentSizeFitter windowCSF, guideCSF;
    float widthDef = 0;
    public GuideMask guideMask;
    public MediaPlayerCtl playerCtl;
    public RawImageShowCtrl rawImageShowCtrl;
    public GuideStep currGuideStep;
    public Text textDialogTemp;
    public Button btnNext;
    private Action CallBack;
    NoviceGuideView _noviceGuideView;
    /// <summary>
    /// Finds the NoviceGuideView among the parents on first use and caches it.
    /// </summary>
    NoviceGuideView GetNoviceGuideView => _noviceGuideView == null ? _noviceGuideView = gameObject.GetComponentInParent<NoviceGuideView>() : _noviceGuideView;
    /// <summary>
    /// The next button pulses between scale 1 and 1.1 forever, and widthDef records the content's
    /// starting width, later used as the fixed width for long text.
    /// </summary>
    private void Awake()
    {
        if (textDialogTemp != null) textDialogTemp.gameObject.SetActive(false);
        if (btnNext != null)
        {
            btnNext.onClick.AddListener(NextStep);
            btnNext.transform.DOScale(Vector3.one * 1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        if (guideContent != null)
        {
            guideCSF = guideContent.GetComponent<ContentSizeFitter>();
            widthDef = guideContent.rectTransform.rect.width;
            windowCSF = guideContent.transform.parent.GetComponent<ContentSizeFitter>();
        }
    }
    /// <summary>
    /// Deactivates before the callback runs, so a callback that calls Open again leaves the panel
    /// active.
    /// </summary>
    void NextStep()
    {
        this.gameObject.SetActive(false);
        CallBack?.Invoke();
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    public void Open(GuideStep guideStep, Action _CallBack)
    {
        CallBack = _CallBack;
        this.gameObject.SetActive(true);
        UITools.DestroyList(ref listDialogs);
        Init(guideStep);
    }

    /// <summary>
    /// Labels cloned from textDialogTemp; they are destroyed on each Open and in RefreshDialog.
    /// </summary>
    [SerializeField] List<Text> listDialogs = new List<Text>();
    /// <summary>
    /// A null step returns and leaves the previous content. The title and content are overwritten
    /// only when the step's fields are non-empty, so empty fields keep the old text.
    /// </summary>
    private void Init(GuideStep guideStep)
    {
        if (guideStep == null) return;
        currGuideStep = guideStep;

        if (titleContent != null && !string.IsNullOrEmpty(currGuideStep.title))
        {
            titleContent.text = currGuideStep.title;
        }
        if (guideContent != null && !string.IsNullOrEmpty(currGuideStep.guideContent))
        {
            guideContent.text = currGuideStep.GetGuideContent(true);
            if (guideCSF != null && windowCSF != null)
            {
                Debug.Log($"guideContent.text.Length={guideContent.text.Length} widthDef={widthDef}");
                // Text under 17 characters uses preferred width on both fitters, so the window
                // hugs it. Longer text, say 30 characters, is pinned at widthDef and wraps, and
                // the window then fits its preferred width around that.
                if (guideContent.text.Length < 17)
                {
                    guideCSF.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    windowCSF.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
                else
                {
                    guideCSF.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    windowCSF.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    guideContent.rectTransform.sizeDelta = new Vector2(widthDef, guideContent.rectTransform.sizeDelta.y);
                    windowCSF.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            }
            // The text is rebuilt before its parent, so the window's size is correct this frame
            // before the mask and close button are placed.
            LayoutRebuilder.ForceRebuildLayoutImmediate(guideContent.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(guideContent.transform.parent as RectTransform);
        }
        if (btnNext != null) btnNext.gameObject.SetActive(true);
        // With a data path, the video player turns looping off, hides next and, on
        // FinishedPlaying, shows next again and seeks back to the start; the image control also
        // starts speech and shows next from its completion callback.
        if (!string.IsNullOrEmpty(currGuideStep.GetDataPath))
        {
            if (playerCtl != null)
            {
                btnNext.gameObject.SetActive(false);
                playerCtl._mediaPlayer.Loop = false;
                playerCtl.OpenMedia(MediaPathType.RelativeToStreamingAssetsFolder, currGuideStep.GetDataPath, true, (ev) =>
                {
                    if (ev == MediaPlayerEvent.EventType.FinishedPlaying)
                    {
                        btnNext?.gameObject.SetActive(true);
                        playerCtl._mediaPlayer.Control.Seek(0);
                    }
                });
            }
            if (rawImageShowCtrl != null)
            {
                btnNext?.gameObject.SetActive(false);
                SpeechTextManger.Instance.Speach(GuideManager.Instance.currGuideLists, guideStep);
                rawImageShowCtrl.Init(currGuideStep.GetDataPath, () =>
                {
                    btnNext?.gameObject.SetActive(true);
                });
            }
        }
        RefreshDialog(currGuideStep.guideDialogs);
        if (guideMask != null)
        {

            // With no tagKey and no maskData there is nothing to frame, so the mask is hidden and
            // the content window flips in from 90° about Y. Otherwise the mask frames the step and
            // the close button is placed from the mask's frame.
            if (string.IsNullOrEmpty(currGuideStep.tagKey) && currGuideStep.maskData == null)
            {
                guideMask.gameObject.SetActive(false);
                if (contentWindow != null)
                {
                    contentWindow.localEulerAngles = new Vector3(0, 90, 0);
                    contentWindow.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
                }
            }

            else
            {
                guideMask.RefreshMask(currGuideStep, () =>
                {
                    SingletonMono<GuideManager>.Instance.OnClickGuideTag(() =>
                    {
                        NextStep();
                    });
                });

                GetNoviceGuideView.SetClosePotion(guideMask._rectTrans);
            }

        }
    }
    /// <summary>
    /// A null list returns without clearing the existing labels; otherwise each dialog is cloned
    /// under the template's parent, given its text and placed by item.pos.
    /// </summary>
    public void RefreshDialog(List<GuideDialog> guideDialogs)
    {
        if (guideDialogs == null) return;
        UITools.DestroyList(ref listDialogs);
        if (guideDialogs != null && textDialogTemp != null)
        {
            foreach (var item in guideDialogs)
            {
                Text go = Instantiate(textDialogTemp, textDialogTemp.transform.parent);
                go.gameObject.SetActive(true);
                go.text = item.value;
                item.pos.InitRectTransform(go.transform as RectTransform);
                listDialogs.Add(go);
            }
        }

    }

}
