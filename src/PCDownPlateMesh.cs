/*
 * Builds the lower plate mesh of a WindowPCMng from the window's pol_down outline. Init waits for
 * the default material, then InitMesh calls OnDestroyDo and gathers vertices, triangles and UVs
 * from two builders into shared lists. It then hands those lists to the base InitMesh.
 * TakePlaneMesh adds two flat faces, an upper one and one below it facing down. TakeRoundMesh
 * sweeps a profile around the outline's edge. Both builders return without adding anything when
 * the owner is not a WindowPCMng, when any needed data is missing, or when the outline has fewer
 * than three points.
 */
using System.Collections.Generic;
using UnityEngine;

public class PCDownPlateMesh : CustomMesh
{
    public PCUpDownPlateInfo info { get; private set; }
    public WindowPCMng _belong { get; private set; }
    public void SetData(PCUpDownPlateInfo info, WindowPCMng _belong)
    {
        this.info = info;
        SetBelong(_belong);
        this._belong = _belong;
    }

    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);
        CustomMesh.FindMaterailDefault(this, () =>
        {
            InitMesh();
            OnUpdateFinish();
        });
    }

    protected void InitMesh()
    {
        if (b_update_mng == false)
        {
            return;
        }

        OnDestroyDo();
        List<Vector3> vs = new List<Vector3> { };
        List<int> ts = new List<int> { };
        List<Vector2> uvs = new List<Vector2>();
        // TakeRoundMesh shifts its indices by whatever vs already holds, so it can append after
        // the plane faces.
        TakePlaneMesh(ref vs, ref ts, ref uvs);
        TakeRoundMesh(ref vs, ref ts, ref uvs);
        InitMesh(vs, ts, uvs);
    }

    protected void TakePlaneMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        if (belong == null)
        {
            return;
        }

        if (info == null)
        {
            return;
        }
        
        if (belong is WindowPCMng)
        {
            WindowPCMng wind = belong as WindowPCMng;
            if (wind == null)
            {
                return;
            }

            if (wind.info == null)
            {
                return;
            }

            if (wind.info.data == null)
            {
                return;
            }

            if (wind.info.pc_pol_data == null)
            {
                return;
            }

            float layerHigh = GetLayerStartHigh();
            List<Vector2> pol = wind.info.pc_pol_data.pol_down;

            if (pol == null || pol.Count < 3)
            {
                return;
            }

            // Both faces sit at the layer start plus the window's start_high, rounded, and the
            // inner face is cd_hd lower. For example, layerHigh 3000, start_high 900 and cd_hd 20
            // give out_high 3900 and inner_high 3880.
            int cd_hd = wind.info.data.GetCoatHD();
            int out_high = Mathf.RoundToInt(layerHigh + wind.info.data.start_high);
            int inner_high = Mathf.RoundToInt(layerHigh + wind.info.data.start_high - cd_hd);
            // The outer face uses the up normal and the inner face uses -up. Each is built with no
            // holes and with this mesh's UV zoom, rotation and start.
            PlaneMeshTool_.GetPlaneInfoUpDown(out_high, pol, new List<List<Vector2>> { }, Vector3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
            PlaneMeshTool_.GetPlaneInfoUpDown(inner_high, pol, new List<List<Vector2>> { }, -Vector3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
        }
    }

    protected void TakeRoundMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        if (belong == null)
        {
            return;
        }

        if (info == null)
        {
            return;
        }

        if (belong is WindowPCMng)
        {
            WindowPCMng wind = belong as WindowPCMng;
            if (wind == null)
            {
                return;
            }

            if (wind.info == null)
            {
                return;
            }

            if (wind.info.data == null)
            {
                return;
            }

            if (wind.info.pc_pol_data == null)
            {
                return;
            }

            float layerHigh = GetLayerStartHigh();
            List<Vector2> pol = wind.info.pc_pol_data.pol_down;

            if (pol == null || pol.Count < 3)
            {
                return;
            }


            // The sweep runs at the outer face height, without the cd_hd drop.
            int high = Mathf.RoundToInt(layerHigh + wind.info.data.start_high);
            List<Vector2> nowPol = new List<Vector2>();
            nowPol.AddRange(pol);
            // A copy is reversed when CheckWiwse reports true. This gives the sweep one winding
            // without altering the stored outline.
            if (GeometryHelper.CheckWiwse(pol))
            {
                nowPol.Reverse();
            }
            List<Vector3> v3s = V32Helper.Vector2ToVector3UpDown(nowPol, high);
            if (v3s.Count < 2)
            {
                return;
            }

            // With exactly two points that are equal within 1 unit, there is no edge to sweep.
            if (v3s.Count == 2)
            {
                if (GeometryHelper.CheckEqual(v3s[0], v3s[1], 1))
                {
                    return;
                }
            }

            // Repeating the first point closes the loop. For a square A,B,C,D the path becomes
            // A,B,C,D,A, and D (v3s[Count-2]) and B (v3s[1]) are passed as the neighbours beyond
            // each end.
            v3s.Add(v3s[0]);
            Vector3 forward = Vector3.up;

            int cd_hd = wind.info.data.GetCoatHD();
            // The default profile is built with offset -cd_hd. Its two path sets are passed to the
            // sweep, which uses a fixed 90 degree UV rotation.
            PCProfileBase pcPlb = PCProfileBase.Get(PCRoundProfileType.e_default, -cd_hd, "");
            List<List<Vector2>> closepath = pcPlb.GetPaths();
            List<List<Vector2>> openpath = pcPlb.GetPathsClosePol();

            List<Vector3> pvs = new List<Vector3>();
            List<int> pts = new List<int>();
            List<Vector2> puvs = new List<Vector2>();
            float rotate = 90f;
            PathMeshHelper.GetMeshData(v3s, closepath, openpath, forward, v3s[v3s.Count - 2], v3s[1], ref pvs, ref pts, ref puvs, length, width, rotate);

            // The sweep's indices start at zero, so they are shifted by the existing vertex count
            // before merging. For example, with 8 vertices already present, index 0 becomes 8.
            int vscount = vs.Count;
            vs.AddRange(pvs);
            ts.AddRange(GeometryHelper.AddNumber(pts, vscount));
            uvs.AddRange(puvs);
        }
    }
    public override Data.House.Client.CSingeMesh GetCSingeMesh()
    {
        if (info == null)
        {
            return null;
        }
        return info.data;
    }
    public override object GetDataPrt()
    {
        if (info == null)
        {
            return null;
        }
        return info.data;
    }

    /// <summary>
    /// For a WindowPCMng owner, collects wind.up and wind.down directly and the side parts through
    /// kit.root. Any other owner yields an empty list.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        List<CustomMesh> mss = new List<CustomMesh>();

        if (belong == null)
        {
            return mss;
        }

        if (belong is WindowPCMng)
        {
            WindowPCMng wind = belong as WindowPCMng;
            if (wind == null)
            {
                return mss;
            }

            if (wind.up != null)
            {
                mss.Add(wind.up);
            }

            if (wind.down != null)
            {
                mss.Add(wind.down);
            }

            if(wind.left != null)
            {
                if(wind.left.kit != null)
                {
                    if(wind.left.kit.root != null)
                    {
                        mss.Add(wind.left.kit.root);
                    }
                }
            }

            if (wind.right != null)
            {
                if (wind.right.kit != null)
                {
                    if (wind.right.kit.root != null)
                    {
                        mss.Add(wind.right.kit.root);
                    }
                }
            }
        }
        return mss;
    }
}
