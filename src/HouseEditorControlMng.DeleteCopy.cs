/*
 * Runs the house editor's selection commands: UV normalisation, delete, copy, centring doors and
 * windows on their wall, breaking a wall, flipping the opening direction, and grouping or
 * ungrouping models. Each public method takes the current 2D or 3D selection. Most of them choose
 * one branch from the runtime type of the first element, then apply the operation to every element
 * that casts to that type. They call OnChangeData once if at least one element reports success,
 * and its three flags differ by branch: wall, door, window, tile and column edits set the first
 * flag, model edits set the third. Some operations finish in callbacks, so the refresh and the
 * result callback may run after the method has returned. All of them work through the shared mng
 * field and the OnChangeData and CheckIsAloneRoom members of the partial class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommFun;
using GLDraw;

public partial class HouseEditorControlMng : EditorControlMng
{
    //归一化 UV缩放
    public void FunActionCmd_UnFillUV(List<GLDrawObj2D> target)
    {
    }
    /// <summary>
    /// Passes false explicitly, whereas callers that omit b_fill pass null, so ChangeUVZoom
    /// receives a three-valued flag; only the mesh and kit branches below forward it.
    /// </summary>
    public void MngUnUVFillChoose(List<GLDrawObj3D> target)
    {
        MngZoomMeshUV(target, false);
    }
    /// <summary>
    /// The branch depends only on the type of target[0]; entries of another type are skipped
    /// silently, so a selection of [HouseMesh, HouseModel] rescales only the mesh. The HQB, model
    /// and door/window branches ignore b_fill.
    /// </summary>
    public void MngZoomMeshUV(List<GLDrawObj3D> target, bool? b_fill = null)//用于归一化
    {
        if (target == null || target.Count == 0)//空
        { return; }

        // A null first entry stops the whole command, even when later entries are valid.
        GLDrawObj3D target_fistobj = target[0];//拿之一
        if (target_fistobj == null) { return; }


        bool b_ok = false;
        if (target_fistobj is GLDrawObj3DHouseMesh)
        {
            // Gathers the NewCustomPlaneMesh of each selected house mesh so that ChangeUVZoom
            // handles the whole batch in one call; entries with a null mesh or a mesh of another
            // type are dropped.
            List<NewCustomPlaneMesh> list_target = new List<NewCustomPlaneMesh>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseMesh targetTem = target[i] as GLDrawObj3DHouseMesh;
                if (targetTem == null) { continue; }
                if (targetTem.mesh == null) { continue; }

                NewCustomPlaneMesh mesh = targetTem.mesh as NewCustomPlaneMesh;
                if (mesh == null) { continue; }

                list_target.Add(mesh);
            }
            b_ok = HouseUtils.UMesh.ChangeUVZoom(list_target, b_fill);

            list_target.Clear();
            list_target = null;

            if (b_ok)
            {
                // A UV change on meshes refreshes with all three flags false, because no wall,
                // opening or model data changed.
                OnChangeData(false, false, false);
                return;
            }
        }
        else if (target_fistobj is GLDrawObj3DHouseKit)
        {
            List<NewCustomPlaneMesh> list_target = new List<NewCustomPlaneMesh>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit targetTem = target[i] as GLDrawObj3DHouseKit;
                if (targetTem == null) { continue; }

                var mngbase = targetTem.mng;
                if (mngbase == null) { continue; }

                // A kit is skipped when CheckIsClear returns false; otherwise its GetZdyRoot mesh
                // is the one rescaled, in the same batch call as the mesh branch.
                var vb = mngbase.CheckIsClear();
                if (!vb) { continue; }

                var root = mngbase.GetZdyRoot();
                if (root == null) { continue; }

                list_target.Add(root);//子类转父类
            }
            b_ok = HouseUtils.UMesh.ChangeUVZoom(list_target, b_fill);

            list_target.Clear();
            list_target = null;

            if (b_ok)
            {
                OnChangeData(false, false, false);
                return;
            }
        }
        else if (target_fistobj is GLDrawObj3DHouseHQB)
        {
            List<GLDrawObj3DHouseHQB> list_target = new List<GLDrawObj3DHouseHQB>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseHQB targetTem = target[i] as GLDrawObj3DHouseHQB;
                if (targetTem == null) { continue; }

                list_target.Add(targetTem);
            }
            // The refresh runs inside the callback and only when it reports true, so it happens
            // whenever ChangeMeshModelZoomUV completes, which may be after this method returns.
            GLDrawObj3DHouseHQB.ChangeMeshModelZoomUV(list_target ,(b) =>
            {
                if (b) {OnChangeData(false, false, false);}
            });

            list_target.Clear();
            list_target = null;
            return;

        }
        else if (target_fistobj is GLDrawObj3DHouseModel)
        {
            // Each model's component list is rescaled on its own, and one success is enough to
            // refresh; this branch alone sets the third flag of OnChangeData.
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseModel targetTem = target[i] as GLDrawObj3DHouseModel;
                if (targetTem == null) { continue; }
                if (targetTem.list == null) { continue; }

                bool vb = HouseUtils.UModel.ChangeUVZoom(targetTem.list);
                if (vb) { b_ok = true; }
            }
            if(b_ok) { OnChangeData(false, false, true); return; }
        }
        else if (target_fistobj is IGLDrawObjDoorWindowPCChange_TexMat)
        {
            // Counts completions so that exactly one refresh follows the last entry. For example,
            // with three entries of which one doesn't cast, that entry raises cur to 1 at once,
            // and the two callbacks raise it to 2 and 3; the third increment checks the shared
            // b_ok and refreshes if any callback reported true. If a callback never fires, cur
            // never reaches all and no refresh happens.
            int all = target.Count;
            int cur = 0;
            for (int i = 0; i < target.Count; i++)
            {
                var targetTem = target[i] as IGLDrawObjDoorWindowPCChange_TexMat;
                if (targetTem == null) 
                {
                    cur++;
                    if (all == cur)  
                    {
                        if (b_ok) 
                        {
                            OnChangeData(false, false, false);
                        }  
                    }
                    continue; 
                }

                // The lambda captures b_ok and cur, so every callback updates the same counters
                // whether it runs synchronously or later.
                targetTem.ChangeDoorWindowUVZoom(null, (b) =>
                {
                    if (b) 
                    {
                        b_ok = true;
                    }

                    cur++;
                    if(all == cur) 
                    { 
                        if(b_ok)
                        {
                            OnChangeData(false, false, false); 
                        } 
                    }
                });
            }
        }
    }
    //类型删除
    public void FunActionCmd_Delete(List<GLDrawObj2D> last)
    {
        // Deletes the selected 2D objects, with the branch again chosen from the type of the first
        // entry.
        if (last == null) { return; }
        if (last.Count == 0) { return; }

        GLDrawObj2D obj2 = last[0];
        if (obj2 == null) { return; }

        if (obj2 is GLDrawObj2DHouseWallLine)//墙体线
        {
            // Wall lines, wall points and rooms are refused while CheckIsAloneRoom returns true;
            // doors and windows, tiles, columns and models are not checked.
            if (CheckIsAloneRoom()) { return; }

            bool delok = false;
            for (int i = 0; i < last.Count; i++) 
            { 
                if(last[i] == null) { continue; } 
                
                GLDrawObj2DHouseWallLine line = last[i] as GLDrawObj2DHouseWallLine;
                if(line == null) { continue; }
                if(line.wall == null) { continue; } 

                // Each wall deletes itself through its own CtrlDelete; one success among several
                // walls is enough to refresh with the first flag set.
                var vb = line.wall.CtrlDelete(); 
                if(vb) { delok = true; }
            }
            if (delok) { OnChangeData(true, false, false); return; }
        }
        else if (obj2 is GLDrawObj2DHouseWallPoint)//墙体点
        {
            if (CheckIsAloneRoom()) 
            {  return;  }

            if(last.Count != 1) { return; }//一次就只能删一个 点，因为点是可拾取的，所有的点同时删会出现错乱

            GLDrawObj2DHouseWallPoint point = last[0] as GLDrawObj2DHouseWallPoint;
            if(point == null) { return; }

            // Removal goes through the shared mng on the point's underlying data rather than
            // through the draw object itself.
            if(mng.DeletePoint(point.point)) 
            {  OnChangeData(true, false, false);  return; }
        }
        else if (obj2 is GLDrawObj2DHouseDW)//门窗类型
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                if(last[i] == null) { continue; }

                GLDrawObj2DHouseDW dw = last[i] as GLDrawObj2DHouseDW;
                if(dw == null) { continue; }
                if(dw.mng == null) { continue; }

                // Doors and windows, and tiles below, are removed through their managers'
                // CtrlDelete and refresh with the first flag, like walls.
                var vb = dw.mng.CtrlDelete();
                if(vb) { delok = true; }
            }
            if (delok) {  OnChangeData(true, false, false);  return; }
        }
        else if (obj2 is GLDrawObj2DHousePC)//瓷砖
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                if(last[i] == null) { continue; }
                
                GLDrawObj2DHousePC pc = last[i] as GLDrawObj2DHousePC;
                if(pc == null) { continue; }
                if(pc.mng == null) { continue; }

                var vb = pc.mng.CtrlDelete();
                if(vb) { delok = true; }
            }
            if (delok) {  OnChangeData(true, false, false);  return; }
        }
        else if (obj2 is GLDrawObj2DHouseStraightPrism)//柱子
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                if(last[i] == null) { continue; }

                GLDrawObj2DHouseStraightPrism sp = last[i] as GLDrawObj2DHouseStraightPrism;
                if(sp == null) { continue; }
                if(sp.mngbase == null) { continue; }

                // Column-type objects delete through mngbase, which covers every subtype that
                // GLDrawObj2DHouseStraightPrism wraps.
                var vb = sp.mngbase.CtrlDelete();
                if(vb) { delok = true; }
            }
            if (delok) {  OnChangeData(true, false, false);  return; }
        }
        else if (obj2 is GLDrawObj2DHouseRoom)//房间类型
        {
            if (CheckIsAloneRoom()) { return; }

            bool delok = false;

            bool b_ok_model = false;
            for (int i = 0; i < last.Count; i++)
            {
                if (last[i] == null) { continue; }

                var room = last[i] as GLDrawObj2DHouseRoom;
                if (room == null) { continue; }
                if (room.mng == null) { continue; }

                // Models standing in the room are deleted before the room itself, and that result
                // counts even if the room deletion then fails.
                var model_del_ok = DeleteModelByRoom(room);

                if (model_del_ok) { b_ok_model = true; }

                var vb = room.mng.CtrlDelete();

                // A failed room deletion shows alert 130 for 2 seconds, once per failed room, and
                // the loop continues with the next room.
                if (vb)  {  delok = true;  }
                else { SceneInterfaceFunHelper.UI.AlertText(130, 2f); }
            }
            // The flags report what changed: if the room fails but its models are removed, the
            // call is OnChangeData(false, false, true).
            if (delok || b_ok_model) {  OnChangeData(delok, false, b_ok_model);  return;  }
        }
        else if (obj2 is GLDrawObj2DHouseModel)//实体
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++) 
            {
                var model = last[i] as GLDrawObj2DHouseModel;
                if(model == null) { continue; }
                if(model.list == null) { continue; }

                // The return value of Delete is not consulted, so any entry with a non-null list
                // counts as deleted.
                model.Delete();
                delok = true;
            }
            if (delok) {  OnChangeData(false, false, true);  return;  }
        }
    }
    /// <summary>
    /// Deletes the selected 3D objects; the first entry's type picks the branch, as in the 2D
    /// version.
    /// </summary>
    public void MngDeleteChoose(List<GLDrawObj3D> last)
    {
        if (last == null) { return; }
        if (last.Count == 0) { return; }

        GLDrawObj3D obj2 = last[0];
        if (obj2 == null) { return; }

        if (obj2 is GLDrawObj3DHouseHQB)//半墙体的删除
        {
            bool result = false;
            for (int i = 0; i < last.Count; i++)
            {
                var hqb = last[i] as GLDrawObj3DHouseHQB;
                if (hqb == null) { continue; }
                if (hqb.belong == null) { continue; }

                // A half wall is removed by deleting the business model on its owner, which then
                // runs Init again; a failed owner is left untouched.
                var delok = hqb.belong.DeleteBusinessModel();
                if (delok) 
                {
                    hqb.belong.Init();
                    result = delok; 
                }
            }
            if (result) { OnChangeData(false, false, false); return; }
        }
        else if (obj2 is GLDrawObj3DHouseModel)//某家具的删除
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                GLDrawObj3DHouseModel model = last[i] as GLDrawObj3DHouseModel;
                if (model == null) { continue; }

                // Only models whose Delete returns true count, unlike the 2D model branch; the
                // refresh sets the third flag.
                var vb = model.Delete();
                if (vb) { delok = vb; }
            }
            if (delok) { OnChangeData(false, false, true); return; }
        }
        else if (obj2 is GLDrawObj3DHouseDoor)//实体门的删除
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                GLDrawObj3DHouseDoor mngdoor = last[i] as GLDrawObj3DHouseDoor;
                if (mngdoor == null) { continue; }
                if (mngdoor.belong == null) { continue; }

                // Doors, windows and tiles are deleted through the owning manager's CtrlDelete and
                // refresh with the first flag, matching their 2D counterparts.
                var vb = mngdoor.belong.CtrlDelete();
                if (vb) { delok = vb; }
            }
            if (delok) { OnChangeData(true, false, false); return; }
        }
        else if (obj2 is GLDrawObj3DHouseWindow)//实体窗的删除
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                GLDrawObj3DHouseWindow mngWindow = last[i] as GLDrawObj3DHouseWindow;
                if (mngWindow == null) { continue; }
                if (mngWindow.belong == null) { continue; }

                var vb = mngWindow.belong.CtrlDelete();
                if (vb) { delok = vb; }
            }
            if (delok) { OnChangeData(true, false, false); return; }
        }
        else if (obj2 is GLDrawObj3DHousePC)//实体瓷砖的删除
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                GLDrawObj3DHousePC mngPC = last[i] as GLDrawObj3DHousePC;
                if (mngPC == null) { continue; }
                if (mngPC.belong == null) { continue; }

                var vb = mngPC.belong.CtrlDelete();
                if (vb) { delok = vb; }
            }
            if (delok) { OnChangeData(true, false, false); return; }
        }
        else if (obj2 is GLDrawObj3DHouseKit)//实体DIY拓展件的删除
        {
            bool delok = false;
            for (int i = 0; i < last.Count; i++)
            {
                GLDrawObj3DHouseKit model = last[i] as GLDrawObj3DHouseKit;
                if (model == null) { continue; }

                // Kit deletion refreshes with the first flag set, not the model flag.
                var vb = model.Delete();
                if (vb) { delok = vb; }
            }
            if (delok) { OnChangeData(true, false, false); return; }
        }
    }
    /// <summary>
    /// Plays each item's animation and invokes callback exactly once, after the last completion. A
    /// null or empty list invokes it at once, and null items count as finished immediately. For
    /// example, with [a, null, b] the null raises cur_n to 1, and the callbacks of a and b raise it
    /// to 2 and then 3, which fires the callback. Each item is given 1f as the second argument.
    /// </summary>
    private static void PlayOpenDoorBackPlay<T>(List<T> list, Action callback) where T : IGLDrawObjPlayOpenDoor
    {
        if (list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }

        int all_n = list.Count;
        int cur_n = 0;
        for (int i = 0; i < list.Count; i++)
        {
            T item = list[i];
            if (item == null)
            {
                cur_n++;
                if (cur_n == all_n) { callback?.Invoke(); }
                continue;
            }

            item.PlayOpenDoorBackPlay(() =>
            {
                cur_n++;
                if (cur_n == all_n) { callback?.Invoke(); }
            }, 1f);
        }
    }
    /// <summary>
    /// Copies only a single selected column-type object or model. Any other count or type returns
    /// without calling callback, and so does a failed copy.
    /// </summary>
    public void MngCopyChoose(List<GLDrawObj2D> target, Action<List<GLDrawObj2D>> callback)//未用_右侧复制用到
    {
        if (target == null) { return; }
        if (target.Count != 1) { return; }

        if (target[0] is GLDrawObj2DHouseStraightPrism)
        {
            GLDrawObj2DHouseStraightPrism spZhuzi = target[0] as GLDrawObj2DHouseStraightPrism;
            if (spZhuzi != null && spZhuzi.mngbase != null)
            {
                // The copy is placed 2 × max_h_mm along right2's direction. For example, right2
                // (3,4) normalises to (0.6,0.8), and with max_h_mm 500 the offset is (600,800).
                Vector2 pos = spZhuzi.right2.normalized * spZhuzi.max_h_mm * 2f;

                // Each manager subtype needs its own CopyNew call and its own 2D wrapper; a
                // mngbase of any type not listed here copies nothing.
                if (spZhuzi.mngbase is NewZhuziMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewZhuziMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            // The new draw object reuses the source's camera, and the caller
                            // receives it as a one-item list after the refresh.
                            GLDrawObj2DHouseZhuZi hz = new GLDrawObj2DHouseZhuZi(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
                else if (spZhuzi.mngbase is NewYanDaoMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewYanDaoMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            GLDrawObj2DHouseYanDao hz = new GLDrawObj2DHouseYanDao(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
                else if (spZhuzi.mngbase is NewBaoGuanMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewBaoGuanMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            GLDrawObj2DHouseBaoGuan hz = new GLDrawObj2DHouseBaoGuan(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
                else if (spZhuzi.mngbase is NewDiTaiMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewDiTaiMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            GLDrawObj2DHouseDiTai hz = new GLDrawObj2DHouseDiTai(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
                else if (spZhuzi.mngbase is NewHengLiangMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewHengLiangMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            GLDrawObj2DHouseHengLiang hz = new GLDrawObj2DHouseHengLiang(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
                else if (spZhuzi.mngbase is NewHalfWallMng)
                {
                    mng.CopyNew(spZhuzi.mngbase as NewHalfWallMng, pos, (m) =>
                    {
                        if (m != null)
                        {
                            GLDrawObj2DHouseHalfWall hz = new GLDrawObj2DHouseHalfWall(spZhuzi.cam, m);
                            OnChangeData(false, false, false);
                            callback?.Invoke(new List<GLDrawObj2D> { hz });
                        }
                    });
                }
            }
        }
        else if (target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel model = target[0] as GLDrawObj2DHouseModel;
            if (model != null)
            {
                // The target point is the bounds centre in millimetres, shifted by right ×
                // zoomWidth, then divided by 1000. For example, centre (1000,0,2000), right
                // (1,0,0) and zoomWidth 800 give (1.8,0,2).
                Vector3 _pos = (model.GetBoundsCenterMM() + model.right * model.zoomWidth) / 1000f;
                Vector3 _rot = Quaternion.LookRotation(model.forward, Vector3.up).eulerAngles;
                ModelClass.FCL fcl = model.GetFCLOnEditorDZG();
                // randmac stays 0 for a single-component model; for two or more it is parsed from
                // the current-time string of GetStringForTimeForMS and passed as the last AddFCL
                // argument.
                long randmac = 0;
                if (model.list != null)
                {
                    if (model.list.Count > 1)
                    {
                        randmac = long.Parse(CommFuns.GetStringForTimeForMS(System.DateTime.Now));
                    }
                }
                // The copy is built asynchronously from the model's FCL; nothing after this call
                // waits for it.
                JsonConvertModel.Instance.AddFCL(fcl, null, _pos, true, (oldRoot, root, lists) =>
                {
                    if (lists.Count != 0)
                    {
                        FCLComm.SetComponentName(lists);
                        // The new model is moved from its own bounds centre by the difference to
                        // _pos and given the source rotation, and this happens only if AddFCL
                        // produced at least one component.
                        GLDrawObj2DHouseModel newmodel = new GLDrawObj2DHouseModel(model.cam, lists, true);
                        Vector3 centMM = newmodel.GetBoundsCenterMM() / 1000f;
                        newmodel.Adsorption(centMM, _pos - centMM, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
                        OnChangeData(false, false, true);
                        callback?.Invoke(new List<GLDrawObj2D> { newmodel });
                    }
                }, false, randmac);
            }
        }
    }
    /// <summary>
    /// Mirrors the 2D copy for a 3D model; the new GLDrawObj3DHouseModel is built from lists and
    /// the camera only, without the extra bool that the 2D constructor takes.
    /// </summary>
    public void MngCopyChoose(List<GLDrawObj3D> target, Action<List<GLDrawObj3D>> callback)//未用_右侧复制用到
    {
        if (target == null) { return; }
        if (target.Count != 1) { return; }

        if (target[0] is GLDrawObj3DHouseModel)
        {
            GLDrawObj3DHouseModel model = target[0] as GLDrawObj3DHouseModel;
            if (model != null)
            {
                Vector3 _pos = (model.GetBoundsCenterMM() + model.right * model.zoomWidth) / 1000f;
                Vector3 _rot = Quaternion.LookRotation(model.forward, Vector3.up).eulerAngles;
                ModelClass.FCL fcl = model.GetFCLOnEditorDZG();
                long randmac = 0;
                if (model.list != null)
                {
                    if (model.list.Count > 1)
                    {
                        randmac = long.Parse(CommFuns.GetStringForTimeForMS(System.DateTime.Now));
                    }
                }
                JsonConvertModel.Instance.AddFCL(fcl, null, _pos, true, (oldRoot, root, lists) =>
                {
                    if (lists.Count != 0)
                    {
                        FCLComm.SetComponentName(lists);
                        GLDrawObj3DHouseModel newmodel = new GLDrawObj3DHouseModel(model.cam, lists);
                        Vector3 centMM = newmodel.GetBoundsCenterMM() / 1000f;
                        newmodel.Adsorption(centMM, _pos - centMM, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
                        OnChangeData(false, false, true);
                        callback?.Invoke(new List<GLDrawObj3D> { newmodel });
                    }
                }, false, randmac);
            }
        }
    }
    /// <summary>
    /// Centres each selected door or window on its wall by setting its distance to half the wall
    /// line's length, rounded to a whole number. For example, a line from (0,0) to (3000,0) gives
    /// 1500.
    /// </summary>
    public void MngJuZhongChoose(List<GLDrawObj2D> target)//门窗_设置居中（2D）
    {
        if (target == null) { return; }
        if (target.Count == 0) { return; }

        bool delok = false;
        for (int i = 0; i < target.Count; i++)
        {
            if(target[i] == null) { continue; }

            GLDrawObj2DHouseDW dw = target[i] as GLDrawObj2DHouseDW;
            if(dw == null) { continue; }
            if(dw.mng == null) { continue; }

            var wallmng = dw.mng.GetBelong<NewWallMng>();
            // Openings not owned by a NewWallMng are skipped, since there is no wall line to
            // measure.
            if(wallmng == null) { continue; }

            int mm = Mathf.RoundToInt(Vector2.Distance(wallmng.GetWallLineStart(), wallmng.GetWallLineEnd()) * 0.5f);

            var vb = dw.data.SetDis(mm);

            if(vb) { delok = true; }
        }

        if (delok)  {  OnChangeData(true, false, false);  return;  }
    }
    /// <summary>
    /// Tries each entry as a window first and falls back to a door; tiles and other 3D types are
    /// skipped.
    /// </summary>
    public void MngJuZhongChoose(List<GLDrawObj3D> target)//门窗_设置居中（3D）
    {
        if (target == null) { return; }
        if (target.Count == 0) { return; }

        bool delok = false;
        for (int i = 0; i < target.Count; i++)
        {
            if(target[i] == null) { continue; }

            GLDrawObj3DHouseWindow dwWindow = target[i] as GLDrawObj3DHouseWindow;
            if (dwWindow != null && dwWindow.belong != null)
            {
                var wallmng = dwWindow.belong.GetBelong<NewWallMng>();
                if(wallmng == null) { continue; }

                // Same half-length rule as the 2D version: a line of length 2401 gives 1200.5,
                // which Mathf.RoundToInt rounds to 1200, the even neighbour.
                int mm = Mathf.RoundToInt(Vector2.Distance(wallmng.GetWallLineStart(), wallmng.GetWallLineEnd()) * 0.5f);

                var vb = dwWindow.data.SetDis(mm); 
                if(vb) { delok = true; }
            }
            else
            {
                GLDrawObj3DHouseDoor dw = target[i] as GLDrawObj3DHouseDoor;
                if(dw == null || dw.belong == null) { continue; }

                var wallmng = dw.belong.GetBelong<NewWallMng>();
                if(wallmng == null) { continue; }

                int mm = Mathf.RoundToInt(Vector2.Distance(wallmng.GetWallLineStart(), wallmng.GetWallLineEnd()) * 0.5f);

                var vb = dw.data.SetDis(mm); 
                if(vb) { delok = true; }
            }
        }

        if (delok) { OnChangeData(true, false, false); return; }
    }
    /// <summary>
    /// Breaks one selected wall line through CtrlDaDuan; selections of any other size are ignored,
    /// and the command is refused while CheckIsAloneRoom returns true.
    /// </summary>
    public void MngDaDuanChoose(List<GLDrawObj2D> target)//2D断开
    {
        if (CheckIsAloneRoom()) { return; }

        if (target == null) { return; }
        if (target.Count != 1) { return; }
        var target_target = target[0] as GLDrawObj2DHouseWallLine;
        if (target_target == null || target_target.wall == null) { return; }

        if (target_target.wall.CtrlDaDuan()) { OnChangeData(true, false, false); }
    }
    public void MngDaDuanChoose(List<GLDrawObj3D> target)//3D断开
    {
    }
    /// <summary>
    /// Flips the opening direction of every door, window or tile in the selection; mixed selections
    /// are handled entry by entry rather than by the first type.
    /// </summary>
    public void MngChangeForwardChoose(List<GLDrawObj2D> target)//门窗_开门朝向
    {
        if (target == null) { return; }
        if (target.Count == 0) { return; }

        bool result = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                if (target[i] is GLDrawObj2DHouseDW)
                {
                    GLDrawObj2DHouseDW dw = target[i] as GLDrawObj2DHouseDW;
                    if (dw != null)
                    {
                        // No success value is read here, so any castable entry triggers the
                        // refresh; the 3D version counts an entry only when ChangeForward returns
                        // true.
                        dw.ChangeForward();
                        result = true;
                    }
                }
                else if (target[i] is GLDrawObj2DHousePC)
                {
                    GLDrawObj2DHousePC dw = target[i] as GLDrawObj2DHousePC;
                    if (dw != null)
                    {
                        dw.ChangeForward();
                        result = true;
                    }
                }
            }
        }

        if (result) { OnChangeData(true, false, false); return; }
    }
    /// <summary>
    /// Handles doors, windows and tiles separately, and refreshes with the first flag once any of
    /// them reports a change.
    /// </summary>
    public void MngChangeForwardChoose(List<GLDrawObj3D> target)//门窗_开门朝向
    {
        if (target == null) { return; }
        if (target.Count == 0) { return; }

        bool result = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                if (target[i] is GLDrawObj3DHouseDoor)
                {
                    GLDrawObj3DHouseDoor dw = target[i] as GLDrawObj3DHouseDoor;
                    if (dw !=null && dw.ChangeForward()) { result = true; }
                }
                else if (target[i] is GLDrawObj3DHouseWindow)
                {
                    GLDrawObj3DHouseWindow dw = target[i] as GLDrawObj3DHouseWindow;
                    if (dw !=null && dw.ChangeForward()) { result = true; }
                }
                else if (target[i] is GLDrawObj3DHousePC)
                {
                    GLDrawObj3DHousePC dw = target[i] as GLDrawObj3DHousePC;
                    if (dw != null && dw.ChangeForward()) { result = true; }
                }
            }
        }

        if (result) { OnChangeData(true, false, false); return; }
    }
    /// <summary>
    /// Groups one selected model through CtrlGroup. On success the caller gets the same selection
    /// list back, before the refresh that sets the model flag.
    /// </summary>
    public void MngGroupChoose(List<GLDrawObj3D> target, Action<List<GLDrawObj3D>> callback)//组合_3D
    {
        if (target == null) { return; }
        if (target.Count != 1) { return; }

        if (target[0] is GLDrawObj3DHouseModel)
        {
            GLDrawObj3DHouseModel model = target[0] as GLDrawObj3DHouseModel;
            if (model != null)
            {
                var oknow = model.CtrlGroup();
                if (oknow)
                {
                    if(callback != null) { callback.Invoke(target); }
                    OnChangeData(false, false, true);
                }
            }
        }
    }
    /// <summary>
    /// Ungroups one selected model. On success each ModelGroupCtl of model.list is wrapped in its
    /// own GLDrawObj3DHouseModel with the same camera, so the caller receives one selection entry
    /// per former member.
    /// </summary>
    public void MngUnGroupChoose(List<GLDrawObj3D> target, Action<List<GLDrawObj3D>> callback)//取消组合_3D
    {
        if (target == null) { return; }
        if (target.Count != 1) { return; }

        if (target[0] is GLDrawObj3DHouseModel)
        {
            GLDrawObj3DHouseModel model = target[0] as GLDrawObj3DHouseModel;
            if (model != null)
            {
                var oknow = model.CtrlUpGroup();
                if (oknow)
                {
                    List<GLDrawObj3D> list = new List<GLDrawObj3D>();
                    for (int i = 0; i < model.list.Count; i++)
                    {
                        if (model.list != null)
                        {
                            GLDrawObj3DHouseModel mode_model = new GLDrawObj3DHouseModel(model.cam, new List<ModelGroupCtl> { model.list[i] });
                            list.Add(mode_model);
                        }
                    }
                    // The callback runs before the refresh, and the refresh passes all three flags
                    // false, unlike grouping, which sets the model flag.
                    if (callback != null) { callback.Invoke(list); }
                    OnChangeData(false, false, false);
                }
            }
        }
    }//取消组合_3D
}
