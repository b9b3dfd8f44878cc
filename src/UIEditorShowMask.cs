/*
 * Layer overlay with seven checkboxes, each toggling one visibility flag and reporting it through
 * a matching callback. InitUI copies the flags into the checkboxes with b_init_ok false, so box
 * callbacks during setup are ignored. UpdateAllShowHide pushes all current flags to the listeners
 * without changing them. Each click handler flips its flag, notifies, then redraws its checkbox
 * from the new value, and a background button raises OnActionCloseBG.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图层遮罩UI
/// </summary>
public class UIEditorShowMask : MonoBehaviour
{
    public Action<bool> OnChangeShowOutWall;

    public Action<bool> OnChangeShowOtherModels;

    public Action<bool> OnChangeShowDZGModel;

    public Action<bool> OnChangeShowPCModel;

    public Action<bool> OnChangeShowCeiling;

    public Action<bool> OnChangeShowYJX;
    
    public Action<bool> OnChangeShowHQB;

    public Action OnActionCloseBG;

    private bool b_show_out_wall = true;
    private bool b_show_other_models = true;
    private bool b_show_dzg_models = true;
    private bool b_show_dw_pc_models = true;
    private bool b_show_ceiling = true;
    private bool b_show_yjx = true;
    private bool b_show_hqb = true;
    
    /// <summary>
    /// Starts true so clicks work even if InitUI is never called; only InitUI turns it off, and
    /// only while setting the boxes.
    /// </summary>
    private bool b_init_ok = true;

    private const string key_b_Half_wall = "key_b_show_out_wall";
    private const string key_b_show_other_models = "key_b_show_other_models";
    private const string key_b_show_dzg_models = "key_b_show_dzg_models";
    private const string key_b_show_dw_pc_models = "key_b_show_dw_pc_models";
    private const string key_b_show_ceiling = "key_b_show_ceiling";
    private const string key_b_show_yjx = "key_b_show_yjx";
    private const string key_b_show_hqb = "key_b_show_hqb";

    [SerializeField] private Button btn_bg;
    [SerializeField] private UICheckBox tog_half_wall;
    [SerializeField] private UICheckBox tog_show_other_models;
    [SerializeField] private UICheckBox tog_show_dzg_models;
    [SerializeField] private UICheckBox tog_show_dw_pc_models;
    [SerializeField] private UICheckBox tog_show_ceiling;
    [SerializeField] private UICheckBox tog_show_yjx;
    [SerializeField] private UICheckBox tog_show_hqb;

    private void Awake()
    {
        // Six flags are reset to shown here; b_show_hqb relies on its field initializer.
        b_show_out_wall = true;
        b_show_other_models = true;
        b_show_dzg_models = true;
        b_show_dw_pc_models = true;
        b_show_ceiling = true;
        b_show_yjx = true;
        InitEvent();
    }
    
    private void OnDestroy()
    {
        // Clearing the callbacks on destroy releases the references to their listeners.
        OnChangeShowOutWall = null;
        OnChangeShowOtherModels = null;
        OnChangeShowDZGModel = null;
        OnChangeShowPCModel = null;
        OnChangeShowCeiling = null;
        OnChangeShowYJX = null;
        OnChangeShowHQB = null;
        OnActionCloseBG = null;
    }
    
    // ------------------------------------------------------- 初始化 内部

    public void UpdateAllShowHide()
    {
        // Half-wall goes first, then the other six in UpdateOtherShowHide's order; listeners get
        // the stored values, which clicks may have changed since awake.
        UpdateHalfWallShowHide();
        UpdateOtherShowHide();
    }

    public void UpdateHalfWallShowHide()
    {
        OnChangeShowOutWall?.Invoke(b_show_out_wall);
    }

    public void UpdateOtherShowHide()
    {
        OnChangeShowOtherModels?.Invoke(b_show_other_models);
        OnChangeShowDZGModel?.Invoke(b_show_dzg_models);
        OnChangeShowPCModel?.Invoke(b_show_dw_pc_models);
        OnChangeShowCeiling?.Invoke(b_show_ceiling);
        OnChangeShowYJX?.Invoke(b_show_yjx);
        OnChangeShowHQB?.Invoke(b_show_hqb);
    }

    public void InitUI()
    {
        b_init_ok = false;
        // Each box is set to check for true and uncheck for false; the flags themselves are not
        // touched.
        tog_half_wall.Init(b_show_out_wall ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_other_models.Init(b_show_other_models ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_dzg_models.Init(b_show_dzg_models ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_dw_pc_models.Init(b_show_dw_pc_models ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_ceiling.Init(b_show_ceiling ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_yjx.Init(b_show_yjx ? CheckBoxType.check : CheckBoxType.uncheck);
        tog_show_hqb.Init(b_show_hqb ? CheckBoxType.check : CheckBoxType.uncheck);
        b_init_ok = true;
    }

    private void InitEvent()
    {
        // Assignment replaces any earlier ActionClick on each checkbox.
        tog_half_wall.ActionClick = OnClickHalfWall;
        tog_show_other_models.ActionClick = OnClickShowModels;
        tog_show_dzg_models.ActionClick = OnClickShowDZGModels;
        tog_show_dw_pc_models.ActionClick = OnClickShowDWPCModels;
        tog_show_ceiling.ActionClick = OnClickShowCeilings;
        tog_show_yjx.ActionClick = OnClickShowYJXs;
        tog_show_hqb.ActionClick = OnClickShowHQBs;
        // The background button uses a regular onClick listener rather than ActionClick.
        btn_bg.onClick.AddListener(OnClickBG);
    }

    private void OnClickBG()
    {
        OnActionCloseBG?.Invoke();
    }

    // ------------------------------------------------------- 事件

    private void OnClickHalfWall()
    {
        // Clicks that arrive while InitUI is setting the boxes are dropped so they cannot flip the
        // flag.
        if (!b_init_ok)
        {
            return;
        }
        b_show_out_wall = !b_show_out_wall;
        // Listeners are told before the box is redrawn: a true flag becomes false, false is sent,
        // then the box is set to uncheck.
        OnChangeShowOutWall?.Invoke(b_show_out_wall);
        tog_half_wall.Init(b_show_out_wall ? CheckBoxType.check : CheckBoxType.uncheck);
    }

    private void OnClickShowModels()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same toggle, notify and redraw order for the other-models flag.
        b_show_other_models = !b_show_other_models;
        OnChangeShowOtherModels?.Invoke(b_show_other_models);
        tog_show_other_models.Init(b_show_other_models ? CheckBoxType.check : CheckBoxType.uncheck);
    }
    
    private void OnClickShowDZGModels()
    {
        if (!b_init_ok)
        {
            return;
        }
        b_show_dzg_models = !b_show_dzg_models;
        OnChangeShowDZGModel?.Invoke(b_show_dzg_models);
        tog_show_dzg_models.Init(b_show_dzg_models ? CheckBoxType.check : CheckBoxType.uncheck);
    }
    
    private void OnClickShowDWPCModels()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same order for the PC models flag, reported through OnChangeShowPCModel.
        b_show_dw_pc_models = !b_show_dw_pc_models;
        OnChangeShowPCModel?.Invoke(b_show_dw_pc_models);
        tog_show_dw_pc_models.Init(b_show_dw_pc_models ? CheckBoxType.check : CheckBoxType.uncheck);
    }
    
    private void OnClickShowCeilings()
    {
        if (!b_init_ok)
        {
            return;
        }
        b_show_ceiling = !b_show_ceiling;
        OnChangeShowCeiling?.Invoke(b_show_ceiling);
        tog_show_ceiling.Init(b_show_ceiling ? CheckBoxType.check : CheckBoxType.uncheck);
    }
    
    private void OnClickShowYJXs()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same order for the YJX flag.
        b_show_yjx = !b_show_yjx;
        OnChangeShowYJX?.Invoke(b_show_yjx);
        tog_show_yjx.Init(b_show_yjx ? CheckBoxType.check : CheckBoxType.uncheck);
    }
    
    private void OnClickShowHQBs()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same order for the HQB flag.
        b_show_hqb = !b_show_hqb;
        OnChangeShowHQB?.Invoke(b_show_hqb);
        tog_show_hqb.Init(b_show_hqb ? CheckBoxType.check : CheckBoxType.uncheck);
    }
}
