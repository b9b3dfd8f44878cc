/*
 * Turns editor UI commands into actions in the 2D house editor, and works out which top-toolbar
 * buttons are available. Every command handler receives a list of boxed values, returns early if
 * the count is wrong, unboxes the values and then either calls a drag helper for the dragged icon
 * type or passes the values to controlmng together with the current selection, curent_choose.
 * Dragging an icon follows a begin, drag, end sequence, and the begin step sets up the state that
 * the later steps use. The CheckShowUI_Top_* overrides fill a shared dictionary from toolbar
 * action to button state; each one skips an action that already has an entry and usually acts only
 * in the free state.
 */
using Data.House.Client;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HouseEditorControl2D : EditorControl2D
{
    #region 窗户
    /// <summary>
    /// Starts dragging a door, window or fixture icon. It needs exactly two parameters: a type code
    /// and a bool. The seven door types and the two plain window types all go through the DW
    /// helper, and the three bay-window shapes all go through the PC helper. Every other type has a
    /// helper of its own. A type not listed here gets no case, so the command does nothing.
    /// </summary>
    protected override void FunActionCmd_House_BeginDragIconDWGJ(List<object> pars)
    {
        // Any count other than two ends the command. Callers must therefore always send the bool,
        // even though only the column case reads it.
        if (pars == null || pars.Count != 2) return;

        // pars[0] must hold a boxed int. Unboxing a boxed value of another type, such as a long,
        // throws InvalidCastException.
        DWGJType type = (DWGJType)(int)pars[0];
        // Only the column case (e_zhuzi) uses this flag; the other branches ignore it.
        bool dqtf = (bool)pars[1]; // 当前突房
        switch (type)
        {
            case DWGJType.e_door_dk:
            case DWGJType.e_door_sk:
            case DWGJType.e_door_zm:
            case DWGJType.e_door_tl:
            case DWGJType.e_door_yk:
            case DWGJType.e_door_hole_fx:
            case DWGJType.e_door_hole_gx:
            case DWGJType.e_win_yz:
            case DWGJType.e_win_ld:
                {
                    // The type is passed only at the start of the drag. The matching drag and end
                    // helpers for this group take no type, so they depend on whatever this begin
                    // call sets up.
                    OnAddTouchBeginDragDW(type);
                    break;
                }
            case DWGJType.e_win_pc_yz:
            case DWGJType.e_win_pc_L:
            case DWGJType.e_win_pc_U:
                {
                    OnAddTouchBeginDragPC(type);
                    break;
                }
            case DWGJType.e_zhuzi:
                OnAddTouchBeginDragZhuZi(type, dqtf);
                break;
            case DWGJType.e_yandao:
                OnAddTouchBeginDragYanDao(type);
                break;
            case DWGJType.e_baoguan:
                OnAddTouchBeginDragBaoGuan(type);
                break;
            case DWGJType.e_ditai:
                OnAddTouchBeginDragDiTai(type);
                break;
            case DWGJType.e_hengliang:
                OnAddTouchBeginDragHengLiang(type);
                break;
            case DWGJType.e_halfwall:
                OnAddTouchBeginDragHalfWall(type);
                break;
            case DWGJType.e_kongtiaokong:
                OnAddTouchBeginDragKongTiaoKong(type);
                break;
        }
    }

    /// <summary>
    /// Moves the icon during a drag. It checks the same two-parameter shape as the begin step, but
    /// reads only the type. Unlike the begin and end steps, the three bay-window shapes each get
    /// their own drag helper here.
    /// </summary>
    protected override void FunActionCmd_House_DragIconDWGJ(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;

        DWGJType type = (DWGJType)(int)pars[0];
        switch (type)
        {
            case DWGJType.e_door_dk:
            case DWGJType.e_door_sk:
            case DWGJType.e_door_zm:
            case DWGJType.e_door_tl:
            case DWGJType.e_door_yk:
            case DWGJType.e_door_hole_fx:
            case DWGJType.e_door_hole_gx:
            case DWGJType.e_win_yz:
            case DWGJType.e_win_ld:
                {
                    OnAddTouchDragDW();
                    break;
                }
            case DWGJType.e_win_pc_yz:
                {
                    OnAddTouchDragPC_YZ();
                    break;
                }
            case DWGJType.e_win_pc_L:
                {
                    OnAddTouchDragPC_L();
                    break;
                }
            case DWGJType.e_win_pc_U:
                {
                    OnAddTouchDragPC_U();
                    break;
                }
            case DWGJType.e_zhuzi:
                OnAddTouchDragZhuZi();
                break;
            case DWGJType.e_yandao:
                OnAddTouchDragYanDao();
                break;
            case DWGJType.e_baoguan:
                OnAddTouchDragBaoGuan();
                break;
            case DWGJType.e_ditai:
                OnAddTouchDragDiTai();
                break;
            case DWGJType.e_hengliang:
                OnAddTouchDragHengLiang();
                break;
            case DWGJType.e_halfwall:
                OnAddTouchDragHalfWall();
                break;
            case DWGJType.e_kongtiaokong:
                OnAddTouchDragKongTiaoKong();
                break;
        }
    }

    /// <summary>
    /// Ends the drag. It groups the types exactly as the begin step does, so each begin helper is
    /// paired with its own end helper; if a type is added to one switch, it must be added to all
    /// three.
    /// </summary>
    protected override void FunActionCmd_House_EndDragIconDWGJ(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;

        DWGJType type = (DWGJType)(int)pars[0];
        switch (type)
        {
            case DWGJType.e_door_dk:
            case DWGJType.e_door_sk:
            case DWGJType.e_door_zm:
            case DWGJType.e_door_tl:
            case DWGJType.e_door_yk:
            case DWGJType.e_door_hole_fx:
            case DWGJType.e_door_hole_gx:
            case DWGJType.e_win_yz:
            case DWGJType.e_win_ld:
                {
                    OnAddTouchEndDragDW();
                    break;
                }
            case DWGJType.e_win_pc_yz:
            case DWGJType.e_win_pc_L:
            case DWGJType.e_win_pc_U:
                {
                    OnAddTouchEndDragPC();
                    break;
                }
            case DWGJType.e_zhuzi:
                OnAddTouchEndDragZhuZi();
                break;
            case DWGJType.e_yandao:
                OnAddTouchEndDragYanDao();
                break;
            case DWGJType.e_baoguan:
                OnAddTouchEndDragBaoGuan();
                break;
            case DWGJType.e_ditai:
                OnAddTouchEndDragDiTai();
                break;
            case DWGJType.e_hengliang:
                OnAddTouchEndDragHengLiang();
                break;
            case DWGJType.e_halfwall:
                OnAddTouchEndDragHalfWall();
                break;
            case DWGJType.e_kongtiaokong:
                OnAddTouchEndDragKongTiaoKong();
                break;
        }
    }

    /// <summary>
    /// A click on a door/window icon, with no drag, changes the type of the door/window objects
    /// already selected to the clicked type. If no such object is selected, the command does
    /// nothing. Other selected objects are never passed on.
    /// </summary>
    protected override void FunActionCmd_House_ClickIconDWGJ(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;

        DWGJType type = (DWGJType)(int)pars[0];
        var dws = FindChoose<GLDraw.GLDrawObj2DHouseDW>();
        if (dws == null || dws.Count == 0)
        {
            return;
        }

        controlmng.MngChangeDWType(type, dws);
    }
    #endregion 窗户

    #region 图元
    /// <summary>
    /// Starts dragging a model icon from the component library. It expects a single id. If the id
    /// has no local component, the command returns and no model is created.
    /// </summary>
    protected override void FunActionCmd_House_BeginDragIconModel(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        // The id must be a boxed long; a boxed int here throws InvalidCastException when unboxed.
        long id = (long)pars[0];
        BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
        if (component == null)
        {
            return;
        }

        // The rest of the setup runs only inside the CreateModel callback, and only when that
        // callback gets a non-null model.
        SceneInterfaceFunHelper.CreateModel(component, (m) =>
        {
            if (m != null)
            {
                // 记录位置
                Vector2 ppp = AdsorptionMousePosMM();
                // The snapped mouse point is divided by 1000 before it becomes the transform
                // position. For example, a point of 2500 and 1200 becomes 2.5 and 1.2.
                m.transform.position = Vector2ToVector3(ppp) / 1000;

                // The new model is wrapped in a 2D draw object and handed to controlmng. It
                // becomes ctrl_target before the move starts, then the state switches to
                // move_model and the object becomes the only selection, so later drag and end
                // calls act on this new model.
                GLDraw.GLDrawObj2DHouseModel drew = new(this, new() { m }, true);
                controlmng.ModelAuto(drew);
                ctrl_target = drew;
                OnMoveModelDownOne();
                SetState(Scene2DState.move_model);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
            }
        });
    }

    /// <summary>
    /// Ignores its parameters and moves the model that the begin step set up. It is still called
    /// when the begin step returned early, for example when the id was unknown.
    /// </summary>
    protected override void FunActionCmd_House_DragIconModel(List<object> pars)
    {
        OnMoveModelDragOne();
    }

    /// <summary>
    /// Finishes the move started by the begin step. Its parameters are not read.
    /// </summary>
    protected override void FunActionCmd_House_EndDragIconModel(List<object> pars)
    {
        OnMoveModelUpOne();
    }

    protected override void FunActionCmd_House_ClickIconModel(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;

        long id = (long)pars[0];
        var dbgblist = FindChoose<GLDraw.GLDrawObj2DHouseModel>();
        if (dbgblist != null)
        {
            var count = dbgblist.Count;
        }
    }
    #endregion 图元

    #region DW

    /// <summary>
    /// Sends an integer up/down lock flag for the selected doors/windows. Because of the
    /// null-conditional call, nothing happens when controlmng is missing.
    /// </summary>
    protected override void FunActionCmd_House_DWLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.MngChangeDWLockUpDown(curent_choose, v);
    }

    /// <summary>
    /// Same pattern as the up/down lock, but for the start/end lock.
    /// </summary>
    protected override void FunActionCmd_House_DWLockStartEnd(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.FunActionDWLockStartEnd(curent_choose, v);
    }

    /// <summary>
    /// The height arrives as text. StringToInt is given 1 and 50000 as bounds, and when it returns
    /// false the command stops and nothing changes. For example, "2100" goes through, while "0" or
    /// "abc" does not.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeHeight(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int height = 0;
        if (!StringToInt(v, 1, 50000, ref height)) return;

        controlmng?.FunActionDWChangeHeight(curent_choose, height);
    }

    /// <summary>
    /// Width uses the same text handling and the same bounds (1 to 50000) as height.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int width = 0;
        if (!StringToInt(v, 1, 50000, ref width)) return;

        controlmng?.FunActionDWChangeWidth(curent_choose, width);
    }

    /// <summary>
    /// Unlike width and height, the lower bound here is 0, so "0" is accepted for this value.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeLDG(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int ldg = 0;
        if (!StringToInt(v, 0, 50000, ref ldg)) return;

        controlmng?.FunActionDWChangeLDG(curent_choose, ldg);
    }

    /// <summary>
    /// Also has a lower bound of 0, the same as the LDG value.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeGXH(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int gxh = 0;
        if (!StringToInt(v, 0, 50000, ref gxh)) return;

        controlmng?.FunActionDWChangeGXH(curent_choose, gxh);
    }

    /// <summary>
    /// Arrives as a boxed int instead of text, so there is no range check here; the value goes
    /// straight to controlmng.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeMenMeiQianH(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.FunActionDWChangeMenMeiQianH(curent_choose, v);
    }
    /// <summary>
    /// Same unchecked boxed-int handling as the front value.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeMenMeiHouH(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.FunActionDWChangeMenMeiHouH(curent_choose, v);
    }
    /// <summary>
    /// pars[0] must hold a boxed Vector2Int, and it is forwarded without any check.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeMenLockPos(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        Vector2Int v = (Vector2Int)pars[0];

        controlmng?.FunActionDWChangeMenLockPos(curent_choose, v);
    }
    #endregion DW

    #region Model
    /// <summary>
    /// Model dimensions arrive as text, with tighter bounds of 10 to 20000. For example, "5" fails
    /// and leaves the model unchanged, while "600" passes.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int width = 0;
        if (!StringToInt(v, 10, 20000, ref width)) return;

        controlmng?.FunActionModelChangeWidth(curent_choose, width);
    }
    /// <summary>
    /// Same bounds, 10 to 20000, as width.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeHeight(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int height = 0;
        if (!StringToInt(v, 10, 20000, ref height)) return;

        controlmng?.FunActionModelChangeHeight(curent_choose, height);
    }
    /// <summary>
    /// Thickness uses the same bounds, 10 to 20000, as the other model dimensions.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeThick(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string v = pars[0] as string;
        if (v == null) return;

        int thick = 0;
        if (!StringToInt(v, 10, 20000, ref thick)) return;

        controlmng?.FunActionModelChangeThick(curent_choose, thick);
    }

    /// <summary>
    /// The three lock commands each forward an integer flag for one axis pair, applied to the
    /// current selection.
    /// </summary>
    protected override void FunActionCmd_House_ModelLockLeftRight(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.FunActionModelLockLeftRight(curent_choose, v);
    }
    protected override void FunActionCmd_House_ModelLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];

        controlmng?.FunActionModelLockUpDown(curent_choose, v);
    }
    protected override void FunActionCmd_House_ModelLockQianHou(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int v = (int)pars[0];
        controlmng?.FunActionModelLockQianHou(curent_choose, v);
    }

    /// <summary>
    /// The proportional-scaling switch is a bool.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeSameProportion(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];
        controlmng?.FunActionModelChangeSameProportion(curent_choose, v);
    }

    /// <summary>
    /// Takes no parameters and acts only on the current selection.
    /// </summary>
    protected override void FunActionCmd_House_ChangeModelStruct(List<object> pars)
    {
        controlmng?.FunActionOnChangeModelStruct(curent_choose);
    }
    protected override void FunActionCmd_House_ChangeModelLight(List<object> pars)
    {
        controlmng?.FunActionOnChangeModelLight(curent_choose);
    }

    /// <summary>
    /// Needs exactly two parameters: an int angle in degrees and a bool that says whether the
    /// change came from a step control. Both are forwarded unchanged.
    /// </summary>
    protected override void FunActionCmd_House_ChangeModelAngle(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int degree = (int)pars[0];
        bool fromStep = (bool)pars[1];

        controlmng?.FunActionCmd_House_OnChangeStraightPrismAngle(curent_choose, degree, fromStep);
    }

    /// <summary>
    /// Because of the as cast, a wrong type in pars[0] gives null data instead of an exception, and
    /// that null is still forwarded. pars[1] must be a boxed bool.
    /// </summary>
    protected override void FunActionCmd_House_AutoLightChange(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        AutoLightHelper.AutoSpotLgihtData data = pars[0] as AutoLightHelper.AutoSpotLgihtData;
        bool m = (bool)pars[1];

        controlmng?.MngAutoLightChoose(curent_choose, data, m);
    }
    #endregion Model

    /// <summary>
    /// The raw parameter list is passed on, and the manager reads it.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigLayerHigh(List<object> pars)
    {
        if (controlmng == null) return;

        controlmng.FunActionChangeLayerHigh(pars);
    }

    /// <summary>
    /// SetThickness is passed as a callback, so the manager can call back into this control after
    /// it handles the values.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigWallThickness(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }

        controlmng.FunActionCmd_Common_ConfigWallThickness(pars, SetThickness);
    }

    /// <summary>
    /// The four show commands each forward one bool that shows or hides one group.
    /// </summary>
    protected override void FunActionCmd_House_ShowOutWall(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];

        controlmng.FunOnChangeShowOutWall(v);
    }
    protected override void FunActionCmd_House_ShowDZG(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];

        controlmng.FunOnChangeShowDZGModel(v);
    }
    protected override void FunActionCmd_House_ShowDWPC(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];

        controlmng.FunOnOnChangeShowPCModel(v);
    }
    protected override void FunActionCmd_House_ShowModel(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];

        controlmng.FunOnChangeShowOtherModels(v);
    }
    /// <summary>
    /// Applies the same flag to all four groups: outer walls, DZG models, bay-window models and
    /// other models.
    /// </summary>
    protected override void FunActionCmd_House_ShowAll(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool v = (bool)pars[0];

        controlmng.FunOnChangeShowOutWall(v);
        controlmng.FunOnChangeShowDZGModel(v);
        controlmng.FunOnOnChangeShowPCModel(v);
        controlmng.FunOnChangeShowOtherModels(v);
    }

    protected override void FunActionCmd_House_ClickModelBuer(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }

        controlmng.FunActionCmd_House_ClickModelBuer(curent_choose);
    }

    /// <summary>
    /// Only a true submit returns the editor to the free state; false leaves the state as it is.
    /// </summary>
    public override void FunActionSubmit(bool v)
    {
        if (v)
        {
            SetState(Scene2DState.free);
        }
    }

    #region TopUI
    /// <summary>
    /// In the toolbar checks, last maps each action to the state byte from ToTopCtrlState. An
    /// action that is already present is left as it is, so the first check to add it wins. Empty
    /// overrides like this one add nothing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// In e_liulan mode, either full-screen state adds no entry. Otherwise, in the free state, any
    /// selection disables the button, and with no selection it is enabled only when CheckIsClear is
    /// false. fill_screen_ui uses just the CheckIsClear rule. Any other state adds nothing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == Scene2DState.fill_screen || drawstate == Scene2DState.fill_screen_ui)
            {
                return;
            }
        }

        EditorActionType type = EditorActionType.e_jietu;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(type, ToTopCtrlState(false));
                return;
            }
            last.Add(type, ToTopCtrlState(!controlmng.CheckIsClear()));
        }
        else if (drawstate == Scene2DState.fill_screen_ui)
        {
            last.Add(type, ToTopCtrlState(!controlmng.CheckIsClear()));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Only in the free state: a selection disables the button; otherwise it is enabled unless the
    /// house is in alone-room mode.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_ditu;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(type, ToTopCtrlState(false));
                return;
            }
            last.Add(type, ToTopCtrlState(!controlmng.CheckIsAloneRoom()));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// Adds the button only in the free state, and enables it according to CheckCanChexiao.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_chexiao;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }

    /// <summary>
    /// Same as the previous check, but enabled according to CheckCanHuanyuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_huanyuan;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }

    /// <summary>
    /// In the free state with nothing selected, the button is enabled only when the plan is neither
    /// clear nor in alone-room mode. With a selection, it is enabled when a model or straight prism
    /// is among the selected objects. For example, selecting only a wall line adds it as disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_mirror_x;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
                return;
            }

            if (CheckChooseCanMirrorX())
            {
                last.Add(type, ToTopCtrlState(true));
                return;
            }
            last.Add(type, ToTopCtrlState(false));
            return;
        }
    }

    /// <summary>
    /// Returns true when the selection holds at least one model or at least one straight prism;
    /// other selected object types do not change the result.
    /// </summary>
    private bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorX_Model())
        {
            return true;
        }

        if (CheckChooseCanMirrorX_StraightPrism())
        {
            return true;
        }

        return false;
    }

    private bool CheckChooseCanMirrorX_Model()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseModel>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanMirrorX_StraightPrism()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseStraightPrism>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same rules as the X mirror.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_mirror_y;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
                return;
            }

            if (CheckChooseCanMirrorY())
            {
                last.Add(type, ToTopCtrlState(true));
                return;
            }
            last.Add(type, ToTopCtrlState(false));
            return;
        }
    }

    private bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorY_Model())
        {
            return true;
        }

        if (CheckChooseCanMirrorY_StraightPrism())
        {
            return true;
        }
        return false;
    }

    private bool CheckChooseCanMirrorY_Model()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseModel>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanMirrorY_StraightPrism()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseStraightPrism>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same enable rules as the mirror buttons, with models and straight prisms the only
    /// rotatable selections.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_rotate;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
                return;
            }

            if (CheckChooseCanRotate())
            {
                last.Add(type, ToTopCtrlState(true));
                return;
            }

            last.Add(type, ToTopCtrlState(false));
            return;
        }
    }

    private bool CheckChooseCanRotate()
    {
        if (CheckChooseCanRotateModel())
        {
            return true;
        }

        if (CheckChooseCanRotateSP())
        {
            return true;
        }

        return false;
    }

    private bool CheckChooseCanRotateModel()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseModel>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanRotateSP()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseStraightPrism>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Unlike the mirror and rotate checks, a selection that cannot be deleted adds no entry at all
    /// instead of a disabled one, so a later check may still set this action.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_delete;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (!CheckChooseCanDelete())
            {
                return;
            }

            last.Add(type, ToTopCtrlState(true));
            return;
        }
    }

    /// <summary>
    /// Checks the object types in order and returns at the first match. Doors/windows, bay windows,
    /// models and straight prisms count in any mode, but wall lines, rooms and wall points count
    /// only outside alone-room mode. For example, in alone-room mode a selection of only a room
    /// returns false.
    /// </summary>
    private bool CheckChooseCanDelete()
    {
        if (CheckChooseCanDeleteDW())
        {
            return true;
        }

        if (CheckChooseCanDeletePC())
        {
            return true;
        }

        // 单房模式下，不可以进行其他图元的删除
        if (!controlmng.CheckIsAloneRoom() && CheckChooseCanDeleteWallLine())
        {
            return true;
        }

        if (!controlmng.CheckIsAloneRoom() && CheckChooseCanDeleteRoom())
        {
            return true;
        }

        if (CheckChooseCanDeleteModel())
        {
            return true;
        }

        if (CheckChooseCanDeleteStraightPrism())
        {
            return true;
        }

        if (!controlmng.CheckIsAloneRoom() && CheckChooseCanDeleteWallPoint())
        {
            return true;
        }

        return false;
    }

    private bool CheckChooseCanDeleteWallPoint()
    {
        var mtla = FindChoose<GLDraw.GLDrawObj2DHouseWallPoint>();
        if (mtla == null || mtla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeleteDW()
    {
        var dwla = FindChoose<GLDraw.GLDrawObj2DHouseDW>();
        if (dwla == null || dwla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeletePC()
    {
        var dwla = FindChoose<GLDraw.GLDrawObj2DHousePC>();
        if (dwla == null || dwla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeleteWallLine()
    {
        var wlla = FindChoose<GLDraw.GLDrawObj2DHouseWallLine>();
        if (wlla == null || wlla.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeleteRoom()
    {
        var roll = FindChoose<GLDraw.GLDrawObj2DHouseRoom>();
        if (roll == null || roll.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeleteModel()
    {
        var modell = FindChoose<GLDraw.GLDrawObj2DHouseModel>();
        if (modell == null || modell.Count == 0)
        {
            return false;
        }

        return true;
    }

    private bool CheckChooseCanDeleteStraightPrism()
    {
        var spl = FindChoose<GLDraw.GLDrawObj2DHouseStraightPrism>();
        if (spl == null || spl.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Like delete, this adds an entry only when the selection can be copied, and a selection that
    /// cannot be copied leaves the action unset.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType type = EditorActionType.e_copy;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (!CheckChooseCanCopy())
            {
                return;
            }

            last.Add(type, ToTopCtrlState(true));
            return;
        }
    }

    /// <summary>
    /// The selection counts as copyable when the model check or the straight-prism check passes, in
    /// that order.
    /// </summary>
    private bool CheckChooseCanCopy()
    {
        if (CheckChooseCanCopyModel())
        {
            return true;
        }

        if (CheckChooseCanCopyStraightPrism())
        {
            return true;
        }

        return false;
    }

    #endregion TopUI
}
