/*
 * Builds the floor-type plane mesh that belongs to one side-line area: SetData stores the area
 * info and its owning PlaneMeshKit, and the remaining members read from that state.
 * FindBortherMesh gathers the neighbouring meshes by walking up from the kit through its owners.
 * Which owner types it checks decides where the neighbours come from: the kit's own zdys_cut
 * pieces, the lines of a CustomCutLineMng, the wall planes of the same room, a StraightPrismMng,
 * or a door or window parent. The Check* methods hand the caller's two lists to info and do
 * nothing when info is null. The two Refresh overrides re-initialise lighting only on lines whose
 * info is one of this area's outlines.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 侧面线条关联的地坪
/// </summary>
public class CustomCutLinePlaneMesh : CustomPlaneMesh
{
    /// <summary>
    /// 对应侧面线条绘制信息
    /// </summary>
    public CustomCutLineAreaInfo info { get; protected set; }

    /// <summary>
    /// 封装相关数据
    /// </summary>
    public void SetData(CustomCutLineAreaInfo info, PlaneMeshKit kit)
    {
        // The same object is stored twice, once in the base-level infobase and once in the typed
        // info property, so base code and this class both see it.
        this.infobase = info;
        this.info = info;

        // The kit is registered as owner through SetBelong, and belong_ is also pointed at it, so
        // both owner references match before any lookup runs.
        SetBelong(kit);

        belong_ = kit;

        // A fresh, empty model map is created on every SetData call, so models left over from an
        // earlier area are dropped.
        models = new Dictionary<Data.House.Client.CMeshModel, List<ModelGroupCtl>>();
    }

    /// <summary>
    /// When belong is set, the result is always a new list built here; base.FindBortherMesh is used
    /// only when there is no owner. An owner that is not a PlaneMeshKit, or a branch that finds
    /// nothing, gives an empty list rather than the base result.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        if (belong != null)
        {
            List<CustomMesh> meshes = new List<CustomMesh>();

            if (belong is PlaneMeshKit)
            {
                PlaneMeshKit kit = belong as PlaneMeshKit;
                if (kit != null)
                {
                    // If the kit has zdys_cut pieces, they alone are the neighbours and the owner
                    // chain is not inspected.
                    if (kit.zdys_cut.Count > 0)
                    {
                        for (int i = 0; i < kit.zdys_cut.Count; i++)
                        {
                            if (kit.zdys_cut[i] == null) continue;
                            // Nulls and repeats are skipped. For example, zdys_cut [A, null, A, B]
                            // gives [A, B].
                            if (meshes.Contains(kit.zdys_cut[i])) continue;
                            meshes.Add(kit.zdys_cut[i]);
                        }
                        // The root is added after the pieces, and only when this mesh is the kit's
                        // root. The duplicate check is not applied to it.
                        if (this == kit.root)
                        {
                            meshes.Add(kit.root);
                        }
                    }
                    else
                    {
                        if (kit.belong is CustomCutLineMng)
                        {
                            CustomCutLineMng cutline_area = kit.belong as CustomCutLineMng;
                            if (cutline_area != null)
                            {
                                // When the manager has no belong_, nothing is added and the empty
                                // list is returned further down.
                                if (cutline_area.belong_ != null)
                                {
                                    //侧面
                                    for (int i = 0; i < cutline_area.belong_.lines.Count; i++)
                                    {
                                        if (cutline_area.belong_.lines[i] == null) continue;
                                        if (cutline_area.belong_.lines[i].kit == null) continue;
                                        // A line's kit that is split into zdys_cut pieces is left
                                        // out, so only whole, uncut side planes contribute their
                                        // root.
                                        if (cutline_area.belong_.lines[i].kit.zdys_cut.Count > 0) continue;
                                        meshes.Add(cutline_area.belong_.lines[i].kit.root);
                                    }
                                    //侧面圆角
                                    for (int i = 0; i < cutline_area.belong_.lines.Count; i++)
                                    {
                                        if (cutline_area.belong_.lines[i] == null) continue;
                                        // Every non-null round piece is added, even when its
                                        // line's kit was skipped in the loop above.
                                        if (cutline_area.belong_.lines[i].round == null) continue;
                                        meshes.Add(cutline_area.belong_.lines[i].round);
                                    }
                                    return meshes;
                                }
                            }
                        }
                        else if (kit.belong is WallPlaneMng)
                        {
                            WallPlaneMng wallplane = kit.belong as WallPlaneMng;

                            if (wallplane != null)
                            {
                                // The wall plane's neighbours are looked up through the floor
                                // layer that contains it, because they are defined by shared
                                // rooms.
                                HouseOneLayerMng layer = wallplane.GetMngByParents<HouseOneLayerMng>();
                                if (layer != null)
                                {
                                    for (int i = 0; i < layer.rooms.Count; i++)
                                    {
                                        RoomMng room = layer.rooms[i];
                                        if (room == null) continue;
                                        // Only the first room in layer order that lists this wall
                                        // plane is used; the break below stops the search after
                                        // it, even if other rooms also contain the plane.
                                        if (!room.relate_wall_planes.Contains(wallplane)) continue;
                                        for (int k = 0; k < room.relate_wall_planes.Count; k++)
                                        {
                                            WallPlaneMng plane = room.relate_wall_planes[k];
                                            if (plane == null) continue;
                                            if (plane.s_kit != null)
                                            {
                                                // A related wall plane contributes its s_kit root
                                                // only when that kit has no zdys_cut pieces. The
                                                // list of related planes includes this wall plane,
                                                // so its own root is collected as well.
                                                if (plane.s_kit.zdys_cut.Count == 0)
                                                {
                                                    meshes.Add(plane.s_kit.root);
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                                return meshes;
                            }
                        }
                        else
                        {
                            // For any other owner type, a StraightPrismMng ancestor is tried
                            // first. Its top cap, bottom cap and side-line kit roots are added,
                            // each only if it exists and has no zdys_cut pieces.
                            StraightPrismMng pris = kit.GetMngByParents<StraightPrismMng>();
                            if (pris != null)
                            {
                                if (pris.up != null)
                                {
                                    if (pris.up.zdys_cut.Count == 0)
                                    {
                                        if (pris.up.root != null)
                                        {
                                            meshes.Add(pris.up.root);
                                        }
                                    }
                                }

                                if (pris.down != null)
                                {
                                    if (pris.down.zdys_cut.Count == 0)
                                    {
                                        if (pris.down.root != null)
                                        {
                                            meshes.Add(pris.down.root);
                                        }
                                    }
                                }

                                for (int i = 0; i < pris.lines.Count; i++)
                                {
                                    if (pris.lines[i] == null) continue;
                                    if (pris.lines[i].kit == null) continue;
                                    if (pris.lines[i].kit.zdys_cut.Count > 0) continue;
                                    meshes.Add(pris.lines[i].kit.root);
                                }
                            }
                            else
                            {
                                // With no prism ancestor, the kit's grandparent decides. A
                                // DoorWindowMng or WindowPCMng fills the list by reference. Any
                                // other type leaves the list empty.
                                HouseComBase hyjm = kit.belong.belong;
                                if (hyjm == null) return meshes;

                                if (hyjm is DoorWindowMng)
                                {
                                    DoorWindowMng dwm = hyjm as DoorWindowMng;
                                    if (dwm == null) return meshes;
                                    dwm.FindChildBorthersMesh<CustomMesh>(ref meshes);
                                }
                                else if (hyjm is WindowPCMng)
                                {
                                    WindowPCMng wm = hyjm as WindowPCMng;
                                    if (wm == null) return meshes;
                                    wm.FindChildBorthersMesh<CustomMesh>(ref meshes);
                                }
                            }
                        }
                    }
                }
            }
            return meshes;
        }
        return base.FindBortherMesh();
    }

    public void CheckYinJiao(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckYinJiao(ref haves, ref nones);
    }
    public void CheckYangJiao(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckYangJiao(ref haves, ref nones);
    }
    public void CheckLightWith(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckLightWith(ref haves, ref nones);
    }
    public void CheckEdgebar(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckEdgebar(ref haves, ref nones);
    }
    public bool CheckContainsLineID(int id)
    {
        if (info == null) return false;
        return info.CheckContainsLineID(id);
    }
    public void CheckHaveCustomLightPlane(ref List<CustomCutLineAreaInfo> haves, ref List<CustomCutLineAreaInfo> nones)
    {
        if (info == null) return;
        info.CheckHaveCustomLightPlane(ref haves, ref nones);
    }
    /// <summary>
    /// Goes through the owner's lines and calls InitLDDLight only on those whose info appears in
    /// this area's outlines. Other lines of the same owner are left untouched.
    /// </summary>
    protected override void RefreshLDDLight()
    {
        for (int i = 0; i < belong_.lines.Count; i++)
        {
            if (belong_.lines[i] == null) continue;
            if (belong_.lines[i].info == null) continue;
            if (!info.outlines.Contains(belong_.lines[i].info)) continue;
            this.belong_.lines[i].InitLDDLight();
        }
    }
    public void CheckHaveCustomLightLDD(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckHaveCustomLightLDD(ref haves, ref nones);
    }
    public void CheckHaveCustomLightEdgeBar(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null) return;
        info.CheckHaveCustomLightEdgeBar(ref haves, ref nones);
    }
    /// <summary>
    /// Works like RefreshLDDLight, but calls InitEdgeBarLight on the matching lines.
    /// </summary>
    protected override void RefreshEdgeBarLight()
    {
        for (int i = 0; i < belong_.lines.Count; i++)
        {
            if (belong_.lines[i] == null) continue;
            if (belong_.lines[i].info == null) continue;
            if (!info.outlines.Contains(belong_.lines[i].info)) continue;
            this.belong_.lines[i].InitEdgeBarLight();
        }
    }
}
