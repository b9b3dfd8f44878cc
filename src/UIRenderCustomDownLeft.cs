/*
 * Builds the lower-left settings column of the render view and turns its widget changes into
 * render commands. Init stores the manager, fill-light info, render type, ratio and state. InitUI
 * then shows or hides each group by render type and seeds the shown groups with current values.
 * Each group's change callback is wired once in Awake, gated by CheckCanInputKey, and raised
 * through ActionCtrl as a RenderCtrl code plus a one-item argument list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UIRenderCustomDownLeft : MonoBehaviour
{
    #region 衴腔

    /// <summary>
    /// Receives the commands below. OnDestroy clears it, so the owner is neither called nor kept
    /// referenced after this object goes away.
    /// </summary>
    public Action<UIRenderCustom.RenderCtrl, List<object>> ActionCtrl;
    [SerializeField] RectTransform rect;
    [SerializeField] private UIChooseResolutionyBLGroup group_goutu;
    [SerializeField] private UIRenderCameraFOV group_fov;
    [SerializeField] private UIRenderCameraHeight group_height;
    [SerializeField] private UIRenderFillLight group_fill_light;
    [SerializeField] private UIRenderSunAngle group_sun_angles;

    #endregion

    #region деⅫ

    private HouseEditorControlMng con;
    private Render.RenderType render_type;
    /// <summary>
    /// Ratio handed to the composition group; e_equipment until Init.
    /// </summary>
    Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    Render.LightFillInfo filllight;
    private UIRenderCustom.RenderState state;
    /// <summary>
    /// False while InitUI runs, so any change callback raised while the groups are being seeded is
    /// dropped instead of sent as a user command.
    /// </summary>
    private bool b_init_ok;

    #endregion


    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(HouseEditorControlMng con, Render.LightFillInfo filllight, Render.RenderType render_type, Render.ResolutionyBLType bl_type, UIRenderCustom.RenderState state)
    {
        this.con = con;
        this.filllight = filllight;
        this.render_type = render_type;
        this.bl_type = bl_type;
        this.state = state;
        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        InitUIGouTu();
        InitUIFOV();
        InitUIHeight();
        InitUIFillLight();
        InitUISunAngle();
        // Rebuilds the column's layout at once, so the groups just shown or hidden are placed in
        // this frame rather than after the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }

    void InitUIGouTu()
    {
        // Hidden first, so a missing manager or a non-matching type leaves it off. It is shown
        // only for 标准 and 俯视, the same rule as the FOV group.
        group_goutu.gameObject.SetActive(false);
        if (con == null)
        {
            return;
        }
        bool isshow = render_type == Render.RenderType.标准 || render_type == Render.RenderType.俯视;
        group_goutu.gameObject.SetActive(isshow);
        if (isshow == false)
        {
            return;
        }
        group_goutu.Init(bl_type);
    }

    void InitUIFOV()
    {
        group_fov.gameObject.SetActive(false);

        if (con == null)
        {
            return;
        }

        bool isshow = render_type == Render.RenderType.标准 || render_type == Render.RenderType.俯视;

        group_fov.gameObject.SetActive(isshow);
        if (isshow == false)
        {
            return;
        }
        group_fov.Init(con.GetFOV());
    }

    void InitUIHeight()
    {
        group_height.gameObject.SetActive(false);

        if (con == null)
        {
            return;
        }
        // Shown for 标准 and the three panoramic types but not for 俯视, the reverse of the
        // composition and FOV groups in that one mode.
        bool isshow = render_type == Render.RenderType.标准 || render_type == Render.RenderType.全景 || render_type == Render.RenderType.全景截图 || render_type == Render.RenderType.AI全景;


        group_height.gameObject.SetActive(isshow);
        if (isshow == false)
        {
            return;
        }

        EditorControlMY my = con.contrlmy;
        if (my == null)
        {
            return;
        }
        // Player height is scaled by 1000 and rounded, so 1.65 becomes 1650. The house height is
        // at least 2800, so a 2600 layer height still passes 2800.
        int playerH = Mathf.RoundToInt(my.GetPlayerHeight() * 1000);
        int houseH = Mathf.RoundToInt(Mathf.Max(2800, con.GetLayerHouseHeightMM()));
        group_height.Init(playerH, houseH);
    }

    void InitUIFillLight()
    {
        // Unlike the other groups, this one does not depend on the manager. It is hidden only for
        // 全景截图 and AI全景 and is seeded with the fill-light info given to Init.
        bool isshow = render_type != Render.RenderType.全景截图 && render_type != Render.RenderType.AI全景;
        group_fill_light.gameObject.SetActive(isshow);
        if (isshow == false)
        {
            return;
        }
        group_fill_light.Init(filllight);
    }

    void InitUISunAngle()
    {
        // Shown for every render type once a manager exists, and seeded from that manager's light
        // manager.
        if (con == null)
        {
            group_sun_angles.gameObject.SetActive(false);
            return;
        }
        group_sun_angles.gameObject.SetActive(true);
        group_sun_angles.Init(con.light_mng);
    }

    /// <summary>
    /// Same checks as the other render panels, plus b_init_ok, so it also refuses commands while
    /// InitUI is running.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (b_init_ok == false)
        {
            return false;
        }
        if (con == null)
        {
            return false;
        }
        if (con.state != EditorState.free)
        {
            return false;
        }
        if (state != UIRenderCustom.RenderState.e_ok)
        {
            return false;
        }
        return true;
    }

    private void InitEvent()
    {
        group_goutu.ActionOnChangeType = FunActionOnChangeTypeGouTu;
        group_fov.ActionChangeFOV = FunActionChangeFOV;
        group_height.ActionCameraChangeHeightMM = FunActionCameraChangeHeightMM;
        group_fill_light.ActionFillLightChangeEnable = FunActionFillLightChangeEnable;
        group_fill_light.ActionFillLightChangePercentage = FunActionFillLightChangePercentage;
        group_fill_light.ActionFillLightChangeColor = FunActionFillLightChangeColor;
        group_sun_angles.ActionSunHorizontalAngle = FunActionSunHorizontalAngle;
        group_sun_angles.ActionSunPositionAngle = FunActionSunPositionAngle;

    }
    private void FunActionOnChangeTypeGouTu(Render.ResolutionyBLType i)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        // Each handler wraps its single value in a new List<object>; for example, a FOV of 60 goes
        // out as e_change_fov with [60f]. Receivers must unbox the matching type:
        // ResolutionyBLType, float, int, bool or Color.
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_goutu, new List<object>() { i });
    }

    private void FunActionChangeFOV(float fov)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_fov, new List<object>() { fov });
    }

    private void FunActionCameraChangeHeightMM(int h)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_height, new List<object>() { h });
    }

    private void FunActionFillLightChangeEnable(bool b)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_qzbg, new List<object>() { b });
    }
    private void FunActionFillLightChangePercentage(float f)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_qzbg_percentage, new List<object>() { f });
    }
    private void FunActionFillLightChangeColor(Color c)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_qzbg_color, new List<object>() { c });
    }
    private void FunActionSunHorizontalAngle(float f)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_sun_horizontal_angle, new List<object>() { f });
    }
    private void FunActionSunPositionAngle(float f)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_sun_position_angle, new List<object>() { f });
    }
}
