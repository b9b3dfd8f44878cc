/*
 * Builds a round light-strip mesh from the owning line manager's 3D paths, neighbour points and
 * profile light paths. When the manager reports a reversal, each path is reversed on a copy and
 * the previous and next neighbour lists are swapped. In render mode, it builds the mesh from the
 * unchanged profile and applies the plane's custom light. Otherwise it shifts each profile path's
 * first point by ten times the light intensity, builds the mesh from that, and tints the Light
 * material with the custom colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewRoundLightMesh : NewPlanePathMesh
{
    public override void Init()
    {
        // The size is set before the null checks, so these values stand even when Init returns
        // early.
        length = 1000;
        width = 1000;
        Data.House.Client.CPlane ceiling = GetDataRef<Data.House.Client.CPlane>();
        NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
        NewCustomLineMng linemng = GetBelong<NewCustomLineMng>();
        if (ceiling == null || kit == null || linemng == null) { return; }
        RoundMeshProfileBase t = linemng.GetRoundMeshProfileBase();
        if (t == null)
        { return; }
        List<List<Vector3>> paths_nomove = linemng.GetPaths();
        if (paths_nomove == null)
        { return; }
        forward = kit.GetForward();
        List<Vector3> prev = linemng.GetRoundPrve();
        List<Vector3> next = linemng.GetRoundNext();

        #region 检测反转
        if (linemng.CheckIsReverse())
        {
            // Each path is reversed on a new list, so the manager's own paths are left unchanged.
            List<List<Vector3>> newpaths = new List<List<Vector3>>();
            for (int i = 0; i < paths_nomove.Count; i++)
            {
                List<Vector3> np = new List<Vector3>();
                np.AddRange(paths_nomove[i]);
                np.Reverse();
                newpaths.Add(np);
            }
            paths_nomove = newpaths;

            //再保存前后端点
            List<Vector3> list3 = prev;
            // Reversing the direction swaps which end comes first, so the neighbour lists swap
            // with it.
            prev = next;
            next = list3;
        }
        #endregion


        List<List<Vector2>> light_2 = t.GetLightPaths();

        List<List<Vector2>> light2_mesh = new List<List<Vector2>>();
        if (CheckIsRenderModel())
        {
            InitMesh(paths_nomove, light_2, light2_mesh, prev, next);
            Not_UNITY_WEBGL_InitRenderCustomLight();
        }
        else
        {
            //自定义灯光
            Color l_color = ceiling.GetCustomLightColor(ConstCfg.default_color_L);
            int l_intensity = ceiling.GetCustomLightIntensity(ConstCfg.default_intensity_L);
            // The intensity is clamped to at least 1, so the smallest shift is 10; intensity 3
            // shifts the first profile point by 30 in x.
            if (l_intensity < 1)
            { l_intensity = 1; }
            //偏移
            if (light_2.Count != 0)
            {
                List<List<Vector2>> light2 = new List<List<Vector2>>();
                for (int i = 0; i < light_2.Count; i++)
                {
                    // Empty profile paths are dropped, and the rest are copied so that shifting
                    // the first point leaves the profile's own lists unchanged.
                    if (light_2[i] != null && light_2[i].Count != 0)
                    {
                        List<Vector2> l2 = new List<Vector2>();
                        l2.AddRange(light_2[i]);
                        l2[0] = l2[0] + new Vector2(l_intensity * 10, 0);
                        light2.Add(l2);
                    }
                }
                //生成
                InitMesh(paths_nomove, light2, light2_mesh, prev, next);
            }
            // The material and colour are applied even when there are no light paths and no mesh
            // was built.
            meshr.sharedMaterial = Resources.Load<Material>("Materials/Light");
            meshr.material.color = l_color;
            meshb.enabled = false;
        }
    }
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        Data.House.Client.CPlane p = GetDataRef<Data.House.Client.CPlane>();
        if (p == null) { return; }
        // The custom light is applied only when the plane has one set.
        if (p.CheckHaveCustomLight())
        {
            Color c = p.GetCustomLightColor(ConstCfg.default_color_L);
            int i = p.GetCustomLightIntensity(ConstCfg.default_intensity_L);
            Not_UNITY_WEBGL_InitRenderCustomLight(c, i);
        }
    }
}
