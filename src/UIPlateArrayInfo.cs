/*
 * Panel for setting up a rectangular or ring array of a shape. Init loads values from a
 * ZhenLieInfo, and InitUI pushes them into the toggles and UIInputItem spinners. Each edit, toggle
 * or mirror press updates the stored values and raises the matching Change callback for a live
 * preview. Only the confirm button raises ActionRectArray or ActionRingArray with those values,
 * and close raises ActionClose. Handlers are wired once in Awake.
 */
using System;
using UnityEngine;
using Data.Common;
using UnityEngine.UI;
using Data.Info;
using ShareObj.ZhenLie;

public class UIPlateArrayInfo : MonoBehaviour
{
    /// <summary>
    /// Rect callbacks take mirror, lie, hang, lie_magin and hang_magin in that order; ring
    /// callbacks take mirror, r and n.
    /// </summary>
    public Action<int, int, int, int, int> ActionRectArray;
    public Action<int, int, int> ActionRingArray;
    public Action ActionClose;

    public Action<int, int, int, int, int> ActionRectArrayChange;
    public Action<int, int, int> ActionRingArrayChange;

    private ZhenLieType type;

    [SerializeField]
    private GameObject obj_rect;
    [SerializeField]
    private GameObject obj_ring;
    [SerializeField]
    private Button btnConfirm;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnChangeMirror;
    [SerializeField]
    private Toggle tog_rect;
    [SerializeField]
    private Toggle tog_ring;

    [SerializeField]
    private UIInputItem input_rect_lie;
    private int rect_lie_min = 1;//行 最小值
    private int rect_lie_max = 20;//行 最大值

    [SerializeField]
    private UIInputItem input_rect_hang;
    private int rect_hang_min = 1;//列 最小值
    private int rect_hang_max = 20;//列 最大值

    [SerializeField]
    private UIInputItem input_rect_lie_magin;
    private int rect_lie_magin_min = 0;//间距X 最小值
    private int rect_lie_magin_max = 20000; //间距X 最大值

    [SerializeField]
    private UIInputItem input_rect_hang_magin;
    private int rect_hang_magin_min = 0;//间距Y 最小值
    private int rect_hang_magin_max = 20000;//间距Y 最大值

    [SerializeField]
    private UIInputItem input_ring_r;
    private int ring_r_min = 0;//半径 最小值
    private int ring_r_max = 20000;//半径 最大值

    [SerializeField]
    private UIInputItem input_ring_num;
    private int ring_num_min = 1;//圆形 份数 最小值
    private int ring_num_max = 30; //圆形 份数 最大值

    [SerializeField]
    private Text text_ring_singe_angel;

    private int rect_lie_cur = 4;//行  当前值
    private int rect_hang_cur = 4;//列  当前值
    private int rect_lie_magin_cur = 10;//间距X 当前值
    private int rect_hang_magin_cur = 10;//间距Y 当前值
    private int ring_r_cur = 400;//半径 当前值
    private int ring_num_cur = 3;//圆形 份数 当前值

    /// <summary>
    /// Cycles from 0 to 3 through OnClickChangeMirror and is passed as the first argument of every
    /// callback.
    /// </summary>
    private int cur_mirror = 0;//镜像 当前值

