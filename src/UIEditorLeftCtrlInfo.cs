/*
 * Shows the numeric fields and label controls for the currently selected editor control, and turns
 * user edits into ActionChangeData events. InitUI(con) asks con.curent_control which groups to
 * show, then fills each visible field from the concrete control type's current values. A field
 * whose group is enabled but whose control type has no matching case is hidden again. Awake wires
 * all input and button handlers once, and each handler drops events while b_init_ok is false,
 * which InitUI holds during its refresh. Numeric edits are sent as a one-element list holding the
 * number as a string; label buttons send a null list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLeftCtrlInfo : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    /// <summary>
    /// Each input item reports its final integer through ActionChangeEndNum, which InitEvent maps
    /// to its own action type.
    /// </summary>
    [SerializeField] UIEventInputNumItem event_input_num;
    [SerializeField] UIEventInputNumItem event_input_offset;
    [SerializeField] UIEventInputNumItem event_input_pianyi;
    [SerializeField] UIEventInputNumItem event_input_layer_hight;
    [SerializeField] UIEventInputNumItem event_input_wall_thickness;

    [SerializeField] GameObject obj_lable;
    [SerializeField] Button btn_label_level_change;
    [SerializeField] LongPressOrClickEventTrigger btn_label_size_sub;
    [SerializeField] LongPressOrClickEventTrigger btn_label_size_add;
    [SerializeField] Button btn_label_color_change;


    EditorControlMng con;
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }
    /// <summary>
    /// Can be called again without a new manager to refresh every field from the same con. When con
    /// or its current control is null, every group is hidden.
    /// </summary>
    public void InitUI()
    {
        b_init_ok = false;
        InitUIOffset();
        InitUIPianyi();
        InitUIZDBXNum();
        InitUILayerHigh();
        InitUIWallThickness();
        InitUILableSet();
        b_init_ok = true;
    }
    /// <summary>
    /// The offset field is filled only for SpellPlateEditorControl2D or PlaneEditorControl2D. For
    /// example, a BoardEditorControl2D whose offset check returns true is first activated by
    /// SetActive(b_open) and then hidden by the final else.
    /// </summary>
    void InitUIOffset()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_OffsetGroup();
        }
        event_input_offset.gameObject.SetActive(b_open);
        if (b_open)
        {
            if (con.curent_control is SpellPlateEditorControl2D sc)
            {
                if (sc != null)
                {
                    // The field is seeded from the control's offset_magin, with 5 and 2000 passed
                    // as the two trailing arguments.
                    event_input_offset.InitUI("缩进", sc.offset_magin, 5, 2000);
                    event_input_offset.ActivateInputField();
                }
            }
            else if (con.curent_control is PlaneEditorControl2D pc)
            {
                if (pc != null)
                {
                    event_input_offset.InitUI("缩进", pc.offset_magin, 5, 2000);
                    event_input_offset.ActivateInputField();
                }
            }
            else
            {
                event_input_offset.gameObject.SetActive(false);
            }
        }
    }
    void InitUIPianyi()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_PianYiGroup();
        }
        event_input_pianyi.gameObject.SetActive(b_open);
        if (b_open)
        {
            if (con.curent_control is SpellPlateEditorControl2D sc)
            {
                if (sc != null)
                {
                    event_input_pianyi.InitUI("偏移", sc.offset_line_magin, 5, 2000);
                    event_input_pianyi.ActivateInputField();
                }
            }
            else if (con.curent_control is PlaneEditorControl2D pc)
            {
                if (pc != null)
                {
                    event_input_pianyi.InitUI("偏移", pc.offset_line_magin, 5, 2000);
                    event_input_pianyi.ActivateInputField();
                }
            }
            else
            {
                event_input_pianyi.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Unlike the offset and pianyi fields, the side-count field also accepts BoardEditorControl2D,
    /// with 3 and 30 as its trailing arguments.
    /// </summary>
    void InitUIZDBXNum()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_ZDBXNumGroup();
        }
        event_input_num.gameObject.SetActive(b_open);
        if (b_open)
        {
            if (con.curent_control is SpellPlateEditorControl2D sc)
            {
                if (sc != null)
                {
                    event_input_num.InitUI("边数", sc.regular_num, 3, 30);
                    event_input_num.ActivateInputField();
                }
            }
            else if (con.curent_control is PlaneEditorControl2D pc)
            {
                if (pc != null)
                {
                    event_input_num.InitUI("边数", pc.regular_num, 3, 30);
                    event_input_num.ActivateInputField();
                }
            }
            else if (con.curent_control is BoardEditorControl2D bc)
            {
                if (bc != null)
                {
                    event_input_num.InitUI("边数", bc.regular_num, 3, 30);
                    event_input_num.ActivateInputField();
                }
            }
            else
            {
                event_input_num.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Only HouseEditorControl2D fills this field, from GetLayerHouseHeightMM. The return only ends
    /// the method, because nothing follows it in this branch.
    /// </summary>
    void InitUILayerHigh()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_LayerHighGroup();
        }
        event_input_layer_hight.gameObject.SetActive(b_open);
        if (b_open)
        {
            if (con.curent_control is HouseEditorControl2D bc)
            {
                if (bc != null)
                {
                    event_input_layer_hight.InitUI("层高", bc.GetLayerHouseHeightMM(), 1500, 10000);
                    return;
                }
            }
            else
            {
                event_input_layer_hight.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works like InitUILayerHigh but for wall thickness, reading GetHouseWallThicknessMM with 50
    /// and 500 as the trailing arguments.
    /// </summary>
    void InitUIWallThickness()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_WallThicknessGroup();
        }
        event_input_wall_thickness.gameObject.SetActive(b_open);
        if (b_open)
        {
            if (con.curent_control is HouseEditorControl2D bc)
            {
                if (bc != null)
                {
                    event_input_wall_thickness.InitUI("墙厚", bc.GetHouseWallThicknessMM(), 50, 500);
                    return;
                }
            }
            else
            {
                event_input_wall_thickness.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The label panel carries no per-type values. It is only shown or hidden by the control's
    /// LableSet check, and its buttons stay wired from Awake.
    /// </summary>
    void InitUILableSet()
    {
        bool b_open = false;
        if (con != null && con.curent_control != null)
        {
            b_open = con.curent_control.CheckShowUI_Left_CtrlInfo_LableSet();
        }
        obj_lable.gameObject.SetActive(b_open);
    }
   

    /// <summary>
    /// Runs once from Awake, so every serialized item and button must be assigned before this
    /// component wakes. Listeners are added here once and never removed.
    /// </summary>
    void InitEvent()
    {
        // Example: entering 120 in the offset field sends e_common_change_config_offset_string
        // with the list { "120" }, unless InitUI is in the middle of a refresh.
        event_input_offset.ActionChangeEndNum = (int s) =>
        {
            // Any value change raised while InitUI repopulates the fields is dropped here instead
            // of being sent on as a user edit.
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_change_config_offset_string, new List<object>() { s.ToString() });
        };
        event_input_pianyi.ActionChangeEndNum = (int s) =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_change_config_pianyi_string, new List<object>() { s.ToString() });
        };
        event_input_num.ActionChangeEndNum = (int s) =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_change_config_zdbx_num_string, new List<object>() { s.ToString() });
        };
        event_input_layer_hight.ActionChangeEndNum = (int s) =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_change_config_layerhigh_string, new List<object>() { s.ToString() });
        };
        event_input_wall_thickness.ActionChangeEndNum = (int s) =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_change_config_wall_thickness_string, new List<object>() { s.ToString() });
        };
        // Label buttons carry no payload; subscribers receive the null list as it is.
        btn_label_level_change.onClick.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_level_change, null);
        });
        btn_label_size_sub.onClick.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_size_sub, null);
        });

        // Long press raises the same action as a plain click on this button, so a listener cannot
        // tell the two apart. The same holds for the add button.
        btn_label_size_sub.onLongPress.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_size_sub, null);
        });
        btn_label_size_add.onClick.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_size_add, null);
        });
        btn_label_size_add.onLongPress.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_size_add, null);
        });
        btn_label_color_change.onClick.AddListener(() =>
        {
            if (!b_init_ok)
            {
                return;
            }
            ActionChangeData?.Invoke(EditorActionType.e_common_click_lable_color_change, null);
        });
    }
    /// <summary>
    /// Starts true, so events are accepted even before the first InitUI. Only InitUI sets it false,
    /// and only while its own calls run.
    /// </summary>
    bool b_init_ok = true;
}
