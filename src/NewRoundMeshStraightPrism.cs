/*
 * Builds the curved side surface of a straight prism for one edge line, by sweeping a vertical
 * segment as tall as the prism along that line's 3D path. Init does the work inside the default
 * material lookup's callback: the owning line manager supplies the path and its winding, and the
 * prism manager above it supplies the forward vector and height. FindBortherMesh collects the
 * surfaces of the same prism's other lines, and GetBaoJiaInfo reports this surface's area for
 * pricing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewRoundMeshStraightPrism : NewPlanePathMesh
{
    public override void Init()
    {
        this.CheckCreateProducts(1);
        NewCustomMesh.FindMaterailDefault(this, () => {
            NewStraightPrismLineMng mng = this.GetBelong<NewStraightPrismLineMng>();
            if (mng == null)
            {
                return;
            }
            NewStraightPrismMng mng_billet = mng.GetBelong<NewStraightPrismMng>();
            if (mng_billet == null)
            {
                return;
            }
            List<Vector3> path = mng.GetPaths();
            if (path == null || path.Count < 2)
            {
                return;
            }
            this.forward = mng_billet.GetBelongForward();
            bool b_wise = mng.CheckIsWise();
            // Clockwise lines are reversed on a copy, because GetPaths hands back the line
            // manager's own stored list and reversing it in place would change that list.
            if (b_wise)
            {
                List<Vector3> temp = new List<Vector3>();
                temp.AddRange(path);
                temp.Reverse();
                path = temp;
            }
            int high = mng_billet.GetStraightPrismHigh();
            // The swept profile is one vertical segment from 0 to the prism height; a height of
            // 2400 gives (0,0)-(0,2400). The second profile list is left empty.
            List<List<Vector2>> vs = new List<List<Vector2>>() { new List<Vector2> { new Vector2(0, 0), new Vector2(0, high) } };
            List<List<Vector2>> vs2 = new List<List<Vector2>>();

            // Each end is extended by mirroring its neighbour across it: path[0]=(0,0,0) and
            // path[1]=(100,0,0) give start (-100,0,0), and the end point is built the same way.
            Vector3 start = path[0] - path[1] + path[0];
            Vector3 end = path[path.Count - 1] - path[path.Count - 2] + path[path.Count - 1];
            this.InitMesh(path, vs, vs2, start, end);
        });
    }

    /// <summary>
    /// 查找邻居mesh
    /// </summary>
    /// <returns></returns>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        // Returns an empty list when no prism manager is found above, but null when that prism has
        // no line list.
        List<NewCustomMesh> result = new List<NewCustomMesh>();
        NewStraightPrismMng mng = this.FindMngByParents<NewStraightPrismMng>();
        if (mng == null)
        {
            return result;
        }
        List<NewStraightPrismLineMng> mngs = mng.GetLinesMng();
        if (mngs == null)
        {
            return null;
        }
        for (int i = 0; i < mngs.Count; i++)
        {
            NewStraightPrismLineMng item = mngs[i];
            if (item == null)
            {
                continue;
            }
            NewPlaneMeshKitStraight kit = item.GetKit();
            if (kit != null)
            {
                // A line that has a kit contributes its root plane mesh only when CheckIsClear
                // returns true. A line without a kit contributes its round mesh instead.
                if (!kit.CheckIsClear())
                {
                    continue;
                }
                NewCustomRootPlaneMesh mesh = kit.GetZdyRoot();
                if (mesh == null)
                {
                    continue;
                }
                result.Add(mesh);
                continue;
            }
            NewRoundMeshStraightPrism round = item.GetRound();
            if (round == null)
            {
                continue;
            }
            result.Add(round);
        }
        return result;
    }

    /// <summary>
    /// Returns null unless a first product exists. The area is keyed by that product's p_id, and
    /// the modelling area dictionary stays empty.
    /// </summary>
    public OfferQuote.Systematic.Item GetBaoJiaInfo()
    {
        Data.House.Client.CPlane cplane = this.GetDataRef<Data.House.Client.CPlane>();
        if (cplane == null)
        {
            return null;
        }
        if (cplane.mb == null)
        {
            return null;
        }
        if (cplane.mb.products == null || cplane.mb.products.Count == 0)
        {
            return null;
        }
        if (cplane.mb.products[0] == null)
        {
            return null;
        }
        long p_id = cplane.mb.products[0].p_id;
        float area = this.GetArea();
        OfferQuote.Systematic.Item item = new OfferQuote.Systematic.Item()
        {
            All_SurfaceAreaDic = new Dictionary<long, float>(),
            All_ModellingAreaDic = new Dictionary<long, float>()
        };
        item.All_SurfaceAreaDic.Add(p_id, area);
        return item;
    }
}
