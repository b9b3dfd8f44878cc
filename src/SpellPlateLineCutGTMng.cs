/*
 * Sweeps a profile cross-section along centre paths into an edge-bar mesh, and forwards material,
 * UV and light settings to its data record. InitAll runs InitNotMesh first, which picks the
 * material or light setup, and passes InitMesh as its callback, so the mesh is built once the
 * material and size are known. InitMesh gets paths from the subclass's GetGTPath, looks up the
 * profile, reverses the paths and hands them to PathMeshHelper. It then keeps offset outlines of
 * each centre line. The setters return false while no data is set.
 */
using System;
using System.Collections.Generic;
using Data.SpellPlate;
using UnityEngine;

public class SpellPlateLineCutGTMng : SpellPlateMeshBase
{
    /// <summary>
    /// Plate forward direction, set by GetGTPath and passed to the mesh builder.
    /// </summary>
    protected Vector3 forward;
    public CSpellPlateGT data { get; protected set; }
    /// <summary>
    /// Neighbour points before and after the start of each path in singe_paths, one entry per path
    /// in the same order.
    /// </summary>
    protected List<Vector3> prve { get; set; }
    protected List<Vector3> next { get; set; }
    public List<List<Vector3>> singe_paths { get; protected set; }
    public EdgeBarProfileBase profile { get; protected set; }
    protected void InitMesh(List<List<Vector3>> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians,
        List<Vector3> prve, List<Vector3> next)
    {
        // Cleared before building so that outlines from an earlier build are dropped.
        this.ClearPathOutInfo();
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();

        // length and width are the texture size set by the material or light branch; they are
        // passed to the mesh builder together with the rotation.
        PathMeshHelper.GetMeshData(_paths, _jiemians, fk_jiemians, this.forward, prve, next,
            ref vs, ref ts, ref uvs,
            this.length, this.width, this.GetRoatate());

        this.InitMesh(vs, ts, uvs);

        // Uses the open cross-section outline, not the closed one, to find the bar's side offsets.
        this.InitMeshPathOutInfo(_paths, _jiemians);

    }


    /// <summary>
    /// Maps each centre line, keyed by its list reference, to its two outlines offset by the
    /// cross-section's minimum and maximum x.
    /// </summary>
    public Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol { get; private set; }

    void ClearPathOutInfo()
    {
        if (this.dic_centerline_outpol == null)
        {
            this.dic_centerline_outpol = new Dictionary<List<Vector2>, List<List<Vector2>>>();
        }
        this.dic_centerline_outpol.Clear();
    }
    void InitMeshPathOutInfo(List<List<Vector3>> _paths, List<List<Vector2>> copy_jm)
    {
        if (_paths == null || copy_jm == null)
        {
            return;
        }
        SpellPlateMng spellPlateMng = this.GetMngByParent<SpellPlateMng>();
        if (spellPlateMng == null)
        {
            return;
        }
        // The cross-section's x extent gives how far each side of the bar lies from the centre
        // line; the offsets use the negated values.
        float minx = GeometryHelper.GetMinX(copy_jm);
        float maxx = GeometryHelper.GetMaxX(copy_jm);

        List<List<Vector2>> pols = spellPlateMng.Vector3ToVector2(_paths);

        for (int i = 0; i < pols.Count; i++)
        {
            List<Vector2> pol = pols[i];
            if (pol == null || pol.Count < 2)
            {
                continue;
            }

            // A line whose end lies within 1 unit of its start is treated as closed.
            if (GeometryHelper.CheckEqual(pol[0], pol[pol.Count - 1], 1f))
            {
                // A closed line of two points collapses to a single point and gets no outline.
                if (pol.Count == 2)
                {
                    continue;
                }
                // The duplicated start is dropped so the polygon offset sees each corner once; the
                // offsets and the line itself are then closed again, so [A,B,C,A] becomes
                // [B,C,A,B].
                pol.RemoveAt(0);
                List<Vector2> o1 = GeometryHelper.OffsetPolOnly(pol, -minx);
                List<Vector2> o2 = GeometryHelper.OffsetPolOnly(pol, -maxx);
                o1.Add(o1[0]);
                o2.Add(o2[0]);
                pol.Add(pol[0]);
                // The keys are list references, so a lookup needs the same list instance.
                this.dic_centerline_outpol.Add(pol, new List<List<Vector2>>() { o1, o2 });
            }
            else
            {
                List<Vector2> o1 = GeometryHelper.OffsetPathOnly(pol, -minx);
                List<Vector2> o2 = GeometryHelper.OffsetPathOnly(pol, -maxx);
                this.dic_centerline_outpol.Add(pol, new List<List<Vector2>>() { o1, o2 });
            }
        }
    }

