/*
 * Right-hand toolbar that, per editor type, asks the UI manager for one tab group sub-view under
 * rect_content and receives it in a callback. It wires that group's tab clicks out through
 * ActionClickTabType, and shows a separate AI box for house controllers whose clicks go out
 * through ActionClickTabTypeOther. InitUI drives setup: first the group, then the AI box's
 * visibility and selection, with b_init_ok lowered meanwhile so clicks during setup are dropped.
 * The AI box is wired once in Awake, while a group's handler is wired only when that group's
 * sub-view is handed back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右侧工具栏
/// </summary>

public class UIEditorRightTab : MonoBehaviour
{
    /// <summary>
    /// Starts true so AI box clicks pass before any InitUI; InitUI lowers it only for its own
    /// duration.
    /// </summary>
    private bool b_init_ok = true;
    /// <summary>
    /// Raised with the tab type chosen in whichever group sub-view is loaded.
    /// </summary>
    public Action<EditorTabType> ActionClickTabType;
    /// <summary>
    /// Raised only by the AI box, kept apart from group tab clicks.
    /// </summary>
    public Action<EditorTabType> ActionClickTabTypeOther;
    [SerializeField]
    private ScrollRect scrollrect;
    [SerializeField]
    private UIEditorRightTabPlane plane_group;		//平面图
    [SerializeField]
    private UIEditorRightTabHouse house_group;		//户型编排
    [SerializeField]
    private UIEditorRightTabSpellPlate spell_plate_group;	//拼版
    [SerializeField]
    private UIEditorRightTabBoard board_group;		//定制
    [SerializeField]
    private UIEventItem box_house_AI;
    [SerializeField]
    private RectTransform rect_content;

    private uisub.UISubMng uimng;//UI管理器
    void Awake()
    {
        // The manager must exist before InitUI, which uses it in InitGroup.
        uimng = uisub.UISubMng.Create();
        InitEvent();
    }
    private void OnDestroy()
    {
        // Drops subscribers so outside listeners are not held by a destroyed toolbar.
        ActionClickTabType = null;
        ActionClickTabTypeOther = null;
    }
    /// <summary>
    /// Group first, then AI box; both run with b_init_ok false so a click raised while boxes are
    /// being initialised is not forwarded.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;
        InitGroup(con);
        InitUITab(con);
        b_init_ok = true;
    }
    /// <summary>
    /// 查找指定的子界面
    /// </summary>
    /// <param name="con"></param>
    void InitGroup(EditorControlMng con)
    {
        if (con == null) { return; }
        EditorType a = con.type;
        // Only the house, plane, spellplate and board types request a group; any other type shows
        // none.
        switch (a)
        {
            case EditorType.house:
                uimng.Show<UIEditorRightTabHouse>
                    (
                    rect_content,
                    uisub.SubUIName.UIEditorRightTabHouse,
                    (UIEditorRightTabHouse t) =>
                    {
                        // The group field is replaced by whatever the manager hands back; wiring
                        // and Show run only for a non-null result, and Show hands con and the
                        // shared scrollrect to the group.
                        this.house_group = t;
                        if (this.house_group != null)
                        {
                            this.InitEventHouse();
                            this.house_group.Show(con, scrollrect);
                        }
                    }
                    );
                break;
            case EditorType.plane:
                uimng.Show<UIEditorRightTabPlane>
                    (
                    rect_content,
                    uisub.SubUIName.UIEditorRightTabPlane,
                    (UIEditorRightTabPlane t) =>
                    {
                        this.plane_group = t;
                        if (this.plane_group != null)
                        {
                            this.InitEventPlane();
                            this.plane_group.Show(con, scrollrect);
                        }
                    }
                    );
                break;
            case EditorType.spellplate:
                uimng.Show<UIEditorRightTabSpellPlate>
                    (
                    rect_content,
                    uisub.SubUIName.UIEditorRightTabSpellPlate,
                    (UIEditorRightTabSpellPlate t) =>
                    {
                        this.spell_plate_group = t;
                        if (this.spell_plate_group != null)
                        {
                            this.InitEventSpellPlate();
                            this.spell_plate_group.Show(con, scrollrect);
                        }
                    }
                    );
                break;
            case EditorType.board:
                uimng.Show<UIEditorRightTabBoard>
                    (
                    rect_content,
                    uisub.SubUIName.UIEditorRightTabBoard,
                    (UIEditorRightTabBoard t) =>
                    {
                        this.board_group = t;
                        if (this.board_group != null)
                        {
                            this.InitEventBoard();
                            this.board_group.Show(con, scrollrect);
                        }
                    }
                    );
                break;
        }
    }
    void HideAllItems()
    {
        box_house_AI.gameObject.SetActive(false);
    }
    void InitUITab(EditorControlMng con)
    {
        // Hidden first, so non-house controllers, a null con or the e_my view leave the AI box
        // off.
        HideAllItems();
        if (con==null){return;}
        if (con is HouseEditorControlMng)
        {
            EditorViewType a = con.viewtype;
            switch (a)
            {
                // 2D and 3D behave alike: the box shows, and is marked selected when the current
                // control's other tab is e_AI; with no current control it shows unselected.
                case EditorViewType.e_2d:
                    box_house_AI.gameObject.SetActive(true);
                    if (con.curent_control != null)
                    {
                        EditorTabType b = con.curent_control.tab_type;
                        EditorTabType c = con.curent_control.tab_type_other;
                        box_house_AI.Init(c==EditorTabType.e_AI);
                    }
                    break;
                case EditorViewType.e_3d:
                    box_house_AI.gameObject.SetActive(true);
                    if (con.curent_control != null)
                    {
                        EditorTabType b = con.curent_control.tab_type;
                        EditorTabType c = con.curent_control.tab_type_other;
                        box_house_AI.Init(c == EditorTabType.e_AI);
                    }
                    break;
                case EditorViewType.e_my:
                    break;
            }
        }
    }
    void InitEvent()
    {
        // Wired once here; the AI box is a serialized field, unlike the groups, which arrive
        // later.
        this.box_house_AI.OnClickIcon = this.FunActionClickTabAI;
    }
    /// <summary>
    /// Gated by b_init_ok like the group handlers.
    /// </summary>
    void FunActionClickTabAI()
    {
        if (!b_init_ok) { return; }
        ActionClickTabTypeOther?.Invoke(EditorTabType.e_AI);
    }
    /// <summary>
    /// Each InitEvent method assigns the group's single callback with =, so loading a group again
    /// replaces the handler rather than stacking it.
    /// </summary>
    void InitEventPlane()
    {
        this.plane_group.ActionClickTabType = this.FunActionClickTabTypePlane;
    }
    void InitEventHouse()
    {
        this.house_group.ActionClickTabType = this.FunActionClickTabTypeHouse;
    }
    void InitEventSpellPlate()
    {
        this.spell_plate_group.ActionClickTabType = this.FunActionClickTabTypeSpellPlate;
    }
    void InitEventBoard()
    {
        this.board_group.ActionClickTabType = this.FunActionClickTabTypeBoard;
    }
    /// <summary>
    /// The four group handlers are identical: they forward the group's tab type unchanged unless
    /// setup is in progress.
    /// </summary>
    void FunActionClickTabTypePlane(EditorTabType t)
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(t);
    }  
    void FunActionClickTabTypeHouse(EditorTabType t)
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(t);
    }  
    void FunActionClickTabTypeSpellPlate(EditorTabType t)
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(t);
    } 
    void FunActionClickTabTypeBoard(EditorTabType t)
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(t);
    }
}
