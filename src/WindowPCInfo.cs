/*
 * Builds and holds the derived geometry for a window attached to one WallInfo, choosing among
 * three layouts by data.type (e_win_pc_yz, e_win_pc_L, e_win_pc_U). Init runs the pipeline:
 * optional clearing, polygon data from BLL.WallDW, padding of the path and component lists to the
 * counts each layout needs, a bounding SpaceInfo, and then the four surrounding plate infos, built
 * from meshes kept in data.meshs. GetHoles later reads the computed right and left paths to
 * produce rectangular openings, either in the parent wall or in the single wall joined at one of
 * its ends. The component accessors address lists through one index code (-1 start, -2 end, 0 to 2
 * main runs, 3 to 4 repair entries) and pad as they go, so indexed reads and writes succeed.
 * Mirroring edits lengths or direction flags on data and then calls NotiInitTrue.
 */
using System.Collections.Generic;
using UnityEngine;
using ModelClass;
using UnityEngine.Events;
using DG.Tweening;
using Data.House.Client;

/// <summary>
/// Keeps the window record, its owning wall and everything derived from them; derived members have
/// private setters and are filled only by the init methods in this class.
/// </summary>
public class WindowPCInfo : HouseInfoBase
{
    /// <summary>
    /// Source record that the init, component and mirror methods read and edit in place; its lists
    /// may be replaced through the ref calls below.
    /// </summary>
    public Data.House.Client.CWindowPC data { get; private set; }
    /// <summary>
    /// Wall that carries the window; GetHoles treats it as the main wall, and ToHole reads this
    /// wall's own parent for a base height.
    /// </summary>
    public WallInfo parent { get; private set; }


    /// <summary>
    /// Plate infos for the four faces around the opening; each wraps the CDWMesh in data.meshs
    /// whose ptype matches that face.
    /// </summary>
    public PCUpDownPlateInfo up_info { get; private set; }
    public PCUpDownPlateInfo down_info { get; private set; }
    public PCPlaneStraightInfo left_info { get; private set; }
    public PCPlaneStraightInfo right_info { get; private set; }

    /// <summary>
    /// Polygon data for the current layout. A non-null value makes InitMeshPlaneInfo skip
    /// recomputation, so ClearChildsInfo must null it before a rebuild.
    /// </summary>
    public BLL.WallDW.PCPolygonData pc_pol_data { get; private set; }

    /// <summary>
    /// Axis-aligned box around the opening, built by InitWallSpaceInfo at one thousandth of the
    /// record's coordinates.
    /// </summary>
    public ModelClass.SpaceInfo spaceInfo { get; private set; }

    /// <summary>
    /// Only stores its arguments; no geometry exists until Init is called, so GetHoles returns an
    /// empty list before that.
    /// </summary>
    public WindowPCInfo(Data.House.Client.CWindowPC _data, WallInfo _parent)
    {
        this.data = _data;
        this.parent = _parent;
    }

    /// <summary>
    /// Drops every derived member after the base clearing, so the next init steps rebuild them:
    /// InitMeshPlaneInfo needs pc_pol_data to be null, and the plate infos are recreated when null.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        up_info = null;
        down_info = null;
        left_info = null;
        right_info = null;

        pc_pol_data = null;

