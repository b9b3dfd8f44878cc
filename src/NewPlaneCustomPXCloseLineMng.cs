/*
 * Builds the geometry of one closed outline line that belongs to a custom mesh, and keeps the
 * data's stored parameter string in step with edits. InitSingeLinePath turns the data's line type
 * and parameter string into a closed 2D ring, stored under the data's position along with rounded
 * bounds. InitZhenLieLinePath then expands that ring through the owning mesh, cuts the results
 * against the plane kit's hole union, and lifts them into 3D offset along the plane's forward. The
 * edit methods change the in-memory LineClose and write its par_str back to the data, so
 * InitSingeLinePath must run again before the paths show those edits.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;
public class NewPlaneCustomPXCloseLineMng : NewPlaneCustomPXLineMng
{


    /// <summary>
    /// Built in InitSingeLinePath from the data's type and parameter string. It is null until that
    /// method has run with valid data, and while it is null the geometry edit methods and
    /// GetLastCenter return early.
    /// </summary>
    public LineClose template_line { get; protected set; }

    public override void InitSingeLinePath()
    {
        // Both outputs are reset first, so an early return leaves empty collections rather than
        // paths from an earlier call.
        template_dic_paths2 = new Dictionary<int, List<List<Vector2>>>();
        template_paths2 = new List<List<Vector2>>();
        var m = this.GetBelong<NewPlaneCustomPXMesh>();
        if (m == null)
            return;
        var b = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (b == null)
            return;
        var d = b.l;
        if (d == null)
            return;
        // The shape is rebuilt only from the data's type and parameter string, so edits reach it
        // only through the stored parameter string.
        template_line = LineClose.Get((EnumLineType)d.type, d.par_string);
        List<Vector2> temp2 = new List<Vector2>();
        temp2.AddRange(template_line.GetPaths());
        // Appending the first point closes the ring, e.g. A,B,C becomes A,B,C,A; an empty path
        // stays empty.
        if (temp2.Count > 0)
            temp2.Add(temp2[0]);
        // b and b.l are already known to be non-null here, so only the reverse flag decides.
        // Reversing after closing keeps the ring closed: A,B,C,A becomes A,C,B,A.
        if (b != null && b.l != null && b.GetReverse())
            temp2.Reverse();
        template_paths2 = new List<List<Vector2>> { temp2 };

        // Replaces the dictionary created at the top; it holds exactly one entry, keyed by the
        // data's position.
        this.template_dic_paths2 = new Dictionary<int, List<List<Vector2>>>();
        this.template_dic_paths2.Add(b.pos, template_paths2);
        // Bounds are rounded to whole units, so a min x of 12.6 is stored as 13.
        template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_paths2));
        template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_paths2));
        template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_paths2));
        template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_paths2));
        InitStartOffset(true);
    }

    public override void InitZhenLieLinePath()
    {
        // The 3D outputs are nulled first, so any early return below leaves them null instead of
        // holding paths for an older template.
        zoom_jgg_dic_paths3 = null;
        zoom_jgg_dic_prves3 = null;
        zoom_jgg_dic_nexts3 = null;
        var m = this.GetBelong<NewPlaneCustomPXMesh>();
        if (m == null)
            return;
        var pm = m.GetBelong<NewPlaneMeshKit>();
        if (pm == null)
            return;
        if (this.template_dic_paths2 == null || this.template_dic_paths2.Count == 0)
            return;
        template_dic_paths2_zl = new Dictionary<int, List<List<List<Vector2>>>>();
        List<List<List<Vector2>>> temp2_whole = new List<List<List<Vector2>>>();
        foreach (var v in template_dic_paths2)
        {
            var k = v.Key;
            var dic2 = v.Value;
            if (dic2 == null || dic2.Count == 0)
                continue;
            // A closed triangle already has four points, so an entry whose first ring has fewer
            // than three points is skipped and gets no key in either result dictionary.
            if (dic2[0] == null || dic2[0].Count < 3)
                continue;
            // Each expanded entry is kept per key and also gathered into temp2_whole, which only
            // serves to compute the overall _zl bounds and is cleared afterwards.
            var list3 = m.TakeZhenLie2(dic2, false);
            template_dic_paths2_zl.Add(k, list3);
            temp2_whole.AddRange(list3);
        }
        template_minx_zl = Mathf.RoundToInt(GeometryHelper.GetMinX(temp2_whole));
        template_maxx_zl = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp2_whole));
        template_miny_zl = Mathf.RoundToInt(GeometryHelper.GetMinY(temp2_whole));
        template_maxy_zl = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp2_whole));
        temp2_whole.Clear();
        zoom_jgg_dic_paths3 = new Dictionary<int, List<List<Vector3>>>();
        zoom_jgg_dic_prves3 = new Dictionary<int, List<Vector3>>();
        zoom_jgg_dic_nexts3 = new Dictionary<int, List<Vector3>>();
        zoom_jgg_dic_paths2_zl = new Dictionary<int, List<List<Vector2>>>();
        var holes2 = pm.GetHoles2Union();
        foreach (var v in template_dic_paths2_zl)
        {
            var k = v.Key;
            var list3 = v.Value;
            if (list3 == null)
                continue;
            var target_paths2 = new List<List<Vector2>>();
            var target_prvs2 = new List<Vector2>();
            var target_nexts2 = new List<Vector2>();
            for (int i = 0; i < list3.Count; i++)
            {
                if (list3[i] == null) continue;
                for (int j = 0; j < list3[i].Count; j++)
                {
                    var one2 = list3[i][j];
                    if (one2 == null || one2.Count < 3)
                        continue;

                    // Each ring repeats its first point at the end, so the point before the
                    // closing one is the real predecessor of the start. For A,B,C,A (Count 4) this
                    // passes C as the previous point and B as the next point around the seam.
                    Vector2 lastStartPtWithLast = one2[one2.Count - 2];
                    Vector3 nextEndPtWithSecond = one2[1];
                    PathLineCut.TakePathInfo(holes2, one2, target_paths2, lastStartPtWithLast, nextEndPtWithSecond, target_prvs2, target_nexts2);
                }
            }
            // The 2D cut result is kept per key, and the cut paths and their neighbour points are
            // then converted with the same plane kit mapping.
            zoom_jgg_dic_paths2_zl.Add(k, target_paths2);
            var o3 = pm.Vector2ToVector3(target_paths2);
            var prv3 = pm.Vector2ToVector3(target_prvs2);
            var next3 = pm.Vector2ToVector3(target_nexts2);
            // All three 3D lists are pushed the same distance, e.g. a start_offset of 5 moves
            // every point by 5 times GetForward().
            var p = this.start_offset;
            GeometryHelper.Move(pm.GetForward() * p, o3);
            GeometryHelper.Move(pm.GetForward() * p, prv3);
            GeometryHelper.Move(pm.GetForward() * p, next3);
            zoom_jgg_dic_paths3.Add(k, o3);
            zoom_jgg_dic_prves3.Add(k, prv3);
            zoom_jgg_dic_nexts3.Add(k, next3);

        }
    }

    public override Vector2? GetLastCenter()
    {
        if (this.template_line == null)
            return null;
        return this.template_line.center;
    }

    public bool GetReverse()
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null)
            return false;
        return d.GetReverse();
    }

    public int GetPXPos()
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null)
            return 0;
        return d.GetPXPos();
    }

    /// <summary>
    /// Deletion goes to the owning mesh; returns false when there is none.
    /// </summary>
    public bool Delete()
    {
        var m = this.GetBelong<NewPlaneCustomPXMesh>();
        if (m == null)
            return false;
        return m.Delete();
    }

    public void ChangePXReverse(bool b)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null)
            return;
        d.ChangePXReverse(b);
    }

    public void SetPXPos(int i)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null)
            return;
        d.SetPXPos(i);
    }

    /// <summary>
    /// Only the stored type changes. template_line keeps its old shape until InitSingeLinePath
    /// rebuilds it from the data, which is why this method does not need a template.
    /// </summary>
    public override void ChangeCloseLineType(EnumLineType t)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null)
            return;
        d.ChangeLineType(t);
    }

    /// <summary>
    /// Each edit below uses the same order: change template_line first, then store its par_str, so
    /// the data holds the parameter string of the edited shape. Nothing happens unless both the
    /// data and the template exist.
    /// </summary>
    public override void ChangeCloseLineLength(int v)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.ChangeCloseLineLength(v);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void ChangeCloseLineWidth(int v)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.ChangeCloseLineWidth(v);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void ChangeCloseLineAngle(int v)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.ChangeCloseLineAngle(v);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void ChangeCloseLineJX_O(int v)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.ChangeCloseLineJX_O(v);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.ChangeCloseLineJX_ZDBX_Num(v);
        d.ChangeParString(this.template_line.par_str);
    }

    /// <summary>
    /// Turns the template by 45 per call and returns true only when both the data and the template
    /// exist.
    /// </summary>
    public bool Rotate()
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return false;
        this.template_line.Rotate(45);
        d.ChangeParString(this.template_line.par_str);
        return true;
    }

    public override void Rotate(Vector2 c, int angle)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.Rotate(c, angle);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void MirrorX(int center)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.MirrorX(center);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void MirrorY(int center)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.MirrorY(center);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void Move(Vector2 dpos)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.Move(dpos);
        d.ChangeParString(this.template_line.par_str);
    }

    public override void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        var d = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (d == null || this.template_line == null)
            return;
        this.template_line.RotateByCtrlPoint(w_point_mm);
        d.ChangeParString(this.template_line.par_str);
    }

    /// <summary>
    /// Only d reaches the template; min and max are unused here, as in the other three stretch
    /// methods.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        var a = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (a == null || this.template_line == null)
            return;
        this.template_line.StretchMaxY(d);
        a.ChangeParString(this.template_line.par_str);
    }

    public override void StretchMinY(float min, float max, float d)
    {
        var a = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (a == null || this.template_line == null)
            return;
        this.template_line.StretchMinY(d);
        a.ChangeParString(this.template_line.par_str);
    }

    public override void StretchMinX(float min, float max, float d)
    {
        var a = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (a == null || this.template_line == null)
            return;
        this.template_line.StretchMinX(d);
        a.ChangeParString(this.template_line.par_str);
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        var a = this.GetDataRef<DPlaneCustomPXCloseLine>();
        if (a == null || this.template_line == null)
            return;
        this.template_line.StretchMaxX(d);
        a.ChangeParString(this.template_line.par_str);
    }
}
