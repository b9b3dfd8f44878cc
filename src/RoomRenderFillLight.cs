/*
 * Builds a flat emissive mesh that fills a room outline just above the room's ceiling. SetData
 * only stores the room polygon in millimetres, the owning RoomMng, the normal and the fill
 * settings. Init then shrinks the polygon inward, finds the top of the room's ceiling meshes,
 * triangulates the shrunk outlines at that height and uploads them with an emissive material.
 * Geometry is computed in millimetres and scaled to metres only when written into the Mesh.
 */
using UnityEngine;
using Data.House.Client;
using System.Collections.Generic;
using Clipper2Lib;
using Render;

/// <summary>
/// 房屋内部填充灯带
/// </summary>
public class RoomRenderFillLight : HouseComBase
{
    public MeshFilter meshf { get; protected set; } = null;    // 网格过滤器
    public MeshRenderer meshr { get; protected set; } = null;  // 网格渲染

    //====================================================================
    //初始参数
    public RoomMng belong_ { get; protected set; } = null;
    public List<Vector2> polygon { get; protected set; } = null;
    public LightFillInfo filllight { get; protected set; } = null;

    public Vector3 forward { get; protected set; }
    //====================================================================
    //====================================================================
    private bool b_check = true;
    private void Update()
    {
    }
    //====================================================================
    // 生命周期
    //====================================================================
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Applied on wake so the object sits on the House layer before any mesh is made.
        this.gameObject.layer = LayerMask.NameToLayer("House");//设置整体层级
    }
    //====================================================================
    //====================================================================
    public override void Init()
    {
        // MeshFilter and MeshRenderer are added on the first Init only; later Inits reuse them.
        InitComponent();

        //========================================
        // 获取点集
        List <Vector3> vs = new List<Vector3>();
        List <int> ts = new List<int>();

        //灯带比多边形内缩200(正内缩)
        List<List<Vector2>> paths =
            ClipperHelper.Offset(new List<List<Vector2>>() { polygon }, -200, 1);

        //临时方案
        int AllStartHigh = GetLayerStartHigh() + GetLayerHigh(); // 房间高度

        //通过 顶面网格， 获取顶部高度
        float all_high = (float)AllStartHigh;
        // When the room has a ceiling, the highest top among its meshes replaces the layer-based
        // height. The value is multiplied by 1000 to get millimetres, and the layer start plus
        // height is kept as a minimum. A top of 2.75 gives 2750 mm; if the layer top is 2800, 2800
        // is used.
        if (belong_ != null && belong_.ceiling != null && belong_.ceiling != null)
        {
            //可能有多个 顶 取最高是用
            float high = 0;
            // Several ceiling meshes may exist. high starts at 0, and each mesh's bounds.max.y
            // only raises it.
            var meshfs = belong_.ceiling.kit.GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < meshfs.Length; i++)
            {
                if (meshfs[i] == null) continue;
                if (meshfs[i].mesh == null) continue;

                //高度
                float mesh_high = meshfs[i].mesh.bounds.max.y;
                if (mesh_high > high) high = mesh_high;
            }

            //换算高度
            all_high = high * 1000;
            // If no mesh raised high above 0, this fallback restores the layer top.
            if (all_high < AllStartHigh) all_high = AllStartHigh;// 默认
        }

        //设置高度
        all_high = all_high + 5; // 避免贴合面
        Vector3 _forward = this.forward;
        // Each offset outline is triangulated as a flat plane at all_high, with no holes, and
        // appended to the shared vs and ts lists. all_high sits 5 mm above the ceiling top, so one
        // mesh holds every outline.
        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i] == null) continue;

            PlaneMeshTool_.GetPlaneInfoUpDown(
                all_high,              //顶部高度       
                paths[i],              //路径
                new List<List<Vector2>>(),  //洞口数据
                _forward,              //法向量 指向上方
                ref vs,                //结果顶点
                ref ts                 //结果顶点索引
            );
        }

        //========================================
        //生成网格
        InitMesh(vs, ts);
        OnUpdateFinish();
    }

    //====================================================================
    // 外部重新设置参数
    //    设置 1
    //====================================================================
    public void SetData(
        List<Vector2> polygon, //多边形
        RoomMng belong, 
        Vector3 forward,        //法向量
        LightFillInfo filllight //填充参数
        )
    {
        //赋值
        this.polygon = polygon;
        // Only stores the values; nothing is built until Init.
        SetBelong(belong);

        this.belong_ = belong;
        this.forward = forward;
        this.filllight = filllight;
    }

    //====================================================================
    //====================================================================
    /// <summary>
    /// 根据顶点集和顶点索引集生成网格并渲染出来。
    /// </summary>
    /// <param name="vs">顶点集，长度必须大于3</param>
    /// <param name="ts">顶点索引集，长度必须大于3</param>
    protected void InitMesh(List<Vector3> vs, List<int> ts)
    {
        //网格有 设置全部数据
        if (meshf.mesh == null)
            meshf.mesh = new Mesh();
        // The existing Mesh is reused and cleared before new arrays are set, so old triangles
        // never index past a shorter vertex array.
        meshf.mesh.Clear();
        // Vertices arrive in millimetres and are divided by 1000, so (3000, 2805, 1500) becomes
        // (3, 2.805, 1.5).
        meshf.mesh.vertices = MMToMArray(vs);
        meshf.mesh.triangles = ts.ToArray();
        meshf.mesh.RecalculateBounds();
        meshf.mesh.RecalculateNormals();
        meshf.mesh.RecalculateTangents();

        //设置阴影
        meshr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        //材质设置
        if (filllight != null) { 
            // Emission strength is 10 times the percentage, so 0.5 gives 5. The color falls back
            // to white when filllight.color is null.
            float per = filllight.percentage; //填充透明度
            UnityEngine.Color color = UnityEngine.Color.white;
            if (filllight.color != null) { 
                color = filllight.color.ToUnityEngineColor();
            }

            meshr.sharedMaterial = 
                MaterialManager.Instance.GetEmissiveMater(color, 10f * per, 1);
        }
    }
    /// <summary>
    /// 初始化子脚本
    /// </summary>
    protected void InitComponent()
    {
        //网格过滤器
        if (meshf == null)
        {
            meshf = base.gameObject.AddComponent<MeshFilter>();
        }

        //网格渲染器
        if (meshr == null)
        {
            meshr = base.gameObject.AddComponent<MeshRenderer>();
        }
    }
    /// <summary>
    /// 将list类上的毫米坐标转化成米坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        // Same millimetre-to-metre scaling as MMToMArray, returned as a new list.
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 vec = target[i];
            result.Add(new Vector3(vec.x / 1000.0f, vec.y / 1000.0f, vec.z / 1000.0f));
        }
        return result;
    }

    /// <summary>
    /// 将array类上的毫米坐标转化成米坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] result = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 vec = target[i];
            result[i] = new Vector3(vec.x / 1000.0f, vec.y / 1000.0f, vec.z / 1000.0f);
        }
        return result;
    }
}