    /// <summary>
    /// prve_zl remembers which zl the current values belong to, so InitData can tell a new target
    /// from a reopened one.
    /// </summary>
    private ZhenLieInfo data;
    private DZhenLie prve_zl;
    private void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Drops the references to the confirm and close listeners when the panel is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ActionRectArray = null;
        ActionRingArray = null;
        ActionClose = null;
    }
    public void HideOnChooseNull()
    {
    }
    public void Init(ZhenLieInfo data)
    {
        this.data = data;
        InitData();
        InitUI();
    }
    /// <summary>
    /// Compares data.zl (or null when data is null) with the remembered zl using ==, so two nulls
    /// count as equal.
    /// </summary>
    private bool CheckPrveEqual()
    {
        DZhenLie tzl = null;
        if (data != null)
            tzl = data.zl;
        return tzl == prve_zl;
    }
    private void InitData()
    {
        // Values are reset and reloaded only for a different zl, so reopening the panel for the
        // same one keeps the user's unconfirmed edits.
        if (!CheckPrveEqual())
        {

            DZhenLie tzl = null;
            if (data != null)
                tzl = data.zl;
            prve_zl = tzl;
            rect_lie_cur = 4;//行  当前值
            rect_hang_cur = 4;//列  当前值
            rect_lie_magin_cur = 10;//间距X 当前值
            rect_hang_magin_cur = 10;//间距Y 当前值
            ring_r_cur = 400;//半径 当前值
            ring_num_cur = 3;//圆形 份数 当前值
            cur_mirror = 0;//镜像 当前值


            // With no data or no array, the defaults remain.
            if (data == null || data.zhenlie == null)
            {
                return;
            }
            else
            {
                // The concrete array class decides which set of values is loaded and which mode
                // type becomes. Fields of the other mode keep their defaults.
                if (data.zhenlie is ZhenLieRect)
                {
                    ZhenLieRect rect_new = data.zhenlie as ZhenLieRect;
                    if (rect_new != null)
                    {
                        rect_lie_cur = rect_new.lie;
                        rect_hang_cur = rect_new.hang;
                        rect_lie_magin_cur = rect_new.lie_magin;
                        rect_hang_magin_cur = rect_new.hang_magin;
                        cur_mirror = rect_new.mirror;
                        type = rect_new.type;
                    }
                }
                else if (data.zhenlie is ZhenLieRing)
                {
                    ZhenLieRing ring_new = data.zhenlie as ZhenLieRing;
                    if (ring_new != null)
                    {
                        ring_r_cur = ring_new.r;
                        ring_num_cur = ring_new.n;
                        cur_mirror = ring_new.mirror;
                        type = ring_new.type;
                    }
                }
            }
        }
    }
    private void InitUI()
    {
        bool b_rect, b_ring;
        b_rect = type == ZhenLieType.rect;
        b_ring = type == ZhenLieType.ring;

        // Setting isOn raises onValueChanged when the value actually changes, so this can also run
        // the toggle handlers wired in InitEvent.
        tog_rect.isOn = b_rect;
        tog_ring.isOn = b_ring;
        obj_rect.gameObject.SetActive(tog_rect.isOn);
        obj_ring.gameObject.SetActive(tog_ring.isOn);

        // Counts move by 1, and spacings and radius move by 10. Each Init also re-registers that
        // spinner's button and edit listeners.
        input_rect_lie.Init(rect_lie_cur, rect_lie_min, rect_lie_max, 1);
        input_rect_hang.Init(rect_hang_cur, rect_hang_min, rect_hang_max, 1);
        input_rect_lie_magin.Init(rect_lie_magin_cur, rect_lie_magin_min, rect_lie_magin_max, 10);
        input_rect_hang_magin.Init(rect_hang_magin_cur, rect_hang_magin_min, rect_hang_magin_max, 10);

        input_ring_r.Init(ring_r_cur, ring_r_min, ring_r_max, 10);
        input_ring_num.Init(ring_num_cur, ring_num_min, ring_num_max, 1);

        // Angle between ring copies: 3 copies give 120 and 7 give 51.42857. Values set through the
        // spinner are clamped to at least 1.
        text_ring_singe_angel.text = (360.0f / ring_num_cur).ToString();

        // Every redraw ends by reporting the current values, so each spinner change is followed by
        // a preview update.
        OnChange();
    }
    private void OnChange()
    {
        // Only the callback for the active mode fires; a type that is neither rect nor ring
        // reports nothing.
        switch (type)
        {
            case ZhenLieType.rect:
                ActionRectArrayChange?.Invoke(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur);
                break;
            case ZhenLieType.ring:
                ActionRingArrayChange?.Invoke(cur_mirror, ring_r_cur, ring_num_cur);
                break;
            default:
                break;
        }
    }
    private void InitEvent()
    {
        btnConfirm.onClick.AddListener(OnClickOK);
        btnClose.onClick.AddListener(OnClickClose);
        btnChangeMirror.onClick.AddListener(OnClickChangeMirror);

        // Assigned with =, so each spinner holds one handler. UIInputItem.Init does not touch
        // ActionChange, so these handlers survive every redraw.
        input_rect_lie.ActionChange = (int i) =>
        {
            rect_lie_cur = i;
            OnChange();
            InitUI();
        };
        input_rect_hang.ActionChange = (int i) =>
        {
            rect_hang_cur = i;
            OnChange();
            InitUI();
        };
        input_rect_lie_magin.ActionChange = (int i) =>
        {
            rect_lie_magin_cur = i;
            InitUI();
        };
        input_rect_hang_magin.ActionChange = (int i) =>
        {
            rect_hang_magin_cur = i;
            OnChange();
            InitUI();
        };

        input_ring_r.ActionChange = (int i) =>
        {
            ring_r_cur = i;
            InitUI();
        };
        input_ring_num.ActionChange = (int i) =>
        {
            ring_num_cur = i;
            OnChange();
            InitUI();
        };
        // Only turning a toggle on changes the mode. Turning one off does nothing, so a mode
        // switch runs once even when both toggles fire.
        tog_rect.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                type = ZhenLieType.rect;
                OnChange();
                obj_rect.gameObject.SetActive(true);
                obj_ring.gameObject.SetActive(false);
            }
        });
        tog_ring.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                type = ZhenLieType.ring;
                OnChange();
                obj_rect.gameObject.SetActive(false);
                obj_ring.gameObject.SetActive(true);
            }
        });

    }

    private void OnClickOK()
    {
        // Confirm sends the same values as the preview callbacks, but through ActionRectArray or
        // ActionRingArray for whichever mode is active.
        switch (type)
        {
            case ZhenLieType.rect:
                ActionRectArray?.Invoke(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur);
                break;
            case ZhenLieType.ring:
                ActionRingArray?.Invoke(cur_mirror, ring_r_cur, ring_num_cur);
                break;
            default:
                break;
        }
    }
    private void OnClickClose()
    {
        ActionClose?.Invoke();
    }
    private void OnClickChangeMirror()
    {
        // For example, 3 becomes 4, and % 4 wraps it back to 0.
        cur_mirror++;
        cur_mirror %= 4;
        OnChange();
        InitUI();
    }
}
