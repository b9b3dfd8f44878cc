/*
 * Decides which top-bar actions, side panels and submit buttons a 2D plane editor control offers.
 * It reads the current drawstate, the selection in curent_choose, the active tab, and whether a
 * two-finger touch is in progress. The non-empty top-group overrides write into a shared
 * dictionary keyed by EditorActionType and return early when a key is already present, so
 * whichever pass writes an action first decides its state. Selection predicates use FindChoose and
 * the NewPlaneMeshKit that owns each selected object to judge whether extract or clear applies.
 * The camera helpers store the camera pose in two fields before moving it for a save or capture
 * and restore it afterwards, so each before call must be followed by its after call.
 */
using GLDraw;
using System.Collections.Generic;
using UnityEngine;
using static GLDraw2D;

public partial class PlaneEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Returns true when the selection holds at least one GLDrawObj2DPlaneAre and every non-null
    /// one reports ICheckIsCloseAre as true. A single open area makes the whole selection fail,
    /// while null entries are skipped rather than failing.
    /// </summary>
    bool CheckChooseCanCopyArea()
    {
        // The empty-selection guard runs before FindChoose, so a null or empty curent_choose
        // answers false without searching.
        if (this.curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        List<GLDrawObj2DPlaneAre> res = FindChoose<GLDrawObj2DPlaneAre>();
        if (res == null || res.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < res.Count; i++)
        {
            if (res[i] != null && res[i].ICheckIsCloseAre() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Succeeds as soon as FindChoose returns at least one closed line of this type; unlike the
    /// area check, no per-item property is tested.
    /// </summary>
    bool CheckChooseCanCopyClosePX()
    {
        if (this.curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        List<GLDrawObj2DPlaneCloseLinePX> res = FindChoose<GLDrawObj2DPlaneCloseLinePX>();
        if (res == null || res.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rule as the closed-line check, applied to open lines.
    /// </summary>
    bool CheckChooseCanCopyOpenPX()
    {
        if (this.curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        List<GLDrawObj2DPlaneOpenLinePX> res = FindChoose<GLDrawObj2DPlaneOpenLinePX>();
        if (res == null || res.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rule again, applied to GLDrawObj2DPlaneSub objects.
    /// </summary>
    bool CheckChooseCanCopySub()
    {
        if (this.curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        List<GLDrawObj2DPlaneSub> res = FindChoose<GLDrawObj2DPlaneSub>();
        if (res == null || res.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// If an earlier pass already put e_editor into last, that entry is left alone. Otherwise the
    /// entry is added only in normal state and only when CheckChooseCanEditor agrees. In any other
    /// state, or when it says no, e_editor gets no entry at all.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_editor;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            if (CheckChooseCanEditor())
            {
                last.Add(check_type, EditorControl.ToTopCtrlState(true));
            }

            return;
        }
    }
    bool CheckChooseCanEditor()
    {
        return false;
    }
    /// <summary>
    /// Requires exactly one GLDrawObj2DSpellPlateSub in the selection; zero, or two or more, fail.
    /// </summary>
    bool CheckChooseCanEditorSub()
    {
        List<GLDrawObj2DSpellPlateSub> res = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (res == null || res.Count != 1)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// These group overrides add nothing, so their action types keep whatever an earlier pass
    /// wrote, or stay absent from last.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
    }


    /// <summary>
    /// In normal state e_tiqu gets a true entry when CheckChooseCanTiqu passes. When it fails, or
    /// outside normal state, no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_tiqu;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            if (CheckChooseCanTiqu())
            {
                last.Add(check_type, EditorControl.ToTopCtrlState(true));
            }

            return;
        }
    }
    /// <summary>
    /// Passes when the selected areas all belong to one NewPlaneMeshKit. A null area, or an area
    /// for which CheckIsRoot is true, fails at once. Areas whose kit is null are skipped, but at
    /// least one area must have a kit. Example: kits A, null, A give true; A and B give false; only
    /// null kits give false.
    /// </summary>
    public bool CheckChooseCanTiqu()
    {
        List<GLDrawObj2DPlaneAre> res = FindChoose<GLDrawObj2DPlaneAre>();
        if (res == null || res.Count == 0)
        {
            return false;
        }
        NewPlaneMeshKit kit = null;
        for (int i = 0; i < res.Count; i++)
        {
            GLDrawObj2DPlaneAre item = res[i];
            if (item == null)
            {
                return false;
            }

            if (item.CheckIsRoot())
            {
                return false;
            }

            NewPlaneMeshKit item_kit = item.IGetKit();
            if(item_kit == null)
            {
                continue;
            }

            if (kit == null)
            {
                // The first non-null kit becomes the reference, and every later kit is compared
                // with it by reference.
                kit = item_kit;
                continue;
            }

            if(kit != item_kit)
            {
                return false;
            }
        }
        if(kit == null)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// In normal state the button gets a state only when controlmng.intype is e_root: false while
    /// anything is selected, true when nothing is. A temporary drawing at root gets false. Other
    /// non-normal states, and normal state outside root, add no entry.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_new;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            if (controlmng.intype == EditorWhereInType.e_root)
            {
                if (this.curent_choose != null && curent_choose.Count > 0)
                {
                    last.Add(check_type, EditorControl.ToTopCtrlState(false));
                    return;
                }
                last.Add(check_type, EditorControl.ToTopCtrlState(true));
            }

            return;
        }

        if (this.CheckIsDrawTemp() && controlmng.intype == EditorWhereInType.e_root)
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(false));
        }

    }

    /// <summary>
    /// With nothing selected, the state is the inverse of controlmng.CheckIsClear, so it is true
    /// when the manager still has content. With a selection, it follows CheckChooseCanClear. During
    /// a temporary drawing the entry is false.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_clear;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            if (this.curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(check_type, EditorControl.ToTopCtrlState(!this.controlmng.CheckIsClear()));
            }
            else
            {
                if (CheckChooseCanClear())
                {
                    last.Add(check_type, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(check_type, EditorControl.ToTopCtrlState(false));
                }
            }

            return;
        }

        if (this.CheckIsDrawTemp())
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(false));
        }

    }
    bool CheckChooseCanClear()
    {
        if (CheckChooseCanClearKit())
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Collects the distinct kits that own the selected objects and reports true when at least one
    /// kit is not clear. Only the type of the first selected item picks the branch. Items of other
    /// types fail the as cast and are skipped, so a mixed selection is judged only on the items
    /// that match the first. If the first item's type is not listed, no kit is gathered and the
    /// result is false.
    /// </summary>
    bool CheckChooseCanClearKit()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        List<GLDrawObj2D> items = curent_choose;
        GLDrawObj2D first = items[0];
        // Holds each kit once; the Contains check keeps a kit shared by several items from being
        // added and checked twice.
        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        if (first is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneAre item = items[i] as GLDrawObj2DPlaneAre;
                if(item == null)
                {
                    continue;
                }
                NewPlaneMeshKit item_kit = item.IGetKit();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneCloseLinePX item = items[i] as GLDrawObj2DPlaneCloseLinePX;
                if (item == null)
                {
                    continue;
                }
                NewPlaneMeshKit item_kit = item.IGetKit();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneOpenLinePX item = items[i] as GLDrawObj2DPlaneOpenLinePX;
                if (item == null)
                {
                    continue;
                }
                NewPlaneMeshKit item_kit = item.IGetKit();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneLineCut item = items[i] as GLDrawObj2DPlaneLineCut;
                if (item == null)
                {
                    continue;
                }
                // Line cuts expose their kit through GetKit rather than the IGetKit used by areas
                // and lines.
                NewPlaneMeshKit item_kit = item.GetKit();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlanePointCut)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlanePointCut item = items[i] as GLDrawObj2DPlanePointCut;
                if (item == null)
                {
                    continue;
                }
                // Point cuts, like point objects below, read the kit field directly.
                NewPlaneMeshKit item_kit = item.kit;
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlanePointPX)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlanePointPX item = items[i] as GLDrawObj2DPlanePointPX;
                if (item == null)
                {
                    continue;
                }
                NewPlaneMeshKit item_kit = item.kit;
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneAreaZhenLieItem)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneAreaZhenLieItem item = items[i] as GLDrawObj2DPlaneAreaZhenLieItem;
                if (item == null)
                {
                    continue;
                }
                NewPlaneMeshKit item_kit = item.GetKit();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlanePXZhenLieItem)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlanePXZhenLieItem item = items[i] as GLDrawObj2DPlanePXZhenLieItem;
                if (item == null)
                {
                    continue;
                }
                // The null-conditional gives null when target is null, so such items are skipped
                // instead of throwing. Otherwise the kit is found by searching target's parents.
                NewPlaneMeshKit item_kit = item.target?.FindMngByParents<NewPlaneMeshKit>();
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneSub)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GLDrawObj2DPlaneSub item = items[i] as GLDrawObj2DPlaneSub;
                if (item == null)
                {
                    continue;
                }
                // Sub objects keep their owning kit in mng.
                NewPlaneMeshKit item_kit = item.mng;
                if (item_kit == null)
                {
                    continue;
                }
                if (kits.Contains(item_kit) == false)
                {
                    kits.Add(item_kit);
                }
            }
        }

        // An empty list means no selected object belongs to a kit, which counts as nothing to
        // clear.
        if (kits.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < kits.Count; i++)
        {
            if (kits[i] == null)
            {
                continue;
            }

            if (kits[i].CheckIsClear() == false)
            {
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// Cancel gets a true entry only in normal state with a non-empty selection; in every other
    /// case no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_cancel;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            if (this.curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }

            last.Add(check_type, EditorControl.ToTopCtrlState(true));

            return;
        }

    }

    /// <summary>
    /// In the e_liulan editor type, both full-screen states return before the dictionary is
    /// touched, so the label toggle gets no entry there. Otherwise, normal and fill_screen_ui pass
    /// b_show_label as the second argument, and a temporary drawing gets false.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (this.drawstate == Custom2DState.fill_screen ||
                this.drawstate == Custom2DState.fill_screen_ui)
            {
                return;
            }
        }

        EditorActionType check_type = EditorActionType.e_show_biaochi_bool;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(true, b_show_label));
            return;
        }

        if (this.drawstate == Custom2DState.fill_screen_ui)
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(true, b_show_label));
            return;
        }

        if (this.CheckIsDrawTemp())
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(false));
        }

    }
    /// <summary>
    /// Follows the label toggle but uses b_show_point and has no full-screen branch. In any
    /// non-normal state it gets an entry only when CheckIsDrawTemp is true.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType check_type = EditorActionType.e_show_point_bool;
        if (last.ContainsKey(check_type))
        {
            return;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(true, b_show_point));
            return;
        }

        if (this.CheckIsDrawTemp())
        {
            last.Add(check_type, EditorControl.ToTopCtrlState(false));
        }

    }

    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {

    }
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {

    }
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {

    }

    /// <summary>
    /// The panel visibility checks start by hiding the panel while CheckTwoTouch reports a
    /// two-finger touch.
    /// </summary>
    public override bool CheckShowUI_Left()
    {

        if (CheckTwoTouch())
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        return false;

    }
    /// <summary>
    /// The texture rotate and texture zoom groups both need normal state and no two-finger touch.
    /// </summary>
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate != Custom2DState.normal)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate != Custom2DState.normal)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Checks run from the broad reasons to hide (sun camera group, two-finger touch, full screen,
    /// an ongoing operation) down to the selection. Only the type of the first selected item
    /// decides, so a selection that starts with any listed plane type shows the info group whatever
    /// follows it.
    /// </summary>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }

        if (CheckFillScreen())
        {
            return false;
        }

        if (CheckCtrling())
        {
            return false;
        }

        if (this.curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneLineCut)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneCloseLinePX)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneOpenLinePX)
        {
            return true;
        }


        if (this.curent_choose[0] is GLDrawObj2DPlaneAre)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneLieLineBetween)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneHangLineBetween)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneAreaZhenLieItem)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlanePXZhenLieItem)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlaneJGG)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlanePointPX)
        {
            return true;
        }

        if (this.curent_choose[0] is GLDrawObj2DPlanePointCut)
        {
            return true;
        }

        return false;
    }
    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        CheckShowUI_Left_Content_SunCameraGroup();
        return false;
    }
    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        return false;
    }
    /// <summary>
    /// Each CtrlInfo group is tied to one drawstate: cut_offset here, offset_line for PianYi, and
    /// cut_regular_pol for ZDBXNum.
    /// </summary>
    public override bool CheckShowUI_Left_CtrlInfo_OffsetGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate != Custom2DState.cut_offset)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_CtrlInfo_PianYiGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate != Custom2DState.offset_line)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_CtrlInfo_ZDBXNumGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate != Custom2DState.cut_regular_pol)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// The right side is hidden in both full-screen states as well as during a two-finger touch.
    /// </summary>
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (this.drawstate == Custom2DState.fill_screen ||
            this.drawstate == Custom2DState.fill_screen_ui)
        {
            return false;
        }

        return true;
    }

    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The catalogue list shows for the zaoxing and jigsaw tabs, and the state list below shows for
    /// the cut, polygon and px tabs. Both hide in full screen and while CheckCtrling is true.
    /// </summary>
    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (CheckFillScreen())
        {
            return false;
        }
        if (CheckCtrling())
        {
            return false;
        }

        if (
            this.tab_type == EditorTabType.e_plane_zaoxing ||
            this.tab_type == EditorTabType.e_plane_jigsaw)
        {
            return true;
        }

        return false;
    }
    public override bool CheckShowUI_Right_StateListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (CheckFillScreen())
        {
            return false;
        }
        if (CheckCtrling())
        {
            return false;
        }

        if (this.tab_type == EditorTabType.e_plane_cut ||
            this.tab_type == EditorTabType.e_plane_polygon ||
            this.tab_type == EditorTabType.e_plane_px)
        {
            return true;
        }

        return false;
    }




    /// <summary>
    /// A temporary drawing takes priority over kuangxuan, so its OK and clear-temp buttons win if
    /// both could apply. When no button applies, show_ts is set to null. During a two-finger touch
    /// the method returns first and leaves the caller's list unchanged.
    /// </summary>
    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        if (CheckTwoTouch())
        {
            return;
        }
        if (this.CheckIsDrawTemp())
        {
            show_ts = new List<EditorSibmitType>() {
                    EditorSibmitType.e_draw_ok,
                    EditorSibmitType.e_draw_clear_temp
                };
            return;
        }
        else if (this.drawstate == Custom2DState.kuangxuan)
        {
            show_ts = new List<EditorSibmitType>() {
                    EditorSibmitType.e_kuangxuan_finish,
                    EditorSibmitType.e_draw_clear_temp
            };
            return;
        }

        show_ts = null;
    }

    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (this.drawstate == Custom2DState.normal)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (this.drawstate == Custom2DState.normal)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drawing the selection requires a manager, this control being its curent_control, the manager
    /// being in EditorState.free, and neither full-screen state. A null controlmng returns false
    /// before any of its members is read.
    /// </summary>
    public override bool CheckCanDrawChoose()
    {
        if (this.controlmng == null)
        {
            return false;
        }
        if (this.controlmng.curent_control != this)
        {
            return false;
        }
        if (this.controlmng.state != EditorState.free)
        {
            return false;
        }

        if (this.drawstate == Custom2DState.fill_screen_ui ||
            this.drawstate == Custom2DState.fill_screen)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The base step runs first. The current camera pose is then stored in old_pos and
    /// old_orthographicSize before the camera moves to default_camera_info, so
    /// TakeCameraOnSaveAfter can put it back.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        old_pos = this.camera23D.transform.position;
        old_orthographicSize = this.camera23D.orthographicSize;
        this.camera23D.transform.position = this.default_camera_info.camera_pos.ToVector3();
        this.camera23D.orthographicSize = this.default_camera_info.orthographicSize;
    }

    /// <summary>
    /// Restores from the fields written by TakeCameraOnSaveBefore. Without that call first, it
    /// restores whatever those fields last held, which starts as Vector3.zero and size 5.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        this.camera23D.transform.position = old_pos;
        this.camera23D.orthographicSize = old_orthographicSize;
    }

    /// <summary>
    /// Shared by the save pair and the capture pair. Starting one pair before the other has
    /// restored overwrites the stored pose and loses it.
    /// </summary>
    private Vector3 old_pos = Vector3.zero;
    private float old_orthographicSize = 5f;
    /// <summary>
    /// Frames the camera on a plane-space rectangle. The size is the larger side scaled by
    /// 0.6/1000, and the centre is converted to world space and also divided by 1000. Example: minx
    /// 0, maxx 2000, miny 0, maxy 1000 gives w 2000, h 1000, a size of 2000/1000*0.6 = 1.2, and a
    /// centre of (1000, 500) before conversion.
    /// </summary>
    private void TakeUIOnCaptureScreenBeforeSub(float minx, float maxx, float miny, float maxy)
    {
        old_orthographicSize = this.camera23D.orthographicSize;
        old_pos = this.camera23D.transform.position;
        float w = maxx - minx;
        float h = maxy - miny;
        float orthographicSize = Mathf.Max(w, h) / 1000f * 0.6f;
        // A degenerate rectangle, such as a single point with w and h both 0, would give size 0.
        // In that case 5 is used instead, the same value the field starts with.
        if (orthographicSize == 0)
        {
            orthographicSize = 5f;
        }
        Vector3 center = new Vector3((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        Vector3 camera_target_pos = PlaneWorldToWorld3((Vector2)center) / 1000f;
        this.camera23D.transform.position = camera_target_pos;
        this.camera23D.orthographicSize = orthographicSize;
    }

    /// <summary>
    /// Must follow TakeUIOnCaptureScreenBeforeSub, since it restores the pose that method stored.
    /// </summary>
    private void TakeUIOnCaptureScreenAfterSub()
    {
        this.camera23D.orthographicSize = old_orthographicSize;
        this.camera23D.transform.position = old_pos;
    }

}
