/*
 * Builds a swept profile mesh along the paths of its custom line, finds neighbouring meshes
 * through the kit's cut lines, and adds its area to a per-product total. Init defers the build to
 * the FindMaterailDefault callback. There the kit, line manager, profile and paths are read,
 * flipped if the line is reversed, and passed to InitMesh with the end neighbours.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewRoundMesh : NewPlanePathMesh
{   

    public override void Init()
    {
        CheckCreateProducts(1);
        FindMaterailDefault(this, () =>
        {
            NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
            NewCustomLineMng lineMng = GetBelong<NewCustomLineMng>();
            // If the kit, line manager, profile or paths is missing, the callback returns and no
            // mesh is built.
            if (kit == null || lineMng == null)
            {
                return;
            }
            RoundMeshProfileBase profile = lineMng.GetRoundMeshProfileBase();
            if (profile == null)
            {
                return;
            }
            List<List<Vector3>> paths = lineMng.GetPaths();
            if (paths == null)
            {
                return;
            }
            this.forward = kit.GetForward();
            List<Vector3> pre = lineMng.GetRoundPrve();
            List<Vector3> next = lineMng.GetRoundNext();
            // For a reversed line each path is copied before reversing, so the line manager's own
            // lists keep their order. pre and next are swapped because the two ends trade places.
            if (lineMng.CheckIsReverse())
            {
                List<List<Vector3>> paths1 = new();
                for (int i = 0; i < paths.Count; i++)
                {
                    List<Vector3> temp = new();
                    temp.AddRange(paths[i]);
                    temp.Reverse();
                    paths1.Add(temp);
                }
                paths = paths1;
                List<Vector3> pre1 = pre;
                pre = next;
                next = pre1;
            }
            List<List<Vector2>> profile_paths = profile.GetPaths();
            List<List<Vector2>> profile_paths_close = profile.GetPathsClosePol();
            InitMesh(paths, profile_paths, profile_paths_close, pre, next);
        });
    }

    /// <summary>
    /// Collects neighbours from the kit's cut lines. A cut line with its own kit contributes that
    /// kit's root mesh only when CheckIsClear is true, and one without a kit contributes its round
    /// mesh. Returns an empty list when there is no kit, but null when GetCutLines returns null.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> temp = new();
        NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
        if(kit == null)
        {
            return temp;
        }
        List<NewCustomCutLineMng> cutLine = kit.GetCutLines();
        if(cutLine == null)
        {
            return null;
        }
        for (int i = 0; i < cutLine.Count; i++)
        {
            NewCustomCutLineMng tempMng = cutLine[i];
            if(tempMng == null)
            {
                continue;
            }
            NewPlaneMeshKit tempKit = tempMng.GetKit();
            if(tempKit != null)
            {
                if (tempKit.CheckIsClear())
                {
                    NewCustomRootPlaneMesh mesh1 = tempKit.GetZdyRoot();
                    if (mesh1 == null)
                        continue;
                    temp.Add(mesh1);
                }
            }
            else
            {
                NewRoundMesh round = tempMng.GetRound();
                if (round == null)
                    continue;
                temp.Add(round);
            }
        }
        return temp;
    }

    /// <summary>
    /// Adds this mesh's area to dic under the first product's p_id, creating dic if it is null. Two
    /// meshes of the same product with areas 1.5 and 2 leave 3.5. Missing data or an area below
    /// 0.001 adds nothing.
    /// </summary>
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        Data.House.Client.CPlane plane = GetDataRef<Data.House.Client.CPlane>();
        if (plane == null)
        {
            return;
        }
        if (plane.mb == null)
        {
            return;
        }
        if (plane.mb.products == null || plane.mb.products.Count == 0)
        {
            return;
        }
        if(plane.mb.products[0] == null)
        {
            return;
        }
        float area = GetArea();
        if (area < 0.001f)
        {
            return;
        }
        if (dic == null)
        {
            dic = new();
        }
        long p_id = plane.mb.products[0].p_id;
        if (dic.ContainsKey(p_id))
        {
            dic[p_id] += area;
        }
        else
        {
            dic.Add(p_id, area);
        }
    }
}
