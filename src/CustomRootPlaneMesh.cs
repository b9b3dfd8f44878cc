/*
 * Root plane mesh of a PlaneMeshKit, holding a root area info. SetData must run first; it sets the
 * info, the owning kit and an empty models table. FindBortherMesh collects the meshes treated as
 * siblings of this plane, and the rule it uses depends on where the kit sits: under a cut line, a
 * wall plane, a straight prism, or a door or window parent. When the kit has cut pieces, those
 * pieces are the siblings instead.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

/***
 * *******************************User************************************
            * 结点 mesh 结点输入是 PlaneSlot  
            * *******依赖***********
            * 依赖 管理器  CustomMesh 创建相关网格  父级管理器（HouseMesh）
            * 依赖 信息  CustomRoot 创建相关网格必要信息
            * 依赖 材质管理器
            * *******Do***************
            * 添加表示结点的 GameObject
            * 添加一些属性
 */

public class CustomRootPlaneMesh : CustomPlaneMesh
{
    public CustomRootAreaInfo info { get; protected set; }
    public CustomCloseLineMng line { get; protected set; }
    /// <summary>
    /// Replaces any earlier models table with an empty one, so model groups must be added again
    /// after each SetData.
    /// </summary>
    public void SetData(CustomRootAreaInfo info , PlaneMeshKit kit )
    {
        this.infobase = info;
        this.info = info;
        SetBelong(kit);
        this.belong_ = kit;
        this.models = new Dictionary<CMeshModel, List<ModelGroupCtl>>();
    }

    /// <summary>
    /// Falls back to the base result only when belong is null; a non-null owner that is not a
    /// PlaneMeshKit gives an empty list.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        if(this.belong != null)
        {
            List<CustomMesh> res = new List<CustomMesh>();
            if (this.belong is PlaneMeshKit)
            {
                PlaneMeshKit kit = this.belong as PlaneMeshKit;
                if(kit != null)
                {
                    // Kit with no cut pieces: the whole plane is one piece.
                    if (kit.zdys_cut.Count == 0)//  整体
                    {
                        if (kit.belong is CustomCutLineMng)
                        {
                            CustomCutLineMng cut = kit.belong as CustomCutLineMng;
                            if (cut != null && cut.belong_ != null)
                            {
                                // First adds the roots of the connected lines' kits that are also
                                // uncut, then the round mesh of every connected line, so planes
                                // come before rounds in the list.
                                List<CustomCutLineMng> cuts = cut.FindConnectedLines();
                                for (int i = 0; i < cuts.Count; i++)
                                {
                                    if (cuts[i] == null || cuts[i].kit == null) continue;
                                    if (cuts[i].kit.zdys_cut.Count == 0)
                                        res.Add(cuts[i].kit.root);
                                }

                                for (int i = 0; i < cuts.Count; i++)
                                {
                                    if (cuts[i] == null || cuts[i].round == null) continue;
                                    res.Add(cuts[i].round);
                                }
                                // If cut or its owner is missing, control falls through to the
                                // final return with an empty list.
                                return res;
                            }
                        }
                        else if (kit.belong is WallPlaneMng)
                        {
                            WallPlaneMng wall = kit.belong as WallPlaneMng;
                            if (wall != null)
                            {
                                // Uses only the first room on the layer whose wall list contains
                                // this wall; it adds the roots of all uncut kits on that room's
                                // walls, which can include this plane, and then breaks.
                                HouseOneLayerMng belong = wall.GetMngByParents<HouseOneLayerMng>();
                                if (belong != null)
                                {
                                    for (int i = 0; i < belong.rooms.Count; i++)
                                    {
                                        RoomMng r = belong.rooms[i];
                                        if (r == null) continue;
                                        if (r.relate_wall_planes.Contains(wall))
                                        {
                                            for (int j = 0; j < r.relate_wall_planes.Count; j++)
                                            {
                                                WallPlaneMng bm = r.relate_wall_planes[j];
                                                if(bm != null)
                                                {
                                                    if (bm.s_kit != null)
                                                    {
                                                        if (bm.s_kit.zdys_cut.Count == 0)
                                                        {
                                                            res.Add(bm.s_kit.root);
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                return res;
                            }
                        }
                        else
                        {
                            // Not under a cut line or a wall: uses the nearest straight-prism
                            // ancestor's top, bottom and side-line kits, each only when it is
                            // uncut and present.
                            StraightPrismMng strPrm = kit.GetMngByParents<StraightPrismMng>();
                            if (strPrm != null)
                            {
                                if (strPrm.up != null)
                                {
                                    if (strPrm.up.zdys_cut.Count == 0)
                                    {
                                        if (strPrm.up.root != null)
                                        {
                                            res.Add(strPrm.up.root);
                                        }
                                    }
                                }

                                if (strPrm.down != null)
                                {
                                    if (strPrm.down.zdys_cut.Count == 0)
                                    {
                                        if (strPrm.down.root != null)
                                        {
                                            res.Add(strPrm.down.root);
                                        }
                                    }
                                }

                                for (int i = 0; i < strPrm.lines.Count; i++)
                                {
                                    StraightPrismLineMng line = strPrm.lines[i];
                                    if (line == null || line.kit == null) continue;
                                    if (line.kit.zdys_cut.Count == 0)
                                    {
                                        res.Add(line.kit.root);
                                    }
                                }
                            }
                            else
                            {
                                // No prism ancestor: the kit owner's own owner decides; door and
                                // window parents fill res by reference, and any other type leaves
                                // it empty.
                                HouseComBase parent = kit.belong.belong;
                                if (parent == null) return res;
                                if(parent is DoorWindowMng)
                                {
                                    DoorWindowMng dwm = parent as DoorWindowMng;
                                    if (dwm == null) return res;
                                    dwm.FindChildBorthersMesh<CustomMesh>(ref res);
                                }
                                else if(parent is WindowPCMng)
                                {
                                    WindowPCMng w = parent as WindowPCMng;
                                    if (w == null) return res;
                                    w.FindChildBorthersMesh<CustomMesh>(ref res);
                                }
                            }
                        }
                        
                    }
                    else// 开窗垛
                    {
                        // Adds every non-null cut piece once, skipping entries already in the
                        // list.
                        for (int i = 0; i < kit.zdys_cut.Count; i++)
                        {
                            if (kit.zdys_cut[i] == null) continue;
                            if (res.Contains(kit.zdys_cut[i])) continue;
                            res.Add(kit.zdys_cut[i]);
                        }

                        // The kit root counts itself as a sibling of the cut pieces only when this
                        // mesh is that root.
                        if (this == kit.root) 
                        {
                            res.Add(kit.root);
                        }
                    }
                }
               
            }
            return res;
        }
        return base.FindBortherMesh();
    }
}
