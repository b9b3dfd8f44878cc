/*
 * Adds frame components and drawer-front panels to the cabinet scene, either rebuilding a stored
 * item through a callback or placing new instances against the cabinets in selectColumnArks. For a
 * frame, a raycast hit on the first selected cabinet decides whether the new frame replaces each
 * cabinet in place or attaches to its left, right, top or bottom. When it replaces a cabinet, the
 * cabinet's children, doors and corner widths move to the frame. Drawer fronts go onto each
 * ComponentType.外抽 drawer of the selected cabinets, replacing any front already there. New
 * instances are queued in willBeSelectModelGroupCtl and replaced ones in
 * willBeDeleteModelGroupCtl, and only the frame path calls AddColumnArkOrComponentFinish.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using BelraDor;
using System;
using ModelClass;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    #region 加载构件 外框 背面板 等

    /// <summary>
    /// When Call is given, only one instance is rebuilt under root and handed to Call, with nothing
    /// queued and no finish step; otherwise frames are placed for the selection, or one free frame
    /// is placed when nothing is selected.
    /// </summary>
    private void AddComponent_WaiKuang(object obj, BasicComponent componentModel, List<ModelGroupCtl> targetMgc, ModelGroupCtl root, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        //处理撤回操作的添加
        if (Call != null)
        {
            GameObject go = GameObject.Instantiate(obj as GameObject);
            ModelGroupCtl reback_mgc = go.GetComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(go, root.transform,true,true);
            // A stored ComponentModel wins over componentModel; without it the prefab keeps its
            // own real size at the origin.
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(go, cm,true);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, null, Vector3.zero, new Vector3(reback_mgc.realWidth, reback_mgc.realHigh, reback_mgc.realThick));
            }
            Call(reback_mgc);
        }
        else
        {
            if (selectColumnArks.Count > 0)
            {
                // Only the first entry is checked here because it also serves as the reference for
                // the hit test; if it is null, nothing is added even when later entries exist.
                if (selectColumnArks[0] == null) return;
                int relation = 0;
                if (hit != null)
                {
                    Transform tt = selectColumnArks[0].thisTran;
                    // The hit point goes into the first cabinet's local space and is scaled by
                    // 1000, the same scaling as the border corners, so the point and the rectangle
                    // share units.
                    Vector3 target_point = tt.InverseTransformPoint(((RaycastHit)hit).point) * 1000;
                    List<Vector3> target_border = selectColumnArks[0].GetMinAndMaxPoint(true, true);
                    // With no hit, relation stays 0 and every cabinet is replaced in place; a
                    // single relation taken from the first cabinet applies to all of them.
                    relation = FCLComm.GetRelationForPointAndRectangle(target_border[0] * 1000, target_border[1] * 1000, target_point);
                }
                Debug.Log("拖动点和外框的关系值:" + relation);
                // addCount counts processed non-null entries, so the finish step runs once, right
                // after the last one.
                int addCount = 0;
                for (int i = 0; i < selectColumnArks.Count; i++)
                {
                    // Null entries are skipped and are not counted toward the total that the
                    // finish step waits for.
                    if (selectColumnArks[i] == null) continue;
                    ModelGroupCtl targetMGC = selectColumnArks[i];
                    GameObject go = GameObject.Instantiate(obj as GameObject);
                    ModelGroupCtl t_mgc = go.GetComponent<ModelGroupCtl>();
                    t_mgc.InitInfo(componentModel);
                    ModelViewer.ActivateModelViewer.AddModel(go, root.transform,true,true);

                    Vector3 pos = Vector3.zero;
                    // Defaults for a relation outside 0–4: the switch then matches nothing, so the
                    // frame gets the target's zoomed size at position zero.
                    Vector3 size = new Vector3(targetMGC.zoomWidth, targetMGC.zoomHigh, targetMGC.zoomThick);
                    Vector3 angle = targetMGC.LocalEulerAngles;
                    //0中心 1左 2右 3上 4下
                    if (relation == 0)
                    {
                        ///中间  
                        pos = targetMGC.GetLocalPositon();
                        size = new Vector3(targetMGC.zoomWidth, targetMGC.zoomHigh, targetMGC.zoomThick);


                        int? targetLeftWidth = null;
                        int? targetRightWidth = null;

                        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
                        // The new frame takes the target's place, so the target is queued for
                        // deletion.
                        willBeDeleteModelGroupCtl.Add(targetMGC);
                        #region 记录柜体内的嵌套关系
                        // Children and corner widths are captured before ModelGroupInit so they
                        // can be reattached to the new frame afterwards.
                        children = targetMGC.GetChildsComponent<ModelGroupCtl>(true);
                        if (targetMGC.IsCornerColumnArk())
                        {
                            targetLeftWidth = targetMGC.GetLeftCornerWidth();
                            targetRightWidth = targetMGC.GetRightCornerWidth();
                        }
                        #endregion

                        JsonConvertModel.Instance.ModelGroupInit(go, componentModel, null, pos, size, angle);
                        #region 恢复柜体内的嵌套关系

                        List<ModelGroupCtl> doors = new List<ModelGroupCtl>();

                        // The doors are copied into a new list, so t_mgc.doors is a separate list
                        // object from targetMGC.doors.
                        foreach (var door in targetMGC.doors)
                        {
                            doors.Add(door);
                        }

                        // Corner widths carry over only when both the old cabinet and the new
                        // frame are corner cabinets.
                        if (targetLeftWidth != null && targetRightWidth != null && t_mgc.IsCornerColumnArk())
                        {
                            t_mgc.SetLeftCornerWidth((int)targetLeftWidth);
                            t_mgc.SetRightCornerWidth((int)targetRightWidth);
                        }
                        foreach (var child in children)
                        {
                            // Only children with componentId > 0 move. A child under a
                            // ComponentType.方向 parent goes to the new frame's transform of the
                            // same name and is left alone if none is found. A direct child of the
                            // target moves to t_mgc, and deeper children stay with their own
                            // parents.
                            if (child.componentId > 0)
                            {
                                if (child.parentModelGroupCtl != null && child.parentModelGroupCtl.componentType == ModelClass.ComponentType.方向)
                                {
                                    Transform trans = t_mgc.thisTran.Find(child.parentModelGroupCtl.name);
                                    if (trans != null)
                                    {
                                        ModelGroupCtl directionMgc = trans.GetComponent<ModelGroupCtl>();
                                        child.ChangeParent(child.parentModelGroupCtl, directionMgc);
                                    }
                                }
                                else if (child.parentModelGroupCtl == targetMGC)
                                {
                                    child.ChangeParent(child.parentModelGroupCtl, t_mgc);
                                }
                            }
                        }
                        t_mgc.doors = doors;
                        #endregion
                    }
                    else
                    {
                        // For an abnormal frame, the depth shrinks by the target's DoorExceed and
                        // the centre shifts along the target's forward by doorExceed/1000;
                        // otherwise doorExceed stays 0 and neither changes.
                        bool needTrim = t_mgc.CheckAbnormalFrame();
                        int doorExceed = 0;
                        if (needTrim)
                        {
                            doorExceed = targetMGC.DoorExceed();
                        }
                        //左右
                        switch (relation)
                        {
                            case 1://左
                                size = new Vector3(t_mgc.realWidth, targetMGC.zoomHigh, targetMGC.zoomThick - doorExceed);
                                // Example: target zoomWidth 600 and frame realWidth 18 give an
                                // offset of (600+18)/2000 = 0.309 to the left, half of each width,
                                // so the two edges meet.
                                pos = targetMGC.GetLocalPositon() + targetMGC.thisTran.forward * doorExceed / 1000f - targetMGC.thisTran.right * (targetMGC.zoomWidth + t_mgc.realWidth) / 2000;
                                // Each side frame joins the target's group.
                                t_mgc.groupID = targetMGC.groupID;
                                break;

                            case 2://右

                                size = new Vector3(t_mgc.realWidth, targetMGC.zoomHigh, targetMGC.zoomThick - doorExceed);
                                pos = targetMGC.GetLocalPositon() + targetMGC.thisTran.forward * doorExceed / 1000f + targetMGC.thisTran.right * (targetMGC.zoomWidth + t_mgc.realWidth) / 2000;
                                t_mgc.groupID = targetMGC.groupID;
                                break;

                            case 3://上

                                size = new Vector3(targetMGC.zoomWidth, t_mgc.realHigh, targetMGC.zoomThick - doorExceed);
                                // The top offset uses the target's full height: zoomHigh 2000
                                // moves it up by 2.0.
                                pos = targetMGC.GetLocalPositon() + targetMGC.thisTran.forward * doorExceed / 1000f + targetMGC.thisTran.up * targetMGC.zoomHigh / 1000;
                                t_mgc.groupID = targetMGC.groupID;
                                break;

                            case 4://下

                                size = new Vector3(targetMGC.zoomWidth, t_mgc.realHigh, targetMGC.zoomThick - doorExceed);
                                // The bottom offset uses the new frame's own height: realHigh 100
                                // moves it down by 0.1.
                                pos = targetMGC.GetLocalPositon() + targetMGC.thisTran.forward * doorExceed / 1000f - targetMGC.thisTran.up * t_mgc.realHigh / 1000;
                                t_mgc.groupID = targetMGC.groupID;
                                break;
                        }

                        JsonConvertModel.Instance.ModelGroupInit(go, componentModel, null, pos, size, angle);
                    }
                    willBeSelectModelGroupCtl.Add(t_mgc);
                    addCount++;
                    if (addCount == selectColumnArks.Count(x => x != null))
                    {
                        AddColumnArkOrComponentFinish();
                    }
                }
            }
            else
            {
                GameObject go = GameObject.Instantiate(obj as GameObject);
                ModelGroupCtl t_mgc = go.GetComponent<ModelGroupCtl>();
                // With no selection, the frame goes one unit behind the origin (z = -1) at its
                // real size, and the finish step runs at once.
                Vector3 pos = Vector3.zero - Vector3.forward * 1f;
                ModelViewer.ActivateModelViewer.AddModel(go, root.transform,true,true );
                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, null, pos, new Vector3(t_mgc.realWidth, t_mgc.realHigh, t_mgc.realThick));
                willBeSelectModelGroupCtl.Add(t_mgc);
                AddColumnArkOrComponentFinish();
            }
        }
    }

    #endregion
    #region 加载构件 抽面板

    /// <summary>
    /// When Call is given, one front is rebuilt and registered with the cabinet of targetMgc[0];
    /// otherwise a front is placed on the ComponentType.外抽 drawers of every selected cabinet.
    /// </summary>
    private void AddComponent_ChouMian(object _obj, BasicComponent componentModel, List<ModelGroupCtl> targetMgc, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        //处理撤回操作的添加
        if (Call != null)
        {
            // Rebuilding needs a reference component; with none it only logs and returns.
            if (targetMgc == null || targetMgc.Count == 0)
            {
                Debug.Log("未输入复制的对象！数据出错！");
                return;
            }
            ModelGroupCtl col = targetMgc[0].GetCoumnArk();
            GameObject go = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl reback_mgc = go.GetComponent<ModelGroupCtl>();
            // When the reference is itself a ComponentType.抽面, the rebuilt front goes under that
            // front's parent; otherwise it goes under the reference.
            if (targetMgc[0].componentType == ComponentType.抽面)
            {
                ModelViewer.ActivateModelViewer.AddModel(go, targetMgc[0].parentModelGroupCtl.thisTran,true,true);
            }
            else
            {
                ModelViewer.ActivateModelViewer.AddModel(go, targetMgc[0].thisTran, true, true);
            }
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(go, cm, true, null);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(go, componentModel);
            }
            col.AddMen(reback_mgc, true);
            Call(reback_mgc);
            // JudgeSelect runs only after Call has received the rebuilt front.
            JudgeSelect();
        }
        else
        {
            // GetChouTi serves only as a check here; with no drawers a hint is shown and nothing
            // is added.
            List<ModelGroupCtl> choutis = GetChouTi();
            if (choutis.Count <= 0)
            {
                Debug.LogError("所选柜体中未添加抽屉，无法添加抽屉板!");
                UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj) {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("13"));//数据异常，请重选构件..
                });
                return;
            }
            for (int i = 0; i < selectColumnArks.Count; i++)
            {
                ModelGroupCtl targetMGC = selectColumnArks[i];
                List<ModelGroupCtl> yimens = targetMGC.GetYiMens();
                List<ModelGroupCtl> chouMians = targetMGC.GetChouMians();
                // A cabinet with YiMens but no ChouMians stops the whole loop with a hint;
                // cabinets earlier in the list keep their new fronts and later ones are untouched.
                if (yimens.Count > 0 && chouMians.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, delegate (GameObject obj)
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("59"), 3);
                    });
                    return;
                }
                // If the cabinet itself is not in targetMgc, only drawers listed in targetMgc, or
                // whose front is listed there, get a front. If the cabinet is listed, or targetMgc
                // is empty, every drawer gets one.
                bool needRemoveCho = !targetMgc.Contains(targetMGC);
                List<ModelGroupCtl> chouti = targetMGC.GetMGCsForChildOnType(ComponentType.外抽, true);
                FCLComm.IsSameLPX(chouti);
                FCLComm.IsSameLPY(chouti);
                foreach (ModelGroupCtl tiChou in chouti)
                {
                    ModelGroupCtl chouMian = null;
                    // Only the first ComponentType.抽面 child of a drawer is treated as the front to
                    // replace.
                    List<ModelGroupCtl> samePost_men = tiChou.GetMGCsForChildOnType(ComponentType.抽面, true);
                    if (samePost_men.Count > 0) chouMian = samePost_men[0];
                    if (!needRemoveCho || targetMgc.Count <= 0 || targetMgc.Contains(chouMian) || targetMgc.Contains(tiChou))
                    {
                        GameObject chouMianObj = GameObject.Instantiate(_obj as GameObject);
                        ModelGroupCtl t_mgc = chouMianObj.GetComponent<ModelGroupCtl>();

                        ModelViewer.ActivateModelViewer.AddModel(chouMianObj, tiChou.thisTran, true, true);
                        Vector3 size_chm, pos_chm;
                        if (chouMian == null)
                        {
                            // A new front takes the drawer's zoomed width and height and the
                            // prefab's own thickness, placed at the drawer's origin.
                            size_chm = new Vector3(tiChou.zoomWidth, tiChou.zoomHigh, t_mgc.realThick);
                            pos_chm = Vector3.zero;
                            Debug.Log("抽面大小size=" + size_chm);
                            JsonConvertModel.Instance.ModelGroupInit(chouMianObj, componentModel, targetMGC, pos_chm, size_chm);
                            targetMGC.AddMen(t_mgc, true);
                            willBeSelectModelGroupCtl.Add(t_mgc);
                        }
                        else
                        {
                            // A replacing front copies the old front's size and local position.
                            size_chm = new Vector3(chouMian.zoomWidth, chouMian.zoomHigh, chouMian.zoomThick);
                            pos_chm = chouMian.GetLocalPositon();
                            Debug.Log("抽面大小size=" + size_chm);
                            JsonConvertModel.Instance.ModelGroupInit(chouMianObj, componentModel, targetMGC, pos_chm, size_chm);

                            // The old front leaves the cabinet's list before the new one is added,
                            // and it is queued for deletion rather than destroyed here.
                            targetMGC.RemoveMen(chouMian);
                            FCLComm.ReplaceDoorPlank(t_mgc, chouMian);

                            willBeDeleteModelGroupCtl.Add(chouMian);
                            targetMGC.AddMen(t_mgc, true);
                            willBeSelectModelGroupCtl.Add(t_mgc);
                        }
                    }
                }
            }
        }
    }

    #endregion
}
