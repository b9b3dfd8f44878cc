/*
 * Shows one guide step. Init closes all eleven style panels, cancels the previous step's timers,
 * and opens the panel matching the step's style, after an optional delay that shows rectEventMask.
 * Each panel receives NextStep, which reports the step back through the callback given to Init,
 * and a second optional timer advances the step on its own. The close button fails the guide after
 * confirmation, and panels call SetClosePotion to move that button off the area they mark.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class NoviceGuideView : UIBase
{
    public Button close;

    public RectTransform rectEventMask;

    [SerializeField]
    public GuideStyleBase style1;
    [SerializeField]
    public GuideStyleBase style2;
    [SerializeField]
    public GuideStyleBase style3;
    [SerializeField]
    public GuideStyleBase style4;
    [SerializeField]
    public GuideStyleBase style5;
    [SerializeField]
    public GuideStyleBase style6;
    [SerializeField]
    public GuideStyleEvent style7;
    [SerializeField]
    public GuideFCLSelectEvent style8;
    [SerializeField]
    public GuideDragEventCtl style9;
    [SerializeField]
    public GuideStyleBase style10;
    [SerializeField]
    public GuideStyleBase style11;

    public GuideStep guideStep;

    private Action<GuideStep> CallBack;
    Tween tweenDelayedNextStep;
    Tween tweenDelayed;

    private void Awake()
    {
        this.close.onClick.AddListener(Close);
    }

    /// <summary>
    /// Null resets the button to the top-right corner; an overlap with the button's current place
    /// moves it to the bottom-right. Open resets it first, so each test starts from the top-right.
    /// </summary>
    public void SetClosePotion(RectTransform rect)
    {
        RectTransform closeRect = this.close.GetComponent<RectTransform>();
        if (rect == null)
        {
            closeRect.pivot = new Vector2(1, 1);
            closeRect.anchorMin = new Vector2(1, 1);
            closeRect.anchorMax = new Vector2(1, 1);
            closeRect.anchoredPosition = new Vector2(-30, -30);
            return;
        }

        if (IsOverlapping(rect, close.transform as RectTransform))
        {
            closeRect.pivot = new Vector2(1, 0);
            closeRect.anchorMin = new Vector2(1, 0);
            closeRect.anchorMax = new Vector2(1, 0);
            closeRect.anchoredPosition = new Vector2(-30, 30);
        }
        else
        {
            closeRect.pivot = new Vector2(1, 1);
            closeRect.anchorMin = new Vector2(1, 1);
            closeRect.anchorMax = new Vector2(1, 1);
            closeRect.anchoredPosition = new Vector2(-30, -30);
        }
    }

    bool IsOverlapping(RectTransform rectTransform1, RectTransform rectTransform2)
    {
        Rect rect1 = GetScreenRect(rectTransform1);
        Rect rect2 = GetScreenRect(rectTransform2);

        return rect1.Overlaps(rect2);
    }

    /// <summary>
    /// Builds a top-left-origin rect from the world position read as screen pixels. For example,
    /// position (500, 300), size 200×100, pivot (0.5, 0.5), Screen.height 1080: x = 400, y = 1080 −
    /// 300 − 50 = 730.
    /// </summary>
    Rect GetScreenRect(RectTransform rectTransform)
    {
        Vector2 size = Vector2.Scale(rectTransform.rect.size, rectTransform.lossyScale);
        Rect rect = new Rect(rectTransform.position.x, Screen.height - rectTransform.position.y, size.x, size.y);

        rect.x -= (rectTransform.pivot.x * size.x);
        rect.y -= ((1.0f - rectTransform.pivot.y) * size.y);
        return rect;
    }

    /// <summary>
    /// Fails the guide only when the confirmation returns true; declining leaves the step running.
    /// </summary>
    void Close()
    {
        PopupWindowManage.Instance.AffirmFrameView("174", (bool isOK) =>
         {
             if (isOK)
             {
                 GuideManager.Instance?.GuideFail();

             }
         });



    }

    public override void OnOpen()
    {
        Init();
    }

    void Init()
    {
        style1.Close();
        style2.Close();
        style3.Close();
        style4.Close();
        style5.Close();
        style6.Close();
        style7.Close();
        style8.Close();
        style9.Close();
        style10.Close();
        style11.Close();
    }

    public void Init(GuideStep _guideStep, Action<GuideStep> _CallBack)
    {
        rectEventMask.gameObject.SetActive(false);
        if (_guideStep == null)
        {
            return;
        }

        // Killing the previous step's timers keeps a late delayed call from opening or advancing
        // the step that replaced it.
        if (tweenDelayedNextStep != null)
        {
            tweenDelayedNextStep.Kill();
        }
        if (tweenDelayed != null)
        {
            tweenDelayed.Kill();
        }
        Init();
        CallBack = _CallBack;
        guideStep = _guideStep;

        if (guideStep.delayed > 0)
        {
            rectEventMask.gameObject.SetActive(true);
            tweenDelayed = DOVirtual.DelayedCall(guideStep.delayed, () =>
            {
                rectEventMask.gameObject.SetActive(false);
                Open();
            });
        }
        else
        {
            Open();
        }

        // This timer starts now, not when the panel opens: with delayed 1 and delayedNextStep 3,
        // the panel opens after 1 second and the step advances 2 seconds later.
        if (guideStep.delayedNextStep > 0)
        {
            tweenDelayedNextStep = DOVirtual.DelayedCall(guideStep.delayedNextStep, () =>
            {
                NextStep();
            });
        }
    }

    /// <summary>
    /// Loads the step's JSON, opens it when non-empty and advances even if the file is empty; with
    /// no data path it only logs and never calls NextStep.
    /// </summary>
    void OpenScheme()
    {
        //打开资源
        if (!string.IsNullOrEmpty(guideStep.GetDataPath))
        {
            string data = CommFun.CommFuns.ReadJsonForResources(guideStep.GetDataPath);
            if (!string.IsNullOrEmpty(data))
            {
                GameManager.Instance.OpenSchemeForJson(data);
            }
            NextStep();

        }
        else
        {
            Debug.Log("无加载资源");
        }
    }

    public void Open()
    {
        if (tweenDelayed != null)
        {
            tweenDelayed.Kill();
        }
        if (!string.IsNullOrEmpty(guideStep.guideContent))
        {
            ZalreRen.SingletonMono<SpeechTextManger>.Instance.Speach(GuideManager.Instance.currGuideLists, guideStep);
        }
        SetClosePotion(null);
        switch (guideStep.style)
        {
            case 11:
                style11.Open(guideStep, NextStep);
                break;
            case 10:
                style10.Open(guideStep, NextStep);
                break;
            case 9:

                style9.Open(guideStep, NextStep);
                break;
            case 8:

                style8.Open(guideStep, NextStep);
                break;
            case 7:

                style7.Open(guideStep, NextStep);
                break;
            case -1:
                OpenScheme();
                break;
            case 1:
                style1.Open(guideStep, NextStep);
                break;
            case 2:
                style2.Open(guideStep, NextStep);
                break;
            case 3:
                style3.Open(guideStep, NextStep);
                break;
            case 4:
                style4.Open(guideStep, NextStep);
                break;
            case 5:
                style5.Open(guideStep, NextStep);
                break;
            case 6:
                style6.Open(guideStep, NextStep);
                break;
            // An unknown style opens nothing and never calls NextStep, so only the auto-advance
            // timer can move the guide on.
            default:
                Debug.Log("没有找到当前样式！");
                break;
        }
    }

    public void NextStep()
    {
        // Cancelled so a manual advance is not followed by a second report of the same step.
        if (tweenDelayedNextStep != null)
        {
            tweenDelayedNextStep.Kill();
        }
        CallBack?.Invoke(guideStep);
    }
}
