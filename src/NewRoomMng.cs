/*
 * Builds and holds one room's derived geometry and child managers from its CRoom data, then
 * answers queries and edit commands about the room. Init has to run its steps in order.
 * InitPolygon fills the outer and hole wall sub-lines and the outer polygon, InitRelateWallPlane
 * collects wall planes from those sub-lines, and InitSpaceInfo reads the polygon's bounds. The
 * ground, ceiling, YJX and TJX children are then created and initialised, and last the outer
 * polygon is triangulated. Plan coordinates stay in millimetres; only the space box is divided by
 * 1000.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewRoomMng : NewDataMng, IMngInit
{
    /// <summary>
    /// Outer boundary sub-lines and one sub-line list per hole, both filled by the house through
    /// ref in InitPolygon and read again by InitRelateWallPlane.
    /// </summary>
    private List<HelperClass.WallSubLine> outs;
    private List<List<HelperClass.WallSubLine>> holes;

    private List<Vector2> pol_in_vs;

    /// <summary>
    /// Maps each hole's sub-line list, used as the key, to a one-element list holding its polygon;
    /// a hole whose polygon can't be built is left out of both this and holes_pols2.
    /// </summary>
    private Dictionary<object, List<List<Vector2>>> holes_pols2_dic;
    private List<List<Vector2>> holes_pols2;

    private ModelClass.SpaceInfo spaceInfo { get; set; }

    private List<NewWallPlaneMng> relate_wall_planes { get; set; }

    private NewGroundPlaneMng ground;
    private NewCeilingPlaneMng ceiling;
    private NewYJXMesh yjxmesh;
    private NewTJXMesh tjxmesh;

    private float area { get; set; }
    private Vector2 lable_centerMM { get; set; }

    /// <summary>
    /// Triangulation of the outer polygon only, in mm; keeps its previous value when the polygon
    /// has fewer than 3 points or triangulation returns null.
    /// </summary>
    public List<Vector2> points_mm;
    public List<int> triangles;

    public void Init()
    {
        InitPolygon();
        InitRelateWallPlane();
        InitSpaceInfo();
        InitGround();
        InitCeiling();
        InitYJX();
        InitTJX();
        InitRoomTriangle();
    }

    void InitPolygon()
    {
        // Both hole containers are emptied first so that a repeated Init starts from nothing
        // instead of adding the same holes again.
        if (holes_pols2_dic == null)
        {
            holes_pols2_dic = new Dictionary<object, List<List<Vector2>>>();
        }
        else
        {
            holes_pols2_dic.Clear();
        }

        if (holes_pols2 == null)
        {
            holes_pols2 = new List<List<Vector2>>();
        }
        else
        {
            holes_pols2.Clear();
        }

        var house = GetBelong<NewHouseOneLayerMng>();
        // Without a house the method stops after clearing, so pol_in_vs, area and the label center
        // keep whatever an earlier run left.
        if (house == null) return;
        var data = GetDataRef<Data.House.Client.CRoom>();

        house.FindRoomPolygonAndHoleWallSubLines(data, ref outs, ref holes);

        pol_in_vs = house.FindWallSubLinePolygon(outs);
        // If the outer polygon can't be built, area, holes and the label center are not updated,
        // but the later Init steps still run.
        if (pol_in_vs == null) return;

        // Area is taken from the outer polygon alone; holes are not subtracted here.
        area = GeometryHelper.GetArea(pol_in_vs);

        for (int i = 0; i < holes.Count; i++)
        {
            List<HelperClass.WallSubLine> hole = holes[i];
            if (hole == null) continue;
            List<Vector2> polygon = house.FindWallSubLinePolygon(hole);
            if (polygon != null)
            {
                holes_pols2.Add(polygon);
                holes_pols2_dic.Add(hole, new List<List<Vector2>>() { polygon });
            }
        }

        // The label center uses both the outer polygon and the hole polygons found above.
        lable_centerMM = GeometryHelper.GetLableCenter(pol_in_vs, holes_pols2);
    }

    /// <summary>
    /// Collects each distinct wall plane that owns a sub-line of the outer boundary or of any hole,
    /// in first-seen order; Contains keeps a plane shared by several sub-lines to one entry.
    /// </summary>
    void InitRelateWallPlane()
    {
        if (relate_wall_planes == null)
        {
            relate_wall_planes = new List<NewWallPlaneMng>();
        }
        else
        {
            relate_wall_planes.Clear();
        }
        Action<List<HelperClass.WallSubLine>> funcInitRelateWallPlane;
        funcInitRelateWallPlane = (List<HelperClass.WallSubLine> ls) => 
        {
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    HelperClass.WallSubLine subline = ls[i];
                    if (subline == null) continue;
                    if (subline.belong == null) continue;
                    if (!relate_wall_planes.Contains(subline.belong))
                    {
                        relate_wall_planes.Add(subline.belong);
                    }
                }
            }
        };
        funcInitRelateWallPlane(outs);
        if (holes != null)
        {
            for (int i = 0; i < holes.Count; i++)
            {
                funcInitRelateWallPlane(holes[i]);
            }
        }
    }

    /// <summary>
    /// Builds the room's bounding box in metres: plan x maps to world x, plan y to world z, and the
    /// layer heights set world y. Example: x 0..4000 and y 0..3000 with layer start 0 and height
    /// 2800 give low (0,0,0) and high (4,2.8,3). Without a house both heights stay 0 and the box is
    /// flat.
    /// </summary>
    void InitSpaceInfo()
    {
        float minx = GeometryHelper.GetMinX(pol_in_vs);
        float maxx = GeometryHelper.GetMaxX(pol_in_vs);
        float miny = GeometryHelper.GetMinY(pol_in_vs);
        float maxy = GeometryHelper.GetMaxY(pol_in_vs);
        float height_actual_start = 0;
        float height_actual_h = 0;

        var house = GetBelong<NewHouseOneLayerMng>();
        if (house != null)
        {
            height_actual_start = house.GetLayerStartHeight();
            height_actual_h = house.GetLayerHeight();
        }

        Vector3 low = new Vector3(minx, height_actual_start, miny) / 1000f;
        // The high Y is the layer start plus the layer height, like the fill light's room height.
        Vector3 high = new Vector3(maxx, height_actual_start + height_actual_h, maxy) / 1000f;

        spaceInfo = new ModelClass.SpaceInfo(low, high);
    }

    void InitGround()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        if (data == null) return;
        
        // Creates, replaces or removes the ground manager to match data.ground, then calls
        // ground.Init with no null check.
        NewMngBase.InitCreateDeleteDataMngByData(this, ref ground, data.ground);
        ground.Init();
    }

    void InitCeiling()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        if (data == null) return;
    
        NewMngBase.InitCreateDeleteDataMngByData(this, ref ceiling, data.ceiling);
        ceiling.Init();
    }

    void InitYJX()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        if (data == null) return;

        // The mesh variant of the helper is used for both YJX and TJX meshes.
        NewMngBase.InitCreateDeleteDataMeshMngByData(this, ref yjxmesh, data.yjx);
        yjxmesh.Init();
    }

    void InitTJX()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        if (data == null) return;

        NewMngBase.InitCreateDeleteDataMeshMngByData(this, ref tjxmesh, data.tjx);
        tjxmesh.Init();
    }

    void InitRoomTriangle()
    {
        if (pol_in_vs == null || pol_in_vs.Count < 3) return;
        // Triangulates the outer polygon with null passed for holes, so holes are not cut out of
        // these triangles.
        TriangleInfo triinfo = P2tHelper.GetTriangles(pol_in_vs, null, 1.0f);
        if (triinfo == null) return;
        points_mm = triinfo.points;
        triangles = triinfo.triangles;
    }

    public Vector2 GetLablePosMM()
    {
        return lable_centerMM;
    }

    public float GetArea()
    {
        return area;
    }

    public List<Vector2> GetRoomPolygon()
    {
        return pol_in_vs;
    }

    public Dictionary<object, List<List<Vector2>>> GetHoles2Dic()
    {
        return holes_pols2_dic;
    }

    public List<NewWallPlaneMng> GetRelateWallPlanes()
    {
        return relate_wall_planes;
    }

    public ModelClass.SpaceInfo GetSpaceInfo()
    {
        return spaceInfo;
    }

    public NewCeilingPlaneMng GetCeilingPlaneMng()
    {
        return ceiling;
    }

    public NewGroundPlaneMng GetGroundPlaneMng()
    {
        return ground;
    }

    public NewYJXMesh GetYJXMesh()
    {
        return yjxmesh;
    }

    public NewTJXMesh GetTJXMesh()
    {
        return tjxmesh;
    }

    /// <summary>
    /// Returns false and leaves w and h untouched when the mesh is missing; otherwise the mesh's
    /// own profile decides.
    /// </summary>
    public bool GetYJXWidthHeight(ref int w, ref int h)
    {
        if (yjxmesh == null) return false;
        return yjxmesh.GetJXWidthHeight(ref w, ref h);
    }

    public bool GetTJXWidthHeight(ref int w, ref int h)
    {
        if (tjxmesh == null) return false;
        return tjxmesh.GetJXWidthHeight(ref w, ref h);
    }

    public string GetRoomName()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        // An empty name and the custom type are the fallbacks when the room has no data.
        if (data == null) return "";
        return data.GetRoomName();
    }

    public Data.House.Client.RoomLableType GetRoomType()
    {
        var data = GetDataRef<Data.House.Client.CRoom>();
        if (data == null) return Data.House.Client.RoomLableType.custom;
        // The room's type value from data is cast straight to the enum.
        return (Data.House.Client.RoomLableType)data.GetRoomType();
    }

#region

    public List<NewWallMng> FindRelateWallMngs()
    {
        // The local list shadows the outs field. Planes are mapped to their owning NewWallMng
        // without duplicates, in first-seen order; an empty list comes back when the planes aren't
        // initialised.
        List<NewWallMng> outs = new List<NewWallMng>();
        if (relate_wall_planes == null) return outs;
        for (int i = 0; i < relate_wall_planes.Count; i++)
        {
            NewWallPlaneMng plane = relate_wall_planes[i];
            if (plane == null) continue;
            var wall = plane.GetBelong<NewWallMng>();
            if (wall == null) continue;
            if (outs.Contains(wall)) continue;
            outs.Add(wall);
        }
        return outs;
    }

    /// <summary>
    /// Finds the first ceiling cut line whose midpoint lies on an edge of the room polygon, then
    /// returns the offset of the first ceiling custom that has a line with that cut line's id.
    /// Returns 0 when the ceiling, polygon, ceiling data, a matching cut line or a matching custom
    /// is missing.
    /// </summary>
    public int FindXiaDiao()
    {
        int r = 0;

        if (ceiling == null || pol_in_vs == null) return r;
        var data = ceiling.GetDataRef<Data.House.Client.CCeiling>();
        if (data == null) return r;

        Data.House.Client.CPlaneCustomCutLine line = null;
        for (int i = 0; i < data.ls.Count; i++)
        {
            var cutline = data.ls[i];
            if (cutline == null) continue;
            // Only the midpoint is tested, so a cut line counts as lying on the boundary when its
            // middle touches any edge.
            Vector2 center = (cutline.line.start.ToVector2() + cutline.line.end.ToVector2()) * 0.5f;
            for (int j = 0; j < pol_in_vs.Count; j++)
            {
                Vector2 p = pol_in_vs[j];
                // The modulo closes the polygon: with 4 points, j = 3 pairs point 3 with point 0.
                Vector2 next = pol_in_vs[(j + 1) % pol_in_vs.Count];
                if (GeometryHelper.CheckAtSegment(p, next, center))
                {
                    line = cutline;
                    break;
                }
            }
            if (line != null) break;
        }

        if (line != null)
        {
            bool find = false;
            for (int i = 0; i < data.customs.Count; i++)
            {
                var custom = data.customs[i];
                if (custom == null) continue;
                for (int j = 0; j < custom.lines.Count; j++)
                {
                    var custom_line = custom.lines[j];
                    if (custom_line == null) continue;
                    if (custom_line.line_id == line.cut_line_id)
                    {
                        find = true;
                        r = custom.offset;
                        break;
                    }
                }
                if (find) break;
            }
        }

        return r;
    }

    public bool CheckContainsNewWallPlaneMng(NewWallPlaneMng plane)
    {
        if (relate_wall_planes == null) return false;
        if (plane == null) return false;
        return relate_wall_planes.Contains(plane);
    }

    public bool CheckUseWallID(int cl_id)
    {
        var cdata = GetDataRef<Data.House.Client.CRoom>();
        if (cdata == null || cdata.cl_ids == null) return false;
        return cdata.cl_ids.Contains(cl_id);
    }

    /// <summary>
    /// Returns 0 when no non-null plane reports TJX, including an empty list; 1 when every non-null
    /// plane does; 2 when some do and some don't. The loop stops once both kinds are seen. Example:
    /// planes reporting true, false, true stop at the second with result 2.
    /// </summary>
    public int CheckHaveTJX()
    {
        if (relate_wall_planes == null) return 0;

        bool r1 = false;
        bool r2 = false;

        for (int i = 0; i < relate_wall_planes.Count; i++)
        {
            if (relate_wall_planes[i] == null) continue;
            if (relate_wall_planes[i].CheckHaveTJX())
            {
                r1 = true;
            }
            else
            {
                r2 = true;
            }
            if (r1 && r2)
            {
                break;
            }
        }

        if (r1 && r2)
        {
            return 2;
        }

        if (!r1)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Same three-way result as CheckHaveTJX, using each plane's YJX flag.
    /// </summary>
    public int CheckHaveYJX()
    {
        if (relate_wall_planes == null) return 0;

        bool r1 = false;
        bool r2 = false;

        for (int i = 0; i < relate_wall_planes.Count; i++)
        {
            if (relate_wall_planes[i] == null) continue;
            if (relate_wall_planes[i].CheckHaveYJX())
            {
                r1 = true;
            }
            else
            {
                r2 = true;
            }
            if (r1 && r2)
            {
                break;
            }
        }

        if (r1 && r2)
        {
            return 2;
        }

        if (!r1)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Keeps items whose polygon has a non-empty intersection with the room's outer polygon. Holes
    /// are not considered, so overlap with the outer area is enough. Returns null when the list or
    /// the room polygon is null.
    /// </summary>
    public List<T> GetInRoomStraightPrismMng<T>(List<T> list) where T : NewStraightPrismMng
    {
        if (list == null) return null;
        List<Vector2> roomPolygon = GetRoomPolygon();
        if (roomPolygon == null) return null;
        List<T> lsout = new List<T>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            if (list[i].GetPolygon() == null) continue;
            List<List<Vector2>> interres = ClipperHelper.Intersection(roomPolygon, list[i].GetPolygon(), 1.0f);
            if (interres != null && interres.Count != 0)
            {
                lsout.Add(list[i]);
            }
        }
        return lsout;
    }

    /// <summary>
    /// Rotation and both mirror commands reach only the ceiling and the ground; wall planes and the
    /// YJX and TJX meshes are not touched here.
    /// </summary>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        if (ceiling != null) ceiling.CtrlRotate(c, angle);
        if (ground != null) ground.CtrlRotate(c, angle);
    }

    public void CtrlMirrorHouse(int c)
    {
        if (ceiling != null) ceiling.CtrlMirrorX(c);
        if (ground != null) ground.CtrlMirrorX(c);
    }

    public void CtrlFanZhuanHouse(int c)
    {
        if (ceiling != null) ceiling.CtrlMirrorY(c);
        if (ground != null) ground.CtrlMirrorY(c);
    }

    public bool CtrlDelete()
    {
        // Deletion is delegated to the house, which is given this room's data, null or not.
        var house = GetBelong<NewHouseOneLayerMng>();
        if (house == null) return false;
        var cdata = GetDataRef<Data.House.Client.CRoom>();
        return house.CtrlDelete(cdata);
    }

    public bool CtrlHaveYJX(bool b)
    {
        // Applies the flag to every non-null plane without stopping early; returns true when at
        // least one plane reports true.
        if (relate_wall_planes == null) return false;
        bool r = false;
        for (int i = 0; i < relate_wall_planes.Count; i++)
        {
            if (relate_wall_planes[i] == null) continue;
            if (relate_wall_planes[i].CtrlHaveYJX(b))
            {
                r = true;
            }
        }
        return r;
    }

    public bool CtrlHaveTJX(bool b)
    {
        if (relate_wall_planes == null) return false;
        bool r = false;
        for (int i = 0; i < relate_wall_planes.Count; i++)
        {
            if (relate_wall_planes[i] == null) continue;
            if (relate_wall_planes[i].CtrlHaveTJX(b))
            {
                r = true;
            }
        }
        return r;
    }

#endregion

#region

    public bool SetYJXWidth(int v)
    {
        // Each setter writes through the mesh's profile into its parameter string; false when the
        // mesh is missing.
        if (yjxmesh == null) return false;
        return yjxmesh.SetJXWidth(v);
    }

    public bool SetYJXHeight(int v)
    {
        if (yjxmesh == null) return false;
        return yjxmesh.SetJXHeight(v);
    }

    public bool SetTJXWidth(int v)
    {
        if (tjxmesh == null) return false;
        return tjxmesh.SetJXWidth(v);
    }

    public bool SetTJXHeight(int v)
    {
        if (tjxmesh == null) return false;
        return tjxmesh.SetJXHeight(v);
    }

#endregion

#region

    /// <summary>
    /// 获取报价数据
    /// </summary>
    /// <param name="jilus"></param>
    /// <returns></returns>
    public OfferQuote.Systematic.Room GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        // walls stays unset when relate_wall_planes is null, but is an empty list when planes
        // exist and none return an item. floor and ceiling stay unset without their managers. The
        // same jilus list is passed to every part.
        OfferQuote.Systematic.Room target = new OfferQuote.Systematic.Room();

        target.RoomName = GetRoomName();

        if (relate_wall_planes != null)
        {
            target.walls = new List<OfferQuote.Systematic.Item>();
            for (int i = 0; i < relate_wall_planes.Count; i++)
            {
                if (relate_wall_planes[i] == null) continue;
                OfferQuote.Systematic.Item item = relate_wall_planes[i].GetBaoJiaInfo(jilus);
                if (item != null)
                {
                    target.walls.Add(item);
                }
            }
        }
        
        if (ground != null)
        {
            target.floor = ground.GetBaoJiaInfo(jilus);
        }

        if (ceiling != null)
        {
            target.ceiling = ceiling.GetBaoJiaInfo(jilus);
        }

        return target;
    }

#endregion
}
