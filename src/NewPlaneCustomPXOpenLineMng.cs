/*
 * Builds and reshapes the open-line pattern of a custom plane mesh, held as a list of group
 * managers. InitSingeLinePath creates one group manager per entry in the data's `ls` list and
 * initialises each. It then files each group's 2D path under its PX position and records the
 * integer bounding box. InitZhenLieLinePath reads that position map, passes each bucket through
 * the owning mesh's TakeZhenLie2 and clips the results against the kit's hole union. It then
 * converts them to 3D and shifts them along the kit's forward vector by `start_offset`, so it
 * needs InitSingeLinePath to have run first. Transform and stretch calls are passed to every
 * non-null group.
 */
using Chamfer;
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

public class NewPlaneCustomPXOpenLineMng : NewPlaneCustomPXLineMng
{
    /// <summary>
    /// Kept in step with `data.ls` by the shared create/delete helper; entries can be null, and
    /// every loop here skips them.
    /// </summary>
    List<NewPlaneCustomPXGroupOpenLineMng> lines;
    public override void InitSingeLinePath()
    {
        // The maps are reset before the null-data check, so with no data they stay empty and
        // InitZhenLieLinePath later returns early.
        template_dic_paths2 = new Dictionary<int, List<List<Vector2>>>();
        template_paths2 = new List<List<Vector2>>();
        DPlaneCustomPXOpenLine data = GetDataRef<DPlaneCustomPXOpenLine>();
        if (data == null)
        { return; }

        // Both lists are passed by ref, so the helper may replace either of them.
        NewMngBase.InitCreateDeleteDataMngByData<NewPlaneCustomPXGroupOpenLineMng, DPlaneCustomPXGroupOpenLine>(this, ref lines, ref data.ls);
        // Every group is initialised before any `paths2` is read in the next loop.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].Init();
        }
        for (int i = 0; i < lines.Count; i++)
        {
            var mng = lines[i];
            if (mng == null)
            { continue; }
            int pos = mng.GetPXPos();
            // Groups sharing a position share one bucket: positions 0, 1, 0 give key 0 with two
            // paths and key 1 with one. `template_paths2` keeps every path, whatever its position,
            // for the bounds.
            if (template_dic_paths2.ContainsKey(pos))
            { template_dic_paths2[pos].Add(mng.paths2); }
            else
            { template_dic_paths2.Add(pos, new List<List<Vector2>>() { mng.paths2 }); }

            template_paths2.Add(mng.paths2);
        }
        // The bounds are rounded to integers; GetLastCenter takes its centre from them.
        template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_paths2));
        template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_paths2));
        template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_paths2));
        template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_paths2));

        InitStartOffset(false);
    }

    public override void InitZhenLieLinePath()
    {
        // These maps are nulled first, so any early return leaves them null rather than holding
        // results from an earlier call.
        zoom_jgg_dic_paths3 = null;
        zoom_jgg_dic_prves3 = null;
        zoom_jgg_dic_nexts3 = null;

        NewPlaneCustomPXMesh m = GetBelong<NewPlaneCustomPXMesh>();
        if (m == null)
        { return; }
        NewPlaneMeshKit meshkit = m.GetBelong<NewPlaneMeshKit>();
        if (meshkit == null)
        { return; }

        if (template_dic_paths2 == null || template_dic_paths2.Count == 0)
        { return; }
        template_dic_paths2_zl = new Dictionary<int, List<List<List<Vector2>>>>();

        List<List<List<Vector2>>> all = new List<List<List<Vector2>>>();

        foreach (var t in template_dic_paths2)
        {
            int pos = t.Key;
            var val = t.Value;
            // Only the first path of a bucket is checked; the bucket is skipped when that path is
            // missing or has fewer than two points.
            if (val == null || val.Count == 0 || val[0] == null || val[0].Count < 2)
            { continue; }
            // TakeZhenLie2 returns a list of path sets for the bucket; `all` collects them only to
            // compute the `_zl` bounds.
            var zl = m.TakeZhenLie2(val, false);
            template_dic_paths2_zl.Add(pos, zl);

            all.AddRange(zl);
        }
        template_minx_zl = Mathf.RoundToInt(GeometryHelper.GetMinX(all));
        template_maxx_zl = Mathf.RoundToInt(GeometryHelper.GetMaxX(all));
        template_miny_zl = Mathf.RoundToInt(GeometryHelper.GetMinY(all));
        template_maxy_zl = Mathf.RoundToInt(GeometryHelper.GetMaxY(all));
        // Clear empties only the outer list; the path sets it held are still referenced by
        // `template_dic_paths2_zl`.
        all.Clear();

        zoom_jgg_dic_paths3 = new Dictionary<int, List<List<Vector3>>>();
        zoom_jgg_dic_prves3 = new Dictionary<int, List<Vector3>>();
        zoom_jgg_dic_nexts3 = new Dictionary<int, List<Vector3>>();
        zoom_jgg_dic_paths2_zl = new Dictionary<int, List<List<Vector2>>>();

        List<List<Vector2>> holes = meshkit.GetHoles2Union();

        foreach (var _ in template_dic_paths2_zl)
        {
            int pos = _.Key;
            List<List<List<Vector2>>> val = _.Value;
            if (val == null)
            { continue; }
            List<List<Vector2>> result2 = new List<List<Vector2>>();

            List<Vector2> result2prv = new List<Vector2>(), result2next = new List<Vector2>();
            for (int i = 0; i < val.Count; i++)
            {
                if (val[i] == null)
                { continue; }
                for (int j = 0; j < val[i].Count; j++)
                {
                    var ll = val[i][j]; if (ll == null || ll.Count < 2)
                    { continue; }

                    // An open path gets virtual neighbours by extending its end segments: for
                    // (0,0),(10,0),(20,0), `firstprev` is (-10,0) and `lastnext` is (30,0).
                    Vector2 firstprev = ll[0] + (ll[0] - ll[1]);
                    Vector3 lastnext = ll[ll.Count - 1] + (ll[ll.Count - 1] - ll[ll.Count - 2]);
                    // When the first and last points match, the neighbours wrap instead: the point
                    // before the last, and the second point.
                    if (GeometryHelper.CheckEqual(ll[0], ll[ll.Count - 1]))
                    {
                        firstprev = ll[ll.Count - 2];
                        lastnext = ll[1];
                    }

                    // Results for every path in the bucket are appended to the same three lists,
                    // so `result2`, `result2prv` and `result2next` build up across both loops.
                    PathLineCut.TakePathInfo(holes, ll, result2, firstprev, lastnext, result2prv, result2next, null, null, null, null, null, null, null, null, null, null, null, null);
                }
            }
            zoom_jgg_dic_paths2_zl.Add(pos, result2);

            // All three lists are converted and moved by the same `forward * start_offset`, so the
            // neighbour points stay aligned with their paths.
            var result3 = meshkit.Vector2ToVector3(result2);
            var result3prv = meshkit.Vector2ToVector3(result2prv);
            var result3next = meshkit.Vector2ToVector3(result2next);
            float sdd = start_offset;
            GeometryHelper.Move(meshkit.GetForward() * sdd, result3);
            GeometryHelper.Move(meshkit.GetForward() * sdd, result3prv);
            GeometryHelper.Move(meshkit.GetForward() * sdd, result3next);
            zoom_jgg_dic_paths3.Add(pos, result3);
            zoom_jgg_dic_prves3.Add(pos, result3prv);
            zoom_jgg_dic_nexts3.Add(pos, result3next);
        }
    }

    public override Vector2? GetLastCenter()
    {
        // Uses the integer bounds from InitSingeLinePath and never returns null: bounds x 0..10, y
        // 0..5 give (5, 2.5).
        return new Vector2((template_minx + template_maxx) * 0.5f, (template_miny + template_maxy) * 0.5f);
    }
    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<NewPlaneCustomPXGroupOpenLineMng> GetLines()
    { return lines; }

    /// <summary>
    /// Each transform is passed to every non-null group in list order and does nothing while
    /// `lines` is null.
    /// </summary>
    public override void Rotate(Vector2 c, int angle)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].Rotate(c, angle);
        }
    }

    public override void MirrorX(int center)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].MirrorX(center);
        }
    }

    public override void MirrorY(int center)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].MirrorY(center);
        }
    }

    public override void Move(Vector2 dpos)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].Move(dpos);
        }
    }

    /// <summary>
    /// Returns whatever `data.CtrlDelete` reports. The owning mesh is deleted whenever `ls` ends up
    /// null or empty, even when that call returned false. `lines` is not rebuilt here.
    /// </summary>
    public bool CtrlDelete(DPlaneCustomPXGroupOpenLine target)
    {
        NewPlaneCustomPXMesh m = GetBelong<NewPlaneCustomPXMesh>();
        if (m == null)
        { return false; }
        DPlaneCustomPXOpenLine data = GetDataRef<DPlaneCustomPXOpenLine>();
        if (data == null)
        { return false; }

        bool b = data.CtrlDelete(target);
        if (data.ls == null || data.ls.Count == 0)
        { m.Delete(); }
        return b;
    }

    /// <summary>
    /// Each stretch passes the same range and distance to every non-null group.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].StretchMaxY(min, max, d);
        }
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].StretchMinY(min, max, d);
        }
    }

    public override void StretchMinX(float min, float max, float d)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].StretchMinX(min, max, d);
        }
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (lines == null) { return; }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            { continue; }
            lines[i].StretchMaxX(min, max, d);
        }
    }
}
