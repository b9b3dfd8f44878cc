/*
 * Wraps one stored open line segment of a group. Init turns the stored type, start, end and
 * parameter string into a LineOpen, and edits change that line and then copy its start, end and
 * parameter string back into data. PX direction, position, width, height and the reverse flag are
 * not held here; they are read from or written to the parent group.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;
public class PlaneCustomPXSingeOpenLineInfo : HouseInfoBase
{
    public PlaneCustomPXGroupOpenLineInfo parent { get; protected set; }
    public DPlaneCustomPXSingeOpenLine data { get; protected set; }
    public LineOpen line { get; protected set; }
    public PlaneCustomPXSingeOpenLineInfo(DPlaneCustomPXSingeOpenLine data, PlaneCustomPXGroupOpenLineInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }
    public void Init()
    {
        InitLine();
    }
    void InitLine()
    {
        line = null;
        if (data == null)
        {
            return;
        }
        DOpenLine dl = data.l;
        if (dl == null)
        {
            return;
        }
        // The stored type number is cast to EnumLineType. With no data or no stored line, line
        // stays null and every geometry edit below returns without effect.
        line = LineOpen.Get((EnumLineType)dl.type, dl.start.ToVector2(), dl.end.ToVector2(), dl.par_string);
    }
    /// <summary>
    /// Copies the line's current state into data so the two match after an edit; the rotate, mirror
    /// and stretch methods use it.
    /// </summary>
    void UpdateLineDataByLine()
    {
        if (data == null || line == null)
        {
            return;
        }
        data.ChangeStart(line.start);
        data.ChangeEnd(line.end);
        data.ChangeParString(line.par_str);
    }
    public void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.Rotate(c, angle);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void MirrorX(int center)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.MirrorX(center);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void MirrorY(int center)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.MirrorY(center);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
    {
        if (data == null || line == null)
        {
            return;
        }
        // Move skips UpdateLineDataByLine: the line moves by the exact offset while data moves by
        // rounded integers, so dpos (2.6, -1.4) moves data by (3, -1).
        line.Move(dpos);
        int dposx = Mathf.RoundToInt(dpos.x);
        int dposy = Mathf.RoundToInt(dpos.y);
        data.Move(dposx,dposy);
        NotiInitTrue();
    }
    public void ChangeStart(Vector2 v)
    {
        if (data == null || line == null)
        {
            return;
        }
        // The endpoint changes here and in ChangeEnd update both line and data but call no
        // NotiInitTrue.
        line.SetStart(v);
        data.ChangeStart(v);
    }
    public void ChangeEnd(Vector2 v)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.SetEnd(v);
        data.ChangeEnd(v);
    }
    public void ChangePXDir(bool b)
    {
        if (parent == null)
        {
            return;
        }
        parent.ChangePXReverse(b);
    }
    public void SetPXPos(int i)
    {
        if (parent == null)
        {
            return;
        }
        parent.SetPXPos(i);
    }
    public int GetPXWidth()
    {
        if (parent == null)
        {
            return 0;
        }
        return parent.GetPXWidth();
    }
    public int GetPXHeight()
    {
        if (parent == null)
        {
            return 0;
        }
        return parent.GetPXHeight();
    }
    public bool GetReverse()
    {
        if (parent == null)
        {
            return false;
        }
        return parent.GetReverse();
    }
    public int GetPXPos()
    {
        if (parent == null)
        {
            return 0;
        }
        return parent.GetPXPos();
    }
    public void StretchMaxY(float min, float max, float d)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.StretchMaxY(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void StretchMinY(float min, float max, float d)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.StretchMinY(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void StretchMinX(float min, float max, float d)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.StretchMinX(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
    public void StretchMaxX(float min, float max, float d)
    {
        if (data == null || line == null)
        {
            return;
        }
        line.StretchMaxX(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }
}
