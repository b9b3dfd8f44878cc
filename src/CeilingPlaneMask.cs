/*
 * Builds a shadow-only slab over a ceiling outline so the ceiling casts shadows without being
 * drawn. Init grows the polygon stored by SetData and picks a height: the layer top, or the owning
 * manager's kit top if that is higher. It then adds flat faces at that height, sweeps a vertical
 * strip along each outline, and hands the combined millimetre geometry to InitMesh, which converts
 * it to metres. SetData must run before Init, since Init reads the polygon and the owner.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;
public class CeilingPlaneMask : HouseComBase
{
    public MeshFilter meshf { get; protected set; }
    public MeshRenderer meshr { get; protected set; }
    public CeilingPlaneMng belong_ { get; protected set; }
    public List<Vector2> polygon { get; protected set; }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Assigns the object to the layer named House when it wakes, before any mesh exists.
        gameObject.layer = LayerMask.NameToLayer("House");
    }
    public override void Init()
    {
        InitComponent();
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<List<Vector2>> list2 = ClipperHelper.Offset(new List<List<Vector2>>() { polygon }, 1,1);
        // Top of the layer in millimetres; the mask height never falls below it.
        int zhuangshigao = GetLayerStartHigh() + GetLayerHigh();
        float yheight = zhuangshigao;
        if (belong_ != null && belong_.kit != null) {
            // Tallest local bounds top among the kit's child meshes, in metres; starting at 0
            // means negative tops are ignored.
            float maxData = 0;
            MeshFilter[] components = belong_.kit.GetComponentsInChildren<MeshFilter>();
            for (int j = 0; j < components.Length; j++)
            {
                if (components[j] == null)
                {
                    continue;
                }
                if (components[j].mesh == null)
                {
                    continue;
                }
                float max = components[j].mesh.bounds.max.y;
                if (max > maxData) {
                    maxData = max;
                }
            }
            // Converts the metre bounds to millimetres, e.g. a kit top of 2.8 gives 2800, which is
            // then raised to the layer top if that is higher, say 2900.
            yheight = maxData * 1000;
            if (yheight < zhuangshigao) {
                yheight = zhuangshigao;
            }
        }
        // Lifts the slab 10 mm above the chosen height, so 2900 becomes 2910.
        yheight = yheight + 10;
        Vector3 p31 = Vector3.up;
        for (int i = 0; i < list2.Count; i++)
        {
            if (list2[i] == null)
            {
                continue;
            }
            // Adds the flat faces of each grown outline at yheight, facing up and with no holes,
            // into the shared vs and ts lists.
            PlaneMeshTool_.GetPlaneInfoUpDown(yheight, list2[i], new List<List<Vector2>>(),
                p31, ref vs, ref ts);
        }
        List<List<Vector3>> cs1 = V32Helper.Vector2ToVector3UpDown(list2, yheight);
        // Profile for the side strip: its length is (yheight - zhuangshigao) + 5, e.g. 2910 and
        // 2900 give a segment from (0, -15) to (0, 0).
        List<List<Vector2>> closed_pl = new List<List<Vector2>>() { new List<Vector2>() { new Vector2(0, -(yheight - zhuangshigao) - 5), new Vector2(0, 0) } };
        List<List<Vector2>> offset_closed = new List<List<Vector2>>();
        for (int i = 0; i < cs1.Count; i++)
        {
            List<Vector3> item = cs1[i];
            // Paths too short to sweep, and two-point paths whose ends coincide, give no strip.
            if (item.Count < 2)
            {
                continue;
            }
            if (item.Count == 2
                && GeometryHelper.CheckEqual(item[0], item[1]))
            {
                continue;
            }
            Vector3 p3 = p31;
            Vector3 p0 = Vector3.zero;
            Vector3 p1 = Vector3.zero;
            // Closes the loop so the sweep joins its last edge back to the first.
            if (!GeometryHelper.CheckEqual(item[0], item[item.Count - 1]))
            {
                item.Add(item[0]);
            }
            // For a closed loop the neighbours of the seam are the point before the closing point
            // and the second point, which the sweep uses at its start and end.
            if (GeometryHelper.CheckEqual(item[0], item[item.Count - 1]))
            {
                p0 = item[item.Count - 2];
                p1 = item[1];
            }
            else
            {
                p0 = item[0] - (item[1] - item[0]);
                p1 = item[item.Count - 1] - (item[item.Count - 2] - item[item.Count - 1]);
            }
            List<Vector3> vs0 = new List<Vector3>();
            List<int> ts0 = new List<int>();
            List<Vector2> uvs0 = new List<Vector2>();
            PathMeshHelper.GetMeshData(item, closed_pl, offset_closed, p3, p0, p1, ref vs0, ref ts0, ref uvs0);
            // Shifts the strip's triangle indices by the number of vertices already collected so
            // they point into the combined list; the strip's UVs are dropped.
            int offset = vs.Count;
            vs.AddRange(vs0);
            ts.AddRange(GeometryHelper.AddNumber(ts0, offset));
        }
        InitMesh(vs, ts);
        OnUpdateFinish();
    }
    public void SetData(List<Vector2> polygon, CeilingPlaneMng belong)
    {
        this.polygon = polygon;
        SetBelong(belong);
        belong_ = belong;
    }
    protected void InitMesh(List<Vector3> vs, List<int> ts)
    {
        // Reuses the filter's mesh; Clear runs before the new vertices are set so stale triangle
        // indices never refer past a shorter vertex array.
        if (meshf.mesh == null)
        {
            meshf.mesh = new Mesh();
        }
        meshf.mesh.Clear();
        // Vertices arrive in millimetres; MMToMArray divides by 1000, e.g. (1500, 2910, 0) becomes
        // (1.5, 2.91, 0).
        meshf.mesh.vertices = MMToMArray(vs);
        meshf.mesh.triangles = ts.ToArray();
        meshf.mesh.RecalculateBounds();
        meshf.mesh.RecalculateNormals();
        meshf.mesh.RecalculateTangents();
        // ShadowsOnly keeps the slab invisible while it still casts shadows.
        meshr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
        meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
    }
    protected void InitComponent()
    {
        // Adds the filter and renderer once; repeated Init calls reuse them.
        if (meshf == null)
        {
            meshf = gameObject.AddComponent<MeshFilter>();
        }
        if (meshr == null)
        {
            meshr = gameObject.AddComponent<MeshRenderer>();
        }
    }
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        // Returns a new list with every coordinate divided by 1000, leaving the input unchanged.
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 obj = target[i];
            result.Add(new Vector3(obj.x / 1000, obj.y / 1000, obj.z / 1000));
        }
        return result;
    }
    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] result = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 obj = target[i];
            result[i] = new Vector3(obj.x / 1000, obj.y / 1000, obj.z / 1000);
        }
        return result;
    }

}
