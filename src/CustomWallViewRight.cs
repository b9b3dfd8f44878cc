/*
 * Right-hand tool panel of a 2D custom wall editor: seven toggles pick a tab, and each tab is
 * shown by one of two sub-panels, the cut panel (right_cut) or the product panel (right_product).
 * Awake wires the sub-panel callbacks and toggle listeners. Init must then be called to store the
 * drawing parameters and state, choose which exit object is visible, and build the current tab
 * through InitUI. Sub-panel events are cached where needed and re-raised through this class's
 * public actions. The b_init_ok flag is false until InitUI first finishes and during every
 * rebuild, so events raised by setting toggles or re-initialising sub-panels are dropped.
 */
using BelraDor;
using ModelClass;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomWallViewRight : MonoBehaviour
{
    /// <summary>
    /// Tabs of the panel; cut, polygon and px are shown by right_cut, while textrue, materail,
    /// model and jigsaw are shown by right_product.
    /// </summary>
    public enum CustomRightTableEnum
    {
        /// <summary>
        /// 视点剪切
        /// </summary>
        cut,

        /// <summary>
        /// 多边形
        /// </summary>
        polygon,

        /// <summary>
        /// px编辑
        /// </summary>
        px,

        /// <summary>
        /// 材质编辑
        /// </summary>
        textrue,

        /// <summary>
        /// 贴图商城
        /// </summary>
        materail,

        /// <summary>
        /// 模型商城
        /// </summary>
        model,

        /// <summary>
        /// 背景墙拼花配置
        /// </summary>
        jigsaw,
    }

    /// <summary>
    /// Current tab; its serialized value decides which tab Init opens first, and it is also passed
    /// into right_cut.InitUI.
    /// </summary>
    [SerializeField]
    CustomRightTableEnum cut_type = CustomRightTableEnum.cut;

    [SerializeField]
    Toggle tog_cut;

    [SerializeField]
    Toggle tog_polygon;

    [SerializeField]
    Toggle tog_px;

    [SerializeField]
    Toggle tog_texture;

    [SerializeField]
    Toggle tog_materail;

    [SerializeField]
    Toggle tog_model;

    [SerializeField]
    Toggle tog_jigsaw;

    [SerializeField]
    Button btn_draw_exit;

    [SerializeField]
    GameObject obj_exit_from_house;

    [SerializeField]
    GameObject obj_exit_from_other;

    /// <summary>
    /// Defaults that Init overwrites; the sub-panel callbacks keep them updated so a tab rebuild
    /// passes the latest values back into right_cut.
    /// </summary>
    int regular_num = 5;

    int offset_magin = 150;

    int offset_line_magin = 150;

    [SerializeField]
    CustomWallViewRightCut right_cut;

    [SerializeField]
    CustomWallViewRightProduct right_product;

    /// <summary>
    /// Outward events re-raised from the sub-panels or buttons; they fire only after InitUI has
    /// completed.
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public Action<BasicComponent, ClassifyType, Vector3?> ActionClickProduct;
    public Action<Custom2DState,bool> ActionChangeState;
    public Action<int> ActionChangeNumZDBX;
    public Action<int> ActionChangeOffsetMagon;
    public Action<int> ActionChangeOffsetLineMagon;
    public Action ActionDrawCancel;
    public Action ActionExit;

    /// <summary>
    /// Last state given by Init or reported by right_cut; toggle handlers read it to decide whether
    /// to reset to free.
    /// </summary>
    Custom2DState state;
    bool b_init_ok;

    /// <summary>
    /// Wiring happens here so all listeners exist before Init runs InitUI.
    /// </summary>
    void Awake ()
    {
        InitUIEvent();
    }

    /// <summary>
    /// Drops outside subscribers so the destroyed view no longer calls into them.
    /// </summary>
    private void OnDestroy()
    {
        ActionChangeState = null;
        ActionChangeNumZDBX = null;
        ActionChangeOffsetMagon = null;
        ActionDrawCancel = null;
        ActionExit = null;
        ActionDragProductEnd = null;
        ActionClickProduct = null;
    }

    /// <summary>
    /// For example, b_from_house true shows obj_exit_from_house and hides obj_exit_from_other.
    /// </summary>
    public void Init(int regular_num, int offset_magin, int offset_line_magin, Custom2DState t, bool b_from_house)
    {
        this.regular_num = regular_num;
        this.offset_magin = offset_magin;
        this.offset_line_magin = offset_line_magin;
        state = t;

        obj_exit_from_other.gameObject.SetActive(!b_from_house);
        obj_exit_from_house.gameObject.SetActive(b_from_house);

        InitUI();
    }

    /// <summary>
    /// All toggles are cleared first and then only the one matching cut_type is set on; with
    /// b_init_ok false, every onValueChanged raised here is ignored by the toggle handlers.
    /// </summary>
    void InitUI()
    {
        b_init_ok = false;

        tog_cut.isOn = false;
        tog_polygon.isOn = false;
        tog_px.isOn = false;
        tog_texture.isOn = false;
        tog_materail.isOn = false;
        tog_model.isOn = false;
        tog_jigsaw.isOn = false;

        switch (cut_type)
        {
            case CustomRightTableEnum.cut:
                tog_cut.isOn = true;
                ShowCutTool();
                break;

            case CustomRightTableEnum.polygon:

                tog_polygon.isOn = true;
                ShowPolygonTool();
                break;

            case CustomRightTableEnum.px:

                tog_px.isOn = true;
                ShowPXTool();
                break;

            case CustomRightTableEnum.textrue:

                tog_texture.isOn = true;
                ShowTextureTool();
                break;

            case CustomRightTableEnum.materail:

                tog_materail.isOn = true;
                ShowMaterailTool();
                break;

            case CustomRightTableEnum.model:

                tog_model.isOn = true;
                ShowModelTool();
                break;

            case CustomRightTableEnum.jigsaw:

                tog_jigsaw.isOn = true;
                ShowJigsawTool();
                break;
        }

        // From here on, toggle clicks and sub-panel events are handled.
        b_init_ok = true;
    }

    /// <summary>
    /// Cut, polygon and px share this body; right_cut tells them apart by the cut_type it receives.
    /// </summary>
    void ShowCutTool()
    {
        right_product.gameObject.SetActive(false);
        // SetActive is called only when the panel is inactive.
        if (!right_cut.gameObject.activeSelf)
        {
            right_cut.gameObject.SetActive(true);
        }
        right_cut.InitUI(regular_num, offset_magin, offset_line_magin, state, cut_type);
    }

    void ShowPolygonTool()
    {
        right_product.gameObject.SetActive(false);
        if (!right_cut.gameObject.activeSelf)
        {
            right_cut.gameObject.SetActive(true);
        }
        right_cut.InitUI(regular_num, offset_magin, offset_line_magin, state, cut_type);
    }

    void ShowPXTool()
    {
        right_product.gameObject.SetActive(false);
        if (!right_cut.gameObject.activeSelf)
        {
            right_cut.gameObject.SetActive(true);
        }
        right_cut.InitUI(regular_num, offset_magin, offset_line_magin, state, cut_type);
    }

    void ShowTextureTool()
    {
        right_cut.gameObject.SetActive(false);
        if (!right_product.gameObject.activeSelf)
        {
            right_product.gameObject.SetActive(true);
            // Only this tab forces the parent layout to be recalculated at once, and only when the
            // product panel has just been activated.
            LayoutRebuilder.ForceRebuildLayoutImmediate(right_product.transform.parent as RectTransform);
        }

        right_product.InitUITextrue();
    }

    void ShowMaterailTool()
    {
        right_cut.gameObject.SetActive(false);
        if (!right_product.gameObject.activeSelf)
        {
            right_product.gameObject.SetActive(true);
        }

        right_product.InitUIMaterail();
    }

    void ShowModelTool()
    {
        right_cut.gameObject.SetActive(false);
        if (!right_product.gameObject.activeSelf)
        {
            right_product.gameObject.SetActive(true);
        }

        right_product.InitUIModel();
    }

    void ShowJigsawTool()
    {
        right_cut.gameObject.SetActive(false);
        if (!right_product.gameObject.activeSelf)
        {
            right_product.gameObject.SetActive(true);
        }

        right_product.InitUIJigsaw();
    }

    /// <summary>
    /// Plain assignment replaces any callback already set on the sub-panels, so this view is their
    /// only listener for these events.
    /// </summary>
    void InitUIEvent()
    {
        right_cut.ActionChangeState = FunRightActionChangeState;
        right_cut.ActionChangeNumZDBX = FunRightActionChangeNumZDBX;
        right_cut.ActionChangeOffsetMagon = FunRightActionChangeOffsetMagon;
        right_cut.ActionChangeOffsetLineMagon = FunRightActionChangeOffsetLineMagon;
        right_cut.ActionDrawCancel = FunRightActionDrawCancel;

        right_product.ActionClickProduct = FunActionClickProduct;
        right_product.ActionDragProductEnd = FunActionDragProductEnd;

        btn_draw_exit.onClick.AddListener(OnClickButtonExit);
        tog_cut.onValueChanged.AddListener(OnClickTogCut);
        tog_polygon.onValueChanged.AddListener(OnClickTogPolygon);
        tog_px.onValueChanged.AddListener(OnClickTogPX);
        tog_texture.onValueChanged.AddListener(OnClickTogTexture);
        tog_materail.onValueChanged.AddListener(OnClickTogMaterail);
        tog_model.onValueChanged.AddListener(OnClickTogModel);
        tog_jigsaw.onValueChanged.AddListener(OnClickTogJigsaw);

        // Recalculates this panel's layout at once instead of waiting for Unity's deferred layout
        // pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
    }
    /// <summary>
    /// Caches the new state before re-raising it, so a later tab switch sees whether editing is
    /// still away from free.
    /// </summary>
    void FunRightActionChangeState(Custom2DState t, bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        state = t;

        ActionChangeState?.Invoke(t, b);
    }

    /// <summary>
    /// Cached so the next right_cut.InitUI call gets the count the user last chose.
    /// </summary>
    void FunRightActionChangeNumZDBX(int i)
    {
        if (!b_init_ok)
        {
            return;
        }
        regular_num = i;

        ActionChangeNumZDBX?.Invoke(i);
    }

    /// <summary>
    /// Cached so a rebuilt cut panel shows the latest margin.
    /// </summary>
    void FunRightActionChangeOffsetMagon(int i)
    {
        if (!b_init_ok)
        {
            return;
        }
        offset_magin = i;

        ActionChangeOffsetMagon?.Invoke(i);
    }
    /// <summary>
    /// Cached so a rebuilt cut panel shows the latest line margin.
    /// </summary>
    void FunRightActionChangeOffsetLineMagon(int i)
    {
        if (!b_init_ok)
        {
            return;
        }
        offset_line_magin = i;

        ActionChangeOffsetLineMagon?.Invoke(i);
    }

    /// <summary>
    /// Nothing is cached; the cancel is only forwarded.
    /// </summary>
    void FunRightActionDrawCancel()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionDrawCancel?.Invoke();
    }

    /// <summary>
    /// Pure relay of a product click from right_product.
    /// </summary>
    void FunActionClickProduct(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionClickProduct?.Invoke(compontentConfig, classifyType, size);
    }

    /// <summary>
    /// Pure relay of the end of a product drag, including its Vector2 position.
    /// </summary>
    void FunActionDragProductEnd(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionDragProductEnd?.Invoke(arg1, arg2, arg3, size);
    }

    /// <summary>
    /// Ignored until InitUI has completed.
    /// </summary>
    void OnClickButtonExit()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionExit?.Invoke();
    }

    /// <summary>
    /// Acts only when the toggle turns on, after initialisation, and when the tab actually changes;
    /// re-selecting the current tab does nothing.
    /// </summary>
    void OnClickTogCut(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }

        if (cut_type == CustomRightTableEnum.cut)
        {
            return;
        }

        // The reset runs before cut_type changes, so InitUI hands state free to right_cut, and
        // subscribers hear the change with b true.
        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }

        cut_type = CustomRightTableEnum.cut;
        // Rebuilding sets every toggle again, but those events are swallowed because InitUI clears
        // b_init_ok first.
        InitUI();
    }


    /// <summary>
    /// Same sequence as OnClickTogCut, ending on the polygon tab, which still uses right_cut.
    /// </summary>
    void OnClickTogPolygon(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }
        if (cut_type == CustomRightTableEnum.polygon)
        {
            return;
        }

        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }

        cut_type = CustomRightTableEnum.polygon;
        InitUI();
    }


    /// <summary>
    /// Same sequence as OnClickTogCut, ending on the px tab, which still uses right_cut.
    /// </summary>
    void OnClickTogPX(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }
        if (cut_type == CustomRightTableEnum.px)
        {
            return;
        }

        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }

        cut_type = CustomRightTableEnum.px;
        InitUI();
    }

    /// <summary>
    /// Same sequence, switching to the texture tab; this moves the display from right_cut to
    /// right_product.
    /// </summary>
    void OnClickTogTexture(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }
        if (cut_type == CustomRightTableEnum.textrue)
        {
            return;
        }

        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }

        cut_type = CustomRightTableEnum.textrue;
        InitUI();
    }

    /// <summary>
    /// Same sequence, ending on the materail tab shown by right_product.
    /// </summary>
    void OnClickTogMaterail(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }

        if (cut_type == CustomRightTableEnum.materail)
        {
            return;
        }
        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }

        cut_type = CustomRightTableEnum.materail;
        InitUI();
    }

    /// <summary>
    /// Same sequence, ending on the model tab shown by right_product.
    /// </summary>
    void OnClickTogModel(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }
        if (cut_type == CustomRightTableEnum.model)
        {
            return;
        }
        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }
        cut_type = CustomRightTableEnum.model;
        InitUI();
    }

    /// <summary>
    /// Same sequence, ending on the jigsaw tab shown by right_product.
    /// </summary>
    void OnClickTogJigsaw(bool b)
    {
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }
        if (cut_type == CustomRightTableEnum.jigsaw)
        {
            return;
        }
        if (state != Custom2DState.free)
        {
            FunRightActionChangeState(Custom2DState.free, true);
        }
        cut_type = CustomRightTableEnum.jigsaw;
        InitUI();
    }
}
