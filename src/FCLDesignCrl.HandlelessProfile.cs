/*
 * Adds a component of the 免拉手 type to the cabinets that hold the selected model groups.
 * AddComponent_MianLaShou instantiates the prefab and parents it under a cabinet group through
 * ModelViewer. It initialises the copy through JsonConvertModel. Then it does one of three things:
 * hands the copy to a callback, replaces a selected group of the same type, or places the copy
 * against a 外框, 平开门 or 抽面 using a raycast hit or that element's geometry. In some cases
 * SplitForMianLashou instead opens a split dialog, and the dialog callback splits the 平开门 or 抽面
 * and adds separating parts. Both paths defer their results into willBeSelectModelGroupCtl and
 * willBeDeleteModelGroupCtl, then call AddColumnArkOrComponentFinish.
 */
using System.Collections.Generic;
using System.Linq;
using UIClass;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ModelClass;
using Newtonsoft.Json;
using static ModelViewer;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// 添加支撑元素
    /// </summary>
    private void AddComponent_MianLaShou(object _obj, BasicComponent componentModel, List<ModelGroupCtl> selectTargets, System.Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        // The type of the incoming component; a selected group whose owning group has this same
        // type is replaced rather than extended.
        ComponentType comType = componentModel.GetComponentType();
        // An empty selection adds nothing and only opens the hint view at the bottom of the
        // method.
        if (selectTargets.Count > 0)
        {
            //直接点击组件类型
            if (Call != null)
            {
                // With a callback, only the first selected target is used: the copy goes under
                // that target's parent group, and any other selected targets are ignored.
                ModelGroupCtl columArk = selectTargets[0].parentModelGroupCtl;
                GameObject obj = Instantiate(_obj as GameObject);
                ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                // The copy is parented under the cabinet before ModelGroupInit runs, so
                // initialisation can read its place in that hierarchy.
                ModelViewer.ActivateModelViewer.AddModel(obj, columArk.transform, true, true);
                // A supplied ComponentModel initialises the copy from its stored data; otherwise
                // the copy is built from the BasicComponent relative to columArk.
                if (cm != null)
                {
                    JsonConvertModel.Instance.ModelGroupInit(obj, cm, true);
                }
                else
                {
                    JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, columArk);
                }
                if (Call != null)
                {
                    // The callback gets the new group; this path neither touches the select/delete
                    // lists nor calls AddColumnArkOrComponentFinish.
                    Call(mgc);
                }
            }
            //选中组件类型，扩充组件
            else
            {
                // Countdown over the targets. AddColumnArkOrComponentFinish runs only while
                // handling the last one: with three targets the counter reads 2, 1, 0, so only the
                // third iteration can finish.
                int selectTargetCount = selectTargets.Count;
                // Records whether any earlier target received a part; only the hint branch reads
                // it, to decide whether finishing is still due.
                bool isAdd = false;
                foreach (ModelGroupCtl mgc in selectTargets)
                {
                    selectTargetCount--;
                    // Comparisons and placement use the group that owns the ID, not the clicked
                    // child group.
                    ModelGroupCtl haveIDModelGroup = mgc.GetHaveIDModelGroupCtl();
                    // Same type means replacement. The copy takes the target's local position,
                    // zoom size, local Euler rotation and mirror flags. The old group is queued
                    // for deletion instead of being removed here.
                    if (haveIDModelGroup.componentType == comType)
                    {
                        haveIDModelGroup.GetHaveIDModelGroupCtl();
                        ModelGroupCtl target = haveIDModelGroup;
                        GameObject obj = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgcNew = obj.GetComponent<ModelGroupCtl>();
                        ModelViewer.ActivateModelViewer.AddModel(obj, target.parentModelGroupCtl.transform, true, true);
                        // Width, height and thickness come from the zoom values, so the
                        // replacement keeps the target's current size, not its default size.
                        Vector3? localPositon = target.GetLocalPositon();
                        Vector3? scale = new Vector3(target.zoomWidth, target.zoomHigh, target.zoomThick);
                        Vector3? rotation = target.transform.localEulerAngles;
                        JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, target, localPositon, scale, rotation, target.mirrorXValue, target.mirrorYValue);
                        willBeDeleteModelGroupCtl.Add(target);
                        willBeSelectModelGroupCtl.Add(mgcNew);
                        isAdd = true;
                        // Finishing waits for the last target, so one call covers all replacements
                        // made in this loop.
                        if (selectTargetCount == 0)
                        {
                            AddColumnArkOrComponentFinish();
                        }
                    }
                    else if (haveIDModelGroup.componentType == ComponentType.外框 || haveIDModelGroup.componentType == ComponentType.平开门 || haveIDModelGroup.componentType == ComponentType.抽面)
                    {
                        // For a 外框, 平开门 or 抽面, the new part goes into the cabinet that holds that
                        // element, not next to the element itself.
                        ModelGroupCtl columArk = haveIDModelGroup.GetCoumnArk();
                        GameObject obj = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgcNew = obj.GetComponent<ModelGroupCtl>();
                        ModelViewer.ActivateModelViewer.AddModel(obj, columArk.transform, true, true);
                        // InitInfo runs before any of the size, position or axis queries below,
                        // which all read mgcNew.
                        mgcNew.InitInfo(componentModel);
                        willBeSelectModelGroupCtl.Add(mgcNew);
                        if (cm != null)
                        {
                            // The default size, point and rotation are computed for this cabinet
                            // and this part. The point is scaled by 1000, the same factor by which
                            // millimetre values are divided elsewhere in this file to get local
                            // positions.
                            cm.SetSize(FCLComm.GetDefaultSize(columArk, mgcNew));
                            cm.SetPos(FCLComm.GetDefaultPoint(columArk, mgcNew) * 1000);
                            cm.SetRot(FCLComm.GetDefaultRot(columArk, mgcNew));
                            JsonConvertModel.Instance.ModelGroupInit(obj, cm, true);
                        }
                        else
                        {
                            JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, columArk);
                        }

                        // Without a hit, areaInfo stays null and worldPoint stays zero; the no-hit
                        // branch below places the part from the element's geometry instead.
                        AreaInfo areaInfo = null;
                        Vector3 worldPoint = Vector3.zero;
                        if (hit != null)
                        {
                            // The free-area search ignores 横板, 竖板, 叉框 and 免拉手 parts, so existing
                            // parts of those types do not cut the area the new part is fitted
                            // into.
                            List<ComponentType> excludeStates = new List<ComponentType>();
                            excludeStates.Add(ComponentType.横板);
                            excludeStates.Add(ComponentType.竖板);
                            excludeStates.Add(ComponentType.叉框);
                            excludeStates.Add(ComponentType.免拉手);
                            // Despite its name, worldPoint holds the hit point in the cabinet's
                            // local space. It is passed to GetInterspaceForArk in millimetres
                            // (times 1000).
                            worldPoint = columArk.thisTran.InverseTransformPoint(hit.Value.point);
                            areaInfo = FCLComm.GetInterspaceForArk(columArk, excludeStates, worldPoint * 1000, mgcNew);
                            //前中开门或前上开门，检测当前柜体是否存在门板影响显示
                            if (mgcNew.axisType == AxisType.前中 || mgcNew.axisType == AxisType.前上)
                            {
                                // For a 前中 or 前上 part hit on a 平开门 or 抽面, the dialog takes over
                                // and the method returns at once. Placement, retraction, the
                                // duplicate check, finishing and any remaining selected targets
                                // are all skipped here.
                                if (haveIDModelGroup.componentType == ComponentType.平开门 || haveIDModelGroup.componentType == ComponentType.抽面)
                                {
                                    SplitForMianLashou(mgcNew, haveIDModelGroup);
                                    return;
                                }
                            }
                        }

                        if (hit != null)
                        {
                            // When a free area was found, the part is fitted to its width and
                            // placed at its centre; without one, it is placed only on an
                            // upward-facing surface.
                            if (areaInfo != null)
                            {
                                Vector3 change = worldPoint;
                                // The Z default is the back panel thickness in metres. On a 平开门 it
                                // is that element's LP_Z; on a 抽面 it is its parent's LP_Z.
                                float localPositionZ = columArk.thickness_Back / 1000f;
                                //平开门开门记录背板和门顶的相对尺寸
                                if (haveIDModelGroup.componentType == ComponentType.平开门)
                                {
                                    localPositionZ = haveIDModelGroup.GetLP_Z / 1000f;
                                }
                                if (haveIDModelGroup.componentType == ComponentType.抽面)
                                {
                                    localPositionZ = haveIDModelGroup.parentModelGroupCtl.GetLP_Z / 1000f;
                                }
                                // The width is the area's width rounded to whole millimetres; the
                                // position computed below then overrides whatever SetWidth left.
                                mgcNew.SetWidth(Mathf.RoundToInt(areaInfo.Size.x), false);
                                change = mgcNew.GetLocalPositon();
                                // The Y default is the area centre raised by the bottom panel
                                // thickness; the switch replaces it per axis type.
                                float localPositionY = (areaInfo.Center.y + columArk.thickness_Down) / 1000f;
                                switch (mgcNew.axisType)
                                {
                                    case AxisType.前下:
                                        // A 前下 part sits at the cabinet's local Y of zero.
                                        localPositionY = 0;
                                        break;
                                    case AxisType.前中:
                                        localPositionY = (areaInfo.Center.y + columArk.thickness_Down) / 1000f;
                                        break;
                                    case AxisType.前上:
                                        // A 前上 part is placed at the top of the free area, raised
                                        // by the bottom panel thickness.
                                        localPositionY = (areaInfo.maxPoint.y + columArk.thickness_Down) / 1000f;
                                        if (haveIDModelGroup.componentType == ComponentType.平开门 || haveIDModelGroup.componentType == ComponentType.抽面)
                                        {
                                            localPositionY = (haveIDModelGroup.GetLP_Y + haveIDModelGroup.zoomHigh * (1 - haveIDModelGroup.GetLocalPivot().y)) / 1000f;
                                            FCLComm.SetMGCSizeOffset(haveIDModelGroup, DirectionWorld.Up, -mgcNew.thickness_Up - 25);
                                        }
                                        break;
                                }
                                // Area coordinates start at the inner left edge, while local X is
                                // measured from the cabinet centre. Example: width 600, left
                                // thickness 18, area centre 282 gives 282 + 18 − 300 = 0, so the
                                // part is centred.
                                change = new Vector3((areaInfo.Center.x + columArk.thickness_Left - columArk.zoomWidth / 2) / 1000f, localPositionY, localPositionZ);
                                mgcNew.SetLocalPosition(change);
                            }
                            else
                            {
                                // Without a free area, the part is placed only when the hit normal
                                // equals Vector3.up. Its bottom is then set on the hit point by
                                // raising it half its height and removing its centre offset, in
                                // metres.
                                if (hit.Value.normal.normalized == Vector3.up)
                                {
                                    mgcNew.SetLocalPosition(worldPoint + (new Vector3(0f, mgcNew.zoomHigh / 2, 0f) - mgcNew.GetCenterOffset()) / 1000f);
                                }
                            }
                        }
                        else
                        {
                            // Without a hit, only 平开门 and 抽面 hosts reposition the part; a 外框 host
                            // keeps the position set during initialisation.
                            if (haveIDModelGroup.componentType == ComponentType.平开门 || haveIDModelGroup.componentType == ComponentType.抽面)
                            {
                                Vector3 change = mgcNew.GetLocalPositon();
                                float localPositionY = mgcNew.GetLocalPositon().y;

                                //平开门开门记录背板和门顶的相对尺寸
                                float localPositionZ = columArk.thickness_Back / 1000f;
                                if (haveIDModelGroup.componentType == ComponentType.平开门)
                                {
                                    localPositionZ = haveIDModelGroup.GetLP_Z / 1000f;
                                }
                                if (haveIDModelGroup.componentType == ComponentType.抽面)
                                {
                                    // For a 抽面, the parent group is shortened at the top by the
                                    // new part's height, and the 抽面 itself is then lengthened by
                                    // the same amount.
                                    FCLComm.SetMGCSizeOffset(haveIDModelGroup.parentModelGroupCtl, DirectionWorld.Up, -mgcNew.zoomHigh);
                                    FCLComm.SetMGCSizeOffset(haveIDModelGroup, DirectionWorld.Up, mgcNew.zoomHigh);
                                    localPositionZ = haveIDModelGroup.parentModelGroupCtl.GetLP_Z / 1000f;
                                }
                                switch (mgcNew.axisType)
                                {
                                    case AxisType.前下:
                                        localPositionY = 0;
                                        break;
                                    case AxisType.前中:
                                        //替换参考的doorLeaf
                                        if (haveIDModelGroup.componentType == ComponentType.平开门)
                                        {
                                            // A 前中 part on a 平开门 goes 15 mm below that element's
                                            // top edge, LP_Y + zoomHigh × (1 − pivot.y). Example:
                                            // LP_Y 400, height 800, pivot 0.5 gives 400 + 400 − 15
                                            // = 785 mm, so 0.785.
                                            localPositionY = (haveIDModelGroup.GetLP_Y + haveIDModelGroup.zoomHigh * (1 - haveIDModelGroup.GetLocalPivot().y) - 15) / 1000f;
                                        }
                                        if (haveIDModelGroup.componentType == ComponentType.抽面)
                                        {
                                            // A 抽面 sits inside its own parent group, so its top
                                            // edge is taken in its own space, moved to world space
                                            // and then into the cabinet's space to get Y.
                                            localPositionY = columArk.thisTran.InverseTransformPoint(haveIDModelGroup.thisTran.TransformPoint(Vector3.up * (haveIDModelGroup.zoomHigh * (1 - haveIDModelGroup.GetLocalPivot().y) - 15) / 1000f)).y;
                                        }
                                        // After the part is placed, the host element is shortened
                                        // at the top by 25 mm.
                                        FCLComm.SetMGCSizeOffset(haveIDModelGroup, DirectionWorld.Up, -25);
                                        break;
                                    case AxisType.前上:
                                        if (haveIDModelGroup.componentType == ComponentType.平开门)
                                        {
                                            // A 前上 part sits exactly at the host's top edge, found
                                            // with the same formula as above but without the 15 mm
                                            // drop.
                                            localPositionY = (haveIDModelGroup.GetLP_Y + haveIDModelGroup.zoomHigh * (1 - haveIDModelGroup.GetLocalPivot().y)) / 1000f;
                                        }
                                        if (haveIDModelGroup.componentType == ComponentType.抽面)
                                        {
                                            localPositionY = columArk.thisTran.InverseTransformPoint(haveIDModelGroup.thisTran.TransformPoint((Vector3.up * (haveIDModelGroup.zoomHigh * (1 - haveIDModelGroup.GetLocalPivot().y))) / 1000f)).y;
                                        }
                                        FCLComm.SetMGCSizeOffset(haveIDModelGroup, DirectionWorld.Up, -25);
                                        break;
                                }
                                // X is kept from initialisation; only Y and Z are replaced.
                                change = new Vector3(mgcNew.GetLocalPositon().x, localPositionY, localPositionZ);
                                mgcNew.SetLocalPosition(change);
                            }
                        }
                        if (columArk != null)
                        {

                            // When the cabinet has YiMens and the part's type is not exempt, the
                            // part's back face (LP.z − pivot.z × thickness) must reach
                            // addAlidingRetract. Example: thickness 20, pivot 0.5, LP.z 30 gives
                            // 20; with a retract of 50 the Z becomes 50 + 10 = 60.
                            if (columArk.GetYiMens().Count > 0 && !FCLComm.YiMenDoNotRetract.Contains(mgcNew.componentType))
                            {
                                if (mgcNew.GetLP.z - mgcNew.GetLocalPivot().z * mgcNew.zoomThick < FCLComm.addAlidingRetract)
                                {
                                    // The rounded millimetre value is the Z passed to
                                    // SetModelGroupCtlInfo; every other slot is null or false.
                                    FCLComm.SetModelGroupCtlInfo(mgcNew, null, null, null, null, Mathf.RoundToInt(FCLComm.addAlidingRetract + mgcNew.GetLocalPivot().z * mgcNew.zoomThick), false, null, false, null);
                                }
                            }
                        }
                        // Any other 免拉手 in the cabinet within 0.01 world units of the new part is
                        // queued for deletion and dropped from selection, so repeating the add at
                        // the same spot does not stack copies.
                        List<ModelGroupCtl> mgcs = columArk.GetMGCsForChildOnType(ComponentType.免拉手);
                        if (mgcs.Count > 0)
                        {
                            foreach (ModelGroupCtl item in mgcs)
                            {
                                if (item != mgcNew)
                                {
                                    if (Vector3.Distance(item.GetPositon(), mgcNew.GetPositon()) < 0.01f)
                                    {
                                        if (!willBeDeleteModelGroupCtl.Contains(item))
                                        {
                                            willBeDeleteModelGroupCtl.Add(item);
                                        }
                                        if (willBeSelectModelGroupCtl.Contains(item))
                                        {
                                            willBeSelectModelGroupCtl.Remove(item);
                                        }
                                    }
                                }
                            }
                        }
                        // Marks that a part was added and finishes if this was the last selected
                        // target.
                        isAdd = true;
                        if (selectTargetCount == 0)
                        {
                            AddColumnArkOrComponentFinish();
                        }
                    }
                    else
                    {
                        // Other element types get hint "53" and no part. Finishing then runs only
                        // if this is the last target and an earlier target received a part.
                        UIMgr.Instance.Open("HintFrameView", obj =>
                        {
                            obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("53"));
                        });

                        if (selectTargetCount == 0)
                        {
                            if (isAdd)
                            {
                                AddColumnArkOrComponentFinish();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Hint shown when nothing is selected; nothing is created and nothing finishes.
            UIMgr.Instance.Open("HintInfoView", obj1 =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("106"), 3);
            });
        }
    }

    /// <summary>
    /// 免拉手门板分割
    /// </summary>
    private void SplitForMianLashou(ModelGroupCtl addTarget, ModelGroupCtl mgc)
    {
        // A null host returns without queuing anything.
        if (mgc == null)
        {
            return;
        }
        // The dialog starts at two rows and one column.
        int rowNum = 2;
        int RankNum = 1;
        // The part created by the caller only serves as a template: it is queued for deletion, and
        // its component is used below to create the real separators.
        willBeDeleteModelGroupCtl.Add(addTarget);

        // All splitting happens inside the dialog's callback. The last callback passed to SetInit
        // only calls AddColumnArkOrComponentFinish(false).
        UIMgr.Instance.Open("SplitSelectFrameView", obj1 =>
        {

            obj1.GetComponent<SplitSelectFrameView>().SetInit(new Vector2(mgc.ZoomWidth, mgc.ZoomHigh), rowNum, RankNum, (dic, row, rank, steamH, steamV) =>
            {
                // These offsets hold how far a 抽面 reaches past its parent 外抽 or 内抽 group on each
                // side; they stay zero for other hosts.
                int leftOff = 0;
                int rightOff = 0;
                int upOff = 0;
                int downOff = 0;
                List<ModelGroupCtl> splitMgcs = new List<ModelGroupCtl>();
                //抽面开门记录分割尺寸
                List<ModelGroupCtl> targetSplitMgcs = new List<ModelGroupCtl>();
                if (mgc.componentType == ComponentType.抽面)
                {
                    ModelGroupCtl targetMgc = mgc.parentModelGroupCtl;
                    if (targetMgc != null && (targetMgc.componentType == ComponentType.外抽 || targetMgc.componentType == ComponentType.内抽))
                    {
                        // The offsets are taken before any resize. Example: face width 600, parent
                        // width 560, LP_X 5 gives leftOff = 20 − 5 = 15 and rightOff = 20 + 5 =
                        // 25.
                        leftOff = Mathf.RoundToInt((mgc.zoomWidth - targetMgc.zoomWidth) / 2f - mgc.GetLP_X);
                        rightOff = Mathf.RoundToInt((mgc.zoomWidth - targetMgc.zoomWidth) / 2f + mgc.GetLP_X);
                        upOff = Mathf.RoundToInt((mgc.zoomHigh - targetMgc.zoomHigh) / 2f + mgc.GetLP_Y);
                        downOff = Mathf.RoundToInt((mgc.zoomHigh - targetMgc.zoomHigh) / 2f - mgc.GetLP_Y);

                        Debug.Log(leftOff + ":" + rightOff + ":" + upOff + ":" + downOff);

                        // The parent group takes the 抽面's world position and its width and height.
                        // The parent is resized first, so the 抽面 then gets back the same width and
                        // height with its own thickness, and is zeroed onto the parent's origin.
                        targetMgc.SetPosition(mgc.GetPositon());
                        targetMgc.SetSize(new Vector3(mgc.zoomWidth, mgc.zoomHigh, targetMgc.zoomThick), false, true);
                        targetSplitMgcs.Add(targetMgc);
                        mgc.SetSize(new Vector3(targetMgc.zoomWidth, targetMgc.zoomHigh, mgc.zoomThick), false, true);
                        mgc.SetLocalPosition(Vector3.zero);
                    }
                }
                else
                {
                    // Any other host is itself the group that gets split.
                    targetSplitMgcs.Add(mgc);
                }
                //横向分割
                if (dic == 0)
                {
                    // A horizontal split with one row and one column splits nothing, so it
                    // finishes the add and returns at once.
                    if (rank < 2 && row < 2)
                    {
                        AddColumnArkOrComponentFinish();
                        return;
                    }
                    // Pieces come back as rank groups of row pieces each: index = j + z × row.
                    // With rank 2 and row 3, z = 1 and j = 2 give index 5.
                    splitMgcs = UIDesignCtl.Instance.Split(targetSplitMgcs, rank, row, steamH, steamV);
                    if (mgc.componentType == ComponentType.抽面)
                    {
                        //开门尺寸调整
                        for (int z = 0; z < rank; z++)
                        {
                            for (int j = 0; j < row; j++)
                            {
                                int index = j + z * row;
                                ModelGroupCtl mgcSplit = splitMgcs[index];
                                // Each piece's first 抽面 child, if any, is resized opposite to its
                                // piece, so the child regains the width or height the piece loses.
                                List<ModelGroupCtl> mgcsChild = splitMgcs[index].GetMGCsForChildOnType(ComponentType.抽面);
                                ModelGroupCtl childMgc = mgcsChild.Count > 0 ? mgcsChild[0] : null;
                                // With several columns, the outer columns lose half of minSize
                                // plus their side offset, and the middle columns lose a full
                                // minSize. The divisors 4000 and 2000 turn a quarter of minSize
                                // and half an offset into metres.
                                if (rank > 1)
                                {
                                    if (z == 0)
                                    {
                                        mgcSplit.SetWidth(mgcSplit.zoomWidth - FCLComm.minSize / 2 - leftOff, false);
                                        mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() - Vector3.right * (FCLComm.minSize / 4000f - leftOff / 2000f));
                                        if (childMgc != null)
                                        {
                                            childMgc.SetWidth(mgcSplit.zoomWidth + FCLComm.minSize / 2 + leftOff, false);
                                            childMgc.SetLocalPosition(childMgc.GetLocalPositon() + Vector3.right * (FCLComm.minSize / 4000f - leftOff / 2000f));
                                        }
                                    }
                                    else if (z == rank - 1)
                                    {
                                        mgcSplit.SetWidth(mgcSplit.zoomWidth - FCLComm.minSize / 2 - rightOff, false);
                                        mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() + Vector3.right * (FCLComm.minSize / 4000f - rightOff / 2000f));
                                        if (childMgc != null)
                                        {
                                            childMgc.SetWidth(mgcSplit.zoomWidth + FCLComm.minSize / 2 + rightOff, false);
                                            childMgc.SetLocalPosition(childMgc.GetLocalPositon() - Vector3.right * (FCLComm.minSize / 4000f - rightOff / 2000f));
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log("左右缩小9！");
                                        mgcSplit.SetWidth(mgcSplit.zoomWidth - FCLComm.minSize, false);
                                        if (childMgc != null)
                                        {
                                            childMgc.SetWidth(mgcSplit.zoomWidth + FCLComm.minSize, false);
                                        }
                                    }
                                }
                                else
                                {
                                    // A single column drops both side offsets. Example: leftOff 15
                                    // and rightOff 25 give a width 40 mm smaller and a shift of
                                    // −0.005 m; the child grows 40 mm and shifts +0.005 m.
                                    mgcSplit.SetWidth(mgcSplit.zoomWidth - leftOff - rightOff, false);
                                    mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() + Vector3.right * ((leftOff - rightOff) / 2000f));
                                    if (childMgc != null)
                                    {
                                        childMgc.SetWidth(mgcSplit.zoomWidth + leftOff + rightOff, false);
                                        childMgc.SetLocalPosition(childMgc.GetLocalPositon() + Vector3.right * ((rightOff - leftOff) / 2000f));
                                    }
                                }

                                // With several rows, the bottom row first drops downOff and then
                                // loses 33 mm at the top. The top row drops upOff and loses 28 mm
                                // at the bottom, and the middle rows lose both.
                                if (row > 1)
                                {
                                    if (j == 0)
                                    {
                                        if (downOff != 0)
                                        {
                                            mgcSplit.SetHigh(mgcSplit.zoomHigh - downOff, false);
                                            mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() + Vector3.up * downOff / 2000f);
                                            if (childMgc != null)
                                            {
                                                childMgc.SetHigh(mgcSplit.zoomHigh + downOff, false);
                                                childMgc.SetLocalPosition(childMgc.GetLocalPositon() - Vector3.up * downOff / 2000f);
                                            }
                                        }
                                        // The child 抽面 is reparented before SetMGCSizeOffset on
                                        // the piece and restored right after; this bracketing is
                                        // repeated for every row case.
                                        childMgc?.ChangeParent(mgcSplit, mgcSplit.parentModelGroupCtl);
                                        FCLComm.SetMGCSizeOffset(mgcSplit, DirectionWorld.Up, -33);
                                        childMgc?.ChangeParent(mgcSplit.parentModelGroupCtl, mgcSplit);
                                    }
                                    else if (j == row - 1)
                                    {
                                        if (upOff != 0)
                                        {
                                            mgcSplit.SetHigh(mgcSplit.zoomHigh - upOff, false);
                                            mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() - Vector3.up * upOff / 2000f);
                                            if (childMgc != null)
                                            {
                                                childMgc.SetHigh(mgcSplit.zoomHigh + upOff, false);
                                                childMgc.SetLocalPosition(childMgc.GetLocalPositon() + Vector3.up * upOff / 2000f);
                                            }
                                        }
                                        childMgc?.ChangeParent(mgcSplit, mgcSplit.parentModelGroupCtl);
                                        FCLComm.SetMGCSizeOffset(mgcSplit, DirectionWorld.Down, -28);
                                        childMgc?.ChangeParent(mgcSplit.parentModelGroupCtl, mgcSplit);
                                    }
                                    else
                                    {
                                        childMgc?.ChangeParent(mgcSplit, mgcSplit.parentModelGroupCtl);
                                        FCLComm.SetMGCSizeOffset(mgcSplit, DirectionWorld.Up, -33);
                                        FCLComm.SetMGCSizeOffset(mgcSplit, DirectionWorld.Down, -28);
                                        childMgc?.ChangeParent(mgcSplit.parentModelGroupCtl, mgcSplit);
                                    }
                                }
                                else
                                {
                                    // A single row drops both vertical offsets, shifting by half
                                    // their difference in metres, and the child grows them back.
                                    mgcSplit.SetHigh(mgcSplit.zoomHigh - downOff - upOff, false);
                                    mgcSplit.SetLocalPosition(mgcSplit.GetLocalPositon() + Vector3.up * (downOff - upOff) / 2000f);
                                    if (childMgc != null)
                                    {
                                        childMgc.SetHigh(mgcSplit.zoomHigh + downOff + upOff, false);
                                        childMgc.SetLocalPosition(childMgc.GetLocalPositon() + Vector3.up * (upOff - downOff) / 2000f);
                                    }

                                    childMgc?.ChangeParent(mgcSplit, mgcSplit.parentModelGroupCtl);
                                    FCLComm.SetMGCSizeOffset(mgcSplit, DirectionWorld.Up, -33);
                                    childMgc?.ChangeParent(mgcSplit.parentModelGroupCtl, mgcSplit);
                                }
                            }
                        }
                        //自动生成组件
                        if (rank > 1)
                        {
                            // With several columns under a 外框, component 3 is added between
                            // neighbouring columns. Each goes right of the first piece of column
                            // i, at the middle of the minSize gap. Its height is the parent's
                            // minus both vertical offsets, and its depth is the room depth minus
                            // the parent's Z.
                            BasicComponent basicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(3);
                            if (basicComponent != null && splitMgcs[0].parentModelGroupCtl.componentType == ComponentType.外框)
                            {
                                for (int i = 0; i < rank - 1; i++)
                                {
                                    ModelGroupCtl mode = splitMgcs[i * row];
                                    FCLComm.AddComponent(basicComponent, splitMgcs[0].parentModelGroupCtl,
                                        (sb) =>
                                        {
                                            Vector3 size = new Vector3(sb.zoomWidth, mgc.parentModelGroupCtl.zoomHigh - downOff - upOff, Mathf.RoundToInt(mode.parentModelGroupCtl.GetRoomSize(false).z - mgc.parentModelGroupCtl.GetLocalPositon().z));
                                            sb.SetSize(size, false, true); Vector3 point = new Vector3(mode.GetLocalPositon().x + (mode.zoomWidth / 2f + FCLComm.minSize / 2f) / 1000f, mgc.parentModelGroupCtl.GetLocalPositon().y, mgc.parentModelGroupCtl.GetLocalPositon().z) + Vector3.up * (downOff - upOff) / 2000f;
                                            sb.SetLocalPosition(point);
                                        });
                                }
                            }
                        }
                        //添加删除集合
                        willBeDeleteModelGroupCtl.Add(mgc.parentModelGroupCtl);
                    }
                    else
                    {
                        //添加删除集合
                        willBeDeleteModelGroupCtl.Add(mgc);
                    }

                    // With several rows, row − 1 separators are created from the template
                    // component. Each is as wide as the split group and goes above row j's piece;
                    // the indices 0 to row − 2 all fall in the first column.
                    if (row > 1)
                    {
                        float localPosYofMgc = 0;
                        float localPosZofMgc = mgc.GetLP_Z / 1000f;
                        ModelGroupCtl targetMgc = mgc;
                        if (mgc.componentType == ComponentType.抽面)
                        {
                            targetMgc = mgc.parentModelGroupCtl;
                        }
                        for (int j = 0; j < row - 1; j++)
                        {
                            ModelGroupCtl mode = splitMgcs[j];
                            FCLComm.AddComponent(addTarget.component, targetMgc.parentModelGroupCtl,
                                (mls) =>
                                {
                                    Vector3 size = new Vector3(targetMgc.zoomWidth, mls.zoomHigh, mls.zoomThick);
                                    mls.SetSize(size, false, true);
                                    int offLeftY = 0;
                                    switch (mls.axisType)
                                    {
                                        case AxisType.前中:
                                            // The Y lift over a piece's top edge is 10 mm for 前中,
                                            // 35 mm for 前上 and zero otherwise. Example: LP_Y 200,
                                            // height 400, pivot 0.5 under 前上 gives 435 mm.
                                            offLeftY = 10;
                                            break;
                                        case AxisType.前上:
                                            offLeftY = 35;
                                            break;
                                    }
                                    if (mgc.componentType == ComponentType.平开门)
                                    {
                                        localPosYofMgc = (mode.GetLP_Y + mode.zoomHigh * (1 - mode.GetLocalPivot().y) + offLeftY) / 1000f;
                                        localPosZofMgc = mgc.GetLP_Z / 1000f;
                                    }
                                    if (mgc.componentType == ComponentType.抽面)
                                    {
                                        // For a 抽面 host, the separator's pivot-based height
                                        // replaces offLeftY. The point is mapped from the piece's
                                        // space into the space of the split group's parent.
                                        localPosYofMgc = targetMgc.parentModelGroupCtl.thisTran.InverseTransformPoint(mode.thisTran.TransformPoint((Vector3.up * (mode.zoomHigh * (1 - mode.GetLocalPivot().y) + mls.zoomHigh * mls.GetLocalPivot().y)) / 1000f)).y;
                                        localPosZofMgc = targetMgc.GetLP_Z / 1000f;
                                    }
                                    Vector3 offPoint = new Vector3(targetMgc.GetLocalPositon().x, localPosYofMgc, localPosZofMgc);
                                    mls.SetLocalPosition(offPoint);
                                    willBeSelectModelGroupCtl.Add(mls);
                                });
                        }
                    }
                    // All split pieces are selected along with the separators added above.
                    willBeSelectModelGroupCtl.AddRange(splitMgcs);
                }
                else
                {
                    // Any other direction splits along that direction only, with one gap value.
                    // Only Up or Down add a separator: it goes above piece 1 for Down and above
                    // piece 0 for Up.
                    splitMgcs = UIDesignCtl.Instance.Split(targetSplitMgcs, row, dic, steamH);
                    willBeSelectModelGroupCtl.AddRange(splitMgcs);
                    if (dic == Direction.Down || dic == Direction.Up)
                    {
                        ModelGroupCtl mode = null;
                        if (dic == Direction.Down)
                        {
                            mode = splitMgcs[1];
                        }
                        if (dic == Direction.Up)
                        {
                            mode = splitMgcs[0];
                        }
                        float localPosYofMgc = 0;
                        float localPosZofMgc = mgc.GetLP_Z / 1000f;
                        ModelGroupCtl targetMgc = mgc;
                        if (mgc.componentType == ComponentType.抽面)
                        {
                            targetMgc = mgc.parentModelGroupCtl;
                        }
                        FCLComm.AddComponent(addTarget.component, targetMgc.parentModelGroupCtl,
                            (mls) =>
                            {
                                Vector3 size = new Vector3(targetMgc.zoomWidth, mls.zoomHigh, mls.zoomThick);
                                mls.SetSize(size, false, true);
                                int offLeftY = 0;
                                switch (mls.axisType)
                                {
                                    case AxisType.前中:
                                        offLeftY = 10;
                                        break;
                                    case AxisType.前上:
                                        offLeftY = 35;
                                        break;
                                }
                                if (mgc.componentType == ComponentType.平开门)
                                {
                                    localPosYofMgc = (mode.GetLP_Y + mode.zoomHigh * (1 - mode.GetLocalPivot().y) + offLeftY) / 1000f;
                                    localPosZofMgc = mgc.GetLP_Z / 1000f;
                                }
                                if (mgc.componentType == ComponentType.抽面)
                                {
                                    // Unlike the grid case, the 抽面 placement here adds offLeftY
                                    // instead of the separator's own pivot-based height.
                                    localPosYofMgc = targetMgc.parentModelGroupCtl.thisTran.InverseTransformPoint(mode.thisTran.TransformPoint((Vector3.up * (mode.zoomHigh * (1 - mode.GetLocalPivot().y) + offLeftY)) / 1000f)).y;
                                    localPosZofMgc = targetMgc.GetLP_Z / 1000f;
                                }
                                Vector3 offPoint = new Vector3(targetMgc.GetLocalPositon().x, localPosYofMgc, localPosZofMgc);
                                mls.SetLocalPosition(offPoint);
                                willBeSelectModelGroupCtl.Add(mls);
                            });
                    }
                }
                //重新赋值被选中抽面
                if (mgc != null && mgc.componentType == ComponentType.抽面)
                {
                    // For a 抽面 host, the selection is rebuilt from the 抽面 children of the selected
                    // groups, so the faces end up selected; groups without such children, such as
                    // separators, drop out.
                    List<ModelGroupCtl> copyList = new List<ModelGroupCtl>();
                    foreach (var item in willBeSelectModelGroupCtl)
                    {
                        List<ModelGroupCtl> childList = item.GetMGCsForChildOnType(ComponentType.抽面);
                        if (childList.Count > 0)
                        {
                            copyList.AddRange(childList);
                        }
                    }
                    willBeSelectModelGroupCtl = copyList;
                }
                // The cabinet's doors are re-initialised from the new layout before the deferred
                // select/delete lists are handled by the finish call.
                mgc.GetCoumnArk().InitDoors();
                AddColumnArkOrComponentFinish();
            }, true, 18, null, new Vector2Int(0, 25), () => { AddColumnArkOrComponentFinish(false); });
        });
    }
}
