/*
 * Manages one edge line of a straight prism. It parses the stored CStraightPrismLine into a
 * LineOpen, lifts the line's points to 3D at the layer start height plus the prism start height,
 * and then builds a planar kit when there are exactly two points or a round swept mesh when there
 * are more. InitLine, InitPath3 and InitLineMesh must run in that order, because each step reads
 * the field the previous one stored. The edit methods change the LineOpen and write its start, end
 * and parameter string back into the data, and MovePoint moves a shared endpoint on every line of
 * the same prism. GetBaoJiaInfo prices whichever mesh exists.
 */
using Data.Common;
using Data.House.Client;
using OfferQuote.Systematic;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewStraightPrismLineMng : NewDataMng
{
    /// <summary>
    /// Parsed geometry of the stored line. It is null until InitLine runs, or until one of the
    /// Move*Node methods creates it lazily.
    /// </summary>
    LineOpen line
    {
        get; set;
    }

    /// <summary>
    /// 3D points of the line, set by InitPath3 and read by InitLineMesh and by the round mesh
    /// through GetPaths.
    /// </summary>
    List<Vector3> path3
    {
        get; set;
    }
    /// <summary>
    /// At most one of kit and round is kept: InitLineMesh destroys the other when it builds one,
    /// and destroys both when there is no usable path.
    /// </summary>
    NewPlaneMeshKitStraight kit;
    NewRoundMeshStraightPrism round;

    #region 计算
    /// <summary>
    /// 初始化线
    /// </summary>
    public void InitLine()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null || cdata.line == null)
        {
            return;
        }
        // When the data or its line is missing, the existing line field is left as it is rather
        // than cleared.
        this.line = LineOpen.Get((EnumLineType)cdata.line.type, cdata.line.start.ToVector2(), cdata.line.end.ToVector2(), cdata.line.par_string);
    }

    /// <summary>
    /// 初始化Path3
    /// </summary>
    public void InitPath3()
    {
        //立体高度
        NewHouseOneLayerMng mng_one = this.FindMngByParents<NewHouseOneLayerMng>();
        NewStraightPrismMng mng = this.GetBelong<NewStraightPrismMng>();
        if (mng_one == null || mng == null || this.line == null)
        {
            return;
        }
        // Points are placed at the layer start height plus the prism's start height; for example,
        // 3000 plus 500 gives 3500.
        List<Vector2> path2 = this.line.GetPaths();
        int high = mng_one.GetLayerStartHeight();
        this.path3 = V32Helper.Vector2ToVector3UpDown(path2, high + mng.GetStraightPrismStartHigh());
    }

    /// <summary>
    /// 初始化线mesh
    /// </summary>
    public void InitLineMesh()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        NewStraightPrismMng mng = this.GetBelong<NewStraightPrismMng>();
        // Both meshes are destroyed when there is no data, no owning prism, or fewer than two
        // points, so no stale geometry remains.
        if (cdata == null || mng == null || (this.path3 == null || this.path3.Count < 2))
        {
            DestroyGameObject(ref kit);
            DestroyGameObject(ref round);
            return;
        }
        // Exactly two points form a straight segment, which is built as a planar kit.
        if (this.path3.Count == 2)
        {
            DestroyGameObject(ref round);
            Vector3 start = this.path3[0];

            Vector3 end = this.path3[1];
            int high = mng.GetStraightPrismHigh();
            bool b_wise = mng.CheckIsWise(this);

            // When the prism reports this line as clockwise, the kit is given the segment from end
            // to start.
            if (b_wise)
            {
                Vector3 temp = start;
                start = end;
                end = temp;
            }

            // The kit is passed by ref so the helper can set or replace it against cdata.plane; it
            // is configured only if the result is non-null.
            InitCreateDeleteDataMngByData<NewPlaneMeshKitStraight, CPlane>(this, ref kit, cdata.plane);
            if (kit != null)
            {
                kit.SetPlaneType(PlaneType.straightprism_other);
                kit.SetDataBase(Vector3.up, start, end, high);
                kit.Init();
            }
        }
        else
        {
            // For paths of three or more points the round mesh is used. Its Init reads the path
            // and winding from this manager through GetPaths and CheckIsWise.
            DestroyGameObject(ref kit);
            Vector3 start = this.path3[0];

            Vector3 end = this.path3[1];
            int high = mng.GetStraightPrismHigh();
            bool b_wise = mng.CheckIsWise(this);
            if (b_wise)
            {
                Vector3 temp = start;
                start = end;
                end = temp;
            }

            InitCreateDeleteDataMeshMngByData<NewRoundMeshStraightPrism, CPlane>(this, ref round, cdata.plane);
            if (round != null)
            {
                round.Init();
            }
        }

    }
    #endregion 计算

    #region 查询
    /// <summary>
    /// Returns false when there is no line data; CheckHaveTJX does the same.
    /// </summary>
    public bool CheckHaveYJX()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return false;
        }
        return cdata.b_yjx;
    }
    public bool CheckHaveTJX()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return false;
        }
        return cdata.b_tjx;
    }
    public LineOpen GetLine()
    {
        return this.line;
    }
    public List<Vector3> GetPaths()
    {
        return path3;
    }
    /// <summary>
    /// Returns false when there is no owning prism; otherwise the prism decides whether this line
    /// runs clockwise.
    /// </summary>
    public bool CheckIsWise()
    {
        NewStraightPrismMng belong = GetBelong<NewStraightPrismMng>();
        if (belong == null)
        {
            return false;
        }
        return belong.CheckIsWise(this);
    }
    public NewPlaneMeshKitStraight GetKit()
    {
        return this.kit;
    }
    public NewRoundMeshStraightPrism GetRound()
    {
        return this.round;
    }
    /// <summary>
    /// Falls back to straight when there is no line data.
    /// </summary>
    public EnumLineType GetLineType()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return EnumLineType.straight;
        }
        return cdata.GetLineType();
    }
    #endregion 查询

    #region 修改
    public void SetHaveYJX(bool b)
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return;
        }
        cdata.b_yjx = b;
    }
    public void SetHaveTJX(bool b)
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return;
        }
        cdata.b_tjx = b;
    }
    /// <summary>
    /// Copies the edited line's start, end and par_str into the data, so that a later InitLine
    /// rebuilds the same geometry.
    /// </summary>
    private void UpdateLineDataByLine()
    {
        CStraightPrismLine cdata = this.GetDataRef<CStraightPrismLine>();
        if (cdata == null)
        {
            return;
        }
        if (this.line == null)
        {
            return;
        }
        cdata.ChangeStart(this.line.start);
        cdata.ChangeEnd(this.line.end);
        cdata.ChangeParString(line.par_str);
    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="center"></param>
    /// <param name="angle"></param>
    public void CtrlRotate(Vector2 center, int angle)
    {
        // Only the line and its data are rotated here; the meshes keep their old shape until they
        // are initialised again.
        if (this.line != null)
        {
            this.line.Rotate(center, angle);
            UpdateLineDataByLine();
        }
    }
    /// <summary>
    /// 镜像x
    /// </summary>
    /// <param name="p"></param>
    public void CtrlMirrorX(int p)
    {
        // The line is mirrored about p and saved, and the kit is mirrored as well.
        if (this.line != null)
        {
            this.line.MirrorX(p);
            UpdateLineDataByLine();
        }
        if (this.kit != null)
        {
            kit.MirrorX();
        }
    }
    /// <summary>
    /// 镜像y
    /// </summary>
    /// <param name="p"></param>
    public void CtrlMirrorY(int p)
    {
        if (this.line != null)
        {
            this.line.MirrorY(p);
            UpdateLineDataByLine();
        }
        if (this.kit != null)
        {
            kit.MirrorX();
        }
    }

    /// <summary>
    /// Passes the line's current start as the target, so every line of the same prism that shares
    /// this point moves with it.
    /// </summary>
    public bool MoveStart(Vector2 v_mm)
    {
        NewStraightPrismMng mng = GetBelong<NewStraightPrismMng>();
        if (mng == null)
        {
            return false;
        }
        LineOpen t_start = this.line;
        if (t_start == null)
        {
            return false;
        }
        return this.MovePoint(mng, t_start.start, v_mm);
    }
    public bool MoveEnd(Vector2 v_mm)
    {
        NewStraightPrismMng mng = GetBelong<NewStraightPrismMng>();
        if (mng == null)
        {
            return false;
        }
        LineOpen t_end = this.line;
        if (t_end == null)
        {
            return false;
        }
        return this.MovePoint(mng, t_end.end, v_mm);
    }
    /// <summary>
    /// Scans all lines of the prism and moves every start or end lying within 1 of target. The data
    /// gets integer coordinates, so (100.6, 49.4) is stored as (101, 49), while the LineOpen gets
    /// the unrounded v_mm. Returns true if any data setter reports a change.
    /// </summary>
    private bool MovePoint(NewStraightPrismMng be, Vector2 target, Vector2 v_mm)
    {
        if (be == null)
        {
            return false;
        }

        List<NewStraightPrismLineMng> mngs = be.GetLinesMng();
        if (mngs == null)
        {
            return false;
        }
        int x = Mathf.RoundToInt(v_mm.x);
        int z = Mathf.RoundToInt(v_mm.y);

        bool b_change = false;
        for (int i = 0; i < mngs.Count; i++)
        {
            if (mngs[i] == null)
            {
                continue;
            }
            Data.House.Client.CStraightPrismLine cline = mngs[i].GetDataRef<CStraightPrismLine>();
            if (cline == null)
            {
                continue;
            }
            LineOpen t_line = mngs[i].GetLine();
            if (t_line == null)
            {
                continue;
            }
            // A line is checked at its start first; after a match it continues, so at most one
            // endpoint of each line moves.
            if (GeometryHelper.CheckEqual(t_line.start, target, 1f))
            {
                bool b_temp = cline.SetStart(x, z);
                t_line.SetStart(v_mm);
                if (b_temp)
                {
                    b_change = true;
                }
                continue;
            }
            if (GeometryHelper.CheckEqual(t_line.end, target, 1f))
            {
                bool b_temp = cline.SetEnd(x, z);
                t_line.SetEnd(v_mm);
                if (b_temp)
                {
                    b_change = true;
                }
                continue;
            }
        }

        return b_change;
    }

    public bool ChangeLineType(EnumLineType t)
    {
        CStraightPrismLine data = GetDataRef<CStraightPrismLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeLineType(t);
    }
    public bool MoveArcNode(Vector2 v_mm)
    {
        CStraightPrismLine data = GetDataRef<CStraightPrismLine>();
        if (data == null)
        {
            return false;
        }
        // Arc node edits apply only when the stored type is arc. A missing line is created from
        // the stored endpoints with an empty parameter string.
        if (data.line.type != (int)EnumLineType.arc)
        {
            return false;
        }
        if (this.line == null)
        {
            this.line = LineOpen.Get(EnumLineType.lineopen_arc, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        }
        // If the existing line is not an arc, nothing changes and false is returned.
        LineOpenArc arc = this.line as LineOpenArc;
        if (arc == null)
        {
            return false;
        }
        arc.SetNode(v_mm);
        // The new node lives only in par_str, so it is written back to the data to keep it.
        data.line.par_string = arc.par_str;
        return true;
    }
    public bool MoveBSENode1(Vector2 v_mm)
    {
        CStraightPrismLine data = GetDataRef<CStraightPrismLine>();
        if (data == null)
        {
            return false;
        }
        // Same pattern as the arc node, for the first Bezier control node; MoveBSENode2 moves the
        // second one.
        if (data.line.type != (int)EnumLineType.bezier)
        {
            return false;
        }
        if (this.line == null)
        {
            this.line = LineOpen.Get(EnumLineType.lineopen_bezier, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        }
        LineBezier bezier = this.line as LineBezier;
        if (bezier == null)
        {
            return false;
        }
        bezier.SetNode1(v_mm);
        data.line.par_string = bezier.par_str;
        return true;
    }
    public bool MoveBSENode2(Vector2 v_mm)
    {
        CStraightPrismLine data = GetDataRef<CStraightPrismLine>();
        if (data == null)
        {
            return false;
        }
        if (data.line.type != (int)EnumLineType.bezier)
        {
            return false;
        }
        if (this.line == null)
        {
            this.line = LineOpen.Get(EnumLineType.lineopen_bezier, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        }
        LineBezier bezier = this.line as LineBezier;
        if (bezier == null)
        {
            return false;
        }
        bezier.SetNode2(v_mm);
        data.line.par_string = bezier.par_str;
        return true;
    }
    public bool MoveSinNode(Vector2 v_mm)
    {
        CStraightPrismLine data = GetDataRef<CStraightPrismLine>();
        if (data == null)
        {
            return false;
        }
        if (data.line.type != (int)EnumLineType.polynomial_sine)
        {
            return false;
        }
        // Unlike the arc and Bezier methods, this one passes the stored par_string when creating
        // the missing line.
        if (this.line == null)
        {
            this.line = LineOpen.Get(EnumLineType.lineopen_sin, data.line.start.ToVector2(), data.line.end.ToVector2(), data.line.par_string);
        }
        LineOpenSin sin = this.line as LineOpenSin;
        if (sin == null)
        {
            return false;
        }
        sin.SetNode(v_mm);
        data.line.par_string = sin.par_str;
        return true;
    }

    #endregion 修改

    #region 报价

    /// <summary>
    /// Returns null when there is no line. For a kit line, it also returns null when the line's
    /// midpoint lies within 10 of any edge of any room polygon on the layer. The index j+1 wraps
    /// with modulo, so the closing edge from the last vertex back to the first is tested too. For
    /// example, the line (0,0)-(1000,0) has midpoint (500,0), which lies on the room edge
    /// (0,0)-(2000,0), so that line is not priced.
    /// </summary>
    public Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        if (this.line == null)
        {
            return null;
        }
        if (this.kit != null)
        {
            NewStraightPrismMng mng_stpm = this.GetBelong<NewStraightPrismMng>();
            if (mng_stpm != null)
            {
                NewHouseOneLayerMng mng_one = mng_stpm.FindMngByParents<NewHouseOneLayerMng>();
                if (mng_one != null)
                {
                    List<NewRoomMng> l = mng_one.GetRooms();
                    if (l != null)
                    {
                        Vector2 middle = (this.line.start + this.line.end) * 0.5f;
                        for (int i=0;i<l.Count;i++)
                        {
                            if (l[i] == null)
                            {
                                continue;
                            }
                            List<Vector2> polygon = l[i].GetRoomPolygon();
                            if( polygon != null)
                            {
                                for (int j = 0; j < polygon.Count; j++)
                                {
                                    Vector2 start = polygon[j];
                                    Vector2 end = polygon[(j + 1) % polygon.Count];
                                    if (GeometryHelper.CheckAtSegment(start, end, middle,10))
                                    {
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A kit line that passes the room-edge test is priced by the kit, which receives
            // jilus.
            return this.kit.GetBaoJiaInfo(jilus);
        }
        // A round line is priced from its own surface area, with no room-edge test.
        if (this.round != null)
        {
            return this.round.GetBaoJiaInfo();
        }
        return null;
    }
    #endregion 报价
}
