/*
 * Builds and maintains the wall surface mesh for one side plane of a wall. Init gathers the wall
 * sub-lines of this plane and of every plane it is unioned with, joins them into one path, and
 * collects door, window and PC window holes keyed by their data objects. It hands all of this to a
 * NewPlaneMeshKitStraight, treating a two-point path as a flat plane and a longer one as a curved
 * surface. The Prve and Next lookups step around the walls meeting at one end of this wall to find
 * a neighbouring plane. The remaining methods read or write flags on the CWall data or forward to
 * the kit, returning null or false when data or kit is absent.
 */
using Data.Common;
using Data.House.Client;
using HelperClass;
using static HelperClass.Curved;
using System;
using System.Collections.Generic;
using UnityEngine;
using OfferQuote.Systematic;

/// <summary>
/// 管理平面
/// </summary>
public class NewWallPlaneMng : NewDataMng, IMngInit
{
    /// <summary>
    /// Created through InitCreateDeleteDataMngByData in Init and passed to DestroyGameObject on
    /// each early exit there; the mirror and quote methods do nothing while it is null.
    /// </summary>
    private NewPlaneMeshKitStraight kit;
    /// <summary>
    /// Path from this plane's own sub-lines only; left unchanged when FindWallSubLineRepair returns
    /// null.
    /// </summary>
    private List<Vector2> self_path;
    /// <summary>
    /// Path joined from the sub-lines of all union planes; this is the path the mesh is built from.
    /// </summary>
    private List<Vector2> last_path;

    /// <summary>
    /// False only when FindUnion returns exactly one plane; true for a null, empty or multi-plane
    /// result.
    /// </summary>
    public bool b_union = false;

