/*
 * Represents one edge of a straight prism outline. It turns the stored line record into a LineOpen
 * curve, then a 3D path at the prism's base height, then either a straight side face or a curved
 * side face. Init1 builds the curve and path, and Init2 builds the face. Only Init2 reads b_wise,
 * so SetWise affects faces built after it. Editing methods do four things: move endpoints through
 * the owning prism, adjust arc, Bezier or sine nodes and write their parameters back, and rotate
 * or mirror the line while syncing the record.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class StraightPrismLineInfo : HouseInfoBase
{
    public CStraightPrismLine data { get; private set; }
    public StraightPrismInfo parent { get; private set; }
    public LineOpen line { get; private set; }
    public List<Vector3> path3 { get; private set; }

    public StraighStraightPrismPlaneStraightInfo kit { get; private set; }
    public RoundMeshStraightPrismInfo round { get; private set; }

    // 是否顺时针
    public bool b_wise { get; private set; }

    public StraightPrismLineInfo(CStraightPrismLine _data, StraightPrismInfo _parent)
    {
        data = _data;
        parent = _parent;
    }
    public void Init1()
    {
        // Clearing drops line and path3. Otherwise they stay cached, because InitLine and
        // InitPath3 return early when these are already set.
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        InitLine();
        InitPath3();
    }
    public void Init2()
    {
        InitKit();
        InitRound();
        OnInitFinish();
    }

    private void InitLine()
    {
        if (line != null)
            return;
        if (data == null)
            return;
        if (data.line == null)
            return;
        // The record's integer type is cast directly to the line type enum, and its parameter
        // string carries any curve settings.
        line = LineOpen.Get((Data.Common.EnumLineType)data.line.type, data.line.start.ToVector2(), data.line.end.ToVector2(), data.line.par_string);
    }
    private void InitPath3()
    {
        if (path3 != null)
            return;
        if (line == null)
            return;
        if (parent == null)
            return;
        if (parent.database == null)
            return;
        // The curve's 2D points are lifted to layer start plus the prism's start height; for
        // example 3000 + 0 gives y = 3000.
        List<Vector2> path2 = line.GetPaths();
        int low = GetLayerStartHigh();
        path3 = V32Helper.Vector2ToVector3UpDown(path2, low + parent.database.start_high);
    }

    private void InitKit()
    {
        if (data == null)
            return;

        if (parent == null)
            return;
        if (path3 == null)
            return;
        // A straight face needs exactly two path points. With b_wise set, its start and end are
        // swapped, reversing its direction. h is the prism height reported by the parent.
        if (path3.Count != 2)
            return;
        Vector3 s = path3[0];
        Vector3 e = path3[1];
        int h = parent.GetStraightPrismHeight();
        if (!b_wise)
        {
            kit = new StraighStraightPrismPlaneStraightInfo(data.plane, this, Vector3.up, s, e, h, new Dictionary<object, List<Hole>>());
        }
        else
        {
            kit = new StraighStraightPrismPlaneStraightInfo(data.plane, this, Vector3.up, e, s, h, new Dictionary<object, List<Hole>>());
        }
        kit.Init();
    }
    private void InitRound()
    {
        if (data == null)
            return;
        if (path3 == null)
            return;
        // Any path count other than two, including an empty path, gets a curved face instead.
        if (path3.Count == 2)
            return;
        round = new RoundMeshStraightPrismInfo(data.plane, this);
        round.Init();
    }
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        line = null;
        path3 = null;
        kit = null;
        round = null;
    }

    public override int GetLayerStartHigh()
    {
        if (parent == null)
            return base.GetLayerStartHigh();
        return parent.GetLayerStartHigh();
    }

    public void SetWise(bool b)
    {
        b_wise = b;
    }
    public void ChangeLineType(Data.Common.EnumLineType t)
    {
        if (data == null)
            return;
        if (data.line == null)
            return;
        data.line.type = (int)t;
        // Only the type changes and the existing parameter string is kept. The parent, not this
        // line, is notified.
        parent.NotiInitTrue();
    }
    public void MoveStart(Vector2 v_mm)
    {
        if (parent == null)
            return;
        if (line == null)
            return;
        // The current endpoint is passed so the parent can locate the point to move; the record is
        // not changed here.
        parent.MovePoint(line.start, v_mm);
    }
    public void MoveEnd(Vector2 v_mm)
    {
        if (parent == null)
            return;
        if (line == null)
            return;
        parent.MovePoint(line.end, v_mm);
    }
    public void MoveArcNode(Vector2 v_mm)
    {
        if (data == null)
            return;
        if (data.line == null)
            return;
        // The record must be type 2. The line is created on demand if Init has not run, and the
        // node's new parameter string is copied back into the record so it survives a rebuild.
        if (data.line.type != 2)
            return;
        if (line == null) line = LineOpen.Get(Data.Common.EnumLineType.lineopen_arc, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        if (line as LineOpenArc == null)
            return;
        LineOpenArc l = (LineOpenArc)line;
        l.SetNode(v_mm);
        data.line.par_string = l.par_str;
    }
    public void MoveBSENode1(Vector2 v_mm)
    {
        if (data == null)
            return;
        if (data.line == null)
            return;
        // Same flow as the arc node, but for type 3 and the first Bezier control node.
        if (data.line.type != 3)
            return;
        if (line == null) line = LineOpen.Get(Data.Common.EnumLineType.lineopen_bezier, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        if (line as LineBezier == null)
            return;
        LineBezier l = (LineBezier)line;
        l.SetNode1(v_mm);
        data.line.par_string = l.par_str;
    }
    public void MoveBSENode2(Vector2 v_mm)
    {
        if (data == null)
            return;
        if (data.line == null)
            return;
        if (data.line.type != 3)
            return;
        if (line == null) line = LineOpen.Get(Data.Common.EnumLineType.lineopen_bezier, data.line.start.ToVector2(), data.line.end.ToVector2(), "");
        if (line as LineBezier == null)
            return;
        LineBezier l = (LineBezier)line;
        l.SetNode2(v_mm);
        data.line.par_string = l.par_str;
    }
    public void MoveSinNode(Vector2 v_mm)
    {
        if (data == null)
            return;
        if (data.line == null)
            return;
        // Type 4. Unlike the arc and Bezier cases, a line built on demand here starts from the
        // stored parameter string.
        if (data.line.type != 4)
            return;
        if (line == null) line = LineOpen.Get(Data.Common.EnumLineType.lineopen_sin, data.line.start.ToVector2(), data.line.end.ToVector2(), data.line.par_string);
        if (line as LineOpenSin == null)
            return;
        LineOpenSin l = (LineOpenSin)line;
        l.SetNode(v_mm);
        data.line.par_string = l.par_str;
    }
    public bool CheckHaveYJX()
    {
        if (data == null)
            return false;
        return data.b_yjx;
    }
    public bool CheckHaveTJX()
    {
        if (data == null)
            return false;
        return data.b_tjx;
    }
    public void CtrlHaveYJX(bool b)
    {
        if (data == null)
            return;
        data.b_yjx = b;
    }
    public void CtrlHaveTJX(bool b)
    {
        if (data == null)
            return;
        data.b_tjx = b;
    }

    /// <summary>
    /// Copies the transformed curve back into the record, so a later rebuild from the record keeps
    /// the rotation or mirror.
    /// </summary>
    private void UpdateLineDataByLine()
    {
        if (data == null || line == null)
            return;
        data.ChangeStart(line.start);
        data.ChangeEnd(line.end);
        data.ChangeParString(line.par_str);
    }
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        if (line != null)
        {
            line.Rotate(c,angle);
            UpdateLineDataByLine();
        }
        // Called even when there is no line.
        NotiInitTrue();
    }
    public void CtrlMirrorXHouse(int c)
    {
        if (line != null)
        {
            line.MirrorX(c);
            UpdateLineDataByLine();
        }
        if (kit != null)
            kit.MirrorX();
        NotiInitTrue();
    }
    public void CtrlMirrorYHouse(int c)
    {
        if (line != null)
        {
            line.MirrorY(c);
            UpdateLineDataByLine();
        }
        if (kit != null)
            kit.MirrorX();
        NotiInitTrue();
    }


}
