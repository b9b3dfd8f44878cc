/*
 * Builds one mesh out of a list of brick shapes laid on an owning CustomPlaneMesh; product_index
 * picks which product, texture and material slot of the owner this mesh stands for. Init appends
 * two kinds of brick geometry into shared vertex, index and UV lists and then calls InitMesh.
 * InitTri handles bricks given as plain point lists, and InitPolTri handles bricks given as
 * outlines with holes. Each brick's indices are shifted by the number of vertices already
 * collected. Every getter and setter forwards to belong_ with product_index, returning null, an
 * empty string or false when there is no owner.
 */
using System;
using System.Collections.Generic;
using TriLibCore;
using UnityEngine;

public class CustomPlaneBrickMesh : MeshBase
{
    public CustomPlaneMesh belong_ { get; protected set; }
    public byte product_index { get; private set; }
    public byte huawen_index { get; private set; }
    public List<JigsawBase.Brick> data { get; private set; }

    public void SetData(byte product_index,byte huawen_index,List<JigsawBase.Brick> data,CustomPlaneMesh be)
    {
        this.product_index = product_index;
        this.huawen_index = huawen_index;
        this.data = data;
        belong_ = be;
        SetBelong(be);
    }

    /// <summary>
    /// The current product_index and huawen_index are passed back in, so this overload keeps
    /// whatever slot was set before. It builds the mesh straight from the supplied arrays instead
    /// of calling Init.
    /// </summary>
    public void SetData(List<JigsawBase.Brick> data, CustomPlaneMesh be, List<Vector3> vss, List<int> tss, List<Vector2> uvss)
    {
        SetData(product_index, huawen_index, data, be);
        InitMesh(vss, tss, uvss);
    }

    public override void Init()
    {
        // Without brick data, no mesh is built.
        if (data == null) return;

        List<Vector3> vss = new List<Vector3>();
        List<int> tss = new List<int>();
        List<Vector2> uvss = new List<Vector2>();
        // InitTri runs first, while the lists are empty, so its vertices start at index 0.
        // InitPolTri then appends after them.
        InitTri(vss,tss,uvss);
        InitPolTri(vss, tss, uvss);
        InitMesh(vss, tss, uvss);
    }

    /// <summary>
    /// 初始化独立三角绘制区块
    /// </summary>
    void InitTri(List<Vector3> last_vss,List<int> last_tss,List<Vector2> last_uvss)
    {
        List<Vector3> vss;
        List<Vector2> just_vss = new List<Vector2>();
        List<int> tss = new List<int>();
        List<Vector2> uvss = new List<Vector2>();
        for (int i = 0; i < data.Count; i++)
        {
            JigsawBase.Brick part = data[i];
            if (part != null && part.points != null)
            {
                List<Vector2> temps = part.points;
                List<int> temptri = new List<int>();
                // Indices run 0..count-1, so each point of the brick is used once, in the order
                // given.
                for (int k = 0; k < part.points.Count; k++) temptri.Add(temptri.Count);
                // UVs are worked out from the 2D points, rotated by 90 minus the brick's angel and
                // anchored at its uv_zero.
                List<Vector2> tempuvs = PlaneHelper.Plane.GetUV(temps, length, width, 1, 1,
                    (-part.angel + 90f), part.uv_zero.x, part.uv_zero.y);
                int n = just_vss.Count;
                just_vss.AddRange(temps);
                // Indices are shifted by the points already gathered. For example, a first brick
                // of 3 points gets 0,1,2, and a following brick of 6 points gets 3..8.
                tss.AddRange(GeometryHelper.AddNumber(temptri, n));
                uvss.AddRange(tempuvs);
            }
        }
        vss = belong_.Vector2ToVector3(just_vss);
        // All bricks are lifted along the owner's forward axis by plane_start_offset plus offset,
        // so they sit at the owner's surface offset.
        GeometryHelper.Move((belong_.GetForward() * (float)(belong_.plane_start_offset + belong_.offset)), vss);
        //每个面还要根据向量顺序来修改
        PlaneHelper.Plane.TakePlaneTrianglesSort(vss, belong_.GetForward(), ref tss);

        // Shifting by the caller's current vertex count keeps the indices valid once this block is
        // appended after earlier geometry.
        int last_length = last_vss.Count;
        last_vss.AddRange(vss);
        last_tss.AddRange(GeometryHelper.AddNumber(tss, last_length));
        last_uvss.AddRange(uvss);
    }

