/*
 * Shows and edits the properties of a selection of custom cut-line plane meshes, extending the
 * wall-plane panel. Each fill method walks the inherited data list, keeps the items whose manager
 * is a CustomCutLinePlaneMesh, and asks each one to fill a pair of lists; the lists set the light,
 * YinJX, YangJX and edge-bar widgets to unchecked, partly selected or selected. InitPlaneSize asks
 * the first item's PlaneMeshKit which sides may move, then shows the width and height rows,
 * direction toggles and current extents. A finished size edit is rounded and applied through that
 * same kit, then CallBack runs. Handlers do nothing until b_init_ok is set.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using DG.Tweening;
using static Mng.Plane;
using UnityEngine;
using UnityEngine.UI;

public class UICustomCutPlaneInfo : UICustomWallPlaneInfo
{
    /// <summary>
    /// Side flag for width edits, passed to ChangeWidth. The left toggle writes it directly and the
    /// right toggle writes its inverse, so either toggle alone keeps it consistent.
    /// </summary>
    private bool b_left = true;

    [SerializeField] private Toggle tog_left;

    [SerializeField] private Toggle tog_right;

    [SerializeField] private InputField input_h_size;

    /// <summary>
    /// Side flag for height edits, passed to ChangeHeight and kept by the up and down toggles in
    /// the same way.
    /// </summary>
    private bool b_up = true;

    [SerializeField] private Toggle tog_up;

    [SerializeField] private Toggle tog_down;

    [SerializeField] private InputField input_v_size;

    /// <summary>
    /// Filled by reference from the owning PlaneMeshKit in InitPlaneSize. They decide which size
    /// rows show and whether the direction toggles can be used.
    /// </summary>
    protected bool b_can_change_up = false;

    protected bool b_can_change_down = false;

    protected bool b_can_change_left = false;

    protected bool b_can_change_right = false;

    /// <summary>
    /// Size inputs listen to onEndEdit, so the meshes change once per finished edit rather than
    /// once per keystroke.
    /// </summary>
    protected override void InitEventOther()
    {
        base.InitEventOther();
        tog_left.onValueChanged.AddListener(OnTogLeftChange);
        tog_right.onValueChanged.AddListener(OnTogRightChange);
        input_h_size.onEndEdit.AddListener(OnInputChangeSizeH);

        tog_up.onValueChanged.AddListener(OnTogUpChange);
        tog_down.onValueChanged.AddListener(OnTogDownChange);
        input_v_size.onEndEdit.AddListener(OnInputChangeSizeV);
    }


    /// <summary>
    /// Returns until b_init_ok is set, so toggles changed while the panel is still being built do
    /// not rewrite the direction.
    /// </summary>
    private void OnTogLeftChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        b_left = b;
    }

    private void OnTogRightChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        b_left = !b;
    }

    private void OnInputChangeSizeH(string s)
    {
        // The text goes through StringHelper.SubString before anything else. Text that does not
        // parse is dropped without touching the meshes or the field.
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }

        float fValue = 0;
        if (!float.TryParse(s, out fValue))
        {
            return;
        }

        // The typed value becomes a non-negative whole number. For example, "-12.6" rounds to -13
        // and Abs gives 13. Mathf.RoundToInt sends halves to the even neighbour, so "2.5" gives 2.
        int i = Mathf.Abs(Mathf.RoundToInt(fValue));
        // The first item supplies the PlaneMeshKit that applies the change for the whole list, so
        // it needs a manager with a belong_ owner.
        if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null || data[0].mng.belong_ == null)
        {
            return;
        }

        PlaneMeshKit plane_kit = data[0].mng.belong_;
        List<CustomCutLinePlaneMesh> temp =
            new List<CustomCutLinePlaneMesh>();
        // Collects each distinct CustomCutLinePlaneMesh in the selection. Items of other types or
        // with no manager are skipped, and the Contains check makes a mesh that was picked twice
        // appear only once in the list passed on.
        for (int i1 = 0; i1 < data.Count; i1++)
        {
            if (data[i1] != null && data[i1].mng != null)
            {
                CustomCutLinePlaneMesh castValue = data[i1].mng as CustomCutLinePlaneMesh;
                if (castValue != null)
                {
                    if (temp.Contains(castValue) == false)
                    {
                        temp.Add(castValue);
                    }
                }
            }
        }

        //平面宽度
        plane_kit.ChangeWidth(temp, i, b_left);
        // CallBack, from the base panel, runs only after the kit has applied the new size.
        CallBack();
    }

    private void OnTogUpChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        b_up = b;
    }

    private void OnTogDownChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        b_up = !b;
    }

    private void OnInputChangeSizeV(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }

        float fValue = 0;
        if (!float.TryParse(s, out fValue))
        {
            return;
        }

        // Uses the same rounding as the width handler. The result goes to ChangeHeight with b_up
        // as its side flag.
        int i = Mathf.Abs(Mathf.RoundToInt(fValue));
        if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null ||
            data[0].mng.belong_ == null)
        {
            return;
        }

        PlaneMeshKit plane_kit = data[0].mng.belong_;
        List<CustomCutLinePlaneMesh> temp =
            new List<CustomCutLinePlaneMesh>();
        for (int i1 = 0; i1 < data.Count; i1++)
        {
            if (data[i1] != null && data[i1].mng != null)
            {
                CustomCutLinePlaneMesh castValue = data[i1].mng as CustomCutLinePlaneMesh;
                if (castValue != null)
                {
                    if (temp.Contains(castValue) == false)
                    {
                        temp.Add(castValue);
                    }
                }
            }
        }

        //平面高度
        plane_kit.ChangeHeight(temp, i, b_up);
        CallBack();
    }

    /// <summary>
    /// The plane-light checkbox state comes from two lists filled across all cut-line meshes. An
    /// empty ai gives unchecked, entries in both ai and ai_other give partly selected, and ai alone
    /// gives selected.
    /// </summary>
    protected override void InitUICheckLight()
    {
        if (data == null)
        {
            return;
        }

        if (data.Count == 0)
        {
            return;
        }

        List<CustomCutLineAreaInfo> ai = new List<CustomCutLineAreaInfo>();
        List<CustomCutLineAreaInfo> ai_other = new List<CustomCutLineAreaInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckHaveCustomLightPlane(ref ai, ref ai_other);
                }
            }
        }

        CheckBoxType cb = CheckBoxType.uncheck;
        if (ai.Count == 0)
        {
            cb = CheckBoxType.uncheck;
        }
        else if (ai_other.Count > 0)
        {
            cb = CheckBoxType.Part_of_the_selected;
        }
        else
        {
            cb = CheckBoxType.selected;
        }

        checkbox_zdy_light.SetState(cb);
        Color color = Color.white;
        int intensity = 0;
        int range = 0;
        // When a light is found, the logo shows its colour and the editor toggle appears.
        // Otherwise the logo is dimmed with Color.white * 0.6f, which scales alpha to 0.6 as well,
        // and the editor toggle is hidden.
        if (GetPlaneLight(ref color, ref intensity, ref range))
        {
            image_plane_light_logo.color = color;
            tog_plane_light_editor.gameObject.SetActive(true);
        }
        else
        {
            image_plane_light_logo.color = Color.white * 0.6f;
            tog_plane_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the same three-state rule as InitUICheckLight, but uses CheckHaveCustomLightLDD and
    /// the L light widgets.
    /// </summary>
    protected override void InitLightWith()
    {
        if (data == null)
        {
            return;
        }

        if (data.Count == 0)
        {
            return;
        }

        List<CustomCutLineInfo> ai = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> ai_other = new List<CustomCutLineInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckHaveCustomLightLDD(ref ai, ref ai_other);
                }
            }
        }

        CheckBoxType cb = CheckBoxType.uncheck;
        if (ai.Count == 0)
        {
            cb = CheckBoxType.uncheck;
        }
        else if (ai_other.Count > 0)
        {
            cb = CheckBoxType.Part_of_the_selected;
        }
        else
        {
            cb = CheckBoxType.selected;
        }

        checkbox_dd.SetState(cb);

        Color color = Color.white;
        int intensity = 0;
        int range = 0;
        if (GetLDDLight(ref color, ref intensity, ref range))
        {
            image_L_light_logo.color = color;
            tog_L_light_editor.gameObject.SetActive(true);
        }
        else
        {
            image_L_light_logo.color = Color.white * 0.6f;
            tog_L_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns without changes if the checkbox, either input or its parent row is missing, or if
    /// the selection is empty.
    /// </summary>
    protected override void InitUIYinJX()
    {
        if (checkbox_yinjx == null)
        {
            return;
        }

        if (input_yinjx_gd == null || input_yinjx_gd.transform == null || input_yinjx_gd.transform.parent == null)
        {
            return;
        }

        if (input_yinjx_hd == null || input_yinjx_hd.transform == null || input_yinjx_hd.transform.parent == null)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        if (data.Count == 0)
        {
            return;
        }

        List<CustomCutLineInfo> ai = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> ai_other = new List<CustomCutLineInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckYinJiao(ref ai, ref ai_other);
                }
            }
        }

        CheckBoxType cb = CheckBoxType.uncheck;
        if (ai.Count == 0)
        {
            cb = CheckBoxType.uncheck;
        }
        else if (ai_other.Count > 0)
        {
            cb = CheckBoxType.Part_of_the_selected;
        }
        else
        {
            cb = CheckBoxType.selected;
        }

        checkbox_yinjx.SetState(cb);
        // The YinJX size rows appear only when at least one mesh put an item into ai.
        input_yinjx_gd.transform.parent.gameObject.SetActive(ai.Count > 0);
        input_yinjx_hd.transform.parent.gameObject.SetActive(ai.Count > 0);
        // Only the first collected item fills the inputs: its profile's X goes to hd and its Y to
        // gd, rounded, so 12.4 shows as 12.
        if (ai.Count > 0 && ai[0] != null)
        {
            CHornyLine horneline = ai[0].FindYinJiao();
            if (horneline != null)
            {
                YJXProfileBase profile = YJXProfileBase.Get(horneline.type, horneline.par_string);
                input_yinjx_hd.text = Mathf.RoundToInt(profile.GetX()).ToString();
                input_yinjx_gd.text = Mathf.RoundToInt(profile.GetY()).ToString();
            }
        }
    }

    /// <summary>
    /// Mirrors InitUIYinJX, using CheckYangJiao and FindYangJiao for the YangJX widgets.
    /// </summary>
    protected override void InitUIYangJX()
    {
        if (checkbox_yangjx == null)
        {
            return;
        }

        if (input_yangjx_gd == null || input_yangjx_gd.transform == null || input_yangjx_gd.transform.parent == null)
        {
            return;
        }

        if (input_yangjx_hd == null || input_yangjx_hd.transform == null || input_yangjx_hd.transform.parent == null)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        if (data.Count == 0)
        {
            return;
        }

        List<CustomCutLineInfo> ai = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> ai_other = new List<CustomCutLineInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckYangJiao(ref ai, ref ai_other);
                }
            }
        }

        CheckBoxType cb = CheckBoxType.uncheck;
        if (ai.Count == 0)
        {
            cb = CheckBoxType.uncheck;
        }
        else if (ai_other.Count > 0)
        {
            cb = CheckBoxType.Part_of_the_selected;
        }
        else
        {
            cb = CheckBoxType.selected;
        }

        checkbox_yangjx.SetState(cb);
        input_yangjx_gd.transform.parent.gameObject.SetActive(ai.Count > 0);
        input_yangjx_hd.transform.parent.gameObject.SetActive(ai.Count > 0);
        if (ai.Count > 0 && ai[0] != null)
        {
            CHornyLine horneline = ai[0].FindYangJiao();
            if (horneline != null)
            {
                YJXProfileBase profile = YJXProfileBase.Get(horneline.type, horneline.par_string);
                input_yangjx_hd.text = Mathf.RoundToInt(profile.GetX()).ToString();
                input_yangjx_gd.text = Mathf.RoundToInt(profile.GetY()).ToString();
            }
        }
    }

    /// <summary>
    /// The base section is built first, then the dropdown style is taken from the first collected
    /// item's data.round.ebline.
    /// </summary>
    protected override void InitGeTiao()
    {
        base.InitGeTiao();
        List<CustomCutLineInfo> ai = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> ai_other = new List<CustomCutLineInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckEdgebar(ref ai, ref ai_other);
                }
            }
        }

        CEdgeBar edginfo = null;

        //鉴定样式
        if (ai.Count > 0)
        {
            if (ai[0] != null)
            {
                if (ai[0].data != null)
                {
                    if (ai[0].data.round != null)
                    {
                        edginfo = ai[0].data.round.ebline;
                    }
                }
            }
        }

        //制作界面
        int iOption = 0;
        // Searches sbt_types for the entry whose Value equals the edge bar's type and uses its Key
        // as the dropdown index. With no edge bar or no match, the index stays 0, which hides the
        // width and height rows.
        if (edginfo != null)
        {
            foreach (var VARIABLE in sbt_types)
            {
                if (VARIABLE.Value == edginfo.type)
                {
                    iOption = VARIABLE.Key;
                    break;
                }
            }
        }

        dropdown_gt.value = iOption;
        if (dropdown_gt.value == 0)
        {
            input_gt_kd.transform.parent.gameObject.SetActive(false);
            input_gt_gd.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);

            // The profile's X fills kd and its Y fills gd, both rounded to whole numbers.
            EdgeBarProfileBase profile = EdgeBarProfileBase.Get((EdgeBarProfileType)edginfo.type, edginfo.par_string);
            input_gt_kd.text = Mathf.RoundToInt(profile.GetX()).ToString();
            input_gt_gd.text = Mathf.RoundToInt(profile.GetY()).ToString();
        }

        // Refreshes the edge-bar light checkbox as the last step of building this section.
        InitGTLight();
    }

    protected override void InitGTLight()
    {
        if (data == null)
        {
            return;
        }

        if (data.Count == 0)
        {
            return;
        }

        List<CustomCutLineInfo> ai = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> ai_other = new List<CustomCutLineInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                CustomCutLinePlaneMesh casValue = data[i].mng as CustomCutLinePlaneMesh;
                if (casValue != null)
                {
                    casValue.CheckHaveCustomLightEdgeBar(ref ai, ref ai_other);
                }
            }
        }

        CheckBoxType cb = CheckBoxType.uncheck;
        if (ai.Count == 0)
        {
            cb = CheckBoxType.uncheck;
        }
        else if (ai_other.Count > 0)
        {
            cb = CheckBoxType.Part_of_the_selected;
        }
        else
        {
            cb = CheckBoxType.selected;
        }

        checkbox_gt_light.SetState(cb);

        Color color = Color.white;
        int intensity = 0;
        int range = 0;
        if (GetEdgeBarLight(ref color, ref intensity, ref range))
        {
            image_gt_light_logo.color = color;
            tog_gt_light_editor.gameObject.SetActive(true);
        }
        else
        {
            image_gt_light_logo.color = Color.white * 0.6f;
            tog_gt_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the width and height section after the base panel's other sections.
    /// </summary>
    protected override void InitUIOther()
    {
        base.InitUIOther();
        InitPlaneSize();
    }

    /// <summary>
    /// Reports whether any selected item's manager is a CustomCloseLineAreaMesh. A null data list
    /// gives false.
    /// </summary>
    private bool CheckHaveCloseMesh()
    {
        if (data == null)
        {
            return false;
        }

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].mng != null)
            {
                if (data[i].mng as CustomCloseLineAreaMesh != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Both size rows start hidden, so every early return below leaves them hidden.
    /// </summary>
    private void InitPlaneSize()
    {
        input_h_size.transform.parent.gameObject.SetActive(false);
        input_v_size.transform.parent.gameObject.SetActive(false);

        if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null || data[0].mng.belong_ == null)
        {
            return;
        }

        //异形闭合线不允许
        if (CheckHaveCloseMesh())
        {
            return;
        }

        // Every CustomCutLinePlaneMesh in the selection goes to the kit, which sets the four
        // b_can_change flags by reference.
        List<CustomCutLinePlaneMesh> temp =
            new List<CustomCutLinePlaneMesh>();
        for (int i1 = 0; i1 < data.Count; i1++)
        {
            if (data[i1] != null && data[i1].mng != null)
            {
                CustomCutLinePlaneMesh castValue = data[i1].mng as CustomCutLinePlaneMesh;
                if (castValue != null)
                {
                    temp.Add(castValue);
                }
            }
        }

        data[0].mng.belong_.CheckCanChangePlaneWH(temp,
            ref b_can_change_up, ref b_can_change_down, ref b_can_change_left, ref b_can_change_right);

        // A row shows when either of its two sides can move.
        input_h_size.transform.parent.gameObject.SetActive(b_can_change_left || b_can_change_right);
        input_v_size.transform.parent.gameObject.SetActive(b_can_change_up || b_can_change_down);

        //宽度
        if (b_can_change_left || b_can_change_right)
        {
            // When both sides can move, b_left starts true and the user may switch. When only one
            // side can move, the toggles are locked: left-only sets b_left to false and right-only
            // sets it to true.
            if (b_can_change_left && b_can_change_right == true)
            {
                b_left = true;

                tog_left.interactable = true;
                tog_right.interactable = true;
            }
            else if (b_can_change_left)
            {
                b_left = false;

                tog_left.interactable = false;
                tog_right.interactable = false;
            }
            else if (b_can_change_right)
            {
                b_left = true;
                tog_left.interactable = false;
                tog_right.interactable = false;
            }

            // Setting isOn may raise the toggle handlers, but they write the same b_left value,
            // and only once b_init_ok is set.
            tog_left.isOn = b_left;
            tog_right.isOn = !b_left;

            if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null ||
                data[0].mng.belong_ == null)
            {
                return;
            }

            int left = 0;
            int right = 0;
            // The width shown is the X extent of the first item; for example, bounds 100 and 1300
            // give "1200".
            Bound.GetCustomArea2DBoundX(data[0].mng as CustomCutLinePlaneMesh, ref left, ref right);

            input_h_size.text = (right - left).ToString();
        }


        //高度
        if (b_can_change_up || b_can_change_down)
        {
            // Follows the same side rule as the width: both sides leave b_up true and the toggles
            // usable, up-only sets b_up to false, and down-only sets it to true.
            if (b_can_change_up && b_can_change_down == true)
            {
                b_up = true;
                tog_up.interactable = true;
                tog_down.interactable = true;
            }
            else if (b_can_change_up)
            {
                b_up = false;
                tog_up.interactable = false;
                tog_down.interactable = false;
            }
            else if (b_can_change_down)
            {
                b_up = true;
                tog_up.interactable = false;
                tog_down.interactable = false;
            }

            tog_up.isOn = b_up;
            tog_down.isOn = !b_up;

            if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null ||
                data[0].mng.belong_ == null)
            {
                return;
            }

            int left = 0;
            int right = 0;
            // Computes the Y extent the same way. The variables named left and right hold the Y
            // bounds here.
            Bound.GetCustomArea2DBoundY(data[0].mng as CustomCutLinePlaneMesh, ref left, ref right);

            input_v_size.text = (right - left).ToString();
        }
    }
}