    public void Init()
    {
        b_union = false;

        // All three lookups must succeed, otherwise the existing kit is passed to
        // DestroyGameObject and Init stops.
        NewHouseOneLayerMng house = this.FindMngByParents<NewHouseOneLayerMng>();
        CWall data = this.GetDataRef<CWall>();
        NewWallMng ws_mng = this.GetBelong<NewWallMng>();
        if (house == null || data == null || ws_mng == null)
        {
            NewMngBase.DestroyGameObject(ref kit);
            return;
        }

        List<WallSubLine> ws_list = ws_mng.FindWallSubLineRepair(this);
        if (ws_list != null)
        {
            self_path = new List<Vector2>();
            // The holes and offsets filled by this call are discarded; only self_path is kept.
            List<List<Vector2>> holes_paths___ = new List<List<Vector2>>();
            Dictionary<NewWallPlaneMng, float> offset_dis_up_s = new Dictionary<NewWallPlaneMng, float>();
            WallSubLine.FindPathAndHole(house, ws_list, ref self_path, ref holes_paths___, ref offset_dis_up_s);
        }

        List<NewWallPlaneMng> unions = ws_mng.FindUnion(this);

        // b_union is decided before the empty check below, so it ends up true even when no unions
        // are found.
        if (unions!=null && unions.Count == 1)
        {
            b_union = false;
        }
        else
        {
            b_union = true;
        }

        if (unions == null || unions.Count==0)
        {
            NewMngBase.DestroyGameObject(ref kit);
            return;
        }

        // Sub-lines of every non-null union plane whose wall is found are merged, so the combined
        // path spans the whole union.
        List<WallSubLine> iws_list = new List<WallSubLine>();
        for (int i = 0; i < unions.Count; i++)
        {
            NewWallPlaneMng u = unions[i];
            if (u == null)
            {
                continue;
            }

            NewWallMng uws_mng = u.GetBelong<NewWallMng>();
            if (uws_mng == null)
            {
                continue;
            }

            List<WallSubLine> ulist = uws_mng.FindWallSubLineRepair(u);
            if (ulist != null)
            {   
                iws_list.AddRange(ulist);
            }
        }

        if (iws_list.Count == 0)
        {
            NewMngBase.DestroyGameObject(ref kit);
            return;
        }

        int layer_start = house.GetLayerStartHeight();
        int layer_height = house.GetLayerHeight();

        List<Vector2> pp_path2 = new List<Vector2>();
        List<List<Vector2>> holes_paths___2 = new List<List<Vector2>>();
        Dictionary<NewWallPlaneMng, float> offset_dis_up_s2 = new Dictionary<NewWallPlaneMng, float>();
        // offset_dis_up_s2 receives a float per union plane, used below to shift that plane's
        // openings.
        WallSubLine.FindPathAndHole(house, iws_list, ref pp_path2, ref holes_paths___2, ref offset_dis_up_s2);

        last_path = pp_path2;

        // A path under two points, or one whose first and last points give the same WallSubPoint
        // key, is not built as a surface and the kit is removed.
        if (last_path == null || last_path.Count < 2 || WallSubPoint.GetKey(last_path[0])==WallSubPoint.GetKey(last_path[last_path.Count - 1]))
        {
            NewMngBase.DestroyGameObject(ref kit);
            return;
        }

        // The kit is created only here, after every path check has passed.
        NewMngBase.InitCreateDeleteDataMngByData(this, ref kit, data);

        Dictionary<object, List<List<Vector2>>> holesDWPCSs = new Dictionary<object, List<List<Vector2>>>();
        for (int i = 0; i < unions.Count; i++)
        {
            NewWallPlaneMng u = unions[i];
            if (u == null)
            {
                continue;
            }

            // Planes with no entry in offset_dis_up_s2 get offset 0, so their holes are not moved.
            // Example: an offset of 250 shifts every hole point by 250 along x.
            float offset_clipper = 0;
            if (offset_dis_up_s2.ContainsKey(u))
            {
                offset_clipper = offset_dis_up_s2[u];
            }
            FindHolesDWPC(house, u, offset_clipper, ref holesDWPCSs);
        }

        // Exactly two points means a straight wall: the kit gets the two endpoints placed at
        // layer_start height and the full layer height.
        if (last_path.Count == 2)
        {
            // 平面
            SetCurvedData(null);

            Vector2 pss = last_path[0];
            Vector2 pse = last_path[last_path.Count - 1];

            Vector3 ps_start = new Vector3(pss.x, layer_start, pss.y);
            Vector3 ps_end = new Vector3(pse.x, layer_start, pse.y);

            this.kit.SetPlaneType(PlaneType.wall);
            this.kit.SetDataBase(Vector3.up, ps_start, ps_end, layer_height, holesDWPCSs);
            if (this.kit != null)
            {
                this.kit.Init();
            }
        }
        else
        {
            // 弧面
            CurvedData data_curved = new CurvedData(last_path.Zoom(0.001f), layer_start / 1000f, 0.04f);
            // layer_start is divided by 1000 and the path passed through Zoom(0.001f) to build
            // CurvedData, and its old_start_m and old_end_m are multiplied by 1000 before reaching
            // the kit.
            SetCurvedData(data_curved);

            // Only the curved case adds the wall's own holes from FindPathAndHole, under the
            // string key "wall" beside the per-opening keys.
            holesDWPCSs.Add("wall", holes_paths___2);

            this.kit.SetPlaneType(PlaneType.wall);
            this.kit.SetDataBase(Vector3.up, data_curved.old_start_m * 1000, data_curved.old_end_m * 1000, layer_height, holesDWPCSs);
            if (this.kit != null)
            {
                this.kit.Init();
            }
        }
    }

    /// <summary>
    /// 获取门窗相对于基础层的洞口
    /// </summary>
    /// <param name="house"></param>
    static void FindHolesDWPC(NewHouseOneLayerMng house, NewWallPlaneMng target, float offset_dis, ref Dictionary<object, List<List<Vector2>>> holes_pols2_dic)
    {
        // Runs the per-wall overload for every wall in the layer, so openings on any of them may
        // add holes for target.
        if (house == null)
        {
            return;
        }

        List<NewWallMng> ws = house.GetWalls();
        if (ws == null)
        {
            return;
        }
        for (int i = 0; i < ws.Count; i++)
        {
            FindHolesDWPC(ws[i], target, offset_dis, ref holes_pols2_dic);
        }
    }