    protected override void InitAll(Action callback = null)
    {
        // The mesh is built inside the callback so it comes after material selection, which can
        // finish inside a texture fetch callback.
        this.InitNotMesh(() =>
        {
            this.InitMesh();
            callback?.Invoke();
        });
    }
    protected void InitNotMesh(Action callback)
    {
        // Removes any previous light setup before a branch is chosen.
        this.DestroyHighlightEffect();
        // Without a custom light, the product texture and material are loaded. With one, either an
        // emissive render material is used, or the default material plus a mesh light.
        var l = this.GetCustomLight();
        if (l == null)
        {
            long? tid = this.GetProductTextureID();
            string mat_name = this.GetProductMaterialName();
            FindMaterail(tid, mat_name, this, () =>
            {
                callback?.Invoke();
            });
            return;
        }
        if (CheckIsRenderModel())
        {
            // The callback builds the mesh first, because the emissive material is sized by the
            // mesh area.
            callback?.Invoke();
            Not_UNITY_WEBGL_InitRenderCustomLight();
            return;
        }

        FindMaterailLight(this, () =>
        {
            // Sets a 1000 by 1000 texture size for the mesh builder, since no texture is loaded in
            // this branch.
            this.length = 1000;
            this.width = 1000;
            callback?.Invoke();
            var curColor = CommFun.CommColor.StringToColor(l.color);
            var intensity = l.intensity;
            // Runs after the callback so the light can use the area of the newly built mesh.
            this.InitMeshLight(curColor, intensity);
        });
    }
    protected virtual void GetGTPath()
    {

    }
    protected void InitMesh()
    {
        // GetGTPath fills singe_paths, prve and next; the base version does nothing, so only
        // subclasses produce paths.
        this.GetGTPath();
        if (data == null)
        {
            return;
        }
        if (this.singe_paths == null)
        {
            return;
        }

        // The data's numeric type is cast to the profile type, and its parameter string configures
        // the profile.
        profile = EdgeBarProfileBase.Get((EdgeBarProfileType)data.type, data.par_string);
        List<List<Vector2>> copy_jm = profile.GetPaths();
        List<List<Vector2>> fk_copy_jm = profile.GetPathsClosePol();
        List<List<Vector3>> paths = new List<List<Vector3>>();
        // The paths are reversed below, which turns each start's preceding point into its
        // following point, so the two neighbour lists swap roles.
        List<Vector3> prve = this.next;
        List<Vector3> next = this.prve;
        for (int i = 0; i < this.singe_paths.Count; i++)
        {
            List<Vector3> path = new List<Vector3>();
            // Copying before Reverse leaves singe_paths in its original order.
            path.AddRange(this.singe_paths[i]);
            path.Reverse();
            paths.Add(path);
        }
        this.InitMesh(paths, copy_jm, fk_copy_jm, prve, next);
    }




    public bool CheckHaveCustomLight()
    {
        if (data == null)
        {
            return false;
        }
        return data.CheckHaveCustomLight();
    }
    public long? GetProductTextureID()
    {
        if (data == null)
        {
            return null;
        }
        return data.GetProductTextureID();
    }
    public string GetProductMaterialName()
    {
        if (data == null)
        {
            return "";
        }
        return data.GetProductMaterialName();
    }
    public ModelClass.LightZALREREN GetCustomLight()
    {
        if (data == null)
        {
            return null;
        }
        return data.GetCustomLight();
    }

    public EdgeBarProfileType GetEdgeBarProfileType()
    {
        if (data == null)
        {
            return EdgeBarProfileType.none;
        }

        return data.GetEdgeBarProfileType();
    }

    public string GetEdgeBarProfileParString()
    {
        if (data == null)
        {
            return "";
        }

        return data.GetEdgeBarProfileParString();
    }



    public override bool SetTextureID(long tid)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetTextureID(tid);
    }

    public override bool SetMaterialName(string mat_name)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetMaterialName(mat_name);
    }
    public override bool RotateUV45()
    {
        if (data == null)
        {
            return false;
        }
        return data.RotateUV45();
    }

    public override bool SetRoatate(float v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetRoatate(v);
    }
    public override bool SetStartU(float v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetStartU(v);
    }
    public override bool SetStartV(float v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetStartV(v);
    }

    public override bool SetZoomU(float v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetZoomU(v);
    }

    public override bool SetZoomV(float v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetZoomV(v);
    }

    public override bool SetCustomLightColor(Color c)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightColor(c);
    }
    public override bool SetCustomLightIntensity(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightIntensity(i);
    }

    public override bool SetCustomLightRange(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetCustomLightRange(i);
    }

    public override bool SetCloseLight()
    {
        if (data == null)
        {
            return false;
        }
        return data.SetCloseLight();
    }
    public override bool SetOpenLight()
    {
        if (data == null)
        {
            return false;
        }
        return data.SetOpenLight();
    }

    public bool SetEdgeBarProfileType(EdgeBarProfileType t)
    {
        if (data == null)
        {
            return false;
        }

        return data.SetEdgeBarProfileType(t);
    }

    public bool SetEdgeBarProfileParString(string s)
    {
        if (data == null)
        {
            return false;
        }

        return data.SetProfileParString(s);
    }

    public bool ChangeEdgeBarWidth(int v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetProfileWidth(v);
    }

    public bool ChangeEdgeBarHight(int v)
    {
        if (data == null)
        {
            return false;
        }
        return data.SetProfileHight(v);
    }


    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        // The emissive material is applied only when both a custom light and data are present.
        var l = this.GetCustomLight();
        if (l != null)
        {
            if (data == null)
            {
                return;
            }
            Color color = CommFun.CommColor.StringToColor(l.color);
            int intensity = l.intensity;
            this.Not_UNITY_WEBGL_InitRenderCustomLight(color, intensity);
        }
    }
}
