/*
 * Decides, for each top-toolbar action, whether it gets an entry in the `last` map of toolbar
 * control states, based on what is currently selected in the editor. Each
 * CheckShowUI_Top_CtrlGroup_* override returns early if its action already has an entry, acts only
 * while drawstate is 0, and then adds the action with a state built by ToTopCtrlState. The
 * decision comes from private CheckChooseCan* predicates that read the selection through
 * FindChoose<T>, GetLastCurentChoose or curent_choose directly, and that chain sub-checks so the
 * first one that passes wins. Some actions get an explicit disabled entry when their check fails,
 * while the rest are simply left out of the map. Several overrides have empty bodies and add
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using GLDraw;

//编辑器控制器(1.获取控制区绘制请求队列（合并控制区状态）2.绘制内容接受和处理监听返回接口队列3.按照ctrlstate来操作控制区状态)
public partial class HouseEditorControl3D : EditorControl3D
{
    #region 检测  
    #region 矢量合拼    
    /// <summary>
    /// Returns true when at least one GLDrawObj3DHouseKit is in the selection; a null list from
    /// FindChoose is treated the same as an empty one.
    /// </summary>
    bool CheckChooseCanMirrorXKit()
    {
        //选中的围合物体系列(是否有围合板块系列)
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }    
    #endregion
                                     
    #region 对称    
    /// <summary>
    /// Unlike most actions here, mirror-Y always records a state once drawstate is 0, either
    /// enabled or explicitly disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_mirror_y;

        // Dictionary.Add throws on an existing key, so this guard prevents that and also keeps
        // whatever state an earlier check already stored for this action.
        if (last.ContainsKey(action))
        {
            return;
        }

        // Outside drawstate 0 nothing is added, so the action stays out of the map entirely.
        if (drawstate == 0)
        {
            // With nothing selected, the state comes from the control manager: enabled only when
            // it reports neither CheckIsClear nor CheckIsAloneRoom.
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(action, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
                return;
            }
            else
            {                
                if (CheckChooseCanMirrorY())
                {
                    last.Add(action, ToTopCtrlState(true));
                    return;
                }
                else
                {
                    last.Add(action, ToTopCtrlState(false));
                    return;
                }
            }

        }
    }
    /// <summary>
    /// Passes if any model is selected, or else if any kit is selected; for example, a door plus a
    /// model passes through the model check.
    /// </summary>
    bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorYModel())
        {
            return true;
        }

        if (CheckChooseCanMirrorYKit())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanMirrorYModel()
    {       
        //选中的模型系列 有。
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }
    bool CheckChooseCanMirrorYKit()
    {
        //选中的围合物体系列(没有围合板块系列)
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
       
        return true;
    }
    #endregion
    #region 旋转    
    /// <summary>
    /// Same shape as the mirror-Y check: while drawstate is 0 the rotate entry is always written.
    /// It is enabled for any selected model or kit, disabled for any other non-empty selection, and
    /// tied to the control manager's clear/lone-room state when nothing is selected.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_rotate;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(action, ToTopCtrlState(!controlmng.CheckIsClear() && !controlmng.CheckIsAloneRoom()));
                return;
            }
            else
            {
                if(CheckChooseCanRotate())
                {
                    last.Add(action, ToTopCtrlState(true));
                    return;
                }
                else
                {
                    last.Add(action, ToTopCtrlState(false));
                    return;
                }
            }

        }
    }
    bool CheckChooseCanRotate()
    {
        if (CheckChooseCanRotateModel())
        {
            return true;
        }

        if (CheckChooseCanRotateKit())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanRotateModel()
    {
        //选中的模型系列 有。
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }
    bool CheckChooseCanRotateKit()
    {
        //选中的围合物体系列(没有围合板块系列)
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }
    #endregion
    #region 框选    
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion
    #region 同款特效合拼    
    /// <summary>
    /// This entry is added only when the check passes; on failure nothing is written, so the action
    /// stays absent rather than disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_tongkuan;

        if (last.ContainsKey(action))
        {
            return;
        }        

        if (drawstate == 0)
        {
            if (CheckChooseCanTongKuan())
            {
                last.Add(action, ToTopCtrlState(true));
            }

        }
    }
    /// <summary>
    /// Either two or more selected meshes, or a qualifying set of kits, enable it.
    /// </summary>
    bool CheckChooseCanTongKuan()
    {
        if (CheckChooseCanTongKuanAre())
        {
            return true;
        }

        if (CheckChooseCanTongKuanKit())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanTongKuanAre()
    {       
        List<GLDrawObj3DHouseMesh> list = FindChoose<GLDrawObj3DHouseMesh>();
        // Only a null list is rejected here; an empty or single-mesh list falls through to the
        // count test below and fails it.
        if (list == null)
        {
            return false;
        }

        //围合体系列必须达到2个及以上才能同款
        if(list.Count >= 2)
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanTongKuanKit()
    {        
        //选中的围合物体系列(没有围合板块系列)
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        // At least two selected kits are needed before any shape test is done.
        if (list == null || list.Count <= 1)
        {
            return false;
        }
        
        List<NewPlaneMeshKit> planemeshkits = new List<NewPlaneMeshKit>();
        //判断是否都是单个的矩形(输出有底的矩形围合板块物体)
        //矩形围合板块不允许嵌入拼花
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit h_kit = list[i];
            if (h_kit != null && h_kit.mng != null)
            {               
                planemeshkits.Add(h_kit.mng);
            }
        }
        if ( planemeshkits == null || planemeshkits.Count <= 1 )
        {
            return false;
        } 

        // Only the first collected kit decides which rule applies below; the other kits do not
        // affect which branch is taken.
        NewPlaneMeshKit f_kit = planemeshkits[0];
        if (f_kit == null) 
        {
            return false;
        }

        //清空                    
        if (f_kit.CheckIsClearChild())
        {
            return planemeshkits.Count > 1;
        }
        // For a rectangular first kit, the list is passed by ref to CheckRemoveNoRect and then
        // CheckRemoveChildsKits, which can shrink it, and at least two kits must remain. Example:
        // three kits where one is dropped by each filter leave one, so the result is false.
        if (f_kit.CheckIsRect())
        {               
            //去除非矩形
            NewPlaneMeshKit.CheckRemoveNoRect(ref planemeshkits);
            //去除子类
            NewPlaneMeshKit.CheckRemoveChildsKits(ref planemeshkits);
            if (planemeshkits == null || planemeshkits.Count <= 1)
            {
                return false;
            }                

            return true;
        }

        // A first kit that is neither clear-child nor rectangular disables the action, whatever
        // the other kits are.
        return false;
    }
    #endregion

    #region 填补vc    
    /// <summary>
    /// UV fill is offered whenever any mesh is selected; otherwise no entry is written.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_uvfill;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (CheckChooseCanFillUV())
            {
                last.Add(action, ToTopCtrlState(true));
            }

        }
    }
    bool CheckChooseCanFillUV()
    {        
        List<GLDrawObj3DHouseMesh> list = FindChoose<GLDrawObj3DHouseMesh>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 取消vc
    /// <summary>
    /// Uses the same any-mesh test as UV fill, so while drawstate is 0 both entries appear together
    /// or are both absent.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_un_uvfill;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (CheckChooseCanUnFillUV())
            {
                last.Add(action, ToTopCtrlState(true));
            }

        }
    }
    bool CheckChooseCanUnFillUV()
    {
        List<GLDrawObj3DHouseMesh> list = FindChoose<GLDrawObj3DHouseMesh>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 全选
    /// <summary>
    /// Select-all reads GetLastCurentChoose rather than curent_choose, and is offered only when
    /// that list is non-empty.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_choose_all;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (CheckChooseCanChooseAll())
            {
                last.Add(action, ToTopCtrlState(true));
            }

        }
    }
    bool CheckChooseCanChooseAll()
    {
        List<GLDrawObj3D> list =  GetLastCurentChoose();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        
        return true;
    }
    #endregion
    #region 反选
    /// <summary>
    /// Invert-selection uses the same non-empty GetLastCurentChoose test as select-all.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_choose_other;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (CheckChooseCanChooseOther())
            {
                last.Add(action, ToTopCtrlState(true));
            }

        }
    }
    bool CheckChooseCanChooseOther()
    {
        List<GLDrawObj3D> list = GetLastCurentChoose();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 铺砌        
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
        
    }        
    #endregion
    #region 挂画
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {

    }
    #endregion
    #region 合并    
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {

    }
    #endregion

    #region 拆分
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {

    }
    #endregion    
    #region 均分    
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion

    #region 删除    
    /// <summary>
    /// Delete is added only when some deletable category is selected; there is never an explicit
    /// disabled entry.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_delete;

        if (last.ContainsKey(action))
        {
            return;
        }
        if (drawstate == 0)
        {
            if (!CheckChooseCanDelete())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Tries each category check in turn and returns at the first that passes, so the result is
    /// true if any single check passes.
    /// </summary>
    bool CheckChooseCanDelete()
    {
        if (CheckChooseCanDeleteMeshModel())
        {
            return true;
        }

        if (CheckChooseCanDeleteDW())
        {
            return true;
        }

        if (CheckChooseCanDeletePC())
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

        if (CheckChooseCanDeleteHQB())
        {
            return true;
        }

        if (CheckChooseCanDeleteKit())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanDeleteMeshModel()
    {
        return false;
    }
    /// <summary>
    /// A door or a window alone is enough; windows are queried only when no door is selected.
    /// </summary>
    bool CheckChooseCanDeleteDW()
    {
        //选中的门窗系列 有。
        List<GLDrawObj3DHouseDoor> list = FindChoose<GLDrawObj3DHouseDoor>();
        if (list != null && list.Count > 0)
        {
            return true;
        }
        List<GLDrawObj3DHouseWindow> list1 = FindChoose<GLDrawObj3DHouseWindow>();
        if (list1 != null && list1.Count > 0)
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanDeletePC()
    {
        //选中的平铺系列 有
        List<GLDrawObj3DHousePC> list = FindChoose<GLDrawObj3DHousePC>();
        if (list == null || list.Count == 0)
        {
            return false;    
        }
        return true;
    }
    bool CheckChooseCanDeleteModel()
    {
        //选中的模型系列 有。
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    bool CheckChooseCanDeleteStraightPrism()
    {
        return false;
    }
    bool CheckChooseCanDeleteHQB()
    {
        //选中的腰带系列 有。
        List<GLDrawObj3DHouseHQB> list = FindChoose<GLDrawObj3DHouseHQB>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Selected kits count only if at least one of them reports CheckHaveBelongKit; kits that all
    /// return false do not enable delete through this check.
    /// </summary>
    bool CheckChooseCanDeleteKit()
    {
        //选中的围合物体系列 有。
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit kit = list[i];
            if (kit != null)
            {
                if (kit.CheckHaveBelongKit())
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion
    #region 复制    
    /// <summary>
    /// Copy is offered only for selections that contain a model; doors, kits and other types on
    /// their own do not enable it.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_copy;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanCopy())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanCopy()
    {
        //选中的模型系列 有。
        if (CheckChooseCanCopyModel())
        {
            return true;
        }

        return false;
    }    
    bool CheckChooseCanCopyModel()
    {        
        //选中的模型系列 有。
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 编辑围合板块
    /// <summary>
    /// The edit entry is added when any editor check passes, and is otherwise left absent.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {        
        EditorActionType action = EditorActionType.e_editor;

        if (last.ContainsKey(action))
        {
            return;
        }
        
        if (drawstate == 0)
        {
            if (CheckChooseCanEditor())
            {
                last.Add(action, ToTopCtrlState(true));
            }                        
        }
    }
    /// <summary>
    /// Because the single-kit check runs first, one selected kit with a manager enables editing
    /// whatever its plane type; the ground and ceiling checks matter only for multi-kit selections.
    /// </summary>
    bool CheckChooseCanEditor()
    {
        if (CheckChooseCanEditorOtherPlane())
        {
            return true;
        }
        if (CheckChooseCanEditorGroundPlane())
        {
            return true;
        }
        if (CheckChooseCanEditorCeilingPlane())
        {
            return true;
        }
        if (CheckChooseCanEditorDZG())
        {
            return true;
        }
        if (CheckChooseCanEditorSpellPlateWall())
        {
            return true;
        }
        if (CheckChooseCanEditorSpellPlateModel())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanEditorOtherPlane()
    {
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        // Exactly one kit is required; two kits fail here and fall through to the plane-type
        // checks.
        if(list == null || list.Count != 1)
        {
            return false;
        }

        GLDrawObj3DHouseKit kit = list[0];
        if (kit == null || kit.mng == null)
        {
            return false;
        }

        return true;
    }
    bool CheckChooseCanEditorGroundPlane()
    {
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        // Every kit that has a manager must be ground or mks; kits that are null or lack a manager
        // are skipped, so a selection whose kits all lack one still returns true. Example: one
        // ground kit plus one ceiling kit fails here and also fails the ceiling check.
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit kit = list[i];
            if (kit != null && kit.mng != null)
            {
                NewPlaneMeshKit planemeshkit = kit.mng;
                if(planemeshkit == null)
                {
                    return false;
                }
                if(planemeshkit.GetPlaneType() != PlaneType.ground && planemeshkit.GetPlaneType() != PlaneType.mks)
                {
                    return false;
                }                
            }
        }

        return true;
    }
    bool CheckChooseCanEditorCeilingPlane()
    {
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }

        // Same all-must-match rule as the ground check, but only ceiling planes pass, and mks is
        // not accepted.
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit kit = list[i];
            if (kit != null && kit.mng != null)
            {
                NewPlaneMeshKit planemeshkit = kit.mng;
                if (planemeshkit == null)
                {
                    return false;
                }
                if (planemeshkit.GetPlaneType() != PlaneType.ceiling)
                {
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// A single selected model qualifies only if its own CheckIsDZG accepts it; two models fail at
    /// once.
    /// </summary>
    bool CheckChooseCanEditorDZG()
    {
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count != 1)
        {
            return false;
        }

        GLDrawObj3DHouseModel model = list[0];
        if (model == null)
        {
            return false;
        }

        return model.CheckIsDZG();
    }
    bool CheckChooseCanEditorSpellPlateWall()
    {
        List<GLDrawObj3DHouseHQB> list = FindChoose<GLDrawObj3DHouseHQB>();
        // Exactly one HQB item enables editing, with no further test on it.
        if (list == null || list.Count != 1)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Like the DZG check, this needs exactly one model, here accepted by CheckIsSpellPlate.
    /// </summary>
    bool CheckChooseCanEditorSpellPlateModel()
    {
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count != 1)
        {
            return false;
        }

        GLDrawObj3DHouseModel model = list[0];
        if (model == null)
        {
            return false;
        }

        return model.CheckIsSpellPlate();
    }

    #endregion
    #region 聚中    
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {

    }
    #endregion

    #region 打断    
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion

    #region 方向            
    /// <summary>
    /// The change-forward entry appears when doors, windows or PC items are selected, and is
    /// otherwise left absent.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_change_forward;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanChangeChaoXiangDW())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanChangeChaoXiangDW()
    {
        //选中的门窗平铺系列 有。
        if (CheckChooseCanChangeChaoXiangDWDW())
        {
            return true;
        }

        if (CheckChooseCanChangeChaoXiangDWPC())
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanChangeChaoXiangDWDW()
    {
        //选中的门窗系列 有。
        List<GLDrawObj3DHouseDoor> list = base.FindChoose<GLDrawObj3DHouseDoor>();
        if (list != null && list.Count > 0)
        {
            return true;
        }
        List<GLDrawObj3DHouseWindow> list1 = base.FindChoose<GLDrawObj3DHouseWindow>();
        if (list1 != null && list1.Count > 0)
        {
            return true;
        }

        return false;
    }
    bool CheckChooseCanChangeChaoXiangDWPC()
    {
        //选中的平铺系列 有
        List<GLDrawObj3DHousePC> list = FindChoose<GLDrawObj3DHousePC>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }

    #endregion

    #region 分组        
    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_group;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanGroup())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Grouping is considered only when GetLastCurentChoose holds exactly one item and that item is
    /// a GLDrawObj3DHouseModel; the model's CheckCanGroup makes the final call.
    /// </summary>
    bool CheckChooseCanGroup()
    {
        List<GLDrawObj3D> list = GetLastCurentChoose();
        if (list == null || list.Count != 1)
        {
            return false;
        }

        // The as cast yields null for any non-model item, such as a single selected kit, which
        // then returns false.
        GLDrawObj3DHouseModel h_model = list[0] as GLDrawObj3DHouseModel;
        if(h_model == null)
        {
            return false;
        }

        return h_model.CheckCanGroup();
    }
    #endregion
    #region 取消分组    
    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_ungroup;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanUnGroup())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Same single-model gate as grouping, with CheckCanUnGroup deciding.
    /// </summary>
    bool CheckChooseCanUnGroup()
    {
        List<GLDrawObj3D> list = GetLastCurentChoose();
        if (list == null || list.Count != 1)
        {
            return false;
        }

        GLDrawObj3DHouseModel h_model = list[0] as GLDrawObj3DHouseModel;
        if (h_model == null)
        {
            return false;
        }

        return h_model.CheckCanUnGroup();
    }
    #endregion
    #region 保存分组    
    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_savegroup;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanSaveGroup())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Same single-model gate again, with CheckCanSaveGroup deciding.
    /// </summary>
    bool CheckChooseCanSaveGroup()
    {
        List<GLDrawObj3D> list = GetLastCurentChoose();
        if (list == null || list.Count != 1)
        {
            return false;
        }

        GLDrawObj3DHouseModel h_model = list[0] as GLDrawObj3DHouseModel;
        if (h_model == null)
        {
            return false;
        }

        return h_model.CheckCanSaveGroup();
    }
    #endregion

    #region 腰线            
    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_texie;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (!CheckChooseCanTeXie())
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// The waistline action needs at least one selected model.
    /// </summary>
    bool CheckChooseCanTeXie()
    {
        List<GLDrawObj3DHouseModel> list = FindChoose<GLDrawObj3DHouseModel>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 提取  
    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion

    #region 新建    
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion
    #region 清理    
    /// <summary>
    /// Clear always writes an entry while drawstate is 0. With nothing selected it is enabled when
    /// controlmng.CheckModelIsClear returns false; otherwise it follows the selection check and may
    /// be written as disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_clear;

        if (last.ContainsKey(action))
        {
            return;
        }
        if (drawstate == 0)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(action, ToTopCtrlState(!controlmng.CheckModelIsClear()));
                return;
            }
            //清理的判断的选中物体是多选还是单选，根据多选单选决定能否被清理
            if (CheckChooseCanClear())
            {
                last.Add(action, ToTopCtrlState(true));
            }
            else
            {
                last.Add(action, ToTopCtrlState(false));
            }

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
    /// Gathers the distinct plane-mesh kits behind the selection, reading curent_choose directly,
    /// and enables clear if any kit left after removing child kits is not yet clear.
    /// </summary>
    bool CheckChooseCanClearKit()
    {
        if(curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        List<GLDrawObj3D> choose = curent_choose;
        // The type of the first selected object picks which loop runs. In a mixed selection, items
        // of other types become null under the as cast and are skipped. A first object of any
        // other type, such as a model, leaves the list empty and returns false.
        GLDrawObj3D obj3d = choose[0];
        List<NewPlaneMeshKit> planemeshkits = new List<NewPlaneMeshKit>();
        if (obj3d is GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj3DHouseMesh mesh = choose[i] as GLDrawObj3DHouseMesh;
                if (mesh != null && mesh.mesh != null)
                {
                    NewPlaneMeshKit des_planemeshkit = mesh.GetKit();
                    // Contains keeps each kit only once; for example, two meshes from the same kit
                    // add it a single time.
                    if (des_planemeshkit != null && !planemeshkits.Contains(des_planemeshkit))
                    {
                        planemeshkits.Add(des_planemeshkit);
                    }
                }
            }
        }
        else if (obj3d is GLDrawObj3DHouseHQB)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj3DHouseHQB hqb = choose[i] as GLDrawObj3DHouseHQB;
                if (hqb != null && hqb.belong != null)
                {
                    //所选的腰线或拼接板块是房间内或者模型内的物体(参与清理）
                    NewPlaneMeshKit des_planemeshkit = hqb.belong.FindBelongPlaneMeshKitByParents(true);
                    if (des_planemeshkit != null && !planemeshkits.Contains(des_planemeshkit))
                    {
                        planemeshkits.Add(des_planemeshkit);
                    }
                }
            }
        }
        else if (obj3d is GLDrawObj3DHouseKit)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj3DHouseKit hqb = choose[i] as GLDrawObj3DHouseKit;
                if (hqb != null)
                {
                    NewPlaneMeshKit des_planemeshkit = hqb.mng;
                    if (des_planemeshkit != null && !planemeshkits.Contains(des_planemeshkit))
                    {
                        planemeshkits.Add(des_planemeshkit);
                    }
                }
            }
        }

        // Kits that are children of other collected kits are removed through the ref list, so only
        // the remaining ones are tested below.
        NewPlaneMeshKit.CheckRemoveChildsKits(ref planemeshkits);

        if (planemeshkits.Count == 0)
        {
            return false;
        }
        // One kit that is not clear is enough. For example, kits A (clear) and B (not clear)
        // return true at B, while a list of all-clear kits returns false.
        for (int i = 0; i < planemeshkits.Count; i++)
        {
            if (planemeshkits[i] != null)
            {
                if (!planemeshkits[i].CheckIsClear())
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region 取消选择    
    /// <summary>
    /// Cancel-selection is enabled for any non-empty curent_choose, regardless of the object types
    /// in it.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_cancel;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if(curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            last.Add(action, ToTopCtrlState(true));
        }
    }
    #endregion
    #region 归属
    protected override void CheckShowUI_Top_CtrlGroup_Belong(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_belong;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            // Only the first selected object's type gates this entry. If it is an HQB, mesh or
            // kit, the entry holds CheckChooseCanBelong, which can be false. Any other first type
            // leaves the action absent, even when later items would match.
            GLDrawObj3D obj = curent_choose[0];
            if(obj is GLDrawObj3DHouseHQB || obj is GLDrawObj3DHouseMesh || obj is GLDrawObj3DHouseKit)
            {
                last.Add(action, ToTopCtrlState(CheckChooseCanBelong()));
            }
        }
    }
    /// <summary>
    /// Any selected HQB item enables it outright; meshes and kits also need a link to a parent or
    /// belonging kit.
    /// </summary>
    bool CheckChooseCanBelong()
    {
        if(CheckChooseCanBelongHQB())
        {
            return true;
        }
        if (CheckChooseCanBelongMesh())
        {
            return true;
        }
        if (CheckChooseCanBelongKit())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanBelongHQB()
    {
        List<GLDrawObj3DHouseHQB> list = FindChoose<GLDrawObj3DHouseHQB>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        return true;
    }
    bool CheckChooseCanBelongMesh()
    {
        List<GLDrawObj3DHouseMesh> list = FindChoose<GLDrawObj3DHouseMesh>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseMesh mesh = list[i];
            if (mesh != null)
            {
                NewCustomMesh m_mesh = mesh.mesh;
                if (m_mesh != null)
                {
                    // A mesh qualifies when a NewPlaneMeshKit is found among its NewCustomMesh's
                    // parents; one such mesh is enough for the whole selection.
                    if(m_mesh.FindMngByParents<NewPlaneMeshKit>() != null)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    bool CheckChooseCanBelongKit()
    {
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        if (list == null || list.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit kit = list[i];
            if (kit != null)
            {
                // Uses the same any-kit CheckHaveBelongKit rule as the delete check.
                if (kit.CheckHaveBelongKit())
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// The alignment-gap entry is added only when the kit check passes, and is otherwise left
    /// absent.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_AlignmeshtGap(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType action = EditorActionType.e_alignment_gap;

        if (last.ContainsKey(action))
        {
            return;
        }

        if (drawstate == 0)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }

            if (CheckChooseCanAlignmeshtGap())
            {
                last.Add(action, ToTopCtrlState(true));
            }
        }
    }
    bool CheckChooseCanAlignmeshtGap()
    {
        if (CheckChooseCanAlignmeshtGapKit())
        {
            return true;
        }

        return false;
    }

    bool CheckChooseCanAlignmeshtGapKit()
    {
        List<GLDrawObj3DHouseKit> list = FindChoose<GLDrawObj3DHouseKit>();
        // At least two kits must be selected; a single kit returns false at once.
        if (list == null || list.Count <= 1)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GLDrawObj3DHouseKit kit = list[i];
            if (kit != null && kit.mng != null)
            {
                bool cancheck = false;
                // GetComponentsInChildren collects the NewCustomPlaneMesh components on the
                // manager's object and its descendants; each kit that has any of them must contain
                // at least one whose CheckIsJigsaw is true.
                NewCustomPlaneMesh[] pms = kit.mng.GetComponentsInChildren<NewCustomPlaneMesh>();
                if (pms != null && pms.Length > 0)
                {
                    for (int j = 0; j < pms.Length; j++)
                    {
                        NewCustomPlaneMesh pm = pms[j];
                        if (pm != null)
                        {
                            if (pm.CheckIsJigsaw())
                            {
                                cancheck = true;
                                break;
                            }
                        }
                    }
                    // One kit with plane meshes but no jigsaw piece fails the whole selection,
                    // while kits with no plane meshes or a null manager are skipped. Example: kit
                    // A with a jigsaw piece and kit B with only plain pieces returns false.
                    if(!cancheck)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
    #endregion

    #region 显示名字    
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion
    #region 显示编辑点        
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion
    #endregion    
}
