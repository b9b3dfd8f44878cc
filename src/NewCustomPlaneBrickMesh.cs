/*
 * Builds one Unity mesh for a list of bricks owned by a NewCustomPlaneMesh, which in turn belongs
 * to a NewPlaneMeshKit. SetData stores the product index, huawen_index and brick list and links
 * the owner. Init then collects vertices, triangle indices and UVs from two passes per brick, raw
 * point lists and outline polygons with holes, and hands the merged buffers to InitMesh. Both
 * passes turn 2D points into 3D through the kit, push them along its forward direction by the
 * owner's offset, and rebase indices onto the shared buffers. Product, texture and material
 * queries and setters are forwarded to the owner, keyed by product_index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新异形墙纸砖Mesh
/// </summary>
public class NewCustomPlaneBrickMesh : NewMeshBase
{
    /// <summary>
    /// 产品索引
    /// </summary>
    public byte product_index { get; private set; }

    /// <summary>
    /// 花纹索引
    /// </summary>
    public byte huawen_index { get; private set; }

    /// <summary>
    /// 数据
    /// </summary>
    public List<JigsawBase.Brick> data { get; private set; }
    
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="product_index"></param>
    /// <param name="huawen_index"></param>
    /// <param name="data"></param>
    /// <param name="be"></param>
    /// <param name="b_collider"></param>
    public void SetData(byte product_index, byte huawen_index ,List<JigsawBase.Brick> data, NewCustomPlaneMesh be , bool b_collider = true)
    {
        this.product_index = product_index;
        this.huawen_index = huawen_index;
        this.data = data;
        SetBelong(be);

        // The flag drives meshb.enabled and is true when the caller leaves it out.
        meshb.enabled = b_collider;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="be"></param>
    /// <param name="vss"></param>
    /// <param name="tss"></param>
    /// <param name="uvss"></param>
    public void SetData(List<JigsawBase.Brick> data, NewCustomPlaneMesh be, List<Vector3> vss, List<int> tss, List<Vector2> uvss)
    {
        // Passes the current product_index and huawen_index back in, so this overload keeps their
        // earlier values and leaves b_collider at true. The caller's buffers then go to InitMesh
        // with false instead of being built by Init.
        SetData(product_index , huawen_index ,data, be);
        InitMesh(vss, tss, uvss, false);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // With no data set, Init returns early and leaves the mesh as it was.
        if (data == null)
        {
            return;
        }
        //数据
        List<Vector3> vss = new List<Vector3>();
        List<int> tss = new List<int>();
        List<Vector2> uvss = new List<Vector2>();

        //初始化三角形数据
        InitTri(vss, tss, uvss);
        //初始化多边形数据
        InitPolTri(vss, tss, uvss);
        //Mesh
        InitMesh(vss, tss, uvss, true); ;
    }

    /// <summary>
    /// Uses each brick's points directly as triangle vertices, indexed in order. A brick with 6
    /// points gets indices 0 to 5; if 4 points are already collected, these become 4 to 9. Returns
    /// without adding anything if either owner is missing.
    /// </summary>
    private void InitTri(List<Vector3> last_vss, List<int> last_tss, List<Vector2> last_uvss)
    {
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return;
        }
        NewPlaneMeshKit nmk = nmb.GetBelong<NewPlaneMeshKit>();
        if (nmk == null)
        {
            return;
        }
        List<Vector2> vss = new List<Vector2>();
        List<int> tss = new List<int>();
        List<Vector2> uvss = new List<Vector2>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null)
            {
                continue;
            }
            if (data[i].points == null)
            {
                continue;
            }
            List<Vector2> points = data[i].points;
            List<int> ptss = new List<int>();
            for (int j = 0; j < data[i].points.Count; j++)
            {
                // Adding the current count gives the sequence 0, 1, 2 and so on, one index per
                // point.
                ptss.Add(ptss.Count);
            }
            // The rotation passed is 90 minus the brick's angel, so an angel of 30 gives 60.
            // length and width come from the base class.
            List<Vector2> nuv = PlaneHelper.Plane.GetUV(points, length, width, 1f, 1f, -data[i].angel + 90f, data[i].uv_zero.x, data[i].uv_zero.y);
            // The vertex count is taken before the append so the new indices point past the
            // earlier bricks' vertices.
            int count = vss.Count;
            vss.AddRange(points);
            tss.AddRange(GeometryHelper.AddNumber(ptss,count));
            uvss.AddRange(nuv);
        }
        List<Vector3> npos = nmk.Vector2ToVector3(vss);
        // Moves every vertex along the kit's forward vector by the owner's offset, which is cast
        // to float.
        GeometryHelper.Move(nmk.GetForward() * (float)(nmb.GetOffset()), npos);
        // tss is passed by ref, so the call can replace the index list using the moved positions
        // and the forward vector.
        PlaneHelper.Plane.TakePlaneTrianglesSort(npos, nmk.GetForward(), ref tss);

        // Init runs InitTri on empty buffers, so here the offset is zero.
        int count_0 = last_vss.Count;
        last_vss.AddRange(npos);
        last_tss.AddRange(GeometryHelper.AddNumber(tss, count_0));
        last_uvss.AddRange(uvss);
    }

    /// <summary>
    /// Triangulates each brick's outer outlines together with its holes. Bricks whose use_outs_list
    /// is null are skipped. Each brick is appended separately, because each triangulation indexes
    /// its own point list.
    /// </summary>
    private void InitPolTri(List<Vector3> last_vss, List<int> last_tss, List<Vector2> last_uvss)
    {
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return;
        }
        NewPlaneMeshKit nmk = nmb.GetBelong<NewPlaneMeshKit>();
        if (nmk == null)
        {
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null)
            {
                continue;
            }
            if (data[i].use_outs_list == null)
            {
                continue;
            }
            // Wraps the brick's hole list in a one-element list to match the nesting
            // GetTrianglesNew takes.
            List<List<List<Vector2>>> vss = new List<List<List<Vector2>>>()
            {
                data[i].use_holes_list,
            };
            TriangleInfo tti = PlaneHelper.p2t.GetTrianglesNew(data[i].use_outs_list, vss);
            List<int> tss = tti.triangles;
            List<Vector2> nvss = tti.points;
            List<Vector3> npos = nmk.Vector2ToVector3(nvss);
            GeometryHelper.Move(nmk.GetForward() * (float)(nmb.GetOffset()), npos);
            // UVs are computed from the 2D triangulated points with the same rotation rule as
            // InitTri.
            List<Vector2> nuv = PlaneHelper.Plane.GetUV(nvss, length, width, 1f, 1f, -data[i].angel + 90f, data[i].uv_zero.x, data[i].uv_zero.y);
            PlaneHelper.Plane.TakePlaneTrianglesSort(npos, nmk.GetForward(), ref tss);

            int count_0 = last_vss.Count;
            last_vss.AddRange(npos);
            last_tss.AddRange(GeometryHelper.AddNumber(tss, count_0));
            last_uvss.AddRange(nuv);
        }
    }

    /// <summary>
    /// 获取所属产品的纹理ID
    /// </summary>
    /// <returns></returns>
    public long? GetProductTextureID()
    {
        // Returns null when there is no owner, otherwise the owner's texture ID for this
        // product_index.
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return null;
        }
        return nmb.GetProductTextureID(product_index);
    }
    /// <summary>
    /// 获取产品材质名称
    /// </summary>
    /// <returns></returns>
    public string GetProductMaterialName()
    {
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return null;
        }
        return nmb.GetProductMaterialName(product_index);
    }

    /// <summary>
    /// Returns the same value as the product_index property.
    /// </summary>
    public byte GetProductIndex()
    {
        return product_index;
    }

    /// <summary>
    /// 获取砖块的数量
    /// </summary>
    /// <returns></returns>
    public int GetBrickNum()
    {
        // Null entries in data are still counted.
        if (data == null)
        {
            return 0;
        }
        return data.Count;
    }

    /// <summary>
    /// 设置产品
    /// </summary>
    /// <param name="p_id"></param>
    /// <param name="mat_name"></param>
    /// <returns></returns>
    public bool SetBelongProduct(long p_id, string mat_name)
    {
        // Each setter returns false without an owner; otherwise it returns the owner's result for
        // this product_index.
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return false;
        }
        return nmb.SetProduct(p_id, mat_name, product_index);
    }

    /// <summary>
    /// 设置纹理ID
    /// </summary>
    /// <param name="tid"></param>
    public bool SetBelongTextureID(long tid)
    {
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return false;
        }
        return nmb.SetTextureID(tid ,product_index);
    }

    /// <summary>
    /// 设置材质名称
    /// </summary>
    /// <param name="mat_name"></param>
    public bool SetBelongMaterialName(string mat_name)
    {
        NewCustomPlaneMesh nmb = GetBelong<NewCustomPlaneMesh>();
        if (nmb == null)
        {
            return false;
        }
        return nmb.SetMaterialName(mat_name ,product_index);
    }
}
