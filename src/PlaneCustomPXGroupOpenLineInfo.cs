/*
 * Joins the open line segments of one group into a single ordered point path, paths2, and passes
 * edits on to each segment. Init must run first: it builds a PlaneCustomPXSingeOpenLineInfo for
 * every non-null entry of data.ls, chains their point lists end to end, and then reverses the
 * result if the group's data asks for it. Width, height and deletion of the whole group go through
 * the parent PlaneCustomPXOpenLineInfo, while the reverse flag and position come from the group's
 * own data. The transform methods change only the segments; paths2 keeps its old points until Init
 * runs again.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;
using System;
public class PlaneCustomPXGroupOpenLineInfo : HouseInfoBase
{
    public PlaneCustomPXOpenLineInfo parent { get; protected set; }
    public DPlaneCustomPXGroupOpenLine data { get; protected set; }
    public List<PlaneCustomPXSingeOpenLineInfo> lines { get; protected set; }
    public List<Vector2> paths2 { get; protected set; }
    public PlaneCustomPXGroupOpenLineInfo(DPlaneCustomPXGroupOpenLine data, PlaneCustomPXOpenLineInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }
    /// <summary>
    /// Rebuilds both lists from scratch, so calling it again drops earlier segments and points;
    /// with null data or null data.ls both lists stay empty.
    /// </summary>
    public void Init()
    {
        paths2 = new List<Vector2>();
        lines = new List<PlaneCustomPXSingeOpenLineInfo>();
        if (data == null)
        {
            return;
        }
        if (data.ls == null)
        {
            return;
        }
        for (int ii = 0; ii < data.ls.Count; ii++)
        {
            if (data.ls[ii] != null)
            {
                PlaneCustomPXSingeOpenLineInfo a = new PlaneCustomPXSingeOpenLineInfo(data.ls[ii], this);
                a.Init();
                lines.Add(a);
            }
        }
        // Segments are joined in list order: the first usable one seeds paths2, and each later one
        // is attached to whichever end of paths2 it shares a point with, as tested by
        // GeometryHelper.CheckEqual. A segment with fewer than two points, or one that touches
        // neither end, is not added.
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null && lines[ii].line != null)
            {
                // The RemoveAt and Reverse calls below act on this local copy of the segment's
                // points.
                List<Vector2> l_paths2 = new List<Vector2>();
                l_paths2.AddRange(lines[ii].line.GetPaths());
                if (l_paths2.Count >= 2)
                {
                    if (paths2.Count == 0)
                    {
                        paths2.AddRange(l_paths2);
                        continue;
                    }
                    else if (GeometryHelper.CheckEqual(paths2[paths2.Count - 1], l_paths2[0]))
                    {
                        l_paths2.RemoveAt(0);
                        paths2.AddRange(l_paths2);
                        continue;
                    }
                    else if (GeometryHelper.CheckEqual(paths2[paths2.Count - 1], l_paths2[l_paths2.Count - 1]))
                    {
                        l_paths2.Reverse();
                        l_paths2.RemoveAt(0);
                        paths2.AddRange(l_paths2);
                        continue;
                    }
                    else if (GeometryHelper.CheckEqual(paths2[0], l_paths2[0]))
                    {
                        for (int jj = 1; jj < l_paths2.Count; jj++)
                        {
                            paths2.Insert(0, l_paths2[jj]);
                        }
                        continue;
                    }
                    else if (GeometryHelper.CheckEqual(paths2[0], l_paths2[l_paths2.Count - 1]))
                    {
                        l_paths2.Reverse();
                        for (int jj = 1; jj < l_paths2.Count; jj++)
                        {
                            paths2.Insert(0, l_paths2[jj]);
                        }
                        continue;
                    }
                }

            }

        }
        // The flip runs after all joining, so the reverse flag does not affect segment order or
        // the CheckEqual tests.
        if (data.GetReverse())
        {
            paths2.Reverse();
        }
    }
    public bool CtrlDelete()
    {
        if (parent == null)
        {
            return false;
        }
        return parent.CtrlDelete(data);
    }
    /// <summary>
    /// Removes one segment's data from the group; when that leaves data.ls null or empty, the whole
    /// group is also removed through the parent. The value returned is only the result of the
    /// segment removal.
    /// </summary>
    public bool CtrlDelete(DPlaneCustomPXSingeOpenLine target)
    {
        if (data == null)
        {
            return false;
        }
        bool r = data.CtrlDelete(target);
        if(data.ls == null || data.ls.Count == 0)
        {
            parent.CtrlDelete(data);
        }
        return r;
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
        if (data == null)
        {
            return false;
        }
        return data.GetReverse();
    }
    public int GetPXPos()
    {
        if (data == null)
        {
            return 0;
        }
        return data.GetPXPos();
    }
    public void ChangePXReverse(bool b)
    {
        if (data == null)
        {
            return;
        }
        data.ChangePXReverse(b);
    }
    public void SetPXPos(int i)
    {
        if (data == null)
        {
            return;
        }
        data.SetPXPos(i);
    }
    /// <summary>
    /// Each segment applies the change to its own line and data; lines and paths2 are not rebuilt
    /// here.
    /// </summary>
    public void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].Rotate(c, angle, b_only_self_pol);
            }
        }
        NotiInitTrue();
    }
    public void MirrorX(int center)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].MirrorX(center);
            }
        }
        NotiInitTrue();
    }
    public void MirrorY(int center)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].MirrorY(center);
            }
        }
        NotiInitTrue();
    }
    public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].Move(dpos, anchor_rect, anchor_mm);
            }
        }
        NotiInitTrue();
    }
    public void StretchMaxY(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].StretchMaxY(min, max, d);
            }
        }
        NotiInitTrue();
    }
    public void StretchMinY(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].StretchMinY(min, max, d);
            }
        }
        NotiInitTrue();
    }
    public void StretchMinX(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].StretchMinX(min, max, d);
            }
        }
        NotiInitTrue();
    }
    public void StretchMaxX(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int ii = 0; ii < lines.Count; ii++)
        {
            if (lines[ii] != null)
            {
                lines[ii].StretchMaxX(min, max, d);
            }
        }
        NotiInitTrue();
    }
}
