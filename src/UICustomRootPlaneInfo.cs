/*
 * Drives the property panel for selected root areas: a concave/convex choice plus an offset
 * magnitude, and an optional jigsaw editor. Show stores the items and two owner callbacks, then
 * InitUI reads the signed offset of data[0] and decides whether the jigsaw editor is visible. A
 * positive offset maps to the tu toggle and a negative one to the ao toggle. b_tu remembers the
 * last chosen sign so that a zero offset, or a newly typed magnitude, gets a sign. Offset edits go
 * out through ActionOnChangeRootOffsetNewCut, and jigsaw edits are applied to the items before
 * ActionOnChange is invoked.
 */
using System.Collections.Generic;
using DrawObjs;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICustomRootPlaneInfo : UIChooseInfoBase
{
    [SerializeField]
    protected CanvasGroup canvasGroup;
    [SerializeField]
    protected Toggle tog_ao;
    [SerializeField]
    protected Toggle tog_tu;
    [SerializeField]
    protected InputField input_offset;
    [SerializeField]
    protected UIEditorJigsawGroup uijigsaw;
    protected List<CustomArea2D> data;

    /// <summary>
    /// Both are supplied by Show. Hide clears only the offset callback, so offset edits made after
    /// Hide go nowhere.
    /// </summary>
    protected System.Action<int> ActionOnChangeRootOffsetNewCut;
    protected System.Action ActionOnChange;

    protected bool b_init_ok = false;
    /// <summary>
    /// The sign used for new offsets: true gives positive (tu), false gives negative (ao). It is
    /// kept across selections while the offset is zero.
    /// </summary>
    private bool b_tu = true;

    void OnDestroy()
    {
        ActionOnChangeRootOffsetNewCut = null;
        ActionOnChange = null;
    }

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="ActionOnChange">改变板块布局.</param>
    /// <param name="ActionOnChangeRootOffsetNewCut">改变出切割线.</param>
    public void Show(
        List<CustomArea2D> _data,
        System.Action ActionOnChange,
        System.Action<int> ActionOnChangeRootOffsetNewCut)
    {
        Show();
        data = _data;
        this.ActionOnChange = ActionOnChange;
        this.ActionOnChangeRootOffsetNewCut = ActionOnChangeRootOffsetNewCut;
        Init();
    }

    /// <summary>
    /// 隐藏.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;

        ActionOnChangeRootOffsetNewCut = null;
    }

    /// <summary>
    /// 显示.
    /// </summary>
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 初始化.
    /// </summary>
    void Init()
    {
        InitUI();
    }

    protected void InitUI()
    {
        if (data == null || data.Count == 0)
            return;
        // An empty selection returns above without touching b_init_ok or the controls, so they
        // keep their previous state.
        b_init_ok = false;

        InitUIAoTu();

        bool hasjigsaw = false;
        JigsawBase jigsaw = null;
        // The jigsaw editor is shown only if every item with a mng is a jigsaw. The first
        // non-jigsaw ends the loop, and the last jigsaw seen is the one edited. For example, [jig,
        // jig] shows the second item's jigsaw, while [jig, plain] hides the editor.
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null &&
                data[i].mng != null)
            {
                if (data[i].mng.CheckIsJigsaw() == false)
                {
                    hasjigsaw = false;
                    break;
                }
                else
                {
                    hasjigsaw = true;
                    jigsaw = data[i].mng.jigsaw;
                }
            }
        }

        if (hasjigsaw && jigsaw != null)
        {
            uijigsaw.Init(jigsaw);
            uijigsaw.gameObject.SetActive(true);
        }
        else
        {
            uijigsaw.gameObject.SetActive(false);
        }

        b_init_ok = true;
        InitSize();
    }

    void InitUIAoTu()
    {
        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null || p.data == null)
            return;
        // The sign picks the toggle and the field shows the magnitude. For example, -5 selects ao
        // and shows 5, while 0 keeps the sign stored in b_tu.
        int l = p.GetOffset();
        if (l > 0)
        {
            tog_ao.isOn = false;
            tog_tu.isOn = true;
            b_tu = true;
        }
        else if (l < 0)
        {
            tog_ao.isOn = true;
            tog_tu.isOn = false;
            b_tu = false;
        }
        else
        {
            tog_ao.isOn = !b_tu;
            tog_tu.isOn = b_tu;
        }
        input_offset.text = math.abs(l).ToString();
    }

    protected void InitEvent()
    {
        tog_ao.onValueChanged.AddListener(OnTogAoChange);
        tog_tu.onValueChanged.AddListener(OnTogTuChange);
        input_offset.onEndEdit.AddListener(OnInputOffsetChange);
        uijigsaw.ActionOnChange = FunActionOnChangeJigsaw;
    }

    /// <summary>
    /// Acts only when turned on and after initialization, so the toggle changes made by InitUIAoTu
    /// do not alter b_tu. Flips the current offset of data[0] to negative, for example 8 becomes
    /// -8. A zero offset only records the sign.
    /// </summary>
    void OnTogAoChange(bool b)
    {
        if (!b)
            return;
        if (!b_init_ok)
            return;
        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null || p.data == null)
            return;
        b_tu = !b;
        int l = p.GetOffset();
        if (l != 0)
            ChangeOffset(-math.abs(l));
    }

    void OnTogTuChange(bool b)
    {
        if (!b)
            return;
        if (!b_init_ok)
            return;
        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null || p.data == null)
            return;
        b_tu = b;
        int l = p.GetOffset();
        if (l != 0)
            ChangeOffset(math.abs(l));
    }

    void OnInputOffsetChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
            return;

        float f = 0;
        if (!float.TryParse(s, out f))
            return;

        // The input is rounded and then given the stored sign. For example, "3.6" with concave
        // selected sends -4. Mathf.RoundToInt rounds halves to even, so 2.5 gives 2.
        int l = Mathf.RoundToInt(f);
        if (b_tu)
            l = math.abs(l);
        else
            l = -math.abs(l);
        ChangeOffset(l);
    }

    void ChangeOffset(int l)
    {
        CallBack(l);
    }

    /// <summary>
    /// Not gated by b_init_ok. The new jigsaw parameters are applied to every item with a mng, each
    /// is re-initialized, and ActionOnChange fires once if any item changed.
    /// </summary>
    void FunActionOnChangeJigsaw(string s)
    {
        if (data == null)
            return;
        bool success = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null &&
                data[i].mng != null)
            {
                data[i].mng.SetJigsawPar(s);
                data[i].mng.Init();
                success = true;
            }
        }
        if (success)
            ActionOnChange?.Invoke();
    }

    /// <summary>
    /// Checks b_init_ok again, so offsets sent through ChangeOffset during initialization are
    /// dropped.
    /// </summary>
    protected void CallBack(int offset)
    {
        if (!b_init_ok)
            return;

        if (ActionOnChangeRootOffsetNewCut != null)
            ActionOnChangeRootOffsetNewCut(offset);
    }
}
