/*
 * Builds an open line out of its data's group entries. InitSingeLinePath turns each non-null entry
 * into a group line object, collects its path under the group's position key, computes the rounded
 * bounding box, and picks the start offset treating paths as open. Rotate, mirror, move and
 * stretch calls are forwarded to every group line, and NotiInitTrue is called once after all of
 * them. CtrlDelete removes one group from the data and deletes the whole parent layout once no
 * groups remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using Data.Common;

public class PlaneCustomPXOpenLineInfo : PlaneCustomPXLineInfo
{
    #region 成员变量
    public DPlaneCustomPXOpenLine data { get; protected set; }

    public List<PlaneCustomPXGroupOpenLineInfo> lines { get; protected set; }
    #endregion

    #region 构造初始化
    public PlaneCustomPXOpenLineInfo(DPlaneCustomPXOpenLine data, PlaneCustomPXInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }
    #endregion

    #region Abstract Virtual

    public override void InitSingeLinePath()
    {
        // Cleared first so that an early return on missing parent or data leaves no stale lines or
        // grouped paths behind.
        template_dic_paths2 = null;
        lines = null;

        if (parent == null)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        var list = data.ls; if (list == null) return;
        lines = new List<PlaneCustomPXGroupOpenLineInfo>();

        template_dic_paths2 = new Dictionary<int, List<List<Vector2>>>();
        template_paths2 = new List<List<Vector2>>();
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i]; if (v == null) continue;

            var info = new PlaneCustomPXGroupOpenLineInfo(v, this);
            // Each group must be initialised before its GetPXPos key and paths2 are read below.
            info.Init();

            lines.Add(info);

            // Groups returning the same position key share one list, so template_dic_paths2 can
            // hold fewer keys than lines has entries.
            var key = info.GetPXPos();
            if (template_dic_paths2.ContainsKey(key))
            {
                template_dic_paths2[key].Add(info.paths2);
            }
            else
            {
                template_dic_paths2.Add(key, new List<List<Vector2>> { info.paths2 }); ;
            }
            
            template_paths2.Add(info.paths2);
        }

        // Mathf.RoundToInt sends halves to the even integer, e.g. 2.5 becomes 2 and 3.5 becomes 4.
        template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_paths2));
        template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_paths2));

        template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_paths2));
        template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_paths2));

        // false because open lines have no closing segment from the last point to the first.
        InitStartOffset(false);
    }

    public override void InitZhenLieLinePath()
    {
        
    }

    public override Vector2? GetLastCenter()
    {
        // Uses the rounded bounds from InitSingeLinePath, e.g. x 100..301 and y 0..50 give (200.5,
        // 25).
        return new Vector2((template_minx + template_maxx) * 0.5f, (template_miny + template_maxy) * 0.5f);
    }
    #endregion

    #region 方案的-- 旋转移动
    public override void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        // With no lines built yet, the call returns without forwarding anything and without
        // calling NotiInitTrue.
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.Rotate(c, angle, b_only_self_pol);
        }

        // Called once after every group has been rotated, not per group.
        NotiInitTrue();
    }

    public override void MirrorX(int center)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.MirrorX(center);
        }

        NotiInitTrue();
    }

    public override void MirrorY(int center)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.MirrorY(center);
        }

        NotiInitTrue();
    }

    public override void Move(
       Vector2 dpos,
       List<Vector2> anchor_rect = null,
       Vector2? anchor_mm = null)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.Move(dpos, anchor_rect, anchor_mm);
        }

        NotiInitTrue();
    }

    /// <summary>
    /// Returns the result of the data-level delete. The parent layout is deleted whenever the group
    /// list ends up null or empty, whichever result that delete returned.
    /// </summary>
    public bool CtrlDelete(DPlaneCustomPXGroupOpenLine target)
    {
        if (data == null)
        {
            return false;
        }

        var ret = data.CtrlDelete(target);

        if( data.ls == null || data.ls.Count == 0 )
        {
            parent.CtrlDelete();
        }

        return ret;
    }
    #endregion

    #region 伸缩线条专用
    /// <summary>
    /// Each group gets the same min, max and d; null groups are skipped and NotiInitTrue follows
    /// once.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.StretchMaxY(min, max, d);
        }

        NotiInitTrue();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.StretchMinY(min, max, d);
        }

        NotiInitTrue();
    }

    public override void StretchMinX(float min, float max, float d )
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.StretchMinX(min, max, d);
        }

        NotiInitTrue();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i]; if (line == null) continue;

            line.StretchMaxX(min, max, d);
        }

        NotiInitTrue();
    }
    #endregion
}
