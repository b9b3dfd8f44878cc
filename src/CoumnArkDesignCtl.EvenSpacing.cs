/*
 * Runs the cabinet designer's edit actions on the selected ModelGroupCtl items: Y mirroring,
 * splitting boards where other boards cross them, even spacing of boards, camera resets and
 * deletion. Many actions act only on the first entry of selectModelGroupCtls. Sizes such as
 * zoomWidth and zoomHigh are divided by 1000 before use, so they live on a scale 1000 times larger
 * than GetLocalPositon. Actions that add boards go through CopyComponent and do their placement
 * inside its callbacks, so follow-up work happens only after the last callback: deleting the
 * source board, queueing it in willBeDeleteModelGroupCtl, or showing a result hint.
 * DeleteComponent is the recursive removal path, and Init loads catalogue data and can start a new
 * ark.
 */
using ModelClass;
using static ModelViewer;
using System;
using System.Collections.Generic;
using UnityEngine;
using Config;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    #region 按键
    /// <summary>
    ///  Y镜像
    /// </summary>
    private void MirrorYFun() {
        // Does nothing with an empty selection, so SetMoveAndZoom is not called either.
        if (this.selectModelGroupCtls.Count == 0)
        {
            return;
        }
        foreach (ModelGroupCtl item in this.selectModelGroupCtls)
        {
            // A 移门框 is not flipped itself: each child is flipped instead, and its local Y is moved
            // so the mirror is taken about the frame's inner area and not its origin.
            if (item.componentType == ModelClass.ComponentType.移门框)
            {
                List<ModelGroupCtl> sonMGC = item.GetChildsComponent<ModelGroupCtl>(false, true);
                // The offset is the difference between the top and bottom frame thicknesses,
                // divided by 1000 to match local positions. For example, thickness_Up 30 and
                // thickness_Down 20 give 0.01, so a child at y 0.5 moves to -0.51.
                float span = (item.thickness_Up - item.thickness_Down) / 1000f;
                for (int m=0;m< sonMGC.Count;m++)
                {
                    // Children with componentId 0 and 拉手 children keep their position and
                    // orientation.
                    if (sonMGC[m].componentId != 0 && sonMGC[m].componentType != ModelClass.ComponentType.拉手)
                    {
                        Vector3 v = sonMGC[m].GetLocalPositon();
                        sonMGC[m].SetLocalPosition(new Vector3(v.x, v.y * (-1) - span,v.z));
                        sonMGC[m].SetYMirror(-1);
                    }
                }
            }
            else
            {
                item.SetYMirror(-1);
            }
        }
        // Runs once after every selected item is mirrored.
        this.SetMoveAndZoom();
    }
    /// <summary>
    /// 打断
    /// </summary>
    private void Interrupt()
    {
        if (this.selectModelGroupCtls.Count < 1)
        {
            return;
        }
        // stype gets the two board types that can cross the first selected board. Those boards are
        // the candidates that get cut into pieces around the selection.
        List<ComponentType> stype = new List<ComponentType>();
        List<AreaInfo> areaInfos = new List<AreaInfo>();
        int count = 0;
        Vector3 startPoint = Vector3.zero;
        List<ModelGroupCtl> mgcs;
        switch (this.selectModelGroupCtls[0].componentType)
        {
            case ModelClass.ComponentType.横板:
                stype.Add(ComponentType.竖板);
                stype.Add(ComponentType.平竖);
                break;
            case ModelClass.ComponentType.竖板:
                stype.Add(ComponentType.横板);
                stype.Add(ComponentType.平竖);
                break;
            case ModelClass.ComponentType.平竖:
                stype.Add(ComponentType.竖板);
                stype.Add(ComponentType.横板);
                break;
        }
        // The search runs over the whole column ark of the first selected item, not only its
        // direct parent.
        mgcs = this.selectModelGroupCtls[0].GetCoumnArk().GetMGCsForChildOnType(stype, true);
        if(mgcs.Count == 0)
        {
            // Hint text with ID 124 is shown for 1.5 s when there are no candidates.
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("124"), 1.5f);
            });
            return;
        }
        // allNum counts down once per candidate through InterruptComplete. AmendNum counts the
        // candidates that CanInterrupt accepted. The result hint is shown when allNum reaches
        // zero.
        int allNum = mgcs.Count;
        int AmendNum = 0;
        foreach (ModelGroupCtl item in mgcs)
        {
            if (FCLComm.CanInterrupt(item, this.selectModelGroupCtls))
            {
                AmendNum++;
                // Each area is one piece that remains after the selected boards are cut out of
                // this candidate. An empty list means the candidate is reported as done without
                // changes.
                areaInfos = FCLComm.GetAreaInfoForInterrupt(item, this.selectModelGroupCtls);
                if (areaInfos.Count > 0)
                {
                    // count is set to this candidate's piece count before any copy is requested.
                    // Each CopyComponent callback decrements it, and the last one deletes the
                    // original candidate and reports it done.
                    count = areaInfos.Count;
                    switch (item.componentType)
                    {
                        case ComponentType.横板:
                            // The start point is the left end of the 横板. Area minPoint.x runs
                            // along its width and minPoint.y along its depth. For example, GetLP x
                            // 500 and zoomWidth 800 give start x 100, so an area at minPoint.x 0
                            // with Size.x 390 is centred at 295, which becomes 0.295.
                            startPoint = item.GetLP - new Vector3(item.zoomWidth / 2f, 0, 0);
                            foreach (AreaInfo aft in areaInfos)
                            {
                                CopyComponent(item, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    Vector3 afP = new Vector3(startPoint.x + aft.minPoint.x + aft.Size.x / 2, item.GetLP_Y, startPoint.z + aft.minPoint.y) / 1000;
                                    // The piece keeps the original zoomHigh. Its width and
                                    // thickness come from the area size rounded to whole units.
                                    FCLComm.SetModelGroupCtlInfo(mgc, afP, Mathf.RoundToInt(aft.Size.x), item.zoomHigh, Mathf.RoundToInt(aft.Size.y));
                                    count--;
                                    if (count == 0)
                                    {
                                        // The original is removed only after all of its pieces
                                        // exist, so their positions can still read item.GetLP
                                        // while they are placed.
                                        this.DeleteComponent(item);
                                        // AmendNum is read as it stands when this callback runs.
                                        this.InterruptComplete(ref allNum, AmendNum);
                                    }
                                });
                            }
                            break;
                        case ComponentType.竖板:
                            // For a 竖板 the start is its bottom end. Area minPoint.y runs along the
                            // height and minPoint.x along the depth, and zoomWidth is kept.
                            startPoint = item.GetLP - new Vector3(0, item.zoomHigh / 2f, 0);
                            foreach (AreaInfo aft in areaInfos)
                            {
                                CopyComponent(item, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    Vector3 afP = new Vector3(item.GetLP_X, startPoint.y + aft.minPoint.y + aft.Size.y / 2, startPoint.z + aft.minPoint.x) / 1000;
                                    FCLComm.SetModelGroupCtlInfo(mgc, afP, item.zoomWidth, Mathf.RoundToInt(aft.Size.y), Mathf.RoundToInt(aft.Size.x));
                                    count--;
                                    if (count == 0)
                                    {
                                        this.DeleteComponent(item);
                                        this.InterruptComplete(ref allNum, AmendNum);
                                    }
                                });
                            }
                            break;
                        case ComponentType.平竖:
                            // For a 平竖 the start is the lower-left corner. Areas lie in the X/Y
                            // plane, so each piece is centred in both axes and keeps zoomThick.
                            startPoint = item.GetLP - new Vector3(item.zoomWidth / 2f, item.zoomHigh / 2f, 0);
                            foreach (AreaInfo aft in areaInfos)
                            {
                                CopyComponent(item, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    Vector3 afP = new Vector3(startPoint.x + aft.minPoint.x + aft.Size.x / 2, startPoint.y + aft.minPoint.y + aft.Size.y / 2, item.GetLP_Z) / 1000;
                                    FCLComm.SetModelGroupCtlInfo(mgc, afP, Mathf.RoundToInt(aft.Size.x), Mathf.RoundToInt(aft.Size.y), item.zoomThick);
                                    count--;
                                    if (count == 0)
                                    {
                                        this.DeleteComponent(item);
                                        this.InterruptComplete(ref allNum, AmendNum);
                                    }
                                });
                            }
                            break;
                    }
                }
                else
                {
                    // Candidates with no remaining areas, and candidates CanInterrupt rejects,
                    // still count down allNum so the final hint appears.
                    this.InterruptComplete(ref allNum, AmendNum);
                }
            }
            else
            {
                this.InterruptComplete(ref allNum, AmendNum);
            }
        }
    }

    /// <summary>
    /// allNum is passed by ref so the caller's counter is decremented. Only the call that brings it
    /// to zero shows a hint: ID 123 if any candidate was accepted, otherwise ID 124.
    /// </summary>
    private void InterruptComplete(ref int allNum,int AmendNum)
    {
        allNum--;
        if(allNum == 0)
        {
            if(AmendNum > 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 1.5f);
                });
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("124"), 1.5f);
                });
            }
        }
    }
    /// <summary>
    /// 竖板
    /// </summary>
    private void AverageV()
    {
        // Nothing happens without a first selected item or without modelFrames.
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        switch (this.selectModelGroupCtls[0].componentType)
        {
            // For a selected 横板, the free gap around it is found and the user chooses how many
            // parts to split that gap into. The selected board is then replaced by evenly spaced
            // copies.
            case ModelClass.ComponentType.横板:
                AreaInfo ai = null;
                List<ComponentType> exCom = new List<ComponentType>();
                exCom.Add(ComponentType.横板);
                exCom.Add(ComponentType.竖板);
                exCom.Add(ComponentType.叉框);
                // The types 横板, 竖板 and 叉框 are passed as the type list for the gap search. A null
                // result shows hint 141 for 3 s.
                ai = FCLComm.GetInterspaceForArk(this.modelFrames, exCom, this.selectModelGroupCtls[0].GetLP, this.selectModelGroupCtls[0]);
                if (ai == null)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3f);
                    });
                    return;
                }
                UIMgr.Instance.Open("SplitAreaView", false, (obj) =>
                {
                    // SplitAreaView gets the gap size, the axis, and the board's zoomHigh as its
                    // thickness. The callback delivers the part count, and 18 is passed as the
                    // final argument.
                    obj.GetComponent<SplitAreaView>().Init(ai.Size, GridLayoutGroup.Axis.Vertical, this.selectModelGroupCtls[0].zoomHigh, (num) =>
                    {
                        Debug.Log("均分数量为:" + num.ToString());
                        this.AreaPanelSplit(ai, GridLayoutGroup.Axis.Vertical, num, this.selectModelGroupCtls[0], (isOK, mgcs) =>
                        {
                            if (isOK)
                            {
                                // On success the original board is queued for deletion and
                                // AddComponentFinish is called. Only the num − 1 copies then
                                // remain as dividers.
                                this.willBeDeleteModelGroupCtl.Add(this.selectModelGroupCtls[0]);
                                this.AddComponentFinish();
                            }
                        });
                    }, 18);
                });
                break;
            // For a selected 外框, its existing 横板 children are spread evenly over the room height
            // from the bottom in sorted Y order.
            case ModelClass.ComponentType.外框:
                List<ModelGroupCtl> banj = this.selectModelGroupCtls[0].GetMGCsForChildOnType(ModelClass.ComponentType.横板);
                if (banj.Count > 0)
                {
                    // The comparer truncates the Y difference to int, so boards less than one unit
                    // apart compare as equal.
                    banj.Sort((x, y) => (int)(x.GetLP_Y - y.GetLP_Y));
                    // The room height plus FCLComm.minSize is divided into banj.Count + 1 equal
                    // steps. Each board centre sits a whole number of steps above from, which lies
                    // half a board below the inner bottom face.
                    int inter = Mathf.RoundToInt((this.selectModelGroupCtls[0].GetRoomSize().y + FCLComm.minSize) / (float)(banj.Count + 1));
                    Vector3 from = new Vector3(0, this.selectModelGroupCtls[0].thickness_Down - banj[0].zoomHigh / 2, 0) / 1000;
                    for (int i = 0; i < banj.Count; i++)
                    {
                        Vector3 tv = new Vector3(banj[i].GetLocalPositon().x, 0, banj[i].GetLocalPositon().z) + inter * (i + 1) * Vector3.up / 1000 + from;
                        FCLComm.SetModelGroupCtlInfo(banj[i], tv);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Makes number − 1 copies of traget and places them so the area splits into number equal gaps.
    /// With number 1 or less no copy is requested and callBack is never invoked. Null area, traget
    /// or column ark gives callBack(false, null).
    /// </summary>
    private void AreaPanelSplit(AreaInfo area, GridLayoutGroup.Axis axis, int number, ModelGroupCtl traget, Action<bool, List<ModelGroupCtl>> callBack)
    {
        if (area == null || traget == null)
        {
            callBack(false, null);
            return;
        }
        ModelGroupCtl ark = traget.GetCoumnArk();
        if (ark == null)
        {
            callBack(false, null);
            return;
        }
        List<ModelGroupCtl> banJians = new List<ModelGroupCtl>();
        int interval = 0;
        Vector3 startPoint = Vector3.zero;

        for (int i = 0; i < number - 1; i++)
        {
            this.CopyComponent(traget, (mgc) =>
            {
                banJians.Add(mgc);
                // All positions are set at once, inside the callback that delivers the last copy,
                // so callBack fires exactly once with the full list.
                if (banJians.Count == number - 1)
                {
                    switch (axis)
                    {
                        case GridLayoutGroup.Axis.Horizontal:
                            // Adding one board width before dividing makes the gaps between boards
                            // equal.
                            interval = Mathf.RoundToInt((area.Size.x + traget.zoomWidth) / (float)number);
                            // The start point is half a board width to the left of the area's
                            // left edge, measured from the frame's inner left face. This way the
                            // first step of interval lands past the first gap.
                            startPoint = new Vector3(-ark.zoomWidth / 2f + ark.thickness_Left + area.minPoint.x - traget.zoomWidth / 2f, 0, 0) / 1000;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                Vector3 tv = new Vector3(0, traget.GetLocalPositon().y, traget.GetLocalPositon().z) + interval * (j + 1) * Vector3.right / 1000 + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], tv);
                            }
                            break;
                        case GridLayoutGroup.Axis.Vertical:
                            // Example: area height 600, board zoomHigh 18 and number 3 give (600 +
                            // 18) / 3 = 206. Two copies sit 206 and 412 above startPoint, which
                            // leaves three gaps of 188, that is (600 − 2 × 18) / 3.
                            interval = Mathf.RoundToInt((area.Size.y + traget.zoomHigh) / (float)number);
                            // The start is half a board below the area's bottom, measured from the
                            // ark's inner bottom face. The term GetCenterOffset().y − zoomHigh / 2
                            // shifts it by the ark's centre offset less half its height.
                            startPoint = new Vector3(0, ark.thickness_Down + area.minPoint.y - traget.zoomHigh / 2 + (ark.GetCenterOffset().y - ark.zoomHigh / 2), 0) / 1000;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                Vector3 tv = new Vector3(traget.GetLocalPositon().x, 0, traget.GetLocalPositon().z) + interval * (j + 1) * Vector3.up / 1000 + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], tv);
                            }
                            break;
                    }
                    callBack(true, banJians);
                }
            });
        }
    }

    /// <summary>
    /// Horizontal counterpart of AverageV. A selected 竖板 is split across the gap via SplitAreaView,
    /// and a selected 外框 spreads its 竖板 children evenly across the room width.
    /// </summary>
    private void AverageH()
    {
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        switch (this.selectModelGroupCtls[0].componentType)
        {
            case ModelClass.ComponentType.竖板:
                AreaInfo ai = null;
                List<ComponentType> exCom = new List<ComponentType>();
                exCom.Add(ComponentType.横板);
                exCom.Add(ComponentType.竖板);
                exCom.Add(ComponentType.叉框);
                ai = FCLComm.GetInterspaceForArk(this.modelFrames, exCom, this.selectModelGroupCtls[0].GetLP, this.selectModelGroupCtls[0]);
                if (ai == null)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3f);
                    });
                    return;
                }
                UIMgr.Instance.Open("SplitAreaView", false, (obj) =>
                {
                    obj.GetComponent<SplitAreaView>().Init(ai.Size, GridLayoutGroup.Axis.Horizontal, this.selectModelGroupCtls[0].zoomWidth, (num) =>
                    {
                        Debug.Log("均分数量为:" + num.ToString());
                        this.AreaPanelSplit(ai, GridLayoutGroup.Axis.Horizontal, num, this.selectModelGroupCtls[0], (isOK, mgcs) =>
                        {
                            if (isOK)
                            {
                                this.willBeDeleteModelGroupCtl.Add(this.selectModelGroupCtls[0]);
                                this.AddComponentFinish();
                            }
                        });
                    }, 18);
                });
                break;
            case ModelClass.ComponentType.外框:
                List<ModelGroupCtl> banj = this.selectModelGroupCtls[0].GetMGCsForChildOnType(ModelClass.ComponentType.竖板);
                if (banj.Count > 0)
                {
                    banj.Sort((x, y) => (int)(x.GetLP_X - y.GetLP_X));
                    // Example: room width 1200, board width 18 and two boards give (1200 + 18) / 3
                    // = 406. Centres at from + 406 and from + 812 leave three gaps of 388 between
                    // the inner faces and the boards.
                    int inter = Mathf.RoundToInt((this.selectModelGroupCtls[0].GetRoomSize().x + banj[0].zoomWidth) / (float)(banj.Count + 1));
                    // from is half a board left of the frame's inner left face, which is the
                    // frame's left edge moved in by thickness_Left.
                    Vector3 from = new Vector3(-this.selectModelGroupCtls[0].zoomWidth / 2f + this.selectModelGroupCtls[0].thickness_Left - banj[0].zoomWidth / 2f, 0, 0) / 1000;
                    for (int i = 0; i < banj.Count; i++)
                    {
                        Vector3 tv = new Vector3(0, banj[i].GetLocalPositon().y, banj[i].GetLocalPositon().z) + inter * (i + 1) * Vector3.right / 1000 + from;
                        FCLComm.SetModelGroupCtlInfo(banj[i], tv);
                    }
                }
                break;
        }
        // This block runs for any selected type after the switch. For a 外框 it recomputes the same
        // positions as the case above. For a 竖板 it spreads any 竖板 children of that board across
        // its own room width.
        if (this.selectModelGroupCtls != null)
        {
            List<ModelGroupCtl> sonBanj = this.selectModelGroupCtls[0].GetMGCsForChildOnType(ModelClass.ComponentType.竖板);
            if (sonBanj.Count > 0)
            {
                sonBanj.Sort((x, y) => (int)(x.GetLP_X - y.GetLP_X));
                int sonInter = Mathf.RoundToInt((this.selectModelGroupCtls[0].GetRoomSize().x + sonBanj[0].zoomWidth) / (float)(sonBanj.Count + 1));
                Vector3 sonFrom = new Vector3(-this.selectModelGroupCtls[0].zoomWidth / 2f + this.selectModelGroupCtls[0].thickness_Left - sonBanj[0].zoomWidth / 2f, 0, 0) / 1000;
                for (int i = 0; i < sonBanj.Count; i++)
                {
                    Vector3 tv = new Vector3(0, sonBanj[i].GetLocalPositon().y, sonBanj[i].GetLocalPositon().z) + sonInter * (i + 1) * Vector3.right / 1000 + sonFrom;
                    FCLComm.SetModelGroupCtlInfo(sonBanj[i], tv);
                }
            }
        }
    }

    /// <summary>
    ///均分上
    /// </summary>
    private void AverageUp()
    {
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        // The parent is used without a null check. Only a parent of type 外框 proceeds.
        ModelGroupCtl parent = this.selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框)
        {
            return;
        }
        // Boards are spaced between the selected board's Y and the parent's top limit, which is
        // zoomHigh less half of thickness_Up, both scaled by 1000.
        float fromY = this.selectModelGroupCtls[0].GetLocalPositon().y;
        float upY = parent.zoomHigh / 1000f - parent.thickness_Up / 2000f;
        List<ModelGroupCtl> mcgs = parent.GetMGCsForChildOnType(ModelClass.ComponentType.横板);
        List<ModelGroupCtl> needMGC = new List<ModelGroupCtl>();
        for (int m = 0; m < mcgs.Count; m++)
        {
            // Children that are null or have componentId 0 or below are skipped. Only boards above
            // the selected one are moved.
            if (mcgs[m] == null || mcgs[m].componentId <= 0)
            {
                continue;
            }
            if (mcgs[m].GetLocalPositon().y > fromY)
            {
                needMGC.Add(mcgs[m]);
            }
        }
        if (needMGC.Count == 0)
        {
            return;
        }
        // Example: fromY 0.2, upY 1.0 and three boards give span 0.2, so the boards land at 0.4,
        // 0.6 and 0.8. They are assigned in list order as returned, not sorted by height.
        float span = (upY - fromY) / (needMGC.Count + 1);
        for (int i = 0; i < needMGC.Count; i++)
        {
            Vector3 spot = Vector3.up * span * (i + 1) + new Vector3(needMGC[i].GetLocalPositon().x, fromY, needMGC[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(needMGC[i], spot);
        }
    }
    /// <summary>
    ///均分下
    /// </summary>
    private void AverageDown()
    {
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        ModelGroupCtl parent = this.selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框)
        {
            return;
        }
        // The lower limit is thickness_Down less half of FCLComm.minSize, scaled by 1000. Boards
        // below the selected one are spread between this limit and the selected board's Y.
        float downY = parent.thickness_Down / 1000f - FCLComm.minSize / 2000f;
        float endY = this.selectModelGroupCtls[0].GetLocalPositon().y;
        List<ModelGroupCtl> mcgs = parent.GetMGCsForChildOnType(ModelClass.ComponentType.横板);
        List<ModelGroupCtl> needMGC = new List<ModelGroupCtl>();
        for (int m = 0; m < mcgs.Count; m++)
        {
            if (mcgs[m].GetLocalPositon().y < endY)
            {
                needMGC.Add(mcgs[m]);
            }
        }
        if (needMGC.Count == 0)
        {
            return;
        }
        // The step is the distance from the lower limit to the selected board divided by the board
        // count plus one. The i-th board goes i + 1 steps above downY.
        float span = (endY - downY) / (needMGC.Count + 1);
        for (int i = 0; i < needMGC.Count; i++)
        {
            Vector3 spot = Vector3.up * span * (i + 1) + new Vector3(needMGC[i].GetLocalPositon().x, downY, needMGC[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(needMGC[i], spot);
        }
    }
    /// <summary>
    /// 所有板件向左均分
    /// </summary>
    private void AverageLeft()
    {
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        ModelGroupCtl parent = this.selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框)
        {
            return;
        }
        // The left limit is minus half of zoomWidth plus half of thickness_Left, both divided by
        // 1000 (hence 2000). Only 竖板 children left of the selected board are moved.
        float leftX = -parent.zoomWidth / 2000f + parent.thickness_Left / 2000f;
        float endX = this.selectModelGroupCtls[0].GetLocalPositon().x;
        Debug.Log("min=" + leftX.ToString() + "maxX= " + endX.ToString());
        List<ModelGroupCtl> mcgs = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖板);
        List<ModelGroupCtl> needMGC = new List<ModelGroupCtl>();
        for (int m = 0; m < mcgs.Count; m++)
        {
            if (mcgs[m].GetLocalPositon().x < endX)
            {
                needMGC.Add(mcgs[m]);
            }
        }
        if (needMGC.Count == 0)
        {
            return;
        }
        // The step is the distance from leftX to the selected board divided by the board count
        // plus one. Boards are placed from leftX in list order.
        float span = (endX - leftX) / (needMGC.Count + 1);
        for (int i = 0; i < needMGC.Count; i++)
        {
            Vector3 temp = Vector3.right * span * (i + 1) + new Vector3(leftX, needMGC[i].GetLocalPositon().y, needMGC[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(needMGC[i], temp);
        }
    }
    /// <summary>
    /// 所有板件向右均分
    /// </summary>
    private void AverageRight()
    {
        if (this.selectModelGroupCtls == null || this.selectModelGroupCtls.Count == 0 || this.selectModelGroupCtls[0] == null || this.modelFrames == null)
        {
            return;
        }
        ModelGroupCtl parent = this.selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框)
        {
            return;
        }
        // The right limit is half of zoomWidth less half of thickness_Right. Boards right of the
        // selected one are spread from the selected board's X toward it.
        float rightX = parent.zoomWidth / 2000f - parent.thickness_Right / 2000f;
        float endX = this.selectModelGroupCtls[0].GetLocalPositon().x;
        List<ModelGroupCtl> mcgs = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖板);
        List<ModelGroupCtl> needMGC = new List<ModelGroupCtl>();
        for (int m = 0; m < mcgs.Count; m++)
        {
            if (mcgs[m].GetLocalPositon().x > endX)
            {
                needMGC.Add(mcgs[m]);
            }
        }
        if (needMGC.Count == 0)
        {
            return;
        }
        float span = (rightX - endX) / (needMGC.Count + 1);
        for (int i = 0; i < needMGC.Count; i++)
        {
            Vector3 temp = Vector3.right * span * (i + 1) + new Vector3(endX, needMGC[i].GetLocalPositon().y, needMGC[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(needMGC[i], temp);
        }
    }
    /// <summary>
    /// 重置视角
    /// </summary>
    private void Rest()
    {
        // Passing null instead of an angle lets CameraFocus choose the view, with a smooth
        // transition.
        ActivateModelViewer.CameraFocus(null, LookSpeed.Smooth);
    }
    /// <summary>
    /// 取消视角
    /// </summary>
    private void UnSet(Vector3 angle)
    {
        // Focuses the camera on the given angle with the same smooth transition as Rest.
        ActivateModelViewer.CameraFocus(angle, LookSpeed.Smooth);
    }
    /// <summary>
    /// 删除选中的组件
    /// </summary>
    public void Delete()
    {
        // Each selected item with componentId other than 0 is removed from modelFrames when one
        // exists, then from the viewer's modelCtrl.
        if (this.selectModelGroupCtls != null)
        {
            foreach (ModelGroupCtl item in this.selectModelGroupCtls)
            {
                if (item != null && item.componentId != 0)
                {
                    if(this.modelFrames != null)
                    {
                        this.modelFrames.DeleteComponent(item);
                    }
                    ActivateModelViewer.modelCtrl.Delete(item);
                }
            }
            // SetEventsCameras(1) and EndOperation run only when the selection list exists, even
            // if nothing was deleted.
            RootManager.Instance.SetEventsCameras(1);
            EndOperation();
        }
    }
    /// <summary>
    /// 删除物体组件
    /// </summary>
    /// <param name="mgc"></param>
    public void DeleteComponent(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return;
        }
        // Children are deleted first and recursively, so the deepest components go before their
        // parents. Children with componentId 0 are left alone.
        List<ModelGroupCtl> mgcs = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
        if (mgcs.Count > 0)
        {
            foreach (ModelGroupCtl item in mgcs)
            {
                if (item != null && item.componentId != 0)
                {
                    this.DeleteComponent(item);
                }
            }
        }
        if (mgc != null)
        {
            // A 外框 is removed from the viewer only. Any other component is first removed from its
            // column ark via DeleteComponent, then from the viewer.
            if (mgc.componentType == ComponentType.外框)
            {
                ActivateModelViewer.modelCtrl.Delete(mgc);
            }
            else
            {
                mgc.GetCoumnArk().DeleteComponent(mgc);
                ActivateModelViewer.modelCtrl.Delete(mgc);
            }
        }
    }
    /// <summary>
    /// 柜子初始化
    /// </summary>
    public void Init(List<Catalogue> cts,Dictionary<long, Dictionary<string, List<CoumnArkSize>>> coumnArkSize,bool isNew=true)
    {
        // The catalogues and the size dictionary are stored before NewCoumnArk and SelectComponent
        // run. The dictionary is keyed by a long, then by a string, and holds lists of
        // CoumnArkSize.
        this.columnArkCatalogues = cts;
        this.dicAllColumnArkSize = coumnArkSize;
        if (isNew)
        {
            this.NewCoumnArk();
        }
        // Selection runs whether or not a new ark was created. UIDesignCtl is initialised only if
        // its instance exists.
        this.SelectComponent(true);
        if(UIDesignCtl.Instance!=null)
        UIDesignCtl.Instance.Init();
    }
    #endregion

}
