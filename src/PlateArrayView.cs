/*
 * Runs a dialog that sets up either a rectangular array from rect_lie, rect_hang and two margin
 * values, or a ring array from a radius value and a count. Init stores three callbacks, wires the
 * listeners and then calls InitUI, which pushes the current values and bounds into the UIInputItem
 * controls and shows the panel matching `type`. Every UIInputItem change stores the new value and
 * reruns InitUI, which rebuilds all six inputs and the single-angle text. Confirm passes the
 * current values to the rect or ring callback depending on `type`; close only invokes ActionClose.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 阵列设置
/// </summary>
public class PlateArrayView : UIBase
{
    /// <summary>
    /// Called by OnClickOK with 0, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur and
    /// rect_hang_magin_cur.
    /// </summary>
    private Action<int, int, int, int,int> ActionRectArray;
    /// <summary>
    /// Called by OnClickOK with 0, ring_r_cur and ring_num_cur.
    /// </summary>
    private Action<int, int, int> ActionRingArray;
    private Action ActionClose;

    /// <summary>
    /// Defaults to rect, the first enum member, so a fresh view opens on the rect panel.
    /// </summary>
    private ArrayType type;
    [SerializeField]
    private GameObject obj_rect;
    [SerializeField]
    private GameObject obj_ring;


    /// <summary>
    /// These min/max pairs are passed to UIInputItem.Init. The margin and ring radius minimums are
    /// left at 0.
    /// </summary>
    private int rect_lie_min = 1;
    private int rect_lie_max = 20;


    private int rect_hang_min = 1;
    private int rect_hang_max = 20;

    private int rect_lie_magin_min;
    private int rect_lie_magin_max = 1000;

    private int rect_hang_magin_min;
    private int rect_hang_magin_max = 1000;

    private int ring_r_min;
    private int ring_r_max = 1000;

    private int ring_num_min = 1;
    private int ring_num_max = 30;

    [SerializeField]
    private Button btnConfirm;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Toggle tog_rect;
    [SerializeField]
    private Toggle tog_ring;
    [SerializeField]
    private UIInputItem input_rect_lie;
    [SerializeField]
    private UIInputItem input_rect_hang;
    [SerializeField]
    private UIInputItem input_rect_lie_magin;
    [SerializeField]
    private UIInputItem input_rect_hang_magin;
    [SerializeField]
    private UIInputItem input_ring_r;
    [SerializeField]
    private UIInputItem input_ring_num;
    [SerializeField]
    private Text text_ring_singe_angel;

    /// <summary>
    /// Current values that persist across InitUI calls; InitUI only re-renders them.
    /// </summary>
    private int rect_lie_cur = 4;
    private int rect_hang_cur = 4;

    private int rect_lie_magin_cur;
    private int rect_hang_magin_cur;

    private int ring_r_cur = 100;
    private int ring_num_cur = 1;

    private void OnDestroy()
    {
        ActionRectArray = null;
        ActionRingArray = null;
        ActionClose = null;
    }

    public override void OnOpen()
    {
    }

    public void Init(Action<int, int, int, int,int> ActionRectArray, Action<int, int, int> ActionRingArray, Action ActionClose)
    {
        this.ActionRectArray = ActionRectArray;
        this.ActionRingArray = ActionRingArray;
        this.ActionClose = ActionClose;

        // Listeners are attached before InitUI so the toggle listeners see the isOn assignments
        // InitUI makes.
        InitEvent();
        InitUI();
    }

    private void InitUI()
    {
        // These assignments can fire the toggle listeners, which only set `type` to the value it
        // already holds.
        tog_rect.isOn = type == ArrayType.rect;
        tog_ring.isOn = type == ArrayType.ring;
        obj_rect.gameObject.SetActive(tog_rect.isOn);
        obj_ring.gameObject.SetActive(tog_ring.isOn);

        input_rect_lie.Init(rect_lie_cur, rect_lie_min, rect_lie_max,1);
        input_rect_hang.Init(rect_hang_cur, rect_hang_min, rect_hang_max, 1);
        input_rect_lie_magin.Init(rect_lie_magin_cur, rect_lie_magin_min, rect_lie_magin_max, 10);
        input_rect_hang_magin.Init(rect_hang_magin_cur, rect_hang_magin_min, rect_hang_magin_max, 10);

        input_ring_r.Init(ring_r_cur, ring_r_min, ring_r_max, 10);
        input_ring_num.Init(ring_num_cur, ring_num_min, ring_num_max, 1);
        // The angle per ring item is 360 divided by the count, as a float: 4 gives "90" and 7
        // gives "51.42857".
        text_ring_singe_angel.text = (360f / ring_num_cur).ToString();
    }

    private void InitEvent()
    {
        btnConfirm.onClick.AddListener(OnClickOK);
        btnClose.onClick.AddListener(OnClickClose);

        // Each handler stores the value and then rebuilds the whole view through InitUI.
        input_rect_lie.ActionChange = (int i) =>
        {
            rect_lie_cur = i;
            InitUI();
        };

        input_rect_hang.ActionChange = (int i) =>
        {
            rect_hang_cur = i;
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
            InitUI();
        };
        

        // Only a toggle turning on acts. It swaps the visible panel and sets `type` without
        // calling InitUI.
        tog_rect.onValueChanged.AddListener((b) =>
        {
            if(b)
            {
                type = ArrayType.rect;
                obj_rect.gameObject.SetActive(true);
                obj_ring.gameObject.SetActive(false);
            }
        });
        tog_ring.onValueChanged.AddListener((b) =>
        {
            if (b)
            {
                type = ArrayType.ring;
                obj_rect.gameObject.SetActive(false);
                obj_ring.gameObject.SetActive(true);
            }
        });
    }






    /// <summary>
    /// The first argument is 0 in both branches. The callbacks are skipped when null, such as after
    /// OnDestroy.
    /// </summary>
    void OnClickOK()
    {
        switch (type)
        {
            case ArrayType.rect:
                ActionRectArray?.Invoke(0, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur);
                break;
            case ArrayType.ring:
                ActionRingArray?.Invoke(0, ring_r_cur, ring_num_cur);
                break;
            default:
                break;
        }
    }

    void OnClickClose()
    {
        ActionClose?.Invoke();
    }




    enum ArrayType
    {
        rect,
        ring
    }
}
