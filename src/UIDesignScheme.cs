/*
 * Holds one scheme entry with three drag controls (vertical, horizontal and depth) and switches
 * their visibility through CanvasGroups that Init gets from ZalreRen.UITools.AddMissingComponent
 * on each control's RectTransform. SetShowControl hides all three and then reveals only the group
 * passed in. SetShow changes only their alpha. Both methods call Init first if it has not run yet,
 * so they work on an entry whose Start has not happened.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using LeTai.TrueShadow;
public class UIDesignScheme : MonoBehaviour
{
  
    /// <summary>
    /// this.transform
    /// </summary>
    [HideInInspector]
    public RectTransform thisTran;
    /// <summary>
    /// 目标fcl方案信息
    /// </summary>
    public Scheme.FCLScheme fclScheme;
    /// <summary>
    /// 方案点击切换
    /// </summary>
    public Button btnClick;
    public bool isOpen;
    /// <summary>
    /// 垂直方向拖动按钮
    /// </summary>
    public Button btnUnSelectHP_V;
    /// <summary>
    /// 垂直方向控制
    /// </summary>
    public RectTransform rectMoveAndZoomV;
    public MoveAndZoomControl mazControlV;
    /// <summary>
    /// 水平方向拖动按钮
    /// </summary>
    public Button btnUnSelectHP_H;
    /// <summary>
    /// 水平方向控制
    /// </summary>
    public RectTransform rectMoveAndZoomH;
    public MoveAndZoomControl mazControlH;
    /// <summary>
    /// 深度方向拖动按钮
    /// </summary>
    public Button btnUnSelectHP_Z;
    /// <summary>
    /// 深度方向控制
    /// </summary>
    public RectTransform rectMoveAndZoomZ;
    public MoveAndZoomControl mazControlZ;


    [HideInInspector]
    public CanvasGroup canvasGroup;
    [HideInInspector]
    public CanvasGroup canvasGroup_V;
    [HideInInspector]
    public CanvasGroup canvasGroup_H;
    [HideInInspector]
    public CanvasGroup canvasGroup_Z;

    /// <summary>
    /// 临时
    /// </summary>
    private bool isInit;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        thisTran = transform as RectTransform;
        // canvasGroup belongs to the entry itself, and the other three belong to the control
        // rects. Init can run twice, once from an early SetShow call and once from Start, and each
        // run reassigns the same four fields.
        canvasGroup = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(thisTran);
        canvasGroup_V = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(rectMoveAndZoomV);
        canvasGroup_H = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(rectMoveAndZoomH);
        canvasGroup_Z = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(rectMoveAndZoomZ);
        isInit = true;
    }

    /// <summary>
    /// 设置拖动显示
    /// </summary>
    /// <param name="canvasGroup"></param>
    public void SetShowControl(CanvasGroup canvasGroup)
    {
        // This covers a call made right after the object is created, before Start, when the groups
        // would still be null.
        if (!isInit)
        {
            Init();
        }

        canvasGroup_V.alpha = 0;
        canvasGroup_V.interactable = false;
        canvasGroup_V.blocksRaycasts = false;
        canvasGroup_H.alpha = 0;
        canvasGroup_H.interactable = false;
        canvasGroup_H.blocksRaycasts = false;
        canvasGroup_Z.alpha = 0;
        canvasGroup_Z.interactable = false;
        canvasGroup_Z.blocksRaycasts = false;

        // Passing null leaves all three controls hidden. Passing any group, including the entry's
        // own canvasGroup, makes that group fully visible, interactable and raycast-blocking.
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// 设置方案中控制按钮的显示
    /// </summary>
    public void SetShow(bool isShow, bool isShowUI)
    {
        if (!isInit)
        {
            Init();
        }

        // Only alpha changes here, so a control hidden by SetShowControl stays non-interactive and
        // ignores raycasts even after SetShow(true).
        if (isShow)
        {
            canvasGroup_V.alpha = 1;
            canvasGroup_H.alpha = 1;
            canvasGroup_Z.alpha = 1;
        }
        else
        {
            canvasGroup_V.alpha = 0;
            canvasGroup_H.alpha = 0;
            canvasGroup_Z.alpha = 0;
        }
    }
}
