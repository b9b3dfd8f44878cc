/*
 * Models a plain rectangular door or window opening inside a wall. When a rebuild is needed, Init
 * clears the cached children, asks BLL.WallDW for the opening's polygon data and derives a
 * bounding box from it. It then creates or re-initialises four child faces (top, bottom, left,
 * right), each bound to a mesh record that is found or added in data.meshs. GetHoles turns one of
 * the opening's outline paths into a four-corner hole for the wall's down and up plane types.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowDefualtInfo : DoorWindowInfo
{
    public DWPlaneUpDownInfo up_info { get; private set; }
    public DWPlaneUpDownInfo down_info { get; private set; }
    public DWPlaneStraightInfo left_info { get; private set; }
    public DWPlaneStraightInfo right_info { get; private set; }
    

    public DoorWindowDefualtInfo(CDoorWindow _data, WallInfo _parent)
    {
        data = _data;
        parent = _parent;
        if (data != null)
        {
            float l = 0f, h = 0f;
            // Passes the wall and record to BLL.DWLegal.CheckDWInfo. The two by-ref outputs are
            // discarded here.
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
        // Clearing first also nulls dw_pol_data, which lets InitMeshPlaneInfo below fetch fresh
        // polygon data.
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        InitMeshPlaneInfo();
        InitSDWMeshs();
        OnInitFinish();
    }

    protected void InitMeshPlaneInfo()
    {
        if (!b_need_init)
            return;
        // Existing polygon data is kept and is only replaced after ClearChildsInfo has nulled it.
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
        // The box spans pol_down's extent in plan, with its 2D y mapped to z, and runs from
        // start_high to start_high + high vertically, all divided by 1000. Example: x 0..900 with
        // start 0 and height 2100 gives x 0..0.9 and y 0..2.1. The layer start height is not added
        // here.
        float minx = GeometryHelper.GetMinX(dw_pol_data.pol_down);
        float maxx = GeometryHelper.GetMaxX(dw_pol_data.pol_down);
        float miny = GeometryHelper.GetMinY(dw_pol_data.pol_down);
        float maxy = GeometryHelper.GetMaxY(dw_pol_data.pol_down);
        int minh = data.start_high;
        int maxh = minh + data.high;
        Vector3 v1 = new Vector3(minx, minh, miny) / 1000f;
        Vector3 v2 = new Vector3(maxx, maxh, maxy) / 1000f;
        spaceInfo = new ModelClass.SpaceInfo(v1, v2);
    }

    private void InitSDWMeshs()
    {
        // Each face is rebuilt when it is missing or flagged for init, and otherwise
        // re-initialised in place. Faces read dw_pol_data, so this runs after InitMeshPlaneInfo.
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
            up_info = new DWPlaneUpDownInfo(meshd, this);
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

    public override List<Hole> GetHoles(WallInfo target, WallRoundPlaneType wallt)
    {
        List<Hole> list = new List<Hole>();
        // Callers get an empty list rather than null when there is nothing to cut. Plane types
        // other than down and up also get an empty list.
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
                // The down plane type takes the first path of dw_pol_data.left, and the up plane
                // type takes the first path of dw_pol_data.right.
                if (wallt == WallRoundPlaneType.down)
                {
                    if (dw_pol_data.left == null)
                        return list;
                    if (dw_pol_data.left.Count == 0)
                        return list;
                    h = ToHole(dw_pol_data.left[0]);
                }
                else if(wallt == WallRoundPlaneType.up)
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
        // Only the first and last points of the path are used, so a longer path still gives a
        // rectangle between its two ends.
        Vector2 sv2 = path[0];
        Vector2 ev2 = path[path.Count - 1];
        LayerInfo layer = parent.parent;
        if (layer == null)
            return null;
        int h = layer.start_height;
        int h1 = this.data.high;
        int h2 = this.data.start_high;

        // Heights are absolute: layer start + start_high at the bottom, plus high at the top. With
        // 3000, 900 and 1200 the corners sit at 3900 and 5100. They are ordered bottom start, top
        // start, top end, bottom end.
        Vector3 sv3 = new Vector3(sv2.x, h + h2, sv2.y);
        Vector3 ev3 = new Vector3(ev2.x, h + h2, ev2.y);
        Vector3 ev23 = new Vector3(ev2.x, h + h2 + h1, ev2.y);
        Vector3 sv23 = new Vector3(sv2.x, h + h2 + h1, sv2.y);

        return new Hole()
        {
            list = new List<Vector3>() { sv3, sv23, ev23, ev3 }
        };
    }
}