        spaceInfo = null;
    }

    public void Init()
    {
        // Clearing happens only when the base flag asks for a rebuild; otherwise the existing
        // derived data is kept and reused.
        if (b_need_init)
        {
            //创建信息前清理
            ClearChildsInfo();
        }

        // Order matters: polygon data, padding and space info come first, then the plate infos,
        // whose constructors receive this object; OnInitFinish comes last.
        InitMeshPlaneInfo();

        InitWindowMeshs();

        OnInitFinish();
        
    }

    /// <summary>
    /// Computes pc_pol_data for the layout given by data.type, then pads paths and components and
    /// builds spaceInfo. It does nothing when no rebuild is requested or pc_pol_data already
    /// exists. An unlisted type leaves pc_pol_data null, so CheckPath and InitWallSpaceInfo also
    /// return early.
    /// </summary>
    protected void InitMeshPlaneInfo()
    {
        if (!b_need_init) return;

        if (pc_pol_data != null) return;
        if (data == null) return;

        switch ((Data.House.Client.DWGJType)data.type)
        {
            case Data.House.Client.DWGJType.e_win_pc_yz:
                pc_pol_data = BLL.WallDW.GetPCInfoYZ(data, parent);
                break;
            case Data.House.Client.DWGJType.e_win_pc_L:
                pc_pol_data = BLL.WallDW.GetPCInfoL(data, parent);
                break;
            case Data.House.Client.DWGJType.e_win_pc_U:
                pc_pol_data = BLL.WallDW.GetPCInfoU(data, parent);
                break;
        }

        // Padding runs right after computation, so later indexed reads such as GetModelPath find
        // the expected number of runs.
        CheckPath();
        CheckData();

        InitWallSpaceInfo();
    }

    /// <summary>
    /// 数据检测
    /// </summary>
    private void CheckPath()
    {
        // Pads the inner and outer path sets: start and end paths become empty lists when null,
        // and each main run list gets at least 1, 2 or 3 entries for yz, L and U respectively.
        if (data == null)
            return;
        if (pc_pol_data == null) return;

        switch ((Data.House.Client.DWGJType)data.type)
        {
            case Data.House.Client.DWGJType.e_win_pc_yz:
                CheckPath(ref pc_pol_data.start_list_in);
                CheckPath(ref pc_pol_data.end_list_in);
                CheckPath(ref pc_pol_data.main_list_in, 1);
                CheckPath(ref pc_pol_data.start_list_out);
                CheckPath(ref pc_pol_data.end_list_out);
                CheckPath(ref pc_pol_data.main_list_out, 1);
                break;
            case Data.House.Client.DWGJType.e_win_pc_L:
                CheckPath(ref pc_pol_data.start_list_in);
                CheckPath(ref pc_pol_data.end_list_in);
                CheckPath(ref pc_pol_data.main_list_in, 2);

                CheckPath(ref pc_pol_data.start_list_out);
                CheckPath(ref pc_pol_data.end_list_out);
                CheckPath(ref pc_pol_data.main_list_out, 2);
                break;
            case Data.House.Client.DWGJType.e_win_pc_U:
                CheckPath(ref pc_pol_data.start_list_in);
                CheckPath(ref pc_pol_data.end_list_in);
                CheckPath(ref pc_pol_data.main_list_in, 3);

                CheckPath(ref pc_pol_data.start_list_out);
                CheckPath(ref pc_pol_data.end_list_out);
                CheckPath(ref pc_pol_data.main_list_out, 3);
                break;
        }
    }

    /// <summary>
    /// Replaces a null path with an empty list; an existing list, even an empty one, is left
    /// unchanged.
    /// </summary>
    private void CheckPath(ref List<Vector2> com)
    {
        if (com == null) com = new List<Vector2>();
    }

    /// <summary>
    /// Ensures at least num runs by appending empty paths at the end; runs already present are not
    /// inspected. Example: one run and num 3 appends two empty lists, giving three.
    /// </summary>
    private void CheckPath(ref List<List<Vector2>> com, int num)
    {
        if (com == null) com = new List<List<Vector2>>();
        for (int i = 0; i < num; ++i)
        {
            if (i >= com.Count)
            {
                // Starting from null makes the single-path overload create the empty list that is
                // then appended.
                List<Vector2> plast = null;
                CheckPath(ref plast);
                com.Add(plast);
            }
        }
    }

    /// <summary>
    /// Pads the record's component lists to the counts its layout needs: one start and one end
    /// entry for every layout, main run lists of 1, 2 or 3, and repair lists of 0, 1 or 2 for yz, L
    /// and U. A count of 0 only turns a null list into an empty one.
    /// </summary>
    private void CheckData()
    {
        if (data == null)
            return;

        switch ((Data.House.Client.DWGJType)data.type)
        {
            case Data.House.Client.DWGJType.e_win_pc_yz:
                CheckData(ref data.start_com, 1);
                CheckData(ref data.end_com, 1);
                CheckData(ref data.man_com, 1);
                CheckData(ref data.repair_com, 0);
                break;
            case Data.House.Client.DWGJType.e_win_pc_L:
                CheckData(ref data.start_com, 1);
                CheckData(ref data.end_com, 1);
                CheckData(ref data.man_com, 2);
                CheckData(ref data.repair_com, 1);
                break;
            case Data.House.Client.DWGJType.e_win_pc_U:
                CheckData(ref data.start_com, 1);
                CheckData(ref data.end_com, 1);
                CheckData(ref data.man_com, 3);
                CheckData(ref data.repair_com, 2);
                break;
        }
    }

    /// <summary>
    /// Appends default CPCModel(0, 1, null) entries until num exist; a longer list is left
    /// untouched, and num 0 only replaces null with an empty list.
    /// </summary>
    private void CheckData(ref List<CPCModel> com, int num)
    {
        if (com == null) com = new List<CPCModel>();
        for (int i = 0; i < num; ++i)
        {
            if (i >= com.Count)
            {
                com.Add(new CPCModel(0, 1, null));
            }
        }
    }

    /// <summary>
    /// Appends new inner lists until num exist. Each is created from null and padded to one default
    /// component, so every added run starts with one entry.
    /// </summary>
    private void CheckData(ref List<List<CPCModel>> com, int num)
    {
        if (com == null) com = new List<List<CPCModel>>();
        for (int i = 0; i < num; ++i)
        {
            if (i >= com.Count)
            {
                List<CPCModel> plast = null;
                CheckData(ref plast, 1);
                com.Add(plast);
            }
        }
    }

    /// <summary>
    /// 初始化墙体空间信息
    /// </summary>
    protected void InitWallSpaceInfo()
    {
        // Builds the box from the 2D extent of pol_down, mapping its X to world X and its Y to
        // world Z, and from the opening's vertical range widened by GetCoatHD on both sides;
        // everything is then divided by 1000.
        if (!b_need_init) return;
        if (pc_pol_data == null) return;
        if (data == null) return;

        float min_x = GeometryHelper.GetMinX(pc_pol_data.pol_down);
        float max_x = GeometryHelper.GetMaxX(pc_pol_data.pol_down);

        float min_z = GeometryHelper.GetMinY(pc_pol_data.pol_down);
        float max_z = GeometryHelper.GetMaxY(pc_pol_data.pol_down);

        int hdmode = data.GetCoatHD();

        // Example: start_high 900, high 1500 and a coat value of 20 give y1 880 and y2 2420, which
        // become 0.88 and 2.42 after scaling.
        int y1 = data.start_high - hdmode;
        int y2 = data.start_high + data.high + hdmode;

        Vector3 dianlv_min = new Vector3(min_x, y1, min_z) / 1000f;
        Vector3 dianlv_max = new Vector3(max_x, y2, max_z) / 1000f;
        spaceInfo = new SpaceInfo(dianlv_min, dianlv_max);
    }

    /// <summary>
    /// Builds the faces in the order up, down, left, right. Only the side faces get an Init call
    /// here, and they get it on every pass; up and down are only constructed.
    /// </summary>
    protected void InitWindowMeshs()
    {
        InitWindowMeshUP();
        InitWindowMeshDown();
        InitWindowMeshLeft();
        InitWindowMeshRight();
    }

    private void InitWindowMeshUP()
    {
        // A face info is rebuilt when it is missing or flagged for init; otherwise the existing
        // one is kept. The mesh comes from GetCreateSDWMesh, so the same CDWMesh in data.meshs is
        // reused across rebuilds.
        if (up_info == null || up_info.b_need_init)
        {
            var mesh = GetCreateSDWMesh(DoorWindowRoundPlaneType.up);
            up_info = new PCUpDownPlateInfo(mesh, this);
        }
    }

    private void InitWindowMeshDown()
    {
        if (down_info == null || down_info.b_need_init)
        {
            var mesh = GetCreateSDWMesh(DoorWindowRoundPlaneType.down);
            down_info = new PCUpDownPlateInfo(mesh, this);
        }
    }

    private void InitWindowMeshLeft()
    {
        // Unlike up and down, an existing side info still has Init called on it, so its own checks
        // decide whether it refreshes.
        if (left_info == null || left_info.b_need_init)
        {
            var mesh = GetCreateSDWMesh(DoorWindowRoundPlaneType.left);
            left_info = new PCPlaneStraightInfo(mesh, this);
            left_info.Init();
        }
        else
        {
            left_info.Init();
        }
    }

    private void InitWindowMeshRight()
    {
        if (right_info == null || right_info.b_need_init)
        {
            var mesh = GetCreateSDWMesh(DoorWindowRoundPlaneType.right);
            right_info = new PCPlaneStraightInfo(mesh, this);
            right_info.Init();
        }
        else
        {
            right_info.Init();
        }
    }

    /// <summary>
    /// Makes a blank mesh tagged with the face type; it is not stored here, because
    /// GetCreateSDWMesh does that.
    /// </summary>
    protected CDWMesh CreateSDWMesh(DoorWindowRoundPlaneType type)
    {
        CDWMesh plast = new CDWMesh();
        plast.ptype = (int)type;
        return plast;
    }

    /// <summary>
    /// Returns the first mesh in data.meshs whose ptype matches the face, or creates one and
    /// appends it so later calls find the same object; returns null only when data is null.
    /// </summary>
    public CDWMesh GetCreateSDWMesh(DoorWindowRoundPlaneType type)
    {
        if (data == null) return null;
        for (int i = 0; i < data.meshs.Count; ++i)
        {
            if (data.meshs[i].ptype == (int)type)
            {
                return data.meshs[i];
            }
        }
        CDWMesh plast = CreateSDWMesh(type);
        data.meshs.Add(plast);
        return plast;
    }

    /// <summary>
    /// 生成洞数据 2023/6/13
    /// </summary>
    /// <returns></returns>
    private void GetHole(WallInfo target, WallRoundPlaneType wallt, ref Hole h, List<WallRoundPlaneType> cares)
    {
        // Sets h only for the four corner faces, and only when that face is listed in cares: it
        // takes the target wall's cut line for that corner and turns its paths into a hole. Every
        // other case, including a null cut line, leaves h as the caller passed it, which is null
        // in every call here.
        if (wallt == WallRoundPlaneType.leftdown)
        {
            if (cares.Contains(WallRoundPlaneType.leftdown))
            {
                LineOpen plane_cut = target.GetCutLineLeftDown();
                if (plane_cut != null)
                {
                    h = ToHole(plane_cut.GetPaths());
                }
            }
        }
        else if (wallt == WallRoundPlaneType.leftup)
        {
            if (cares.Contains(WallRoundPlaneType.leftup))
            {
                LineOpen plane_cut = target.GetCutLineLeftUp();
                if (plane_cut != null)
                {
                    h = ToHole(plane_cut.GetPaths());
                }
            }
        }
        else if (wallt == WallRoundPlaneType.rightdown)
        {
            if (cares.Contains(WallRoundPlaneType.rightdown))
            {
                LineOpen plane_cut = target.GetCutLineRightDown();
                if (plane_cut != null)
                {
                    h = ToHole(plane_cut.GetPaths());
                }
            }
        }
        else if (wallt == WallRoundPlaneType.rightup)
        {
            if (cares.Contains(WallRoundPlaneType.rightup))
            {
                LineOpen plane_cut = target.GetCutLineRightUp();
                if (plane_cut != null)
                {
                    h = ToHole(plane_cut.GetPaths());
                }
            }
        }
    }

    /// <summary>
    /// Returns the openings this window cuts into face wallt of wall target, which is either the
    /// parent wall or a wall joined to it. Any missing record, wall line, endpoint or side path set
    /// yields an empty list, as does a case where no branch applies.
    /// </summary>
    public List<Hole> GetHoles(WallInfo target, WallRoundPlaneType wallt)
    {
        var plast = new List<Hole>();
        if (pc_pol_data == null) return plast;
        if (target.data == null || target.data.line == null || target.data.line.start == null || target.data.line.end == null)
        {
            return plast;
        }

        if (parent == null || parent.data == null || parent.data.line == null || parent.data.line.start == null || parent.data.line.end == null)
        {
            return plast;
        }

        if (data == null) return plast;

        if (pc_pol_data.right == null || pc_pol_data.left == null) return plast;
        // Holds up to three paths per side: the a, b and c entries of right (suffix 1) and left
        // (suffix 2). Missing entries stay null, and ToHole turns them into no hole.
        List<Vector2> pa1 = null;
        List<Vector2> pb1 = null;
        List<Vector2> pc1 = null;

        List<Vector2> pa2 = null;
        List<Vector2> pb2 = null;
        List<Vector2> pc2 = null;
        if (pc_pol_data.right.Count > 0) pa1 = pc_pol_data.right[0];
        if (pc_pol_data.right.Count > 1) pb1 = pc_pol_data.right[1];
        if (pc_pol_data.right.Count > 2) pc1 = pc_pol_data.right[2];

        if (pc_pol_data.left.Count > 0) pa2 = pc_pol_data.left[0];
        if (pc_pol_data.left.Count > 1) pb2 = pc_pol_data.left[1];
        if (pc_pol_data.left.Count > 2) pc2 = pc_pol_data.left[2];

        // With forward_type 2 the paths are exchanged across sides before selection: L swaps a1
        // with b2 and a2 with b1, while U swaps a1 with c2, b1 with b2, and a2 with c1.
        byte ftype = data.forward_type;
        DWGJType mdtype = (DWGJType)data.type;
        switch (mdtype)
        {
            case DWGJType.e_win_pc_L:
                if (ftype == 2)
                {
                    var tempt1 = pa1;
                    pa1 = pb2;
                    pb2 = tempt1;

                    var tempt2 = pa2;
                    pa2 = pb1;
                    pb1 = tempt2;
                }

                break;
            case DWGJType.e_win_pc_U:
                if (ftype == 2)
                {
                    var tempt1 = pa1;
                    pa1 = pc2;
                    pc2 = tempt1;

                    var tempt2 = pb2;
                    pb2 = pb1;
                    pb1 = tempt2;

                    var tempt3 = pa2;
                    pa2 = pc1;
                    pc1 = tempt3;
                }

                break;
        }

        // Up and down faces take a hole straight from one stored path; every other face goes to
        // the default branch, which asks the target wall for its corner cut lines through GetHole.
        switch (wallt)
        {
            case WallRoundPlaneType.up:
            case WallRoundPlaneType.down:
                switch (mdtype)
                {
                    case DWGJType.e_win_pc_yz:
                        // For yz only the parent wall gets a hole: right a for down and left a for
                        // up.
                        if (parent == target)
                        {
                            Hole h = null;
                            if (wallt == WallRoundPlaneType.down)
                            {
                                h = ToHole(pa1);
                            }
                            else if (wallt == WallRoundPlaneType.up)
                            {
                                h = ToHole(pa2);
                            }

                            if (h != null)
                            {
                                plast.Add(h);
                            }
                        }
                        break;
                    case DWGJType.e_win_pc_L:
                        //主墙,L考虑一个洞
                        if (parent == target)
                        {
                            Hole h = null;
                            // On the parent wall, b_s_to_e decides which side's a path goes to the
                            // down face and which goes to the up face.
                            if (data.b_s_to_e)
                            {
                                if (wallt == WallRoundPlaneType.down)
                                {
                                    h = ToHole(pa1);
                                }
                                else if (wallt == WallRoundPlaneType.up)
                                {
                                    h = ToHole(pa2);
                                }
                            }
                            else
                            {
                                if (wallt == WallRoundPlaneType.down)
                                {
                                    h = ToHole(pa2);
                                }
                                else if (wallt == WallRoundPlaneType.up)
                                {
                                    h = ToHole(pa1);
                                }
                            }
                            if (h != null)
                            {
                                plast.Add(h);
                            }
                        }
                        else
                        {
                            // A joined wall gets a hole only when it is the single wall connected
                            // at the parent's end (b_s_to_e) or start; otherwise break leaves the
                            // inner switch and the empty list is returned.
                            Hole hole = null;
                            if (data.b_s_to_e)
                            {
                                var connect_walls = parent.GetWallsConnectionEnd();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;

                                if (wallt == WallRoundPlaneType.up)
                                {
                                    // Which endpoint of target meets the parent's endpoint, within
                                    // a tolerance of 1, decides whether b1 or b2 is used for this
                                    // face; if neither matches, no hole is added.
                                    if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.end.ToVector2(),
                                            1f))
                                    {
                                        hole = ToHole(pb1);
                                    }
                                    else if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.start.ToVector2(),
                                        1f))
                                    {
                                        hole = ToHole(pb2);
                                    }
                                }
                                else if (wallt == WallRoundPlaneType.down)
                                {
                                    if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.end.ToVector2(),
                                            1f))
                                    {
                                        hole = ToHole(pb2);
                                    }
                                    else if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.start.ToVector2(),
                                        1f))
                                    {
                                        hole = ToHole(pb1);
                                    }
                                }
                            }
                            else
                            {
                                var connect_walls = parent.GetWallsConnectionStart();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;

                                if (wallt == WallRoundPlaneType.down)
                                {
                                    if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.end.ToVector2(),
                                            1f))
                                    {
                                        hole = ToHole(pb2);
                                    }
                                    else if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.start.ToVector2(),
                                        1f))
                                    {
                                        hole = ToHole(pb1);
                                    }
                                }
                                else if (wallt == WallRoundPlaneType.up)
                                {
                                    if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.end.ToVector2(),
                                            1f))
                                    {
                                        hole = ToHole(pb1);
                                    }
                                    else if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.start.ToVector2(),
                                        1f))
                                    {
                                        hole = ToHole(pb2);
                                    }
                                }
                            }

                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        break;
                    case DWGJType.e_win_pc_U:
                        //主墙,U考虑一个洞
                        if (parent == target)
                        {
                            Hole h = null;
                            if (wallt == WallRoundPlaneType.down)
                            {
                                h = ToHole(pb1);
                            }
                            else if (wallt == WallRoundPlaneType.up)
                            {
                                h = ToHole(pb2);
                            }
                            if (h != null)
                            {
                                plast.Add(h);
                            }
                        }
                        else
                        {
                            Hole hole = null;
                            // U checks the end connections first, and membership there selects the
                            // c paths; only otherwise are the start connections checked, and those
                            // select the a paths.
                            var connect_walls = parent.GetWallsConnectionEnd();
                            if (connect_walls.Contains(target))
                            {
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;
                                // Example: if the parent's end point equals target's start, down
                                // gets c1 and up gets c2; if it equals target's end instead, the
                                // two are exchanged.
                                if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.start.ToVector2(), 1f))
                                {
                                    if (wallt == WallRoundPlaneType.down)
                                    {
                                        hole = ToHole(pc1);
                                    }
                                    else if(wallt == WallRoundPlaneType.up)
                                    {
                                        hole = ToHole(pc2);
                                    }
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.end.ToVector2(), 1f))
                                {
                                    if (wallt == WallRoundPlaneType.down)
                                    {
                                        hole = ToHole(pc2);
                                    }
                                    else if (wallt == WallRoundPlaneType.up)
                                    {
                                        hole = ToHole(pc1);
                                    }
                                }
                            }
                            else
                            {
                                // Reached only when target is not among the end connections; the
                                // start connections must then hold exactly target.
                                connect_walls = parent.GetWallsConnectionStart();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;
                                if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.start.ToVector2(), 1f))
                                {
                                    if (wallt == WallRoundPlaneType.down)
                                    {
                                        hole = ToHole(pa2);
                                    }
                                    else if(wallt == WallRoundPlaneType.up)
                                    {
                                        hole = ToHole(pa1);
                                    }
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.end.ToVector2(), 1f))
                                {
                                    if (wallt == WallRoundPlaneType.down)
                                    {
                                        hole = ToHole(pa1);
                                    }
                                    else if (wallt == WallRoundPlaneType.up)
                                    {
                                        hole = ToHole(pa2);
                                    }
                                }
                            }

                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        break;
                }
                // Up and down faces return here, so the side and corner branch below never runs
                // for them.
                return plast;
            // For other faces, yz has no case and returns an empty list, while L and U fill the
            // hole from the target's corner cut lines through GetHole.
            default:
                switch (mdtype)
                {
                    case DWGJType.e_win_pc_L:
                        if (parent == target)
                        {
                            // On the parent wall, L uses the right corners when b_s_to_e is set
                            // and the left corners otherwise; only the corner that wallt names can
                            // produce the hole.
                            Hole hole = null;
                            if (data.b_s_to_e)
                            {
                                GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                                        });
                            }
                            else
                            {
                                GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup
                                        });
                            }

                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        else
                        {
                            Hole hole = null;
                            if (data.b_s_to_e)
                            {
                                var connect_walls = parent.GetWallsConnectionEnd();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;

                                // Parent end on target end selects the right corners, and parent
                                // end on target start selects the left corners; the start-side
                                // branch below follows the same pattern.
                                if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.end.ToVector2(),
                                        1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                                        });
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.start.ToVector2(),
                                    1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup
                                        });
                                }
                            }
                            else
                            {
                                var connect_walls = parent.GetWallsConnectionStart();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;

                                if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.end.ToVector2(),
                                        1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                                        });
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.start.ToVector2(),
                                    1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup
                                        });
                                }
                            }

                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        break;
                    case DWGJType.e_win_pc_U:
                        //主墙,U考虑一个洞
                        if (parent == target)
                        {
                            Hole hole = null;
                            // The U parent wall accepts any of the four corners, so whichever
                            // corner face wallt names can yield a hole.
                            GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup,
                                        WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                            });
                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        else
                        {
                            Hole hole = null;
                            var connect_walls = parent.GetWallsConnectionEnd();
                            if (connect_walls.Contains(target))
                            {
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;
                                // A joined U wall uses its left corners when its start meets the
                                // parent endpoint and its right corners when its end does.
                                if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.start.ToVector2(), 1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup
                                        });
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.end.ToVector2(), target.data.line.end.ToVector2(), 1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                                        });
                                }
                            }
                            else
                            {
                                connect_walls = parent.GetWallsConnectionStart();
                                if (connect_walls == null) break;
                                if (connect_walls.Count != 1) break;
                                if (connect_walls[0] != target) break;
                                if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.start.ToVector2(), 1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.leftdown,WallRoundPlaneType.leftup
                                        });
                                }
                                else if (GeometryHelper.CheckEqual(parent.data.line.start.ToVector2(), target.data.line.end.ToVector2(), 1f))
                                {
                                    GetHole(target, wallt, ref hole, new List<WallRoundPlaneType>(){
                                            WallRoundPlaneType.rightdown,WallRoundPlaneType.rightup
                                        });
                                }
                            }

                            if (hole != null)
                            {
                                plast.Add(hole);
                            }
                        }
                        break;
                }
                break;
        }

        return plast;
    }

    /// <summary>
    /// Turns a path into a vertical rectangle over its first and last points, ignoring the points
    /// in between; the path's Y becomes world Z. Returns null for a null or one-point path, or when
    /// the parent wall has no parent.
    /// </summary>
    private Hole ToHole(List<Vector2> path)
    {
        if (path == null || path.Count < 2) return null;
        Vector2 p1 = path[0];
        Vector2 p2 = path[path.Count - 1];

        var wi = parent.parent;
        if (wi == null) return null;
        // The bottom is the owner's start_height plus the window's start_high, and the top adds
        // the height. Example: 3000, 900 and 1500 give 3900 and 5400. Unlike spaceInfo, these
        // values are not divided by 1000.
        int h1 = wi.start_height;
        int h2 = data.high;
        int h3 = data.start_high;

        // The vertices run bottom then top at the first point, then top then bottom at the last
        // point, tracing the rectangle in order.
        Hole h = new Hole()
        {
            list = new List<Vector3>() {
                new Vector3(p1.x, h1 + h3, p1.y),
                new Vector3(p1.x, h1 + h3 + h2, p1.y),
                new Vector3(p2.x, h1 + h3 + h2, p2.y),
                new Vector3(p2.x, h1 + h3, p2.y),
            }
        };
        return h;
    }


    #region 构件数据设置接口
    /// <summary>
    /// 获取或添加构建信息
    /// </summary>
    /// <param name="index_bian"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public Data.House.Client.CPCModel GetSPCModel(int index_bian, int index)
    {
        // Index code: -1 is the start list, -2 the end list, 0 to 2 the main run index_bian, and 3
        // to 4 the repair entry index_bian minus 3; other codes return null. Lists are padded with
        // default components first, so any non-negative index returns an entry, created if needed.
        // Example: index_bian 4 with index 2 pads repair_com to two lists and the second list to
        // three entries, then returns its third.
        if (data == null) return null;
        if (index_bian == -1)
        {
            CheckData(ref data.start_com, index + 1);
            return data.start_com[index];
        }
        else if (index_bian == -2)
        {
            CheckData(ref data.end_com, index + 1);
            return data.end_com[index];
        }
        else if (index_bian >= 0 && index_bian <= 2)
        {
            CheckData(ref data.man_com, index_bian + 1);
            var com = data.man_com[index_bian];
            CheckData(ref com, index + 1);
            // Writing com back is needed because CheckData may have swapped a null inner list for
            // a new one through the ref, and only the local variable sees that.
            data.man_com[index_bian] = com;
            return com[index];
        }
        else if (index_bian >= 3 && index_bian <= 4)
        {
            CheckData(ref data.repair_com, index_bian + 1 - 3);
            var com = data.repair_com[index_bian - 3];
            CheckData(ref com, index + 1);
            data.repair_com[index_bian - 3] = com;
            return com[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the list itself, so edits through it change data. Start and end lists come back
    /// unpadded and may be null; for main and repair, only the outer list is padded, so an existing
    /// inner list is returned as stored.
    /// </summary>
    public List<Data.House.Client.CPCModel> GetSPCModel(int index_bian)
    {
        if (data == null) return null;
        if (index_bian == -1)
        {
            return data.start_com;
        }
        else if (index_bian == -2)
        {
            return data.end_com;
        }
        else if (index_bian >= 0 && index_bian <= 2)
        {
            CheckData(ref data.man_com, index_bian + 1);
            return data.man_com[index_bian];
        }
        else if (index_bian >= 3 && index_bian <= 4)
        {
            CheckData(ref data.repair_com, index_bian + 1 - 3);
            return data.repair_com[index_bian - 3];
        }
        return null;
    }

    /// <summary>
    /// Uses the same index code as the component accessors, on the inner paths: start, end and main
    /// runs are padded and returned by reference. Codes 3 and 4 build a new two-point segment
    /// joining consecutive main runs, which is empty when the runs are missing. Other codes return
    /// null, and no polygon data gives an empty list.
    /// </summary>
    public List<Vector2> GetModelPath(int index_bian)
    {
        if (pc_pol_data == null) return new List<Vector2>();
        if (index_bian == -1)
        {
            CheckPath(ref pc_pol_data.start_list_in);
            return pc_pol_data.start_list_in;
        }
        else if (index_bian == -2)
        {
            CheckPath(ref pc_pol_data.end_list_in);
            return pc_pol_data.end_list_in;
        }
        else if (index_bian >= 0 && index_bian <= 2)
        {
            CheckPath(ref pc_pol_data.main_list_in, index_bian + 1);
            return pc_pol_data.main_list_in[index_bian];
        }
        else if (index_bian >= 3 && index_bian <= 4)
        {
            var com = new List<Vector2>();
            if (pc_pol_data.main_list_in != null)
            {
                if (index_bian == 3)
                {
                    // Code 3 joins the last point of run 0 to the first point of run 1 and needs
                    // at least two runs.
                    if (pc_pol_data.main_list_in.Count >= 2)
                    {
                        var pa1 = pc_pol_data.main_list_in[0];
                        var pb1 = pc_pol_data.main_list_in[1];

                        if (pa1.Count > 0 && pb1.Count > 0)
                        {
                            com.Add(pa1[pa1.Count - 1]);
                            com.Add(pb1[0]);
                        }
                    }
                }
                else if (index_bian == 4)
                {
                    // Code 4 needs exactly three runs and joins the last point of run 1 to the
                    // first point of run 2.
                    if (pc_pol_data.main_list_in.Count == 3)
                    {
                        var pb1 = pc_pol_data.main_list_in[pc_pol_data.main_list_in.Count - 2];
                        var pc1 = pc_pol_data.main_list_in[pc_pol_data.main_list_in.Count - 1];

                        if (pb1.Count > 0 && pc1.Count > 0)
                        {
                            com.Add(pb1[pb1.Count - 1]);
                            com.Add(pc1[0]);
                        }
                    }
                }
            }
            return com;
        }
        return null;
    }

    /// <summary>
    /// Both height getters return the record's value, or 0 when there is no record.
    /// </summary>
    public int GetStartHeightPC()
    {
        if (data == null) return 0;
        return data.start_high;
    }

    public int GetHeightPC()
    {
        if (data == null) return 0;
        return data.high;
    }

    /// <summary>
    /// 重新设置构件信息
    /// </summary>
    /// <param name="index_bian"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public void SetSPCModel(Data.House.Client.CPCModel spm, int index_bian, int index)
    {
        // Stores spm at the slot addressed as in GetSPCModel, padding with default components
        // first so the slot exists; codes outside -2, -1 and 0 to 4 are ignored. Nothing is
        // rebuilt or flagged here.
        if (data == null) return;
        if (index_bian == -1)
        {
            CheckData(ref data.start_com, index + 1);
            data.start_com[index] = spm;
        }
        else if (index_bian == -2)
        {
            CheckData(ref data.end_com, index + 1);
            data.end_com[index] = spm;
        }
        else if (index_bian >= 0 && index_bian <= 2)
        {
            CheckData(ref data.man_com, index_bian + 1);
            var com = data.man_com[index_bian];
            CheckData(ref com, index + 1);
            // As in GetSPCModel, the padded inner list is written back before the assignment, so a
            // null inner list becomes the new list that receives spm.
            data.man_com[index_bian] = com;
            data.man_com[index_bian][index] = spm;
        }
        else if (index_bian >= 3 && index_bian <= 4)
        {
            CheckData(ref data.repair_com, index_bian + 1 - 3);
            var com = data.repair_com[index_bian - 3];
            CheckData(ref com, index + 1);
            data.repair_com[index_bian - 3] = com;
            data.repair_com[index_bian - 3][index] = spm;
        }
    }

    public void SetSPCModel(List<Data.House.Client.CPCModel> spm, int index_bian)
    {
        // Replaces a whole list. Start and end take spm as given, even null, while main and repair
        // are padded at the outer level so the index exists.
        if (data == null) return;
        if (index_bian == -1)
        {
            data.start_com = spm;
        }
        else if (index_bian == -2)
        {
            data.end_com = spm;
        }
        else if (index_bian >= 0 && index_bian <= 2)
        {
            CheckData(ref data.man_com, index_bian + 1);
            data.man_com[index_bian] = spm;
        }
        else if (index_bian >= 3 && index_bian <= 4)
        {
            CheckData(ref data.repair_com, index_bian + 1 - 3);
            data.repair_com[index_bian - 3] = spm;
        }
    }
    #endregion

    #region 房子对称
    /// <summary>
    /// Changes the record for a mirrored house by branching on the raw type values: 102 recomputes
    /// lens[0], 103 reverses the direction flags, and 104 swaps the two lengths. NotiInitTrue runs
    /// afterwards for any type, including one that no branch handles.
    /// </summary>
    public void CtrlMirrorXHouse(int alllen)
    {
        if (data == null) return;
        if (data.type == 102)
        {
            if (data.lens != null && data.lens.Count == 2)
            {
                // The new first length is what remains of alllen after the old first and second
                // lengths. Example: alllen 5000 with lens 1000 and 1200 gives 2800; the result is
                // clamped to the range 0 through alllen.
                data.lens[0] = alllen - data.lens[0] - data.lens[1];
                if (data.lens[0] < 0) data.lens[0] = 0;
                else if (data.lens[0] > alllen) data.lens[0] = alllen;
            }
        }
        else if (data.type == 103)
        {
            // Only forward_type values 1 and 2 are exchanged and other values stay, while b_s_to_e
            // is toggled in every case.
            if (data.forward_type == 1)
            {
                data.forward_type = 2;
            }
            else if (data.forward_type == 2)
            {
                data.forward_type = 1;
            }
            data.b_s_to_e = !data.b_s_to_e;
        }
        else if (data.type == 104)
        {
            if (data.lens != null && data.lens.Count == 2)
            {
                int temp = data.lens[0];
                data.lens[0] = data.lens[1];
                data.lens[1] = temp;
            }
        }

        NotiInitTrue();
    }

    /// <summary>
    /// Handled exactly like the X mirror, by delegating to it with the same length.
    /// </summary>
    public void CtrlMirrorYHouse(int alllen)
    {
        CtrlMirrorXHouse(alllen);
    }
    #endregion 房子对称结束
}
