/*
 * Dialog for arranging items as a rect array (lie and hang counts plus their margins) or as a ring
 * array (radius and count). Show stores the original size and transforms, InitData derives default
 * values from them, and InitUI pushes values and limits into the inputs. Each input or toggle
 * change updates the matching field and raises the *Change callback as a preview. Confirm raises
 * ActionRectArray or ActionRingArray, while Cancel or the mask button hands the stored positions,
 * rotations and scales back through ActionCancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModelArrayWindow : MonoBehaviour
{
    [SerializeField] Button btn_mask;
    [SerializeField] GameObject obj_rect;
    [SerializeField] GameObject obj_ring;
    [SerializeField] Button btnConfirm;
    [SerializeField] Button btnCancel;
    [SerializeField] Toggle tog_rect;
    [SerializeField] Toggle tog_ring;
    [SerializeField] UIInputItem input_rect_lie;
    [SerializeField] UIInputItem input_rect_hang;
    [SerializeField] UIInputItem input_rect_lie_magin;
    [SerializeField] UIInputItem input_rect_hang_magin;
    [SerializeField] UIInputItem input_ring_r;
    [SerializeField] UIInputItem input_ring_num;
    [SerializeField] Text text_ring_singe_angel;
    
    /// <summary>
    /// Limits and starting values for the inputs; InitData overwrites the *_cur values on every
    /// Show.
    /// </summary>
    int rect_lie_min = 1;
    int rect_lie_max = 20;
    int rect_hang_min = 1;
    int rect_hang_max = 20;
    int rect_lie_magin_min = 10;
    int rect_lie_magin_max = 5000;
    int rect_hang_magin_min = 10;
    int rect_hang_magin_max = 5000;
    int ring_r_min = 0;
    int ring_r_max = 3000;
    int ring_num_min = 0;
    int ring_num_max = 30;
    int rect_lie_cur = 4;
    int rect_hang_cur = 4;
    int rect_lie_magin_cur = 100;
    int rect_hang_magin_cur = 100;
    int ring_r_cur = 400;
    int ring_num_cur = 3;
    public Action<int, int, int, int, int> ActionRectArray; //mirror lie hang lie_margin hang_margin
    public Action<int, int, int> ActionRingArray;//mirror r num
    public Action<int, int, int, int, int> ActionRectArrayChange; //mirror lie hang lie_margin hang_margin
    public Action<int, int, int> ActionRingArrayChange;//mirror r num
    public Action<List<Vector3>, List<Vector3>, List<Vector3>> ActionCancel;
    Data.Common.ZhenLieType type;
    /// <summary>
    /// Sent as the first argument of every callback; InitData resets it to 0 and nothing else in
    /// this class changes it.
    /// </summary>
    int cur_mirror = 0;
    int old_ring_size;
    int old_ring_num;
    int old_width;
    int old_thick;
    List<Vector3> old_poss;
    List<Vector3> old_eulers;
    List<Vector3> old_scales;
    private void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Callbacks are cleared whenever the window is disabled, including through Hide, so the owner
    /// has to assign them again before the next Show.
    /// </summary>
    private void OnDisable()
    {
        ClearAction();
    }
    private void OnDestroy()
    {
        ClearAction();
    }
    public void ClearAction()
    {
        ActionRectArray = null;
        ActionRingArray = null;
        ActionRectArrayChange = null;
        ActionRingArrayChange = null;
    }
    public void HideOnChooseNull()
    {
    }
    /// <summary>
    /// The order matters here: the old values are stored before InitData reads them, and InitUI,
    /// whose OnChange sends the first preview, runs before the object is activated.
    /// </summary>
    public void Show(int w, int thick, int old_ring_num, List<Vector3> old_poss, List<Vector3> old_eulers, List<Vector3> old_scales)
    {
        old_width = w;
        old_thick = thick;
        // The ring size is the larger of w and thick, and InitData halves it to get the radius;
        // for example, w = 800 and thick = 600 give a size of 800 and a radius of 400.
        old_ring_size = Mathf.Max(w, thick);
        this.old_ring_num = old_ring_num;
        this.old_poss = old_poss;
        this.old_eulers = old_eulers;
        this.old_scales = old_scales;
        InitData();
        InitUI();
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    private void InitData()
    {
        rect_lie_cur = 4;
        rect_hang_cur = 4;
        // The default margin spreads old_width over the 3 gaps of a 4-wide layout, using integer
        // division, and is then clamped to 10..5000. For example, a width of 900 gives 300, while
        // a width of 20 gives 6, which is raised to 10.
        rect_lie_magin_cur = old_width / (rect_lie_cur - 1);
        rect_hang_magin_cur = old_thick / (rect_hang_cur - 1);
        if (rect_lie_magin_cur < rect_lie_magin_min)
        {
            rect_lie_magin_cur = rect_lie_magin_min;
        }
        if (rect_lie_magin_cur > rect_lie_magin_max)
        {
            rect_lie_magin_cur = rect_lie_magin_max;
        }
        if (rect_hang_magin_cur < rect_hang_magin_min)
        {
            rect_hang_magin_cur = rect_hang_magin_min;
        }
        if (rect_hang_magin_cur > rect_hang_magin_max)
        {
            rect_hang_magin_cur = rect_hang_magin_max;
        }
        ring_r_cur = old_ring_size / 2;
        ring_num_cur = old_ring_num;
        cur_mirror = 0;
        type = Data.Common.ZhenLieType.rect;
    }
    /// <summary>
    /// Re-inits every input from the current fields and their limits and shows the per-item angle
    /// (3 items gives 120), then previews through OnChange.
    /// </summary>
    private void InitUI()
    {
        bool b1 = type == Data.Common.ZhenLieType.rect;
        bool b2 = type == Data.Common.ZhenLieType.ring;
        tog_rect.isOn = b1;
        tog_ring.isOn = b2;
        obj_rect.gameObject.SetActive(tog_rect.isOn);
        obj_ring.gameObject.SetActive(tog_ring.isOn);
        input_rect_lie.Init(rect_lie_cur, rect_lie_min, rect_lie_max, 1);
        input_rect_hang.Init(rect_hang_cur, rect_hang_min, rect_hang_max, 1);
        input_rect_lie_magin.Init(rect_lie_magin_cur, rect_lie_magin_min, rect_lie_magin_max, 100);
        input_rect_hang_magin.Init(rect_hang_magin_cur, rect_hang_magin_min, rect_hang_magin_max, 100);
        input_ring_r.Init(ring_r_cur, ring_r_min, ring_r_max, 100);
        input_ring_num.Init(ring_num_cur, ring_num_min, ring_num_max, 1);
        text_ring_singe_angel.text = (360f / ring_num_cur).ToString();
        OnChange();
    }

    private void OnChange()
    {
        switch (type)
        {
            case Data.Common.ZhenLieType.rect:
                if (ActionRectArrayChange != null)
                {
                    ActionRectArrayChange(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur);
                }
                break;
            case Data.Common.ZhenLieType.ring:
                if (ActionRingArrayChange != null)
                {
                    ActionRingArrayChange(cur_mirror, ring_r_cur, ring_num_cur);
                }
                break;
            default:
                break;
        }
    }

    private void InitEvent()
    {
        btnConfirm.onClick.AddListener(OnClickOK);
        btnCancel.onClick.AddListener(OnCancel);
        btn_mask.onClick.AddListener(OnCancel);
        // Each input handler stores its value, previews, and then calls InitUI, which re-inits all
        // the inputs and calls OnChange again, so a single edit raises the change callback twice.
        input_rect_lie.ActionChange = (i) => { rect_lie_cur = i; OnChange(); InitUI(); };
        input_rect_hang.ActionChange = (i) => { rect_hang_cur = i; OnChange(); InitUI(); };
        input_rect_lie_magin.ActionChange = (i) => { rect_lie_magin_cur = i; OnChange(); InitUI(); };
        input_rect_hang_magin.ActionChange = (i) => { rect_hang_magin_cur = i; OnChange(); InitUI(); };
        input_ring_r.ActionChange = (i) => { ring_r_cur = i; OnChange(); InitUI(); };
        input_ring_num.ActionChange = (i) => { ring_num_cur = i; OnChange(); InitUI(); };
        // Only the on event acts: it switches the type, previews it, and swaps which panel is
        // visible; the off event is ignored.
        tog_rect.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                type = Data.Common.ZhenLieType.rect;
                OnChange();
                obj_rect.gameObject.SetActive(true);
                obj_ring.gameObject.SetActive(false);
            }
        });
        tog_ring.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                type = Data.Common.ZhenLieType.ring;
                OnChange();
                obj_rect.gameObject.SetActive(false);
                obj_ring.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Returns the transforms recorded by Show so the owner can restore them; the window does not
    /// hide itself here.
    /// </summary>
    private void OnCancel()
    {
        if (ActionCancel != null)
        {
            ActionCancel(old_poss, old_eulers, old_scales);
        }
    }

    /// <summary>
    /// Commits with the same arguments the last preview used; the window is not hidden here either.
    /// </summary>
    private void OnClickOK()
    {
        switch (type)
        {
            case Data.Common.ZhenLieType.rect:
                if (ActionRectArray != null)
                {
                    ActionRectArray(cur_mirror, rect_lie_cur, rect_hang_cur, rect_lie_magin_cur, rect_hang_magin_cur);
                }
                break;
            case Data.Common.ZhenLieType.ring:
                if (ActionRingArray != null)
                {
                    ActionRingArray(cur_mirror, ring_r_cur, ring_num_cur);
                }
                break;
            default:
                break;
        }
    }
}
