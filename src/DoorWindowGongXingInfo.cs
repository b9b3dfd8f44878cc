/*
 * Models a door or window opening whose top is an arc. The bottom, left and right faces work as
 * for a rectangular opening, while the top face has a dedicated type. Init first derives the arc
 * rise gongxing_h from the record's par_str. It then fetches polygon data and a bounding box that
 * includes the rise, and builds the four child faces. GetHoles returns an outline with a straight
 * bottom edge followed by an arc. GetGongXingPath produces that arc by converting the top corners
 * into the wall's 2D plane and back.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowGongXingInfo : DoorWindowInfo
{
    public DoorWindowGongXingMeshUpInfo up_info { get; private set; }
    public DWPlaneUpDownInfo down_info { get; private set; }
    public DWPlaneStraightInfo left_info { get; private set; }
    public DWPlaneStraightInfo right_info { get; private set; }
    public int gongxing_h { get; private set; } // 拱形高度

    /// <summary>
    /// Key that is read from, and written back into, par_str.
    /// </summary>
    public const string key_gongxing_h = "gongxing_h";

    public DoorWindowGongXingInfo(CDoorWindow _data, WallInfo _parent)
    {
        data = _data;
        parent = _parent;
        if (data != null)
        {
            float l = 0f, h = 0f;
            BLL.DWLegal.CheckDWInfo(parent, data, ref l, ref h);
        }
    }
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        up_info = null;
        down_info = null;
        left_info = null;
        right_info = null;
        dw_pol_data = null;
        spaceInfo = null;
    }
    public override void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        // InitGongxXing must run before InitMeshPlaneInfo because InitWallSpaceInfo reads
        // gongxing_h.
        InitGongxXing();
        InitMeshPlaneInfo();
        InitSDWMeshs();
        OnInitFinish();
    }

    protected void InitMeshPlaneInfo()
    {
        if (!b_need_init)
            return;
        if (dw_pol_data != null)
            return;
        if (data == null)
            return;
        dw_pol_data = BLL.WallDW.GetDWInfo(data, parent);
        InitWallSpaceInfo();
    }
    protected void InitWallSpaceInfo()
    {
        if (!b_need_init)
            return;
        if (dw_pol_data == null)
            return;
        if (data == null)
            return;
        float minx = GeometryHelper.GetMinX(dw_pol_data.pol_down);
        float maxx = GeometryHelper.GetMaxX(dw_pol_data.pol_down);
        float miny = GeometryHelper.GetMinY(dw_pol_data.pol_down);
        float maxy = GeometryHelper.GetMaxY(dw_pol_data.pol_down);
        int minh = data.start_high;
        // The arc rise is added above the rectangle top, and a negative rise is clamped to 0.
        // Example: start 0, height 2000 and rise 400 give a top of 2400, or 2.4 after dividing by
        // 1000.
        int maxh = minh + data.high + Mathf.Max(0, gongxing_h);
        Vector3 v1 = new Vector3(minx, minh, miny) / 1000f;
        Vector3 v2 = new Vector3(maxx, maxh, maxy) / 1000f;
        spaceInfo = new ModelClass.SpaceInfo(v1, v2);
    }

    private void InitSDWMeshs()
    {
        InitSDWMeshsUp();
        InitSDWMeshsDown();
        InitSDWMeshsLeft();
        InitSDWMeshsRight();
    }
    private void InitSDWMeshsUp()
    {
        if (up_info == null || up_info.b_need_init)
        {
            CDWMesh meshd = GetCreateSDWMesh(DoorWindowRoundPlaneType.up);
            // Only the top face uses the arc-specific type. The other three faces are built
            // exactly as for a rectangular opening.
            up_info = new DoorWindowGongXingMeshUpInfo(meshd, this);
            up_info.Init();
        }
        else
        {
            up_info.Init();
        }
    }
    private void InitSDWMeshsDown()
    {
        if (down_info == null || down_info.b_need_init)
        {
            CDWMesh meshd = GetCreateSDWMesh(DoorWindowRoundPlaneType.down);
            down_info = new DWPlaneUpDownInfo(meshd, this);
            down_info.Init();
        }
        else
        {
            down_info.Init();
        }
    }
    private void InitSDWMeshsLeft()
    {
        if (left_info == null || left_info.b_need_init)
        {
            CDWMesh meshd = GetCreateSDWMesh(DoorWindowRoundPlaneType.left);
            left_info = new DWPlaneStraightInfo(meshd, this);
            left_info.Init();
        }
        else
        {
            left_info.Init();
        }
    }
    private void InitSDWMeshsRight()
    {
        if (right_info == null || right_info.b_need_init)
        {
            CDWMesh meshd = GetCreateSDWMesh(DoorWindowRoundPlaneType.right);
            right_info = new DWPlaneStraightInfo(meshd, this);
            right_info.Init();
        }
        else
        {
            right_info.Init();
        }
    }
    private void InitGongxXing()
    {
        // Reset first so that a null record leaves the rise at 0.
        gongxing_h = 0;
        if (data == null)
        {
            return;
        }
        if (data.par_str == null || data.par_str == "")
        {
            // With no parameters the rise defaults to half the opening length using integer
            // division: length 1500 gives 750, and 1501 also gives 750.
            gongxing_h = data.length/2;
        }
        else
        {
            Dictionary<string, string> map = StringHelper.GetMaps(data.par_str);
            // If the key is absent the rise stays 0. If it appears more than once, the last
            // occurrence wins. An unparsable value also yields 0, because TryParse outputs 0 on
            // failure.
            foreach (KeyValuePair<string,string> kp in map)
            {
                if(kp.Key == key_gongxing_h)
                {
                    int g;
                    int.TryParse(kp.Value, out g);
                    gongxing_h = g;
                }
            }
        }
        // par_str is rewritten to hold only this key, so any other entries are dropped. The next
        // run reads back the same rise, including a defaulted one.
        data.par_str = key_gongxing_h + "=" + gongxing_h;
    }
    public override List<Hole> GetHoles(WallInfo target, WallRoundPlaneType wallt)
    {
        List<Hole> list = new List<Hole>();
        if (dw_pol_data == null)
        {
            return list;
        }
        switch (wallt)
        {
            case WallRoundPlaneType.down:
            case WallRoundPlaneType.up:
                if (target.data == null)
                {
                    return list;
                }
                if (target.data.line == null)
                {
                    return list;
                }
                if (target.data.line.start == null)
                {
                    return list;
                }
                if (target.data.line.end == null)
                {
                    return list;
                }
                if (parent == null)
                {
                    return list;
                }
                if (parent.data == null)
                {
                    return list;
                }
                if (parent.data.line == null)
                {
                    return list;
                }
                if (parent.data.line.start == null)
                {
                    return list;
                }
                if (parent.data.line.end == null)
                {
                    return list;
                }
                if (data == null)
                {
                    return list;
                }
                Hole h = null;
                if (wallt == WallRoundPlaneType.down)
                {
                    if (dw_pol_data.left == null)
                        return list;
                    if (dw_pol_data.left.Count == 0)
                        return list;
                    h = ToHole(dw_pol_data.left[0]);
                }
                else if (wallt == WallRoundPlaneType.up)
                {
                    if (dw_pol_data.right == null)
                        return list;
                    if (dw_pol_data.right.Count == 0)
                        return list;
                    h = ToHole(dw_pol_data.right[0]);
                }
                if (h != null)
                    list.Add(h);
                return list;
        }
        return list;
    }
    private Hole ToHole(List<Vector2> path)
    {
        if (path == null)
            return null;
        if (path.Count < 2)
            return null;
        Vector2 sv2 = path[0];
        Vector2 ev2 = path[path.Count - 1];
        LayerInfo layer = parent.parent;
        if (layer == null)
            return null;
        int h = layer.start_height;
        int h1 = this.data.high;
        int h2 = this.data.start_high;

        Vector3 sv3 = new Vector3(sv2.x, h + h2, sv2.y);
        Vector3 ev3 = new Vector3(ev2.x, h + h2, ev2.y);
        Vector3 ev23 = new Vector3(ev2.x, h + h2 + h1, ev2.y);
        Vector3 sv23 = new Vector3(sv2.x, h + h2 + h1, sv2.y);
        // The facing direction reported by GetGongXingPath is not used further here.
        Vector3 path_belong_forward = Vector3.forward;
        // The initializer adds the two bottom corners to the list the Hole already holds. The arc
        // points are then appended, with the arc running from the top end corner toward the top
        // start corner.
        Hole hole = new Hole()
        {
            list = { sv3, ev3 }
        };
        hole.list.AddRange(GetGongXingPath(sv3, ev3, ev23, sv23, ref path_belong_forward));
        return hole;
    }
    public List<Vector3> GetGongXingPath(Vector3 s, Vector3 e,Vector3 v1,Vector3 v2,ref Vector3 path_belong_forward)
    {
        Vector3 belong_forward = Vector3.forward;
        List<Vector3> path3 = new List<Vector3>();
        List<Vector2> path2 = new List<Vector2>();
        // Builds a 2D frame for the vertical plane through s and e using the layer height, so the
        // top corners can be converted to 2D and the arc back to 3D.
        V32Helper.GetOtherPlaneInfo(Vector3.up, s, e, parent.GetLayerHeight(), ref path3, ref path2, ref belong_forward);
        path_belong_forward = belong_forward;
        Vector2 s2 = V32Helper.Vector3ToVector2Other(path3, path2, v1);
        Vector2 e2 = V32Helper.Vector3ToVector2Other(path3, path2, v2);
        // The arc passes through a point that is gongxing_h above the midpoint of the two top
        // corners along the plane's 2D y. That point is rounded and passed as the nx and ny
        // parameters. Example: corners at (0,2000) and (1000,2000) with a rise of 500 give nx=500,
        // ny=2500.
        Vector2 c2 = (s2+e2)*0.5f + new Vector2(0,gongxing_h);
        int cx = Mathf.RoundToInt(c2.x);
        int cy = Mathf.RoundToInt(c2.y);
        LineOpen line = LineOpen.Get(Data.Common.EnumLineType.lineopen_arc, s2, e2, "nx=" + cx + ",ny=" + cy);
        List<Vector2> m_path = line.GetPaths();
        // The sampled arc points are mapped back to 3D with the same frame used for the corners.
        return V32Helper.Vector2ToVector3Other(path3, path2, m_path);
    }
}
