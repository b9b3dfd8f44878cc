/*
 * Shows and edits the properties of a selected wall in a panel: the two thickness fields, the wall
 * type dropdown, the layer height and the line type. Show stores the controller and the wall data.
 * InitUI then fills the controls from that data, runs from OnShowDo with b_init_ok cleared, and
 * sets the flag once filling ends. Listeners are wired once in OnAwakeDo. Each handler returns
 * while b_init_ok is false; otherwise it passes the edit to ActionChangeData as an
 * EditorActionType with a one-item argument list. Hiding clears b_init_ok, so no edit is forwarded
 * while the panel is hidden.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using GLDraw;


using UnityEngine;
using UnityEngine.UI;

public class ObjInfoHouseWallView : ObjInfoBaseView
{
    [SerializeField] InputField input_wall_hd_up;
    [SerializeField] InputField input_wall_hd_down;

    [SerializeField] private Dropdown dropdown_title;
    [SerializeField] private InputField input_layer_high;

    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    
    /// <summary>
    /// Maps a dropdown option index to the int of its WallType. It is rebuilt on each InitDropdown,
    /// so index 0 holds ordinary and index 1 holds weighing.
    /// </summary>
    private Dictionary<int, int> wall_types = new Dictionary<int, int>();

    EditorControlMng con;
    private IGLDrawObjChooseInfoWall data;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        InitEvent();
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();

        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
    }
    
    /// <summary>
    /// Stores the controller and data before calling Show, so that InitUI, run from OnShowDo, reads
    /// the new wall rather than the previous one.
    /// </summary>
    public void Show(EditorControlMng con, IGLDrawObjChooseInfoWall data)
    {
        this.con = con;
        this.data = data;
        Show();
    }
    
    private void InitUI()
    {
        // Cleared first because InitDropdown sets the dropdown value, which raises onValueChanged.
        // The cleared flag makes OnDropdownValueChanged ignore that call instead of sending it
        // back as a user edit.
        b_init_ok = false;
        InitUIWallThicknessUp();
        InitUIWallThicknessDown();
        InitDropdown();
        InitLayerHigh();
        InitUILineType();
        InitSize();

        b_init_ok = true;
    }

    private void InitUIWallThicknessUp()
    {
        if (data == null) return;
        // The field shows half the stored thickness, so a stored 240 displays as 120.
        input_wall_hd_up.text = (data.IGetWallThicknessUp()/2).ToString();
    }
    
    private void InitUIWallThicknessDown()
    {
        if (data == null) return;
        input_wall_hd_down.text = (data.IGetWallThicknessDown()/2).ToString();
    }
    
        
    private void InitDropdown()
    {
        wall_types.Clear();
        dropdown_title.ClearOptions();
        
        List<string> types = new List<string>();
        
        // Each key is taken from types.Count before the label is added, so the keys match the
        // dropdown option positions.
        wall_types.Add(types.Count, (int)WallType.ordinary);
        string wall_ordinary = WallInfo.GetLableByType(WallType.ordinary);
        types.Add(wall_ordinary);
        
        wall_types.Add(types.Count, (int)WallType.weighing);
        string wall_weighing = WallInfo.GetLableByType(WallType.weighing);
        types.Add(wall_weighing);
        
        dropdown_title.AddOptions(types);

        // If the wall's type matches no entry, the loop ends without setting the dropdown value.
        int wall_type = data.IGetWallType();
        
        foreach (var elementType in wall_types)
        {
            if (elementType.Value == wall_type)
            {
                dropdown_title.value = elementType.Key;
                return;
            }
        }
    }
    
    private void InitLayerHigh()
    {
        // 2800 is kept when con is not a HouseEditorControlMng; otherwise the controller's layer
        // height replaces it.
        int layer_high_mm = 2800;
        HouseEditorControlMng con_house = con as HouseEditorControlMng;
        if (con_house != null)
        {
            layer_high_mm = con_house.GetLayerHouseHeightMM();
        }
        input_layer_high.text = layer_high_mm.ToString();
    }
    
    private void InitUILineType()
    {
        // Hidden first so the group stays hidden when there is no wall data.
        line_type_group.gameObject.SetActive(false);
        if (data == null) return;
        line_type_group.gameObject.SetActive(true);
        EnumLineType line_type = (EnumLineType) data.IGetWallLineType();
        line_type_group.Init(line_type);
    }
    
    private void InitEvent()
    {
        input_wall_hd_up.onEndEdit.AddListener(OnInputWallHDChangeUp);
        input_wall_hd_down.onEndEdit.AddListener(OnInputWallHDChangeDown);
        dropdown_title.onValueChanged.AddListener(OnDropdownValueChanged);
        line_type_group.ActionOnChangeType = FunActionOnChangeType;
    }
    
    private void OnInputWallHDChangeUp(string s)
    {
        if (!b_init_ok) return;

        // The raw text is forwarded unparsed; the handler does no conversion on it.
        ActionChangeData?.Invoke(EditorActionType.e_house_wall_wallthickness_up_string,
            new List<object>() {s});
    }
    
    private void OnInputWallHDChangeDown(string s)
    {
        if (!b_init_ok) return;

        ActionChangeData?.Invoke(EditorActionType.e_house_wall_wallthickness_down_string,
            new List<object>() {s});
    }
    
    private void OnDropdownValueChanged(int i)
    {
        if (!b_init_ok) return;
        // Ignores an index with no mapped type; otherwise index 1, for example, sends the int of
        // WallType.weighing.
        if (!wall_types.ContainsKey(i)) return;
        int value = wall_types[i];
        ActionChangeData?.Invoke(EditorActionType.e_house_wall_walltype_int,
            new List<object>() {value});
    }
    private void FunActionOnChangeType(EnumLineType t)
    {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int,
            new List<object>() {(int) t});
    }
}
