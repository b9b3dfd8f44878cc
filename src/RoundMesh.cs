/*
 * Builds the swept mesh along a custom line's paths from a round profile's cross sections and
 * closing polygons, and also reports neighbouring meshes and product area. Init first runs the
 * base setup and the product check, then builds the mesh only inside the default material lookup
 * callback, so the mesh and OnUpdateFinish follow that lookup. Which neighbours are reported
 * depends on the owner type: connected cut lines, or the closed lines of the owning room's parent.
 * The area report adds this mesh's area to a total keyed by its first product id.
 */
using Data.House;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class RoundMesh : PlanePathMesh
{
    public CPlaneCustomRound data { get; private set; }
    public CustomLineMng _belong { get; private set; }
    public override int plane_start_offset
    {
        get
        {
            if (_belong == null)
            {
                return 0;
            }
            return _belong.plane_start_offset;
        }
    }
    protected List<Vector3> prve { get; private set; }
    protected List<Vector3> next { get; private set; }
    protected List<List<Vector3>> singe_paths { get; private set; }
    public RoundMeshProfileBase profile { get; private set; }
    public void SetData(CPlaneCustomRound data, CustomLineMng _belong,
        List<List<Vector3>> paths, Vector3 belong_forward, RoundMeshProfileBase profile,
        List<Vector3> prve, List<Vector3> next)
    {
        this.data = data;
        SetBelong(_belong);
        this._belong = _belong;
        this.singe_paths = paths;
        this.forward = belong_forward;
        this.profile = profile;
        this.prve = prve;
        this.next = next;
    }
    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);
        CustomMesh.FindMaterailDefault(this, delegate ()
        {
            InitMesh();
            OnUpdateFinish();
        });
    }
    protected void InitMesh()
    {
        // Builds only while an update pass is marked and all inputs are set; otherwise the
        // previous mesh stays.
        if (!b_update_mng)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (singe_paths == null)
        {
            return;
        }
        if (profile == null)
        {
            return;
        }
        if (belong == null)
        {
            return;
        }
        // Cross sections come from GetPaths and closing polygons from GetPathsClosePol, and both
        // are passed on with the neighbouring point lists prve and next.
        List<List<Vector2>> closed_pl = profile.GetPaths();
        List<List<Vector2>> offset_closed = profile.GetPathsClosePol();
        InitMesh(singe_paths, closed_pl, offset_closed, prve, next);
    }
    /// <summary>
    /// Returns the plane record under data.round, or null when either level is missing.
    /// </summary>
    public override CSingeMesh GetCSingeMesh()
    {
        if (data == null)
        {
            return null;
        }
        if (data.round == null)
        {
            return null;
        }
        return data.round.plane;
    }
    public override object GetDataPrt()
    {
        if (data == null)
        {
            return null;
        }
        return data;
    }
    public override List<CustomMesh> FindBortherMesh()
    {
        // An owner of any other type gives an empty list; only a missing owner falls back to the
        // base lookup.
        if (belong != null)
        {
            List<CustomMesh> param = new List<CustomMesh>();
            if (belong is CustomCutLineMng)
            {
                CustomCutLineMng src = belong as CustomCutLineMng;
                if (src != null)
                {
                    // All round meshes of connected lines are added first, then all their kit
                    // roots in a second pass, so rounds precede roots in the result; lines missing
                    // either are skipped.
                    List<CustomCutLineMng> list = src.FindConnectedLines();
                    for (int i = 0; i < list.Count; i++)
                    {
                        CustomCutLineMng border_belong = list[i];
                        if (border_belong == null)
                        {
                            continue;
                        }
                        if (border_belong.round == null)
                        {
                            continue;
                        }
                        param.Add(border_belong.round);
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        CustomCutLineMng border_belong = list[i];
                        if (border_belong == null)
                        {
                            continue;
                        }
                        if (border_belong.kit == null)
                        {
                            continue;
                        }
                        if (border_belong.kit.root == null)
                        {
                            continue;
                        }
                        param.Add(border_belong.kit.root);
                    }
                }
            }
            else if (belong is CustomCloseLineMng)
            {
                CustomCloseLineMng src = belong as CustomCloseLineMng;
                if (src != null)
                {
                    // Walks from the closed line to its room and then to that room's owner,
                    // collecting the round mesh of every closed-line area there that has one.
                    var room_belong = src.belong_;
                    if (room_belong != null)
                    {
                        var border_form = room_belong.belong_;
                        if (border_form != null)
                        {
                            for (int i = 0; i < border_form.zdys_close.Count; i++)
                            {
                                CustomCloseLineAreaMesh border_belong = border_form.zdys_close[i];
                                if (border_belong == null)
                                {
                                    continue;
                                }
                                if (border_belong.line == null)
                                {
                                    continue;
                                }
                                if (border_belong.line.round == null)
                                {
                                    continue;
                                }
                                param.Add(border_belong.line.round);
                            }
                        }
                    }
                }
            }
            return param;
        }
        return base.FindBortherMesh();
    }
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        // Each level from data down to the first product must exist, or nothing is added.
        if (data == null)
        {
            return;
        }
        if (data.round == null)
        {
            return;
        }
        if (data.round.plane == null)
        {
            return;
        }
        if (data.round.plane.mb == null)
        {
            return;
        }
        if (data.round.plane.mb.products == null || data.round.plane.mb.products.Count == 0)
        {
            return;
        }
        if (data.round.plane.mb.products[0] == null)
        {
            return;
        }
        float area = this.GetArea();
        // Areas under 0.001 are ignored so near-empty meshes add no entries.
        if (area < 1e-3)
        {
            return;
        }
        // A null dictionary is replaced by a new one, which the caller sees through ref.
        if (dic == null)
        {
            dic = new Dictionary<long, float>();
        }
        long key = data.round.plane.mb.products[0].p_id;
        // Totals accumulate per product id: meshes with areas 2.5 and 1.0 under the same id leave
        // 3.5.
        if (dic.ContainsKey(key))
        {
            dic[key] += area;
        }
        else
        {
            dic.Add(key, area);
        }
    }
}
