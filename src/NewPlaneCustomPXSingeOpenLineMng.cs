/*
 * Wraps one open-line record: it builds a LineOpen from the data, keeps the record in step with
 * the line through edits, and answers chamfer queries through point objects taken from the owning
 * group. Each geometric edit runs inside StretchTakeChamfer, which captures both endpoints, runs
 * the edit, then reports each old and new endpoint, rounded to integers, to the group so that
 * chamfer cuts follow. Init must run before InitChamferObj, which looks up point objects by the
 * line's endpoints. Edits do nothing while `line` is null. PX settings live on the group manager
 * and are only passed through.
 */
using Chamfer;
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewPlaneCustomPXSingeOpenLineMng : NewDataMng, IMngInit, IPointLine
{
    /// <summary>
    /// Filled by looking up both endpoints. Single-answer queries read only `points[0]`, while
    /// CheckCanCham and the Change methods loop over all entries.
    /// </summary>
    public List<PointObj<NewPlaneCustomPXSingeOpenLineMng>> points;//下面只有一个

    public LineOpen line { get; protected set; }
    /// <summary>
    /// A copy of the line's paths taken in Init; no edit in this class refreshes it.
    /// </summary>
    public List<Vector2> lastpaths { get; protected set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        DPlaneCustomPXSingeOpenLine d = GetDataRef<DPlaneCustomPXSingeOpenLine>();
        // `line` is cleared first, so a missing record leaves it null and turns later edits into
        // no-ops; `lastpaths` then keeps its previous value.
        line = null;
        if (d == null) { return; }
        DOpenLine ll = d.l;
        if (ll == null) { return; }
        // The stored integer type is cast to EnumLineType, and the endpoints and parameter string
        // come from the record.
        line = LineOpen.Get((EnumLineType)ll.type, ll.start.ToVector2(), ll.end.ToVector2(), ll.par_string);
        lastpaths = new List<Vector2>();
        lastpaths.AddRange(line.GetPaths());
    }
    public void InitChamferObj()
    {
        if (line == null) { return; }
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return; }
        // Point objects are looked up in the group by the current start and end points.
        points = m.FindPointObjsByPoints(new List<Vector2>() { line.start, line.end });
    }

    /// <summary>
    /// 将line的值直接更新到data
    /// </summary>
    void UpdateLineDataByLine()
    {
        DPlaneCustomPXSingeOpenLine d = GetDataRef<DPlaneCustomPXSingeOpenLine>();
        if (d == null || line == null)
        { return; }

        // Start, end and parameter string are all written back, because rotate, mirror and stretch
        // may change any of them.
        d.ChangeStart(line.start);
        d.ChangeEnd(line.end);
        d.ChangeParString(line.par_str);
    }

    public void Rotate(Vector2 c, int angle)
    {
        // The null check inside the action guards the edit itself; StretchTakeChamfer has already
        // returned if `line` was null.
        StretchTakeChamfer(() => {
            if (line == null)
            { return; }
            line.Rotate(c, angle);
            UpdateLineDataByLine();
        });
    }

    public void MirrorX(int center)
    {
        StretchTakeChamfer(() => {
            if (line == null)
            { return; }

            line.MirrorX(center);
            UpdateLineDataByLine();
        });
    }

    public void MirrorY(int center)
    {
        StretchTakeChamfer(() => {
            if (line == null)
            { return; }
            line.MirrorY(center);
            UpdateLineDataByLine();
        });
    }

    public void Move(Vector2 dpos)
    {
        StretchTakeChamfer(() => {
            DPlaneCustomPXSingeOpenLine d = GetDataRef<DPlaneCustomPXSingeOpenLine>();
            if (d == null || line == null) { return; }
            // The data stores integer offsets, so the line and the stored record both move by the
            // rounded delta; 0.5 rounds to 0 under Mathf's banker's rounding.
            int dmin_x = Mathf.RoundToInt(dpos.x);
            int dmin_y = Mathf.RoundToInt(dpos.y);
            // The line and the record move by the same integer delta: `dpos` (2.6,-1.4) moves both
            // by (3,-1).
            line.Move(new Vector2(dmin_x, dmin_y));
            d.Move(dmin_x, dmin_y);
        });
    }

    public void ChangeStart(Vector2 v)
    {
        StretchTakeChamfer(() => {

            DPlaneCustomPXSingeOpenLine d = GetDataRef<DPlaneCustomPXSingeOpenLine>();
            if (d == null || line == null) { return; }
            // `v` is stored unrounded in both the line and the record; only the chamfer report
            // rounds it.
            line.SetStart(v);

            d.ChangeStart(v);
        });
    }

    public void ChangeEnd(Vector2 v)
    {
        StretchTakeChamfer(() => {

            DPlaneCustomPXSingeOpenLine d = GetDataRef<DPlaneCustomPXSingeOpenLine>();
            if (d == null || line == null) { return; }
            line.SetEnd(v);

            d.ChangeEnd(v);
        });
    }

    /// <summary>
    /// PX direction, position and size belong to the group. These methods return 0 or false, or do
    /// nothing, when there is no owning group.
    /// </summary>
    public void ChangePXDir(bool b)
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return; }
        m.ChangePXReverse(b);
    }
    public void SetPXPos(int i)
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return; }
        m.SetPXPos(i);
    }
    public int GetPXWidth()
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return 0; }
        return m.GetPXWidth();
    }
    public int GetPXHeight()
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return 0; }
        return m.GetPXHeight();
    }

    public bool GetReverse()
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return false; }
        return m.GetReverse();
    }
    public int GetPXPos()
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return 0; }
        return m.GetPXPos();
    }

    void UpdatePointChamCut(int oldx, int oldy, int newx, int newy)
    {
        NewPlaneCustomPXGroupOpenLineMng m = GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        if (m == null) { return; }
        // The group receives integer old and new coordinates so it can match the point objects at
        // that location.
        m.IUpdatePointCham(oldx, oldy, newx, newy);
    }
    void StretchTakeChamfer(Action action)
    {
        // With no line the action never runs, so no edit and no chamfer report happen.
        if (line == null) { return; }
        //调整前
        //拿到端点
        Vector2 s1 = line.start, s2 = line.end;

        action?.Invoke();

        //调整后
        Vector2 f1 = line.start, f2 = line.end;
        //做比较
        StretchTakeChamfer(s1, f1);
        StretchTakeChamfer(s2, f2);
    }
    void StretchTakeChamfer(Vector2 before, Vector2 after)
    {
        // Before and after are rounded separately, so a sub-unit change can report identical old
        // and new coordinates.
        int ox = Mathf.RoundToInt(before.x);
        int oy = Mathf.RoundToInt(before.y);
        int vx = Mathf.RoundToInt(after.x);
        int vy = Mathf.RoundToInt(after.y);
        UpdatePointChamCut(ox, oy, vx, vy);
    }


    public void StretchMaxY(float min, float max, float d, Action<int, int, int, int> action_take_cham = null)
    {
        if (line == null) { return; }
        StretchTakeChamfer(() => {
            // The stretch is applied to the line, and the whole record is then synced from the
            // result.
            line.StretchMaxY(min, max, d);
            UpdateLineDataByLine();
        });
    }

    public void StretchMinY(float min, float max, float d, Action<int, int, int, int> action_take_cham = null)
    {
        if (line == null) { return; }
        StretchTakeChamfer(() => {
            line.StretchMinY(min, max, d);
            UpdateLineDataByLine();
        });
    }

    public void StretchMinX(float min, float max, float d, Action<int, int, int, int> action_take_cham = null)
    {
        if (line == null) { return; }
        StretchTakeChamfer(() => {
            line.StretchMinX(min, max, d);
            UpdateLineDataByLine();
        });
    }

    public void StretchMaxX(float min, float max, float d, Action<int, int, int, int> action_take_cham = null)
    {
        if (line == null) { return; }
        StretchTakeChamfer(() => {
            line.StretchMaxX(min, max, d);
            UpdateLineDataByLine();
        });
    }
    #region IPointLine 接口实现
    /// <summary>
    /// Returns the live line, or null before a successful Init.
    /// </summary>
    public LineOpen IGetOpenLine()
    {
        return line;
    }
    public List<Vector2> IGetLastPaths()
    {
        return lastpaths;
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="old_p"></param>
    /// <param name="new_p"></param>
    public void UpdatePointCham(UnityEngine.Vector2 old_p, UnityEngine.Vector2 new_p)
    {
        // Only the first point object is updated; any further entries are left as they are.
        if (points == null || points.Count == 0) { return; }
        var d = points[0];
        if (d == null) { return; }
        d.UpdatePointCham(old_p, new_p);
    }
    public void UpdatePointCham(int oldx, int oldy, int newx, int newy)
    {
        if (points == null || points.Count == 0)
        { return; }
        var d = points[0];
        if (d == null) { return; }
        d.UpdatePointCham(oldx, oldy, newx, newy);
    }
    public Data.Common.ChamferingType GetChamType()
    {
        // A chamfer type is reported only when the first point object exists and can chamfer;
        // otherwise the result is `none`.
        if (points == null || points.Count == 0) { return ChamferingType.none; }
        var d = points[0];
        if (d == null) { return ChamferingType.none; }
        if (d.CheckCanCham() == false) { return ChamferingType.none; }
        return d.GetChamType();
    }
    public string GetChamParameterString()
    {
        // Returns null when there is no first point object.
        if (points == null || points.Count == 0) { return null; }
        var d = points[0];
        if (d == null) { return null; }
        return d.GetChamParameterString();
    }

    public bool CheckIsNone()
    {
        // Like the other checks, this answers false when there is no first point object, and
        // otherwise asks only that object.
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckIsNone();
    }

    public bool CheckIsArc()
    {
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckIsArc();
    }

    public bool CheckIsUnArc()
    {
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckIsUnArc();
    }

    public bool CheckIsCut()
    {
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckIsCut();
    }

    public bool CheckIsOrthogonal()
    {
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckIsOrthogonal();
    }
    public bool CheckHaveCham()
    {
        // True only when the first point object both has a chamfer and can chamfer.
        if (points == null || points.Count == 0) { return false; }
        var d = points[0];
        if (d == null) { return false; }
        return d.CheckHaveCham() && d.CheckCanCham();
    }
    /// <summary>
    /// True as soon as any point object can chamfer, unlike the single-point checks above.
    /// </summary>
    public bool CheckCanCham()
    {
        if (points == null) { return false; }
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.CheckCanCham()) { return true; }
        }
        return false;
    }
    /// <summary>
    /// Applied to every point object without stopping early; true if at least one of them reports a
    /// change.
    /// </summary>
    public bool ChangeChamferingType(Data.Common.ChamferingType t)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingType(t))
            { ischanged = true; }
        }
        return ischanged;
    }
    /// <summary>
    /// Each setter below follows the same pattern: try every point object, and return true if any
    /// changed.
    /// </summary>
    public bool ChangeChamferingArcR(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingArcR(v))
            { ischanged = true; }
        }
        return ischanged;
    }
    public bool ChangeChamferingArcNum(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingArcNum(v))
            { ischanged = true; }
        }
        return ischanged;
    }
    public bool ChangeChamferingUnArcR(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingUnArcR(v))
            { ischanged = true; }
        }
        return ischanged;
    }
    public bool ChangeChamferingUnArcNum(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingUnArcNum(v))
            { ischanged = true; }
        }
        return ischanged;
    }
    public bool ChangeChamferingCutPL(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingCutPL(v))
            { ischanged = true; }
        }
        return ischanged;

    }
    public bool ChangeChamferingCutNL(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingCutNL(v))
            { ischanged = true; }
        }
        return ischanged;

    }
    public bool ChangeChamferingOrthogonalPL(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingOrthogonalPL(v))
            { ischanged = true; }
        }
        return ischanged;

    }
    public bool ChangeChamferingOrthogonalNL(int v)
    {
        if (points == null) { return false; }
        bool ischanged = false;
        for (int i = 0; i < points.Count; i++)
        {
            PointObj<NewPlaneCustomPXSingeOpenLineMng> p = points[i];
            if (p == null) { continue; }
            if (p.ChangeChamferingOrthogonalNL(v))
            { ischanged = true; }
        }
        return ischanged;
    }
    #endregion
}
