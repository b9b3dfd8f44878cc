/*
 * Turns editor UI commands into calls on controlmng for the 3D house editor, and works out which
 * top toolbar buttons to show. Most command handlers take their arguments from a List<object>,
 * return early when it is null or too short, and cast or parse the first element. They then
 * forward the value with either the whole curent_choose list or GetLastCurentChoose() as the
 * target. Component click and drag handlers switch on ClassifyType; drags first raycast the screen
 * point to find the object under the cursor. The CheckShowUI_Top_CtrlGroup_* overrides fill a
 * shared dictionary, and whichever method writes a key first keeps it.
 */
using BelraDor;
using GLDraw;
using ModelClass;
using UnityEngine;
//使用到数据结构
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using System;
using static AutoLightHelper;

public partial class HouseEditorControl3D : EditorControl3D
{
    /// <summary>
    /// Expects pars[0] to be a boxed bool. The current selection is read into a local before the
    /// call, so controlmng receives the list as it was when the command arrived. The callback
    /// clears the selection through AddCurentChoose(null); when it runs is up to controlmng.
    /// </summary>
    protected override void FunActionCmd_Alone(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // A direct unboxing cast, so a non-bool first element throws InvalidCastException here and
        // nothing further runs.
        bool open_alone = (bool)pars[0];
        var choose = this.curent_choose;
        controlmng?.FunActionCmd_Alone(choose, open_alone,()=> {
            AddCurentChoose(null);
        });
    }
    protected override void FunActionCmd_ModelLight(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // Like the handler above, this needs pars[0] to be a boxed bool; the flag goes to
        // SetOpenModelLightInfo without touching the selection.
        bool open_model_light = (bool)pars[0];
        SetOpenModelLightInfo(open_model_light);
    }
    /// <summary>
    /// Toggles between the full-screen states and free. Both fill_screen and fill_screen_ui go back
    /// to free, free goes to fill_screen, and any other state is left as it is. pars is never read,
    /// so a null list is fine.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if (this.drawstate == Scene3DState.fill_screen || this.drawstate == Scene3DState.fill_screen_ui)
        {
            SetState(Scene3DState.free);
            return;
        }
        else if (this.drawstate == Scene3DState.free)
        {
            SetState(Scene3DState.fill_screen);
        }
    }
    /// <summary>
    /// This handler checks the element's type with `is int` before casting. A string "1" therefore
    /// returns silently instead of throwing.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
        {
            return;
        }
        if (!(pars[0] is int))
        {
            return;
        }
        int lock_up_down = (int)pars[0];
        controlmng.FunActionChangePCLockUpDown(curent_choose, lock_up_down);
    }
    /// <summary>
    /// Takes the height as text. Nothing is sent unless StringToInt accepts it with the bounds 1
    /// and 5000. A non-string element becomes null through `as`, and what happens then is up to
    /// StringToInt.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
        {
            return;
        }
        int value = 0;
        if (!StringToInt(pars[0] as string, 1, 5000, ref value))
        {
            return;
        }
        // Mathf.Abs turns any negative parsed value into its magnitude, for example -20 into 20,
        // before it reaches the manager.
        value = Mathf.Abs(value);
        controlmng.FunActionChangePCHeight(curent_choose, value);
    }
    /// <summary>
    /// Same flow as the height handler, but with a lower bound of 0 instead of 1, so a start height
    /// of zero can get through. The value goes to FunActionChangePCStringHeight.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCStartHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
        {
            return;
        }
        int value = 0;
        if (!StringToInt(pars[0] as string, 0, 5000, ref value))
        {
            return;
        }
        value = Mathf.Abs(value);
        controlmng.FunActionChangePCStringHeight(curent_choose, value);
    }
   
    /// <summary>
    /// Type-checks pars[0] as bool and targets GetLastCurentChoose() rather than the whole
    /// selection list. The sibling handler below follows the same pattern.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
        {
            return;
        }
        if (!(pars[0] is bool))
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunActionCmd_House_ChangeYJXHave(GetLastCurentChoose(), b);
    }
    protected override void FunActionCmd_House_ChangeTJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
        {
            return;
        }
        if (!(pars[0] is bool))
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunActionCmd_House_ChangeTJXHave(GetLastCurentChoose(), b);
    }
    
    /// <summary>
    /// 拓荒定位高上下
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_House_DWLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // Unchecked unboxing cast of pars[0] to int. Because controlmng is called with ?., a null
        // manager makes this a no-op.
        int lock_up_down = (int)pars[0];
        controlmng?.MngChangeDWLockUpDown(curent_choose, lock_up_down);
    }
    /// <summary>
    /// 拓荒定位高贴墙或离墙
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_House_DWLockStartEnd(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int lock_start_end = (int)pars[0];
        controlmng?.FunActionDWLockStartEnd(curent_choose, lock_start_end);
    }
    /// <summary>
    /// Parses the text with the bounds 1 to 4000. The explicit null check on v means a non-string
    /// argument returns before StringToInt is called.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeHeight(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int height = 0;
        if (!StringToInt(v, 1, 4000, ref height))
        {
            return;
        }
        controlmng?.FunActionDWChangeHeight(curent_choose, height);
    }
    /// <summary>
    /// Same guard and parse as the height handler, with a minimum of 1, so a width of 0 is not
    /// sent.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeWidth(List<object> pars)
    {

        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int outvalue = 0;
        if (!StringToInt(v, 1, 4000, ref outvalue))
        {
            return;
        }
        controlmng?.FunActionDWChangeWidth(curent_choose, outvalue);
    }
    /// <summary>
    /// Unlike the height and width handlers, the lower bound here is 0, so zero is a value that can
    /// be passed on.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeLDG(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int outvalue = 0;
        if (!StringToInt(v, 0, 4000, ref outvalue))
        {
            return;
        }
        controlmng?.FunActionDWChangeLDG(curent_choose, outvalue);
    }
    /// <summary>
    /// Uses the same 0 to 4000 bounds as the handler above.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeGXH(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int outvalue = 0;
        if (!StringToInt(v, 0, 4000, ref outvalue))
        {
            return;
        }
        controlmng?.FunActionDWChangeGXH(curent_choose, outvalue);
    }
    /// <summary>
    /// The argument comes in as a boxed int, not text, so no StringToInt range check is applied.
    /// Any int value reaches the manager.
    /// </summary>
    protected override void FunActionCmd_House_DWChangeMenMeiQianH(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int say_hello = (int)pars[0];
        controlmng?.FunActionDWChangeMenMeiQianH(curent_choose, say_hello);
    }

    protected override void FunActionCmd_House_DWChangeMenMeiHouH(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int say_hello = (int)pars[0];
        controlmng?.FunActionDWChangeMenMeiHouH(curent_choose, say_hello);
    }
    protected override void FunActionCmd_House_DWChangeMenLockPos(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // Unboxes pars[0] as Vector2Int; any other boxed type throws before the manager is called.
        Vector2Int v = (Vector2Int)pars[0];
        controlmng?.FunActionDWChangeMenLockPos(curent_choose, v);
    }
    /// <summary>
    /// Model sizes use a wider range than the DW handlers, 10 to 20000. The target is
    /// GetLastCurentChoose() instead of the full selection.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int width = 0;
        if (!StringToInt(v, 10, 20000, ref width))
        {
            return;
        }
        controlmng?.FunActionModelChangeWidth(GetLastCurentChoose(), width);
    }
    /// <summary>
    /// Same validation and target as the width handler, with the bounds 10 to 20000.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeHeight(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int height = 0;
        if (!StringToInt(v, 10, 20000, ref height))
        {
            return;
        }
        controlmng?.FunActionModelChangeHeight(GetLastCurentChoose(), height);
    }
    /// <summary>
    /// Same validation and target as the width handler, with the bounds 10 to 20000.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeThick(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string v = pars[0] as string;
        if (v == null)
        {
            return;
        }
        int thick = 0;
        if (!StringToInt(v, 10, 20000, ref thick))
        {
            return;
        }
        controlmng?.FunActionModelChangeThick(GetLastCurentChoose(), thick);
    }
    /// <summary>
    /// This handler and the two after it forward a raw int lock mode for one axis, without any
    /// range check, to the manager together with GetLastCurentChoose().
    /// </summary>
    protected override void FunActionCmd_House_ModelLockLeftRight(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int v = (int)pars[0];
        controlmng?.FunActionModelLockLeftRight(GetLastCurentChoose(), v);
    }
    protected override void FunActionCmd_House_ModelLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int v = (int)pars[0];
        controlmng?.FunActionModelLockUpDown(GetLastCurentChoose(), v);
    }
    protected override void FunActionCmd_House_ModelLockQianHou(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        int v = (int)pars[0];
        controlmng?.FunActionModelLockQianHou(GetLastCurentChoose(), v);
    }



    /// <summary>
    /// Forwards a bool toggle for proportional resizing; the cast throws if pars[0] is not a boxed
    /// bool.
    /// </summary>
    protected override void FunActionCmd_House_ModelChangeSameProportion(List<object> pars)
    {

        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool v = (bool)pars[0];
        controlmng?.FunActionModelChangeSameProportion(GetLastCurentChoose(), v);
    }
    /// <summary>
    /// Ignores pars entirely and passes the whole current selection; the same holds for the light
    /// handler below.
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
    /// Requires exactly two elements. A list of one or three returns. With two, pars[0] is unboxed
    /// as the int index and pars[1] as the bool is_all flag.
    /// </summary>
    protected override void FunActionCmd_House_ChangeModelAngle(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        int index = (int)pars[0];
        bool is_all = (bool)pars[1];
        controlmng?.FunActionCmd_House_OnChangeStraightPrismAngle(GetLastCurentChoose(), index, is_all);
    }


    protected override void FunActionCmd_House_AutoLightChange(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        // The `as` cast means a wrong type yields a null data object, which is still forwarded.
        // The bool in pars[1] is unboxed directly.
        AutoSpotLgihtData data =pars[0] as AutoSpotLgihtData;
        bool is_all = (bool)pars[1];
        controlmng?.MngAutoLightChoose(GetLastCurentChoose(), data, is_all);
    }
    /// <summary>
    /// The base implementation runs first, then the manager acts on the whole current selection.
    /// </summary>
    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        controlmng?.FunActionCmd_House_ClickRotateUV(this.curent_choose);
    }
    /// <summary>
    /// Raycasts from screen position v (z = 0) to find the object under the drop point, along with
    /// its ModelAttrModifier. A drop on empty space returns without calling the manager.
    /// </summary>
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        ModelAttrModifier obj_model = null;
        var obj = CheckRayObj(new Vector3(v.x, v.y), ref obj_model);
        if (obj ==null)
        {
            return;
        }
        controlmng?.FunActionCmd_House_DragRotateUV(obj,obj_model);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        controlmng?.MngZoomMeshUV(curent_choose);
    }
    /// <summary>
    /// Same raycast as the rotate drag, but there is no null check, so the manager receives obj
    /// even when nothing was hit.
    /// </summary>
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        ModelAttrModifier obj_model = null;
        var obj= CheckRayObj(new Vector3(v.x, v.y), ref obj_model );
        controlmng?.FunActionCmd_House_DragZoomUV(obj,obj_model);
    }

    /// <summary>
    /// The base call happens before the null check, so base runs even for a null component.
    /// </summary>
    protected override void FunActionCmd_House_Click_PSB_FGB(BasicComponent bc)
    {
        base.FunActionCmd_House_Click_PSB_FGB(bc);
        if (bc == null)
        {
            return;
        }
        this.controlmng?.FunActionCmd_House_Click_PSB_FGB(curent_choose, bc);
    }

    /// <summary>
    /// Uses the CheckRayObj overload that also reports the hit point. hit_pos starts as null and is
    /// forwarded as whatever the raycast leaves in it.
    /// </summary>
    protected override void FunActionCmd_House_DragEnd_PSB_FGB(BasicComponent bc, Vector2 v)
    {
        base.FunActionCmd_House_DragEnd_PSB_FGB(bc, v);
        Vector3? hit_pos = null;
       
        ModelAttrModifier obj_model = null;
        var obj = CheckRayObj(new Vector3(v.x, v.y), ref obj_model,ref hit_pos);
        controlmng?.FunActionCmd_House_Drag_PSB_FGB(obj,bc,obj_model,hit_pos);

    }

    /// <summary>
    /// After the base call, only some categories do anything: 纹理, 模型/自定义模型, 整柜, 材质, 规则, 造型, 模型组,
    /// the three 线条_ types, 格栅模板, 异形拼板 and 拼砖模板. Every other case, and default, is a no-op.
    /// Texture, material, line and template replacements act on the whole curent_choose. Model,
    /// cabinet and group replacements use GetLastCurentChoose() and reselect the objects handed
    /// back through the callback.
    /// </summary>
    protected override void FunActionCmd_Common_ClickComponent(BasicComponent compontentConfig, ModelClass.ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(compontentConfig, arg2, arg3);
        switch (arg2)
        {
            case ModelClass.ClassifyType.噪音:
                break;
            case ModelClass.ClassifyType.温度:
                break;
            case ModelClass.ClassifyType.PM25:
                break;
            case ModelClass.ClassifyType.CO2:
                break;
            case ModelClass.ClassifyType.座席:
                break;
            case ModelClass.ClassifyType.定向天花:
                break;
            case ModelClass.ClassifyType.地物:
                break;
            case ModelClass.ClassifyType.特殊_立柱:
                break;
            case ModelClass.ClassifyType.特殊_一件移动:
                break;
            case ModelClass.ClassifyType.特殊_噪音LED:
                break;
            case ModelClass.ClassifyType.特殊_CO2LED:
                break;
            case ModelClass.ClassifyType.特殊_PM25LED:
                break;
            case ModelClass.ClassifyType.特殊_温度LED:
                break;
            case ModelClass.ClassifyType.特殊_分体线槽:
                break;
            case ModelClass.ClassifyType.特殊_线缆槽盒:
                break;
            case ModelClass.ClassifyType.None:
                break;
            case ModelClass.ClassifyType.纹理:
                // controlmng is called without ?. throughout this switch.
                this.controlmng.MngReplaceTextureClick(this.curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.模型:
            case ModelClass.ClassifyType.自定义模型:
                this.controlmng.MngReplaceModelClick(this.GetLastCurentChoose(), compontentConfig,(List<GLDrawObj3D> objs)=> {
                    SetCurentChoose(objs);
                });
                break;
            case ModelClass.ClassifyType.整柜:
                // arg3, the optional 3D position given with the click, is passed to the cabinet
                // replacement only.
                this.controlmng.MngReplaceDZGClick(this.GetLastCurentChoose(), compontentConfig,arg3, (List<GLDrawObj3D> objs) => {
                    SetCurentChoose(objs);
                });
                break;
            case ModelClass.ClassifyType.材质:
                this.controlmng.MngReplaceMaterailClick(this.curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.规则:
                // The callback returns mesh kits rather than draw objects. FindDrawObj3DKits maps
                // them back to draw objects before they are selected. An empty or null list leaves
                // the current selection unchanged.
                this.controlmng.MngReplaceCustomCombinationClick(this.curent_choose, compontentConfig, (List<NewPlaneMeshKit> choose)=> {
                    if (choose!=null && choose.Count >0)
                    {
                        var new_curent = FindDrawObj3DKits(choose);
                        SetCurentChoose(new_curent, true);
                    }
                });
                break;
            case ModelClass.ClassifyType.造型:
                // Same mapping as the 规则 case, but the callback returns CPlane objects.
                this.controlmng.MngReplaceCustomDataClick(this.curent_choose, compontentConfig, (List<CPlane> choose) => {
                    if (choose!=null && choose.Count >0)
                    {
                        var new_curent = FindDrawObj3DKits(choose);
                        SetCurentChoose(new_curent, true);
                    }
                });
                break;
            case ModelClass.ClassifyType.模型组:
                this.controlmng.MngReplaceGroupModelClick(this.GetLastCurentChoose(), compontentConfig, (List<GLDrawObj3D> objs) =>
                {
                    SetCurentChoose(objs);
                });
                break;
            case ModelClass.ClassifyType.线条_阴角线:
                this.controlmng.MngReplaceYJXDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.线条_踢脚线:
                this.controlmng.MngReplaceTJXDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.线条_平线:
                this.controlmng.MngReplacePXDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.格栅模板:
                this.controlmng.MngReplaceSpellPlateFillWayDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.异形拼板:
                this.controlmng.MngReplaceSpellPlateFangAnDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.拼砖模板:
                this.controlmng.MngReplacePinZhuanDataClick(curent_choose, compontentConfig);
                break;
            case ModelClass.ClassifyType.列柜:
                break;
            case ModelClass.ClassifyType.配色包:
                break;
            case ModelClass.ClassifyType.移门DIY:
                break;
            case ModelClass.ClassifyType.场景:
                break;
            case ModelClass.ClassifyType.风格包:
                break;
            case ModelClass.ClassifyType.异形板件:
                break;
            case ModelClass.ClassifyType.背景:
                break;
            case ModelClass.ClassifyType.结构:
                break;
            case ModelClass.ClassifyType.拼砖:
                break;
            case ModelClass.ClassifyType.钣金件:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles a component dropped at screen point arg3. Each active case first raycasts that
    /// point, with z set to 0, and then hands the hit object, its ModelAttrModifier and the hit
    /// position to the manager. 规则, 造型 and the three 线条_ cases use CheckRayObjMesh; the rest use
    /// CheckRayObj. The categories that are no-ops on click are no-ops here too.
    /// </summary>
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent compontentConfig, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(compontentConfig, arg2, arg3, arg4);
        Vector3? hit_pos = null;
        ModelAttrModifier obj_model = null;
        GLDrawObj3D obj = null;
        Vector3 mouse_pos_sp = new Vector3(arg3.x, arg3.y, 0);
        switch (arg2)
        {
            case ModelClass.ClassifyType.噪音:
                break;
            case ModelClass.ClassifyType.温度:
                break;
            case ModelClass.ClassifyType.PM25:
                break;
            case ModelClass.ClassifyType.CO2:
                break;
            case ModelClass.ClassifyType.座席:
                break;
            case ModelClass.ClassifyType.定向天花:
                break;
            case ModelClass.ClassifyType.地物:
                break;
            case ModelClass.ClassifyType.特殊_立柱:
                break;
            case ModelClass.ClassifyType.特殊_一件移动:
                break;
            case ModelClass.ClassifyType.特殊_噪音LED:
                break;
            case ModelClass.ClassifyType.特殊_CO2LED:
                break;
            case ModelClass.ClassifyType.特殊_PM25LED:
                break;
            case ModelClass.ClassifyType.特殊_温度LED:
                break;
            case ModelClass.ClassifyType.特殊_分体线槽:
                break;
            case ModelClass.ClassifyType.特殊_线缆槽盒:
                break;
            case ModelClass.ClassifyType.None:
                break;
            case ModelClass.ClassifyType.纹理:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceTextureDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.模型:
            case ModelClass.ClassifyType.自定义模型:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                // The callback receives the created ModelGroupCtl list and wraps it in a new
                // GLDrawObj3DHouseModel. It moves that model to the drop point, completes the move
                // with MoveModelDragUp, and selects it. Only after that does it run the manager's
                // callback, followed by CheckChooseState(true). The callback therefore sees the
                // new model already placed and selected.
                this.controlmng.MngReplaceOrAddModelDrag(obj, obj_model, hit_pos, compontentConfig, (List<ModelGroupCtl> objs, Action callback) =>
                {
                    var model = new GLDrawObj3DHouseModel(this, objs);
                    MoveModelDrag(model, mouse_pos_sp);
                    MoveModelDragUp(model);
                    SetCurentChoose(new List<GLDrawObj3D>() { model }, true);
                    if (callback != null)
                    {
                        callback();
                    }
                    CheckChooseState(true);
                });
                break;
            case ModelClass.ClassifyType.整柜:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                // Only the hit object and arg4, the optional 3D drop position, are passed on. The
                // obj_model and hit_pos filled by the raycast are not used in this case.
                controlmng.MngAddDZGDrag(obj, compontentConfig, arg4, (List<ModelGroupCtl> objs, Action callback) =>
                {
                    var model = new GLDrawObj3DHouseModel(this, objs);
                    MoveModelDrag(model, mouse_pos_sp);
                    MoveModelDragUp(model);
                    SetCurentChoose(new List<GLDrawObj3D>() { model }, true);
                    if (callback != null)
                    {
                        callback();
                    }
                    CheckChooseState(true);
                });
                break;
            case ModelClass.ClassifyType.材质:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceMaterailDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.规则:
                // The mesh-level raycast is used here, presumably so that the hit resolves to a
                // surface the rule can apply to. Returned kits are mapped back to draw objects and
                // selected only when the list is non-empty.
                obj = CheckRayObjMesh(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceCustomCombinationDrag(obj, obj_model, hit_pos, compontentConfig, (List<NewPlaneMeshKit> choose)=> {
                    if (choose != null && choose.Count > 0)
                    {
                        var new_curent = FindDrawObj3DKits(choose);
                        SetCurentChoose(new_curent, true);
                    }                    
                });
                break;
            case ModelClass.ClassifyType.造型:
                obj = CheckRayObjMesh(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceCustomDataDrag(obj, obj_model, hit_pos, compontentConfig, (List<CPlane> choose) => {
                    if (choose != null && choose.Count > 0)
                    {
                        var new_curent = FindDrawObj3DKits(choose);
                        SetCurentChoose(new_curent, true);
                    }
                });
                break;
            case ModelClass.ClassifyType.模型组:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                // Like the 整柜 case, only obj is passed from the raycast. The new group is placed
                // and selected in the same order as in the model case.
                this.controlmng.MngAddGroupModelDrag(obj, compontentConfig, (List<ModelGroupCtl> objs, Action callback) =>
                {
                    var model = new GLDrawObj3DHouseModel(this, objs);
                    MoveModelDrag(model, mouse_pos_sp);
                    MoveModelDragUp(model);
                    SetCurentChoose(new List<GLDrawObj3D>() { model }, true);
                    if (callback != null)
                    {
                        callback();
                    }
                    CheckChooseState(true);
                });
                break;
            case ModelClass.ClassifyType.线条_阴角线:
                obj = CheckRayObjMesh(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceYJXDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.线条_踢脚线:
                obj = CheckRayObjMesh(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceTJXDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.线条_平线:
                obj = CheckRayObjMesh(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplacePXDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.格栅模板:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceSpellPlateFillWayDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.异形拼板:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplaceSpellPlateFangAnDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.拼砖模板:
                obj = CheckRayObj(mouse_pos_sp, ref obj_model, ref hit_pos);
                this.controlmng.MngReplacePinZhuanDataDrag(obj, obj_model, hit_pos, compontentConfig);
                break;
            case ModelClass.ClassifyType.列柜:
                break;
            case ModelClass.ClassifyType.配色包:
                break;
            case ModelClass.ClassifyType.移门DIY:
                break;
            case ModelClass.ClassifyType.场景:
                break;
            case ModelClass.ClassifyType.风格包:
                break;
            case ModelClass.ClassifyType.异形板件:
                break;
            case ModelClass.ClassifyType.背景:
                break;
            case ModelClass.ClassifyType.结构:
                break;
            case ModelClass.ClassifyType.拼砖:
                break;
            case ModelClass.ClassifyType.钣金件:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Requires exactly two elements: pars[0] is unboxed as the camera position (Vector3) and
    /// pars[1] as its rotation (Quaternion), in that order, before SetTrans applies them.
    /// </summary>
    protected override void FunActionCmd_House_RecordUpdateCameraTran(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        Vector3 p = (Vector3)pars[0];
        Quaternion q = (Quaternion)pars[1];
        SetTrans(p, q);
    }

    /// <summary>
    /// Ignores pars and calls controlmng without a null check.
    /// </summary>
    protected override void FunActionCmd_Common_ChangedModel(List<object> pars)
    {
        controlmng.FunActionCmd_Common_ChangedModel();
    }

    protected override void FunActionCmd_House_ShowOutWall(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool visible = (bool)pars[0];
        controlmng.FunOnChangeShowOutWall(visible);
    }
    protected override void FunActionCmd_House_ShowDZG(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool visible = (bool)pars[0];
        controlmng.FunOnChangeShowDZGModel(visible);
    }
    protected override void FunActionCmd_House_ShowDWPC(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool visible = (bool)pars[0];
        controlmng.FunOnOnChangeShowPCModel(visible);
    }
    protected override void FunActionCmd_House_ShowModel(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool visible = (bool)pars[0];
        controlmng.FunOnChangeShowOtherModels(visible);
    }
    /// <summary>
    /// 一键开关全部模型
    /// </summary>
    protected override void FunActionCmd_House_ShowAll(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool visible = (bool)pars[0];
        controlmng.FunOnChangeShowOutWall(visible);
        controlmng.FunOnChangeShowDZGModel(visible);
        controlmng.FunOnOnChangeShowPCModel(visible);
        controlmng.FunOnChangeShowOtherModels(visible);
    }
    /// <summary>
    /// 推荐模型的处理
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_House_ClickModelBuer(List<object> pars)
    {
        if (controlmng==null)
        {
            return;
        }
        controlmng.FunActionCmd_House_ClickModelBuer(curent_choose);
    }

    /// <summary>
    /// Skips entirely while browsing (e_liulan) in either full-screen state. A key already in last
    /// is left alone, so the first writer wins. In free state the entry is built from
    /// ToTopCtrlState(false) when something is selected and from ToTopCtrlState(true) otherwise. In
    /// fill_screen_ui it is always built from true. In fill_screen outside browse mode no entry is
    /// added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (this.drawstate == Scene3DState.fill_screen || this.drawstate == Scene3DState.fill_screen_ui)
            {
                return;
            }            
        }
        EditorActionType t = EditorActionType.e_quality;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(t, ToTopCtrlState(false));
            }
            else
            {
                last.Add(t, ToTopCtrlState(true));
            }
        }
        else
        {
            if (this.drawstate == Scene3DState.fill_screen_ui)
            {
                last.Add(t, ToTopCtrlState(true));
            }

        }
    }

    /// <summary>
    /// Adds nothing to last and does not call the base method.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// Same state logic as the quality button, except that with no selection, and in
    /// fill_screen_ui, the flag is !controlmng.CheckIsClear() instead of a constant true.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (this.drawstate == Scene3DState.fill_screen || this.drawstate == Scene3DState.fill_screen_ui)
            {
                return;
            }
        }
        EditorActionType t = EditorActionType.e_jietu;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(t, ToTopCtrlState(false));
            }
            else
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
        }
        else
        {
            if (this.drawstate == Scene3DState.fill_screen_ui)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
        }
    }

    /// <summary>
    /// Only the free state adds an entry. A selection gives ToTopCtrlState(false), and otherwise
    /// the flag follows !CheckIsClear(); full-screen states add nothing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_render;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(t, ToTopCtrlState(false));
            }
            else
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
        }
    }

    /// <summary>
    /// Adds nothing to last and does not call the base method.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
       
    }

    /// <summary>
    /// Returns before any other check unless CheckIsPC_HDRP() is true, so on other setups no record
    /// entry is ever added. Past that, the logic matches the render button.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
        if (!CheckIsPC_HDRP())
        {
            return;
        }
        EditorActionType t = EditorActionType.e_record;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(t, ToTopCtrlState(false));
            }
            else
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
        }
    }

    /// <summary>
    /// Only in free state, with the flag taken straight from CheckCanChexiao(); the current
    /// selection plays no part.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_chexiao;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }

    /// <summary>
    /// Mirrors the handler above, with the flag taken from CheckCanHuanyuan().
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_huanyuan;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }


    /// <summary>
    /// With nothing selected, the flag is true only when the scene is not clear and is not an alone
    /// room. With a selection, it follows CheckChooseCanMirrorX(). Outside free state no entry is
    /// added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_x;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (this.drawstate == Scene3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
            }
            else
            {
                if (CheckChooseCanMirrorX())
                {
                    last.Add(t, ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, ToTopCtrlState(false));
                }
            }
        }
    }


    /// <summary>
    /// Returns true when the selection holds at least one house model. It then tries kits;
    /// evaluation stops at the first check that succeeds.
    /// </summary>
    private bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorXModel())
        {
            return true;
        }
        if (CheckChooseCanMirrorXKit())
        {
            return true;
        }
        return false;

    }
    
    /// <summary>
    /// True exactly when FindChoose&lt;GLDrawObj3DHouseModel&gt;() returns a non-null, non-empty
    /// list. A null result counts as no models selected.
    /// </summary>
    private bool CheckChooseCanMirrorXModel()
    {
        var lists = FindChoose<GLDrawObj3DHouseModel>();
        if (lists == null || lists.Count == 0)
        {
            return false;
        }
        return true;
    }

}