    /// <summary>
    /// Each opening's hole on target is shifted by offset_dis along x and stored under its
    /// CDoorWindow or CWindowPC data object; a further hole for the same data object is appended to
    /// that object's list.
    /// </summary>
    static void FindHolesDWPC(NewWallMng be, NewWallPlaneMng target, float offset_dis, ref Dictionary<object, List<List<Vector2>>> holes_pols2_dic)
    {
        if (be == null || target == null)
        {
            return;
        }

        List<NewDoorWindowMng> ds = be.GetDWMngs();
        for (int i = 0; i < ds.Count; i++)
        {
            NewDoorWindowMng d = ds[i];
            if (d == null)
            {
                continue;
            }

            CDoorWindow data = d.GetDataRef<CDoorWindow>();
            if (data == null)
            {
                continue;
            }

            List<Vector2> hole = d.FindHole(target);
            GeometryHelper.MovePolygon(ref hole, new Vector2(offset_dis, 0));
            if (hole==null)
            {
                continue;
            }

            if (holes_pols2_dic.ContainsKey(data) == false)
            {
                holes_pols2_dic.Add(data, new List<List<Vector2>>() { hole});
            }
            else
            {
                holes_pols2_dic[data].Add(hole);
            }                   
        }

        List<NewWindowPCMng> pcs = be.GetPCMngs();
        for (int i = 0; i < pcs.Count; i++)
        {
            NewWindowPCMng w = pcs[i];
            if (w == null)
            {
                continue;
            }

            CWindowPC data = w.GetDataRef<CWindowPC>();
            if (data == null)
            {
                continue;
            }

            List<Vector2> hole = w.FindHole(target);
            GeometryHelper.MovePolygon(ref hole, new Vector2(offset_dis, 0));
            if (hole == null)
            {
                continue;
            }

            if (holes_pols2_dic.ContainsKey(data) == false)
            {
                holes_pols2_dic.Add(data, new List<List<Vector2>>() { hole });
            }
            else
            {
                holes_pols2_dic[data].Add(hole);
            }
        }
    }

    public bool CheckHaveYJX()
    {
        CWall d = GetDataRef<CWall>();
        if (d == null)
        {
            return false;
        }

        return d.b_yjx;
    }

    public bool CheckHaveTJX()
    {
        CWall d = GetDataRef<CWall>();
        if (d == null)
        {
            return false;
        }

        return d.b_tjx;
    }

    public NewWallPlaneMng FindUpDownWallPlanesGroupsPrve()
    {
        NewHouseOneLayerMng house = this.FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mywall = this.GetBelong<NewWallMng>();
        if (mywall == null || house == null)
        {
            return null;
        }

        Vector2 cp = Vector2.zero;
        // A down plane looks back from the wall's start point and an up plane from its end; a
        // plane that is neither returns null.
        if (this == mywall.GetPlaneDown())
        {
            cp = mywall.GetWallLineStart();
        }
        else if (this == mywall.GetPlaneUp())
        {
            cp = mywall.GetWallLineEnd();
        }
        else
        {
            return null;
        }

        List<NewWallMng> wallGroups = house.FindWallsByPoint(cp);
        if (wallGroups == null || wallGroups.Count <= 1)
        {
            return null;
        }

        // Steps one place back in the wall list at cp, wrapping around. Example: with 3 walls and
        // this wall at index 0, (0 - 1 + 3) % 3 = 2.
        int nextIndex = (wallGroups.IndexOf(mywall) - 1 + wallGroups.Count) % wallGroups.Count;
        NewWallMng targetWall = wallGroups[nextIndex];
        if (targetWall == null)
        {
            return null;
        }

        Dictionary<NewWallMng, bool> _dic = house.FindWallsIsStartByPoint(cp);
        if(_dic==null || !_dic.ContainsKey(targetWall))
        {
            return null;
        }

        // Returns the up plane when the previous wall starts at cp and its down plane otherwise,
        // the reverse of the choice in FindUpDownWallPlanesGroupsNext.
        if(_dic[targetWall])
        {
            return targetWall.GetPlaneUp();
        }
        else
        {
            return targetWall.GetPlaneDown();
        }
    }

