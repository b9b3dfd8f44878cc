/*
 * Builds an edge bar by sweeping a 2D profile along the paths of its owning NewCustomLineMng, with
 * round cap points at both ends. Init takes one of three routes: render model with custom light,
 * custom light found by a material lookup, or default material with no custom light. The InitMesh
 * overload with no arguments gathers the data, kit and line manager, picks the profile from the
 * data's type and par_string, and orients the paths before passing everything to the base
 * InitMesh. FindBortherMesh collects the edge bar of each cut line in the enclosing kit.
 */
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

public class NewEdgeBarMesh : NewPlanePathMesh
{
    /// <summary>
    /// Rebuilt from the data's type and par_string on each successful InitMesh call, and null until
    /// the first one.
    /// </summary>
    public EdgeBarProfileBase profile { get; private set; }

    public override void Init()
    {
        if (CheckHaveCustomLight())
        {
            if (CheckIsRenderModel())
            {
                DestroyHighlightEffect();
                InitMesh();
                Not_UNITY_WEBGL_InitRenderCustomLight();
            }
            else
            {
                // On this route, the mesh and its light are built inside the callback once the
                // material lookup runs it.
                FindMaterailLight(this, () => {
                    length = 1000;width = 1000;
                    InitMesh();
                    InitMeshLight();
                });
            }
        }
        else
        {
            DestroyHighlightEffect(); 
            CheckCreateProducts(1);
            FindMaterailDefault(this, () => {InitMesh();});
        }
    }

    private void InitMesh()
    {
        CEdgeBar data = GetDataRef<CEdgeBar>();
        NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
        NewCustomLineMng lineMng = GetBelong<NewCustomLineMng>();
        // If the data, kit or line manager is missing, nothing is built and profile keeps its
        // earlier value.
        if (data == null || kit == null || lineMng == null)
            return;
        
        List<List<Vector3>> paths = lineMng.GetPaths();
        if (paths == null)
            return;

        forward = kit.GetForward();
        
        List<Vector3> round_Mesh_prevs = lineMng.GetRoundPrve();
        List<Vector3> round_Mesh_Endxs = lineMng.GetRoundNext();
        
        profile = EdgeBarProfileBase.Get((EdgeBarProfileType)data.type, data.par_string);
        
        // When the line manager is not reversed, every path is reversed and the prev and next
        // round lists are swapped. That keeps each cap list attached to the same physical end of
        // the path.
        if (!lineMng.CheckIsReverse())
        {
            // Each path is copied before it is reversed, so the line manager's own lists are left
            // in their original order.
            List<List<Vector3>> temp = new List<List<Vector3>>();
            for (int i = 0; i < paths.Count; i++)
            {
                List<Vector3> lst = new List<Vector3>();
                lst.AddRange(paths[i]);
                lst.Reverse();
                temp.Add(lst);
            }
            paths = temp;
            List<Vector3> temp1 = round_Mesh_prevs;
            round_Mesh_prevs = round_Mesh_Endxs;
            round_Mesh_Endxs = temp1;
        }

        List<List<Vector2>> profilePaths = profile.GetPaths();
        List<List<Vector2>> profilePathsClosePol = profile.GetPathsClosePol();
        
        InitMesh(paths, profilePaths, profilePathsClosePol, round_Mesh_prevs, round_Mesh_Endxs);
    }
    
    /// <summary>
    /// Colour and intensity come from the edge bar data, using the plane defaults when the data has
    /// none.
    /// </summary>
    private void InitMeshLight()
    {
        CEdgeBar data = GetDataRef<CEdgeBar>();
        if (data == null)
            return;
        
        Color color = data.GetCustomLightColor(ConstCfg.default_color_plane);
        int intensity = data.GetCustomLightIntensity(ConstCfg.default_intensity_plane);
        InitMeshLight(color, intensity);
    }

    /// <summary>
    /// Each cut line of the enclosing kit adds its edge bar mesh if it has one. A missing cut line
    /// list returns null instead of an empty list.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> result = new List<NewCustomMesh>();
        NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
            return result;

        List<NewCustomCutLineMng> cutlMngs = kit.GetCutLines();
        if (cutlMngs == null)
            return null;
        
        for (int i = 0; i < cutlMngs.Count; i++)
        {
            NewCustomCutLineMng cutl = cutlMngs[i];
            if (cutl == null)
                continue;
            
            NewEdgeBarMesh mesh_t = cutl.GetEdgeBarMesh();
            if (mesh_t == null)
                continue;
            
            result.Add(mesh_t);
        }
        return result;
    }
    
    /// <summary>
    /// The render-model route uses the mesh's own custom light getters and the gt defaults, not the
    /// edge bar data.
    /// </summary>
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        if (CheckHaveCustomLight())
        {
            Color color = GetCustomLightColor(ConstCfg.default_color_gt);
            int intensity = GetCustomLightIntensity(ConstCfg.default_intensity_gt);
            Not_UNITY_WEBGL_InitRenderCustomLight(color, intensity);
        }
    }
}
