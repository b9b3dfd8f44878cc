/*
 * Builds a plate mesh from the owning WindowPCMng's polygon data: a top face, a bottom face and a
 * profiled edge around the top outline. SetData must supply the info and owner before Init runs.
 * Init finds default materials; in their callback InitMesh clears the old mesh, collects vertices,
 * indices and UVs through TakePlaneMesh then TakeRoundMesh, and passes them to the base InitMesh.
 * Each builder adds nothing when the owner, info, data or polygon data is missing, or when a
 * polygon has fewer than three points.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using DG.Tweening;
using UnityEngine;
using V2 = UnityEngine.Vector2;
using V3 = UnityEngine.Vector3;

public class PCUpPlateMesh : CustomMesh
{
    public PCUpDownPlateInfo info { get; private set; }
    public WindowPCMng _belong { get; private set; }



    /// <summary>
    /// The builders read the owner through belong, so SetBelong must run here before Init; _belong
    /// keeps the same owner as a public property.
    /// </summary>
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
        // Geometry is built only inside the material lookup callback, so it never exists before
        // the default materials are found.
        FindMaterailDefault(this, () =>
        {
            InitMesh();
            OnUpdateFinish();
        });
    }
    protected void InitMesh()
    {
        // When b_update_mng is false, the current mesh is kept unchanged.
        if (!b_update_mng)
            return;

        OnDestroyDo();


        List<V3> vs = new List<V3>();
        List<int> ts = new List<int>();
        List<V2> uvs = new List<V2>();


        // Order matters: the edge triangles are shifted by the vertex count already in vs, so the
        // plane faces must be added first.
        TakePlaneMesh(ref vs, ref ts, ref uvs);
        TakeRoundMesh(ref vs, ref ts, ref uvs);
        InitMesh(vs, ts, uvs);
    }
    protected void TakePlaneMesh(ref List<V3> vs, ref List<int> ts, ref List<V2> uvs)
    {
        if (belong == null)
            return;
        if (info == null)
            return;
        if (belong is WindowPCMng) //是实例上下 必须确认父级关系
        {
            var belong = this.belong as WindowPCMng;
            if (belong == null)
                return;
            if (belong.info == null)
                return;
            if (belong.info.data == null)
                return;
            if (belong.info.pc_pol_data == null)
                return;

            // The top face sits at layer start + start_high + high + coat thickness, and the
            // bottom face at the same sum without the coat. For example, layer 0, start_high 800,
            // high 20 and coat 2 give uphigh 822 and down_high 820, each rounded to an int.
            float _start_high = GetLayerStartHigh();

            var up = belong.info.pc_pol_data.pol_up_up;
            if (up == null || up.Count < 3)
                return;
            var down = belong.info.pc_pol_data.pol_up_down;
            if (down == null || down.Count < 3)
                return;

            int coathd = belong.info.data.GetCoatHD();
            int uphigh = Mathf.RoundToInt(_start_high + belong.info.data.start_high + belong.info.data.high + coathd);
            int down_high = Mathf.RoundToInt(_start_high + belong.info.data.start_high + belong.info.data.high);

            //上顶
            PlaneMeshTool_.GetPlaneInfoUpDown(uphigh, up, new List<List<Vector2>>(), V3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
            // 下台面
            PlaneMeshTool_.GetPlaneInfoUpDown(down_high, down, new List<List<Vector2>>(), -V3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
        }
    }
    protected void TakeRoundMesh(ref List<V3> vs, ref List<int> ts, ref List<V2> uvs)
    {
        if (belong == null)
            return;
        if (info == null)
            return;

        if (belong is WindowPCMng) //是实例上下 必须确认父级关系
        {
            var belong = this.belong as WindowPCMng;
            if (belong == null)
                return;
            if (belong.info == null)
                return;
            if (belong.info.data == null)
                return;
            if (belong.info.pc_pol_data == null)
                return;

            float _start_high = GetLayerStartHigh();

            var up = belong.info.pc_pol_data.pol_up_up;
            if (up == null || up.Count < 3)
                return;
          
            int coathd = belong.info.data.GetCoatHD();
            int uphigh = Mathf.RoundToInt(_start_high + belong.info.data.start_high + belong.info.data.high + coathd);
           

            // Reversal is applied to a copy, so the owner's pol_up_up list keeps its order
            // whatever CheckWiwse returns.
            List<V2> pol = new List<V2>();
            pol.AddRange(up);
            if (GeometryHelper.CheckWiwse(up))
            {
                pol.Reverse();
            }
            List<V3> path = V32Helper.Vector2ToVector3UpDown(pol, uphigh);
            if (path.Count < 2)
                return;
            if (path.Count == 2 && GeometryHelper.CheckEqual(path[0], path[2], 1))
                return;
            // The closed path lets path[Count-2], the last real point, and path[1] act as the
            // neighbours before the start and after the end for GetMeshData.
            path.Add(path[0]); //只是为了有法线

            var normal = V3.up;
            // The edge uses the default round profile, built with the negative coat thickness.
            PCProfileBase profile = PCProfileBase.Get(PCRoundProfileType.e_default, -coathd, "");
            List<List<V2>> profile_pths = profile.GetPaths();
            List<List<V2>> profile_clse_pths = profile.GetPathsClosePol();

            List<V3> _vs = new List<V3>();
            List<int> _ts = new List<int>();
            List<V2> _uvs = new List<V2>();
            int offset = 90;
            PathMeshHelper.GetMeshData(path, profile_pths, profile_clse_pths, normal, path[path.Count - 2], path[1], ref _vs, ref _ts, ref _uvs, length, width, offset);
            // num is the vertex count before the append; adding it to every edge index makes the
            // indices point at the appended vertices and not at the plane faces.
            int num = vs.Count;
            vs.AddRange(_vs);
            ts.AddRange((GeometryHelper.AddNumber(_ts, num)));
            uvs.AddRange(_uvs);
        }
    } 
    /// <summary>
    /// Returns the plate's data, or null while SetData has not supplied info.
    /// </summary>
    public override CSingeMesh GetCSingeMesh()
    {
        if (info == null)
            return null;
        return info.data;
    }
    public override object GetDataPrt()
    {
        if (info == null)
            return null;
        return info.data;
    }

    /// <summary>
    /// Returns the owner's up and down meshes and the kit roots of its left and right members,
    /// skipping null ones. The list is empty when there is no WindowPCMng owner.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        List<CustomMesh> children = new List<CustomMesh>();
        //柜顶 柜体 门板
        if (belong == null)
            return children;
        if (belong is WindowPCMng) //是实例上下 必须确认父级关系
        {
            var belong = this.belong as WindowPCMng;
            if (belong == null)
                return children;
            if (belong.up != null)
                children.Add(belong.up);
            if (belong.down != null)
                children.Add(belong.down);
            //左右门对合边界线用自己矫正
            if (belong.left != null)
            {
                if (belong.left.kit != null && belong.left.kit.root != null)
                    children.Add(belong.left.kit.root);
            }

            if (belong.right != null)
            {
                if (belong.right.kit != null && belong.right.kit.root != null)
                    children.Add(belong.right.kit.root);
            }
        }
        return children;
    }
}