    /// <summary>
    /// 初始化复杂多边形
    /// </summary>
    void InitPolTri(List<Vector3> last_vss, List<int> last_tss, List<Vector2> last_uvss)
    {
        for (int i = 0; i < data.Count; i++)
        {
            JigsawBase.Brick part = data[i];
            // Only bricks that have outline lists take this path. A brick that has both points and
            // outlines is drawn by both methods.
            if (part != null && part.use_outs_list != null)
            {
                List<List<List<Vector2>>> holes = new List<List<List<Vector2>>>(); ;
                // The brick's whole hole set is wrapped as one entry, so the triangulator receives
                // one group of holes.
                holes.Add(part.use_holes_list);
                TriangleInfo triangles = PlaneHelper.p2t.GetTrianglesNew(part.use_outs_list, holes);
                List<int> tss = triangles.triangles;
                List<Vector2> just_vss = triangles.points;

                List<Vector3> vss = belong_.Vector2ToVector3(just_vss);
                GeometryHelper.Move((belong_.GetForward() * (float)(belong_.plane_start_offset + belong_.offset)), vss);
                // UVs come from the triangulator's 2D points, using the same rotation and origin
                // rule as InitTri, so both kinds of brick line up in texture space.
                List<Vector2> uvs = PlaneHelper.Plane.GetUV(just_vss, length, width, 1, 1, (-part.angel + 90f), part.uv_zero.x, part.uv_zero.y);

                PlaneHelper.Plane.TakePlaneTrianglesSort(vss, belong_.GetForward(), ref tss);


                // Each polygon brick is shifted by the running vertex total, which includes
                // everything InitTri and the earlier bricks appended.
                int last_length = last_vss.Count;
                last_vss.AddRange(vss);
                last_tss.AddRange(GeometryHelper.AddNumber(tss, last_length));
                last_uvss.AddRange(uvs);
            }
        }
    }

    public long? GetProductTextureID()
    {
        if (belong_ == null) return null;
        return belong_.GetProductTextureID(product_index);
    }

    /// <summary>
    /// 拿到对应的产品配置材料名
    /// </summary>
    public string GetProductMaterialName()
    {
        if (belong_ == null) return string.Empty;

        return belong_.GetProductMaterialName(product_index);
    }

    /// <summary>
    /// 获取对应包含的产品下标
    /// </summary>
    public byte GetProductIndex()
    {
        return product_index;
    }

    public int GetBrickNum()
    {
        if (data == null) return 0;
        return data.Count;
    }


    /// <summary>
    /// 修改关联的材料
    /// </summary>
    public bool SetBelongProduct(long p_id, string mat_name)
    {
        if (belong_ == null) return false;
        // The change is made on the owner's slot chosen by product_index, so it applies to every
        // brick mesh that shares that index.
        return belong_.SetProduct(p_id, mat_name, product_index);
    }

    /// <summary>
    /// 修改当前贴图ID
    /// </summary>
    public bool SetBelongTextureID(long tid)
    {
        if (belong_ == null) return false;
        return belong_.SetTextureID(tid, product_index);
    }

    /// <summary>
    /// 修改对应产品配置材料名
    /// </summary>
    public bool SetBelongMaterialName(string mat_name)
    {
        if (belong_ == null) return false;
        return belong_.SetMaterialName(mat_name, product_index);
    }
}
