/*
 * Builds an emissive flat mesh over a room's outline for fill lighting. SetData has to come before
 * Init to supply the outline, facing and light settings. Init shrinks the outline inward and picks
 * a height just above the room's ceiling meshes or layer top. It then has PlaneMeshTool_ build a
 * flat mesh at that height, and InitMesh uploads it in metres with an emissive material.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewRoomRenderFillLight : NewMngBase
{
    public MeshFilter meshf { get; protected set; }
    public MeshRenderer meshr { get; protected set; }
    public List<Vector2> polygon { get; protected set; }
    public Render.LightFillInfo filllight { get; protected set; }
    public Vector3 forward { get; protected set; }
    bool b_check = true;
    void Update()
    {
    }

    public void Init()
    {
        InitComponent();

        gameObject.layer = LayerMask.NameToLayer("House");
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();

        //产生新的Polygon
        List<List<Vector2>> pols2 = ClipperHelper.Offset(new List<List<Vector2>>() { polygon }, -200);

        //找房间高度
        NewHouseOneLayerMng housemng = FindMngByParents<NewHouseOneLayerMng>();
        // The outline has already been inset by 200 units. These early returns leave the
        // components from InitComponent in place but build no mesh.
        if (housemng == null)
        {
            return;
        }

        NewRoomMng roommng = GetBelong<NewRoomMng>();
        if (roommng == null)
        {
            return;
        }

        NewCeilingPlaneMng plane = roommng.GetCeilingPlaneMng();
        if (plane == null)
        {
            return;
        }

        NewPlaneMeshKitUpDownCeiling kit = plane.GetKit();
        if (kit == null)
        {
            return;
        }

        // Heights are in mm. The highest local top of any ceiling kit mesh, converted from metres,
        // is used when it is above the layer top, and 5 is then added. Example: start 0, height
        // 2800 and a kit top of 2.9 m give 2905; a kit top of 2.5 m gives 2805.
        int room_height = housemng.GetLayerStartHeight() + housemng.GetLayerHeight();
        float max_height = room_height;
        float local_up = 0;
        MeshFilter[] meshes = kit.GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < meshes.Length; i++)
        {
            if (meshes[i] == null) continue;
            if (meshes[i].mesh == null) continue;
            float max_y = meshes[i].mesh.bounds.max.y;
            if (max_y > local_up)
            {
                local_up = max_y;
            }
        }
        max_height = local_up * 1000;

        if (max_height < room_height)
        {
            max_height = room_height;
        }
        max_height += 5;

        Vector3 forward = this.forward;
        for (int i = 0; i < pols2.Count; i++)
        {
            if (pols2[i] == null) continue;
            PlaneMeshTool_.GetPlaneInfoUpDown(max_height, pols2[i], new List<List<Vector2>>(), forward, ref vs, ref ts);
        }

        InitMesh(vs, ts);
    }

    public void SetData(List<Vector2> polygon, Vector3 forward, Render.LightFillInfo filllight)
    {
        this.polygon = polygon;
        this.forward = forward;
        this.filllight = filllight;
    }

    protected void InitMesh(List<Vector3> vs, List<int> ts)
    {
        // Vertices arrive in mm and are divided by 1000. Clear runs first so the old triangles
        // can't index past the new vertex array.
        if (meshf.mesh == null)
        {
            meshf.mesh = new Mesh();
        }

        meshf.mesh.Clear();
        meshf.mesh.vertices = MMToMArray(vs);
        meshf.mesh.triangles = ts.ToArray();

        meshf.mesh.RecalculateBounds();
        meshf.mesh.RecalculateNormals();
        meshf.mesh.RecalculateTangents();

        // The emissive strip is drawn and casts no shadows.
        meshr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        //填光体材质Emissive
        if (filllight != null)
        {
            // Emission strength is ten times the percentage and color defaults to white. Without
            // fill light data the renderer keeps its current material.
            float power = filllight.percentage;
            Color color = Color.white;
            if (filllight.color != null)
            {
                color = filllight.color.ToUnityEngineColor();
            }
            meshr.sharedMaterial = MaterialManager.Instance.GetEmissiveMater(color, 10.0f * power, 1.0f);
        }
    }

    protected void InitComponent()
    {
        if (meshf == null)
        {
            meshf = gameObject.AddComponent<MeshFilter>();
        }
        if (meshr == null)
        {
            meshr = gameObject.AddComponent<MeshRenderer>();
        }
    }

    /// <summary>
    /// Divides each component by 1000, converting mm to metres.
    /// </summary>
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        List<Vector3> ls = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 v = target[i];
            ls.Add(new Vector3(v.x / 1000, v.y / 1000, v.z / 1000));
        }
        return ls;
    }

    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] vs = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 v = target[i];
            vs[i] = new Vector3(v.x / 1000, v.y / 1000, v.z / 1000);
        }
        return vs;
    }
}
