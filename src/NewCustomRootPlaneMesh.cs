/*
 * Builds a root plane mesh from the template outline of its owning NewPlaneMeshKit, and finds the
 * neighbouring meshes that belong with it. Init calls InitPolygon first, which copies the kit's
 * outlines and bounds and wraps the whole outline in a single NewAreaZLSinge; InitMesh(null) is
 * then called. FindBortherMesh looks up the parent chain for manager types in a fixed order: cut
 * line, straight prism line, wall plane, ground, ceiling, door/window, then PC window. The first
 * type found decides how the neighbour list is gathered, and that list is returned. In most
 * branches each neighbour is the GetZdyRoot mesh of a related kit, and any null step along the way
 * is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
public class NewCustomRootPlaneMesh : NewCustomPlaneMesh
{
    public override void Init()
    {
        // InitPolygon runs first so the template outlines, bounds and singes list are set before
        // InitMesh is called.
        InitPolygon();
        InitMesh(null);
    }

    public override void InitPolygon()
    {
        // Without an owning kit this returns at once and leaves every template field and the
        // singes list as they were before.
        NewPlaneMeshKit kit = GetBelong<NewPlaneMeshKit>();
        if (kit == null)
            return;

        template_outs2_chamfer = kit.GetTemplateOuts2();
        template_outs3_chamfer = kit.GetTemplateOuts3();

        // The no-chamfer outlines get the same values as the chamfer ones, so a root plane uses
        // one outline for both.
        template_outs2_no_chamfer = template_outs2_chamfer;
        template_outs3_no_chamfer = template_outs3_chamfer;

        template_minx = kit.GetTemplateMinX();
        template_maxx = kit.GetTemplateMaxX();
        template_miny = kit.GetTemplateMinY();
        template_maxy = kit.GetTemplateMaxY();

        // The region's position is the centre of the template's bounding box; for example, minx 0,
        // maxx 1000, miny 0 and maxy 600 give (500, 300).
        Vector2 pos = new Vector2((template_minx + template_maxx) * 0.5f, (template_miny + template_maxy) * 0.5f);
        // A single region spans the whole chamfer outline, taking the start UV, a zero float and
        // null for the last three arguments.
        NewAreaZLSinge ores = new NewAreaZLSinge(template_outs2_chamfer, pos, GetStartUV(), 0f, null, null, null);
        singes = new List<NewAreaZLSinge>() { ores };

        // With only one region, the ZL bounds are the same as the template bounds.
        template_minx_zl = template_minx;
        template_maxx_zl = template_maxx;
        template_miny_zl = template_miny;
        template_maxy_zl = template_maxy;
    }

    /// <summary>
    /// Returns the meshes grouped with this one. The first parent manager type that matches decides
    /// the branch, and that branch always returns. A cut line or straight prism branch returns null
    /// when its kit has no line list, and every other early exit returns an empty list.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> result = new List<NewCustomMesh>();
        // A mesh with no owning plane kit has no neighbours, so an empty list comes back before
        // any parent lookup.
        if (GetBelong<NewPlaneMeshKit>() == null)
            return result;
        // Under a cut line manager, each cut line of the enclosing kit adds at most one mesh: its
        // kit's root mesh when it has a kit, otherwise its round mesh.
        NewCustomCutLineMng Line_mng_1 = FindMngByParents<NewCustomCutLineMng>();
        if (Line_mng_1 != null)
        {
            NewPlaneMeshKit kit = Line_mng_1.FindMngByParents<NewPlaneMeshKit>();
            if (kit == null)
                return result;
            List<NewCustomCutLineMng> cutls = kit.GetCutLines();
            // Here a missing cut line list gives null rather than an empty list, so callers have
            // to handle both.
            if (cutls == null)
                return null;
            for (int i = 0; i < cutls.Count; i++)
            {
                NewCustomCutLineMng cutl = cutls[i];
                if (cutl == null)
                    continue;
                NewPlaneMeshKit kit_t = cutl.GetKit();
                if (kit_t != null)
                {
                    NewCustomRootPlaneMesh mesh_t = kit_t.GetZdyRoot();
                    if (mesh_t == null)
                        continue;
                    result.Add(mesh_t);
                }
                else
                {
                    NewRoundMesh mesh_t = cutl.GetRound();
                    if (mesh_t == null)
                        continue;
                    result.Add(mesh_t);
                }
            }
            return result;
        }

        // This straight prism branch mirrors the cut line branch. Each line manager adds its
        // straight kit's root mesh, or its NewRoundMeshStraightPrism when it has no kit.
        NewStraightPrismLineMng  Line_mng_2 = FindMngByParents<NewStraightPrismLineMng>();
        if (Line_mng_2 != null)
        {
            NewStraightPrismMng kit = Line_mng_2.FindMngByParents<NewStraightPrismMng>();
            if (kit == null)
                return result;
            List<NewStraightPrismLineMng> cutls = kit.GetLinesMng();
            if (cutls == null)
                return null;
            for (int i = 0; i < cutls.Count; i++)
            {
                NewStraightPrismLineMng cutl = cutls[i];
                if (cutl == null)
                    continue;
                NewPlaneMeshKitStraight kit_t = cutl.GetKit();
                if (kit_t != null)
                {
                    NewCustomRootPlaneMesh mesh_t = kit_t.GetZdyRoot();
                    if (mesh_t == null)
                        continue;
                    result.Add(mesh_t);
                }
                else
                {
                    NewRoundMeshStraightPrism mesh_t = cutl.GetRound();
                    if (mesh_t == null)
                        continue;
                    result.Add(mesh_t);
                }
            }
            return result;
        }
        
        // For a wall plane, the first room in the layer whose related wall planes include this one
        // is found. The root meshes of all that room's wall planes are then collected, which
        // includes the parent wall plane's own kit.
        NewWallPlaneMng wall_plane_mng = FindMngByParents<NewWallPlaneMng>();
        if (wall_plane_mng != null)
        {
            NewHouseOneLayerMng layerOne = FindMngByParents<NewHouseOneLayerMng>();
            if (layerOne == null)
                return result;
            List<NewRoomMng> rooms = layerOne.GetRooms();
            if (rooms == null)
                return result;
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null)
                    continue;

                List<NewWallPlaneMng> wall_plane_mngs = room.GetRelateWallPlanes();
                if (wall_plane_mngs == null)
                    continue;

                if (wall_plane_mngs.Contains(wall_plane_mng))
                {
                    for (int j = 0; j < wall_plane_mngs.Count; j++)
                    {
                        NewWallPlaneMng wall_t = wall_plane_mngs[j];
                        if (wall_t == null)
                            continue;
                        NewPlaneMeshKitStraight kit = wall_t.GetKit();
                        if (kit == null)
                            continue;
                        NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                        if (mesh_t == null)
                            continue;
                        result.Add(mesh_t);
                    }
                    // Only the first matching room is used, so a wall plane related to two rooms
                    // gets only the first room's walls.
                    break;
                }
            }
            return result;
        }
        
        // For a ground plane, the root of every room's ground kit in the same layer is collected,
        // whether or not the rooms are connected.
        NewGroundPlaneMng ground_plane_mng = FindMngByParents<NewGroundPlaneMng>();
        if (ground_plane_mng != null)
        {
            NewHouseOneLayerMng layerOne = ground_plane_mng.FindMngByParents<NewHouseOneLayerMng>();
            if (layerOne == null)
                return result;
            List<NewRoomMng> rooms = layerOne.GetRooms();
            if (rooms == null)
                return result;
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null)
                    continue;

                NewGroundPlaneMng ground_t = room.GetGroundPlaneMng();
                if (ground_t == null)
                    continue;
                NewPlaneMeshKitUpDownGround kit = ground_t.GetKit();
                if (kit == null)
                    continue;
                NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                if (mesh_t == null)
                    continue;
                result.Add(mesh_t);
            }
            return result;
        }

        // Ceilings follow the same rule as grounds: every room's ceiling kit root in the layer is
        // collected.
        NewCeilingPlaneMng ceiling_plane_mng = FindMngByParents<NewCeilingPlaneMng>();
        if (ceiling_plane_mng != null)
        {
            NewHouseOneLayerMng layerOne = ceiling_plane_mng.FindMngByParents<NewHouseOneLayerMng>();
            if (layerOne == null)
                return result;
            List<NewRoomMng> rooms = layerOne.GetRooms();
            if (rooms == null)
                return result;
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null)
                    continue;

                NewCeilingPlaneMng ceiling_t = room.GetCeilingPlaneMng();
                if (ceiling_t == null)
                    continue;
                NewPlaneMeshKitUpDownCeiling kit = ceiling_t.GetKit();
                if (kit == null)
                    continue;
                NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                if (mesh_t == null)
                    continue;
                result.Add(mesh_t);
            }
            return result;
        }
        
        NewDoorWindowMng Door_window_mng = FindMngByParents<NewDoorWindowMng>();
        if (Door_window_mng != null)
        {
            // This case applies when this mesh sits under the down manager of its own door/window
            // manager and that manager is a door. Neighbours are then the down-plane roots of
            // every door on every wall of the layer. Windows, and parts of a door other than its
            // down plane, go to the else branch.
            if (FindMngByParents<NewDWPlaneUpDownMng>() != null&&FindMngByParents<NewDWPlaneUpDownMng>() == Door_window_mng.GetDownMng()&&Door_window_mng.CheckIsDoor())
            {
                NewHouseOneLayerMng layerOne = FindMngByParents<NewHouseOneLayerMng>();
                if (layerOne != null)
                {
                    List<NewWallMng> wall_mngs = layerOne.GetWalls();
                    for (int i = 0; i < wall_mngs.Count; i++)
                    {
                        NewWallMng wall_t = wall_mngs[i];
                        if (wall_t == null)
                            continue;

                        List<NewDoorWindowMng> Doorx_mngs = wall_t.GetDWMngs();
                        for (int t = 0; t < Doorx_mngs.Count; t++)
                        {
                            NewDoorWindowMng door = Doorx_mngs[t];
                            if (door == null)
                                continue;
                            
                            if (door.CheckIsDoor())
                            {
                                NewDWPlaneUpDownMng plane_mng = door.GetDownMng();
                                if (plane_mng == null)
                                    continue;
                                NewPlaneMeshKitUpDown kit = plane_mng.GetKit();
                                if (kit == null)
                                    continue;
                                NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                                if (mesh_t == null)
                                    continue;
                                result.Add(mesh_t);
                            }
                        }
                    }
                }
            }
            else
            {
                // Otherwise the neighbours are the down, left and right planes of this same
                // opening, plus an up plane for the two subtypes handled below.
                NewDWPlaneUpDownMng Down_d = Door_window_mng.GetDownMng();
                NewDWPlaneStraightMng Left_d = Door_window_mng.GetLeftMng();
                NewDWPlaneStraightMng Right_d = Door_window_mng.GetRightMng();
                if (Down_d != null)
                {
                    NewPlaneMeshKitUpDown kit = Down_d.GetKit();
                    if (kit != null)
                    {
                        NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                        if (mesh_t != null)
                        {
                            result.Add(mesh_t);
                        }
                    }
                }
                if (Left_d !=null)
                {
                    NewPlaneMeshKitStraight kit = Left_d.GetKit();
                    if (kit != null)
                    {
                        NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                        if (mesh_t != null)
                        {
                            result.Add(mesh_t);
                        }
                    }
                }
                if (Right_d != null)
                {
                    NewPlaneMeshKitStraight kit = Right_d.GetKit();
                    if (kit != null)
                    {
                        NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                        if (mesh_t != null)
                        {
                            result.Add(mesh_t);
                        }
                    }
                }
                
                // Default openings contribute the up manager's kit root, and GongXing openings
                // contribute the kit root of their up mesh. Other subtypes add no up neighbour.
                if (Door_window_mng is NewDoorWindowDefualtMng)
                {
                    NewDoorWindowDefualtMng t_m = Door_window_mng as NewDoorWindowDefualtMng;
                    if (t_m != null)
                    {
                        NewDWPlaneUpDownMng kit0 = t_m.GetUpMng();
                        if (kit0 != null)
                        {
                            NewPlaneMeshKitUpDown kit = kit0.GetKit();
                            if (kit != null)
                            {
                                NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                                if (mesh_t != null)
                                {
                                    result.Add(mesh_t);
                                }
                            }
                        }
                    }
                }
                else if (Door_window_mng is NewDoorWindowGongXingMng)
                {
                    NewDoorWindowGongXingMng t_m = Door_window_mng as NewDoorWindowGongXingMng;
                    if (t_m != null)
                    {
                        NewDoorWindowGongXingMeshUp kit = t_m.GetUpMng();
                        if (kit != null)
                        {
                            NewPlaneMeshKitUpDown kit2 = kit.GetKit();
                            if (kit2 != null)
                            {
                                NewCustomRootPlaneMesh mesh_t = kit2.GetZdyRoot();
                                if (mesh_t != null)
                                {
                                    result.Add(mesh_t);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        // For a PC window, the up and down plate meshes are added directly, while the left and
        // right planes are added through their kits' root meshes.
        NewWindowPCMng Window_mng = FindMngByParents<NewWindowPCMng>();
        if (Window_mng != null)
        {
            NewPCUpPlateMesh kitup = Window_mng.GetUpMng();
            NewPCDownPlateMesh kitdown = Window_mng.GetDownMng();
            NewPCPlaneStraightMng Left_d = Window_mng.GetLeftMng();
            NewPCPlaneStraightMng Right_d = Window_mng.GetRightMng();
            
            if (kitup != null)
                result.Add(kitup);
            
            if (kitdown != null)
                result.Add(kitdown);
            
            if (Left_d !=null)
            {
                NewPlaneMeshKitStraight kit = Left_d.GetKit();
                if (kit != null)
                {
                    NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                    if (mesh_t != null)
                    {
                        result.Add(mesh_t);
                    }
                }
            }
            if (Right_d != null)
            {
                NewPlaneMeshKitStraight kit = Right_d.GetKit();
                if (kit != null)
                {
                    NewCustomRootPlaneMesh mesh_t = kit.GetZdyRoot();
                    if (mesh_t != null)
                    {
                        result.Add(mesh_t);
                    }
                }
            }
        }
        // Reached when no known parent manager is found, giving an empty list, and also at the end
        // of the PC window branch.
        return result;
    }
}
