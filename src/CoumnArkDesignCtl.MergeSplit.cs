/*
 * Editing commands for the cabinet designer, all working on the current selection
 * (selectModelGroupCtls) or on the whole frame (modelFrames). The commands cover UV changes,
 * colour packages, the component-list tabs, merging and splitting selected groups, copying,
 * mirroring, typed dimensions and the size and catalogue dropdowns. Merge, split and copy do not
 * change the selection themselves. They fill willBeSelectModelGroupCtl and, for merge and split,
 * willBeDeleteModelGroupCtl, then call AddComponentFinish to apply those lists. Drawer faces (抽面)
 * get special handling in merge and split: the work is done on their drawer parent (外抽/内抽), and
 * afterwards the faces are selected again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelClass;
using static ModelViewer;
using UIClass;
using UnityEngine;
using UnityEngine.UI;
using Mode = BelraDor.BasicComponent;
public partial class CoumnArkDesignCtl : MonoBehaviour
{
    /// <summary>
    /// Gives every selected attribute modifier a random UV through FCLComm; does nothing when the
    /// selection is empty.
    /// </summary>
    void ChangeRandomUV()
    {
        if (ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)//随机样式 UV
        {
            FCLComm.ChangeUVRandom(ActivateModelViewer.modelCtrl.selectMgr.SelectList);
        }
    }
    /// <summary>
    /// Applies FCLComm's zoom UV change to the selected modifiers; skipped on an empty selection.
    /// </summary>
    void ChangeZoomUV()
    {
        if (ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)//缩放样式 UV
        {
            FCLComm.ChangUVZoom(ActivateModelViewer.modelCtrl.selectMgr.SelectList);
        }
    }
    /// <summary>
    /// Rotates the UV of the selected modifiers through FCLComm.ChangUVRotate; skipped on an empty
    /// selection.
    /// </summary>
    void ChangeUVDegree()
    {
        if (ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)//旋转90度 UV
        {
            FCLComm.ChangUVRotate(ActivateModelViewer.modelCtrl.selectMgr.SelectList);
        }
    }
    /// <summary>
    /// Rotates the UV of whatever lies under a screen point. The raycast result arrives in a
    /// callback, so the rotation happens when the hit is reported.
    /// </summary>
    void DragChangeUVDegree(Vector2 point)
    {
        ActivateModelViewer.GetCameraRaycast(point, (RaycastHit hit) =>
        {
            // A miss, or a hit on an object without a ModelAttrModifier, leaves everything
            // unchanged.
            if (hit.transform == null)
            {
                return;
            }
            ModelAttrModifier target = hit.transform.GetComponent<ModelAttrModifier>();
            if (target == null)
            {
                return;
            }
            var mgc = target.modelGroupCtl;
            List<ModelAttrModifier> targetList = new List<ModelAttrModifier>();
            // When the modifier belongs to a group, the whole related set of modifiers rotates
            // together, not just the one that was hit.
            if (mgc != null)
            {
                // Walls use their own group directly; any other type first climbs to the group
                // that carries an ID, so the set matches the whole component.
                if (mgc.componentType != ComponentType.墙体)
                {
                    mgc = mgc?.GetHaveIDModelGroupCtl();
                }

                targetList = mgc.GetMAMGroup(target);
            }
            else
            {
                // A loose modifier with no group is rotated alone.
                targetList.Add(target);
            }
            FCLComm.ChangUVRotate(targetList);
        });
    }
    /// <summary>
    /// Applies a colour package to the whole frame. The component's data is checked or fetched
    /// first, and the rest runs in that callback.
    /// </summary>
    public void ChangeColorPackage(Mode temp)
    {
        if (temp == null)
        {
            Debug.Log("获取配色 BasicComponent is Null!");
            return;
        }
        DataPool.Instance.CheckData(temp, true, (isOK) =>
        {
            if (isOK)
            {
                ClassifyType type = temp.GetClassifyType();
                Debug.Log("使用配色包！" + temp.id + ":" + temp.name);
                // Only components classified as 配色包 are applied; any other type is logged and
                // ignored.
                if (type != ClassifyType.配色包)
                {
                    return;
                }
                // With no frame loaded there is nothing to recolour, so the call ends silently.
                if (modelFrames != null)
                {
                    ModelGroupCtl component = null;
                    component = modelFrames.GetComponent<ModelGroupCtl>();
                    JsonConvertModel.Instance.ColorPackageConvert(temp, modelFrames, () =>
                    {
                    });
                }
            }
            else
            {
                Debug.Log("获取资源失败！");
            }
        });
    }
    /// <summary>
    /// 设置开启构件列表
    /// </summary>
    /// <param name="arg0"></param>
    void TextureFun(bool arg0)
    {
        // Acts only when the toggle is switched on: it loads the texture catalogue into the
        // component list and opens the model selector with this fixed flag pattern.
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.textureCatalogue, AddComponent,null,DragAddComponent);
            if (modelSelectView != null)
            {
                modelSelectView.Open(true, false, false, false, true, true, true);
            }
        }
    }
    /// <summary>
    /// Same flow as TextureFun but fills the list from the material dictionary.
    /// </summary>
    void MaterialFun(bool arg0)
    {
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent,null,DragAddComponent);
            if (modelSelectView != null)
            {
                modelSelectView.Open(true, false, false, false, true, true, true);
            }
        }
    }
    void ModelFun(bool arg0)
    {
        // Opening the model tab first resets the selector with all flags off. The window's
        // visibility always follows the toggle.
        if (arg0)
        {
            modelSelectView.Open(false, false, false, false, false, false, false);
        }
        rectModelSelectWindow.gameObject.SetActive(arg0);
        if (arg0)
        {
            // Each active sub-toggle re-initialises the same list. If several toggles were on, the
            // one checked last would decide what is shown; SetMenShow is only called for the first
            // two.
            if (togJCComponent.isOn)
            {
                SetMenShow(false);
                componentListView.Init(ConfigDataManger.Instance.dicJCComponent, AddComponent,null,DragAddComponent);
            }
            if (togDoorSheet.isOn)
            {
                SetMenShow(true);
                componentListView.Init(ConfigDataManger.Instance.dicDoorCoumnArk, AddComponent, null, DragAddComponent);
            }
            if (togHardware.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicHardwareCoumnArk, AddComponent, null, DragAddComponent);
            }
            if (togJiaDian.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.jiaDians, AddComponent, null, DragAddComponent);
            }
            if (togShiPin.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicSiPinComponent, AddComponent, null, DragAddComponent);
            }
            modelSelectView.InitModel(null);
        }
    }
    /// <summary>
    /// Merges the selected groups into one and stages the result. Drawer faces are not merged
    /// themselves: their drawer parents are merged instead.
    /// </summary>
    public void MergeFun()
    {
        // Needs at least one selection, and the first entry must be non-null, because its type
        // picks the branch below.
        if (selectModelGroupCtls.Count < 1 || selectModelGroupCtls[0] == null)
        {
            return;
        }
        ModelGroupCtl after = null;
        List<ModelGroupCtl> removeMGCs = new List<ModelGroupCtl>();
        List<ModelGroupCtl> mgcs;
        if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
        {
            // Drawer parents are collected without duplicates. Two faces on the same drawer
            // therefore contribute that drawer once, and faces whose parent is not a drawer are
            // skipped.
            foreach (var s in selectModelGroupCtls)
            {
                if (s.parentModelGroupCtl != null)
                {
                    if (s.parentModelGroupCtl.componentType == ComponentType.外抽 || s.parentModelGroupCtl.componentType == ComponentType.内抽)
                    {
                        if (!removeMGCs.Contains(s.parentModelGroupCtl))
                        {
                            removeMGCs.Add(s.parentModelGroupCtl);
                        }
                    }
                }
            }
        }
        else
        {
            removeMGCs.AddRange(selectModelGroupCtls);
        }

        mgcs = new List<ModelGroupCtl>();
        // The first non-null entry becomes the survivor, and Merge is called once with the full
        // list and that survivor. Every other entry, including any null before it, goes into mgcs,
        // which is then marked for deletion.
        for (int i = 0; i < removeMGCs.Count; i++)
        {
            if (after == null && removeMGCs[i] != null)
            {
                after = removeMGCs[i];
                UIDesignCtl.Instance.Merge(removeMGCs, after);
            }
            else
            {
                mgcs.Add(removeMGCs[i]);
            }
        }
        willBeSelectModelGroupCtl.Clear();
        // After merging drawers, the merged drawer's first face is stretched to the drawer's width
        // and height (keeping its own thickness) and centred, so it covers the joined opening. If
        // there is no face, the drawer itself is selected.
        if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
        {
            var mgcsList = after.GetMGCsForChildOnType(ComponentType.抽面);
            if (mgcsList.Count > 0)
            {
                willBeSelectModelGroupCtl.Add(mgcsList[0]);
                mgcsList[0].SetSize(new Vector3(after.zoomWidth, after.zoomHigh, mgcsList[0].zoomThick), false);
                mgcsList[0].SetLocalPosition(Vector3.zero);
            }
            else
            {
                willBeSelectModelGroupCtl.Add(after);
            }
        }
        else
        {
            willBeSelectModelGroupCtl.Add(after);
        }
        willBeDeleteModelGroupCtl = mgcs;
        AddComponentFinish();
    }
    /// <summary>
    /// Opens the split dialog for the selection. All the real work happens in the dialog's confirm
    /// callback, which splits either by columns and rows or along a given direction.
    /// </summary>
    public void SplitFun()
    {
        if (selectModelGroupCtls.Count < 1)
        {
            return;
        }
        // UIDesignCtl decides whether this selection may be split at all; if it says no, the
        // dialog is never opened.
        if (!UIDesignCtl.Instance.CanSplit(selectModelGroupCtls))
        {
            return;
        }

        //获取尺寸值
        var rect = selectModelGroupCtls[0].GetRectTransfromData(true);
        List<int> lists = new List<int>();
        //平开门和外框用长宽拆分
        if (selectModelGroupCtls[0].componentType == ComponentType.平开门 || selectModelGroupCtls[0].componentType == ComponentType.外框)
        {
            // For hinged doors and outer frames, the rounded width is looked up in the standard
            // ranges. The first value returned becomes the default column count offered in the
            // dialog, for example [2, …] preselects two columns.
            lists = ConfigDataManger.Instance.GetRangeStandard(Mathf.RoundToInt(rect.Width));
        }

        //获取拆分数量
        int rowNum = 1;
        int RankNum = 1;
        if (lists != null && lists.Count > 0)
        {
            RankNum = lists[0];
        }
        Vector2Int? seamValue = new Vector2Int(0, 0);
        UIMgr.Instance.Open("SplitSelectFrameView", false, (obj) =>
        {
            obj.GetComponent<SplitSelectFrameView>().SetInit(new Vector2(rect.Width, rect.Height), rowNum, RankNum, (dic, row, rank, steamH, steamV) =>
            {
                int num = 0;
                int num2 = 0;
                int upOff = 0;
                int downOff = 0;
                List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
                List<ModelGroupCtl> old_modelGroupCtls = new List<ModelGroupCtl>();
                // A 1 × 1 split changes nothing. It is turned away before any drawer parent is
                // resized below.
                if (dic == 0 && rank < 2 && row < 2)
                {
                    return;
                }
                // A drawer face may overhang its drawer. num and num2 are the horizontal overhangs
                // on either side, and upOff and downOff the vertical ones, rounded to whole units.
                // Example: face width 620, drawer width 600, face local X 0 gives num = num2 = 10.
                if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
                {
                    var parent = selectModelGroupCtls[0].parentModelGroupCtl;
                    if (parent != null && (parent.componentType == ComponentType.外抽 || parent.componentType == ComponentType.内抽))
                    {
                        num = Mathf.RoundToInt((selectModelGroupCtls[0].zoomWidth - parent.zoomWidth) / 2f - selectModelGroupCtls[0].GetLP_X);
                        num2 = Mathf.RoundToInt((selectModelGroupCtls[0].zoomWidth - parent.zoomWidth) / 2f + selectModelGroupCtls[0].GetLP_X);
                        upOff = Mathf.RoundToInt((selectModelGroupCtls[0].zoomHigh - parent.zoomHigh) / 2f + selectModelGroupCtls[0].GetLP_Y);
                        downOff = Mathf.RoundToInt((selectModelGroupCtls[0].zoomHigh - parent.zoomHigh) / 2f - selectModelGroupCtls[0].GetLP_Y);
                        Debug.Log(num + ":" + num2 + ":" + upOff + ":" + downOff);
                        // The drawer is then moved and resized to the face's extent, and the face
                        // is matched to it and centred. Split can then cut the drawer as if it
                        // were the face, and the overhangs are given back to each piece
                        // afterwards.
                        parent.SetPosition(selectModelGroupCtls[0].GetPositon());
                        parent.SetSize(new Vector3(selectModelGroupCtls[0].zoomWidth, selectModelGroupCtls[0].zoomHigh, parent.zoomThick), false);
                        old_modelGroupCtls.Add(parent);
                        selectModelGroupCtls[0].SetSize(new Vector3(parent.zoomWidth, parent.zoomHigh, selectModelGroupCtls[0].ZoomThick), false);
                        selectModelGroupCtls[0].SetLocalPosition(Vector3.zero);
                    }
                }
                else
                {
                    // Any other type is split directly, as selected.
                    old_modelGroupCtls.AddRange(selectModelGroupCtls);
                }

                if (dic == 0)
                {
                    //上下拆分或者左右拆分
                    List<ModelGroupCtl> mgcss = new List<ModelGroupCtl>();
                    mgcss.AddRange(old_modelGroupCtls);
                    // Cuts the staged groups into rank columns by row rows, using the two seam
                    // values from the dialog.
                    mgcs = UIDesignCtl.Instance.Split(mgcss, rank, row, steamH, steamV);
                    if (selectModelGroupCtls[0] != null && selectModelGroupCtls[0].componentType == ComponentType.抽面)
                    {
                        for (int j = 0; j < rank; j++)
                        {
                            for (int i = 0; i < row; i++)
                            {
                                // Pieces are read column by column: index = i + j * row, so with
                                // rank 3 and row 2, column 1 / row 0 is mgcs[2]. This assumes
                                // Split returns pieces in that order.
                                int index = i + j * row;
                                var mgc = mgcs[index];
                                var temp = mgcs[index].GetMGCsForChildOnType(ComponentType.抽面);
                                var clone = temp.Count > 0 ? temp[0] : null;
                                //左右面缩小
                                if (rank > 1)
                                {
                                    if (j == 0)
                                    {
                                        mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize / 2 - num, false);
                                        // Size values become position offsets by dividing by 1000,
                                        // so a width change is halved and divided by 2000 to keep
                                        // the opposite edge in place. The face shifts the other
                                        // way.
                                        mgc.SetLocalPosition(mgc.GetLocalPositon() - Vector3.right * (FCLComm.minSize / 4000f - num / 2000f));
                                        if (clone != null)
                                        {
                                            clone.SetWidth(mgc.zoomWidth + FCLComm.minSize / 2 + num, false);
                                            clone.SetLocalPosition(clone.GetLocalPositon() + Vector3.right * (FCLComm.minSize / 4000f - num / 2000f));
                                        }
                                    }
                                    else if (j == rank - 1)
                                    {
                                        mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize / 2 - num2, false);
                                        mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.right * (FCLComm.minSize / 4000f - num2 / 2000f));
                                        if (clone != null)
                                        {
                                            clone.SetWidth(mgc.zoomWidth + FCLComm.minSize / 2 + num2, false);
                                            clone.SetLocalPosition(clone.GetLocalPositon() - Vector3.right * (FCLComm.minSize / 4000f - num2 / 2000f));
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log("左右缩小9！");
                                        mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize, false);
                                        if (clone != null)
                                        {
                                            clone.SetWidth(mgc.zoomWidth + FCLComm.minSize, false);
                                        }
                                    }
                                }
                                else//rank小于等于1
                                {
                                    // A single column gives back both horizontal overhangs. It
                                    // shifts by (num − num2) / 2000, so an uneven face, for
                                    // example num 10 and num2 4, moves the drawer 3/1000 toward
                                    // the num side.
                                    mgc.SetWidth(mgc.zoomWidth - num - num2, false);
                                    mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.right * ((num - num2) / 2000f));
                                    if (clone != null)
                                    {
                                        clone.SetWidth(mgc.zoomWidth + num + num2, false);
                                        clone.SetLocalPosition(clone.GetLocalPositon() + Vector3.right * ((num2 - num) / 2000f));
                                    }
                                }
                                //上下面缩小
                                #region 上下面缩小
                                if (row > 1)
                                {
                                    // The top piece gives back only the downOff share and the
                                    // bottom piece only upOff; rows in between keep their height.
                                    // A zero offset skips the change.
                                    if (i == 0)//最上面
                                    {
                                        if (downOff != 0)
                                        {
                                            mgc.SetHigh(mgc.zoomHigh - downOff, false);
                                            mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.up * downOff / 2 / 1000);
                                            if (clone != null)
                                            {
                                                clone.SetHigh(mgc.zoomHigh + downOff, false);
                                                clone.SetLocalPosition(clone.GetLocalPositon() - Vector3.up * downOff / 2 / 1000);
                                            }
                                        }
                                    }
                                    else if (i == row - 1)//最下面
                                    {
                                        if (upOff != 0)
                                        {
                                            mgc.SetHigh(mgc.zoomHigh - upOff, false);
                                            mgc.SetLocalPosition(mgc.GetLocalPositon() - Vector3.up * upOff / 2 / 1000);
                                            if (clone != null)
                                            {
                                                clone.SetHigh(mgc.zoomHigh + upOff, false);
                                                clone.SetLocalPosition(clone.GetLocalPositon() + Vector3.up * upOff / 2 / 1000);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With a single row, both vertical overhangs are removed from
                                    // the drawer and given back to its face. The centre moves by
                                    // half their difference.
                                    mgc.SetHigh(mgc.zoomHigh - downOff - upOff, false);
                                    mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.up * (downOff - upOff) / 2 / 1000);
                                    if (clone != null)
                                    {
                                        clone.SetHigh(mgc.zoomHigh + downOff + upOff, false);
                                        clone.SetLocalPosition(clone.GetLocalPositon() + Vector3.up * (upOff - downOff) / 2 / 1000);
                                    }
                                }
                                #endregion
                            }
                        }
                        // Between columns, one separator component (local ID 3) is added per gap,
                        // rank − 1 in total. It is only added when the pieces sit inside an outer
                        // frame (外框).
                        if (rank > 1)
                        {
                            //添加拆分竖条
                            Mode xiao_tiao = ConfigDataManger.Instance.GetLocalComponentDicForID(3);
                            if (xiao_tiao != null)
                            {
                                if (mgcs[0].parentModelGroupCtl.componentType == ComponentType.外框)
                                {
                                    for (int j = 0; j < rank - 1; j++)
                                    {
                                        var mode = mgcs[(j) * row];
                                        FCLComm.AddComponent(xiao_tiao, mgcs[0].parentModelGroupCtl, (sb) =>
                                        {
                                            // Each separator spans the parent drawer's height
                                            // minus the vertical overhangs. Its depth runs from
                                            // the parent's local z to the frame's room depth,
                                            // rounded.
                                            Vector3 size = new Vector3(sb.zoomWidth, selectModelGroupCtls[0].parentModelGroupCtl.zoomHigh - downOff - upOff,
                                                Mathf.RoundToInt(mode.parentModelGroupCtl.GetRoomSize().z - selectModelGroupCtls[0].parentModelGroupCtl.GetLocalPositon().z));
                                            sb.SetSize(size, false);
                                            // Placed just right of column j's first piece: piece x
                                            // plus half its width plus half of minSize, converted
                                            // by /1000. That puts it in the middle of the gap,
                                            // moved up by the same vertical correction as the
                                            // pieces.
                                            sb.SetLocalPosition(new Vector3(mode.GetLocalPositon().x + (mode.zoomWidth / 2.0f + FCLComm.minSize / 2.0f) / 1000.0f,
                                                selectModelGroupCtls[0].parentModelGroupCtl.GetLocalPositon().y, selectModelGroupCtls[0].parentModelGroupCtl.GetLocalPositon().z)
                                                + Vector3.up * (downOff - upOff) / 2 / 1000);
                                        });
                                    }
                                }
                            }
                        }
                    }
                    willBeDeleteModelGroupCtl = (mgcss);
                    willBeSelectModelGroupCtl = (mgcs);
                }
                else
                {
                    //横向拆分
                    List<ModelGroupCtl> mgcss = new List<ModelGroupCtl>();
                    mgcss.AddRange(old_modelGroupCtls);
                    // The directional split uses the other Split overload with row count,
                    // direction and one seam. Here only the new pieces are staged for selection.
                    mgcs = UIDesignCtl.Instance.Split(mgcss, row, dic, steamH);
                    willBeSelectModelGroupCtl = mgcs;
                }
                //拆分抽面只显示抽面
                if (selectModelGroupCtls[0] != null && selectModelGroupCtls[0].componentType == ComponentType.抽面)
                {
                    List<ModelGroupCtl> list = new List<ModelGroupCtl>();
                    foreach (var _mgc in willBeSelectModelGroupCtl)
                    {
                        var mgcs22 = _mgc.GetMGCsForChildOnType(ComponentType.抽面);
                        if (mgcs22.Count > 0)
                        {
                            list.AddRange(mgcs22);
                        }
                    }
                    willBeSelectModelGroupCtl = list;
                }
                AddComponentFinish();
            }, true, 18, null, seamValue);
        });
    }
    /// <summary>
    /// Converts the frame back to ColumnArk data and keeps it as currentColumnArk; if there is no
    /// frame or the conversion gives null, nothing follows.
    /// </summary>
    void EndOperation()
    {
        if (modelFrames == null)
        {
            return;
        }
        currentColumnArk = ModelConvertJson.ColumnArkConvert(modelFrames);
        if (currentColumnArk != null)
        {
            EndOperation(currentColumnArk);
        }
    }

    /// <summary>
    /// Clears the pool entries for the ark's component IDs, records them as recently used in the
    /// list view, and refreshes the reflection probe.
    /// </summary>
    void EndOperation(ColumnArk ark)
    {
        DataPool.Instance.Clear(ark.componentIDs);
        componentListView.AddCurrentUsed(ark.componentIDs);
        QualityManage.Instance.RenderProbe();
    }
    public void OnChangeInter()
    {
    }
    public void OnChangeExter()
    {
        SetMoveAndZoom();
    }
    /// <summary>
    /// Dimension setters share one pattern. The typed text goes through InputValueRange, here with
    /// 300, 1000 and 550. The result is written back to the field, so it shows the value actually
    /// used, and then the frame is resized with all three stored dimensions.
    /// </summary>
    void SetThick(string arg0)
    {
        int input = CommFun.CommFuns.InputValueRange(arg0, 300, 1000, 550);
        inputThickInfo.text = input.ToString();
        currentThick = input;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentThick), false);
        }
        // InitInfo and SetCamera run even without a frame, so the info panel and camera always
        // follow the new value.
        InitInfo();
        SetCamera();
    }
    void SetHeight(string arg0)
    {
        // Height input, passed through InputValueRange with 300, 3000 and 2100 before it is stored
        // and applied.
        int input = CommFun.CommFuns.InputValueRange(arg0, 300, 3000, 2100);
        inputHeightInfo.text = input.ToString();
        currentHeight = input;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentThick), false);
        }
        InitInfo();
        SetCamera();
    }
    void SetWidth(string arg0)
    {
        // Width input, passed through InputValueRange with 100, 5000 and 800 before it is stored
        // and applied.
        int input = CommFun.CommFuns.InputValueRange(arg0, 100, 5000, 800);
        inputWidthInfo.text = input.ToString();
        currentWidth = input;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentThick), false);
        }
        InitInfo();
        SetCamera();
    }
    /// <summary>
    /// Fills the size dropdown and preselects the entry whose size equals _size. If nothing
    /// matches, index stays −1.
    /// </summary>
    void InitRedactDropDown(List<ModelClass.CoumnArkSize> lists, Vector3? _size = null)
    {
        Debug.Log("lists=" + lists.Count);
        curCoumnArkSizes = lists;
        redactDropDown.ClearOptions();
        // Listeners are removed before the options are rebuilt, so changing the value while
        // filling does not call RedactSelect. It is called once by hand below, then reattached.
        redactDropDown.onValueChanged.RemoveAllListeners();
        List<string> st = new List<string>();
        int index = -1;
        int count = 0;
        foreach (var s in lists)
        {
            if (_size.HasValue && s.size == _size.Value)
            {
                index = count;
            }
            st.Add(s.name);
            count++;
        }
        redactDropDown.AddOptions(st);
        // With no match the dropdown shows the first entry, but RedactSelect still receives −1,
        // not 0.
        if (index == -1)
        {
            redactDropDown.interactable = false;
            redactDropDown.value = 0;
            redactDropDown.interactable = true;
        }
        else
        {
            redactDropDown.value = index;
        }
        // The dropdown is hidden when there is at most one size to choose.
        redactDropDown.gameObject.SetActive(redactDropDown.options.Count > 1);//修改时是否显示下拉菜单
        RedactSelect(index);
        redactDropDown.onValueChanged.AddListener(RedactSelect);
    }
    /// <summary>
    /// Shows the new-cabinet panel and lists the catalogue names. The first catalogue is selected
    /// by calling SelectCatalogue directly, since no value-change listener is attached here.
    /// </summary>
    void NewCoumnArk(bool isInit = false)
    {
        initNew = isInit;
        togCoumnArkItem.gameObject.SetActive(false);
        rectNewCoumnArk.gameObject.SetActive(true);
        dropDownCatalogue.ClearOptions();
        List<string> st = new List<string>();
        foreach (var s in columnArkCatalogues)
        {
            st.Add(s.GetName().ToString());
        }
        dropDownCatalogue.AddOptions(st);
        if (dropDownCatalogue.options.Count > 0)
        {
            dropDownCatalogue.value = 0;
            SelectCatalogue(dropDownCatalogue.value);
        }
    }
    /// <summary>
    /// 设置门板是否透明
    /// </summary>
    /// <param name="isTransparent">是否透明</param>
    public void SetMenTransparent(bool isTransparent)
    {
        // Fades every door-related part under the frame (hinged and sliding doors, sliding frames,
        // panels and bars) to half opacity or back to full.
        if (modelFrames != null)
        {
            List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
            List<ComponentType> types = new List<ComponentType>();
            types.Add(ComponentType.平开门);
            types.Add(ComponentType.移门);
            types.Add(ComponentType.移门框);
            types.Add(ComponentType.芯板);
            types.Add(ComponentType.横条);
            types.Add(ComponentType.竖条);
            mgcs = modelFrames.GetMGCsForChildOnType(types);
            if (mgcs.Count > 0)
            {
                //透明度
                foreach (var mgc in mgcs)
                {
                    if (isTransparent)
                    {
                        mgc.Fade(0.5f);
                    }
                    else
                    {
                        mgc.Fade(1);
                    }
                }
            }
        }
    }

    //选择柜体类型
    void SelectCatalogue(int arg0)
    {
        // Destroys the toggles from the previous catalogue and disables saving until one of the
        // new toggles is switched on.
        ZalreRen.UITools.DestroyList(ref this.togItems);
        btnNewSave.interactable = false;
        if (dicAllColumnArkSize.ContainsKey(columnArkCatalogues[arg0].id))
        {
            foreach (var item in columnArkCatalogues[arg0].children)
            {
                // A child gets a toggle only when the catalogue has a size table containing that
                // child's name; children without sizes are not offered.
                if (dicAllColumnArkSize[columnArkCatalogues[arg0].id].ContainsKey(item.GetName()))
                {
                    var tog = Instantiate(togCoumnArkItem, togCoumnArkItem.transform.parent).GetComponent<Toggle>();
                    tog.isOn = false;
                    tog.name = item.GetName();
                    tog.gameObject.SetActive(true);
                    tog.transform.Find("Label").GetComponent<Text>().text = item.GetName();
                    // Switching a toggle on records its catalogue item and enables saving.
                    // Switching it off changes nothing.
                    tog.onValueChanged.AddListener((ison) =>
                    {
                        if (ison)
                        {
                            columnArkCatalogue = item;
                            btnNewSave.interactable = true;
                        }
                    });
                    this.togItems.Add(tog);
                }
            }
            if (this.togItems.Count > 0)
            {
                // Turning the first toggle on fires its listener, so a catalogue with sizes always
                // ends up with an item chosen and saving enabled.
                this.togItems[0].isOn = true;
            }
        }
    }
    /// <summary>
    /// Copies only the first selected group.
    /// </summary>
    public void CopyComponent()
    {
        if (selectModelGroupCtls.Count > 0)
        {
            CopyComponent(selectModelGroupCtls[0]);
        }
    }
    /// <summary>
    /// 复制组件
    /// </summary>
    public void CopyComponent(ModelGroupCtl target, Action<ModelGroupCtl> Call = null)
    {
        // Targets of type 无 cannot be copied, because the copy is rebuilt from target.component.
        if (target == null || target.componentType == ComponentType.无)
        {
            Debug.Log("所选对象为空或者ID为0");
            return;
        }
        AddComponent(target.component, (_mgc) =>
          {
              if (_mgc == null)
              {
                  return;
              }
              // The copy is placed one width along the target's right axis, or one height along
              // its up axis when the component stretches in X. Example: a width of 600 moves it by
              // 0.6.
              if (!_mgc.isStretch_X)
              {
                  _mgc.SetLocalPosition(target.transform.localPosition + target.transform.right * target.zoomWidth / 1000);
              }
              else
              {
                  _mgc.SetLocalPosition(target.transform.localPosition + target.transform.up * target.zoomHigh / 1000);
              }
              // Size, both mirror values and local rotation are taken from the original, so the
              // copy matches it apart from its position.
              _mgc.SetSize(new Vector3(target.zoomWidth, target.zoomHigh, target.zoomThick), true);
              _mgc.SetXMirror(target.mirrorXValue, false, false);
              _mgc.SetYMirror(target.mirrorYValue, false, false);
              _mgc.SetLocalRotation(target.transform.localEulerAngles);
              // Without a callback, the copy becomes the next selection and is applied through
              // AddComponentFinish. With a callback, the caller takes over and nothing is selected
              // here.
              if (Call == null)
              {
                  _mgc.GetChildsComponent<ModelAttrModifier>(false);
                  willBeSelectModelGroupCtl.Add(_mgc);
                  this.AddComponentFinish();
              }
              else
              {
                  Call(_mgc);
              }
          });
    }

    void MirrorXFun()
    {
        // Mirroring applies only to a single selected group. Afterwards the move and zoom handles
        // are rebuilt, and the info window is refreshed if it is already open.
        if (selectModelGroupCtls.Count == 1)
        {
            FCLComm.MirrorXFun(selectModelGroupCtls[0]);
            SetMoveAndZoom();
            if (modelInfoWindow.gameObject.activeSelf)
            {
                modelInfoWindow.InitInfoValue(selectModelGroupCtls);
                modelInfoWindow.Open();
            }
        }
    }
}