    public NewWallPlaneMng FindUpDownWallPlanesGroupsNext()
    {
        NewHouseOneLayerMng house = this.FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mywall = this.GetBelong<NewWallMng>();
        if (mywall == null || house == null)
        {
            return null;
        }

        if (mywall == null)
        {
            return null;
        }

        Vector2 cp = Vector2.zero;
        // The reverse of the previous lookup: a down plane looks forward from the wall's end and
        // an up plane from its start.
        if (this == mywall.GetPlaneDown())
        {
            cp = mywall.GetWallLineEnd();
        }
        else if (this == mywall.GetPlaneUp())
        {
            cp = mywall.GetWallLineStart();
        }
        else
        {
            return null;
        }

        List<NewWallMng> wallGroups = house.FindWallsByPoint(cp);
        if (wallGroups == null || wallGroups.Count <= 1)
        {
            return null;
        }

        // Steps one place forward, wrapping. Example: with 3 walls and this wall at index 2, (2 +
        // 1) % 3 = 0.
        int nextIndex = (wallGroups.IndexOf(mywall) + 1) % wallGroups.Count;
        NewWallMng targetWall = wallGroups[nextIndex];
        if (targetWall == null)
        {
            return null;
        }

        Dictionary<NewWallMng, bool> _dic = house.FindWallsIsStartByPoint(cp);
        if (_dic == null || !_dic.ContainsKey(targetWall))
        {
            return null;
        }

        if (_dic[targetWall])
        {
            return targetWall.GetPlaneDown();
        }
        else
        {
            return targetWall.GetPlaneUp();
        }
    }

    public List<Vector2> GetLastPath()
    {
        return last_path;
    }

    public List<Vector2> GetSelfPath()
    {
        return self_path;
    }

    public NewPlaneMeshKitStraight GetKit()
    {
        return kit;
    }

    public void SetHaveYJX(bool b)
    {
        CWall d = GetDataRef<CWall>();
        if (d == null)
        {
            return;
        }

        d.b_yjx = b;
    }

    public void SetHaveTJX(bool b)
    {
        CWall d = GetDataRef<CWall>();
        if (d == null)
        {
            return;
        }

        d.b_tjx = b;
    }

    public void MirrorX()
    {
        if(kit==null)
        {
            return;
        }

        kit.MirrorX();
    }

    public void MirrorY()
    {
        if (kit == null)
        {
            return;
        }

        kit.MirrorY();
    }

    /// <summary>
    /// Unlike SetHaveYJX, returns the result of CWall.CtrlHaveYJX, or false when there is no CWall
    /// data.
    /// </summary>
    public bool CtrlHaveYJX(bool b)
    {
        CWall data = GetDataRef<CWall>();
        if (data == null)
        {
            return false;
        }

        return data.CtrlHaveYJX(b);
    }

    public bool CtrlHaveTJX(bool b)
    {
        CWall data = GetDataRef<CWall>();
        if (data == null)
        {
            return false;
        }

        return data.CtrlHaveTJX(b);
    }

    /// <summary>
    /// Passes jilus to the kit and returns its result; null while there is no kit.
    /// </summary>
    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        if (this.kit == null)
        {
            return null;
        }

        return this.kit.GetBaoJiaInfo(jilus);
    }
}
