/*
 * Builds a raised-line mesh by sweeping a 2D cross-section from the CHornyLine data along 3D
 * paths. SetData stores the data, the owning line manager, the paths, the forward vector, the
 * rounded profile and the neighbour point lists. Init prepares one product and, once the default
 * material is found, runs InitMesh and then OnUpdateFinish. InitMesh shifts the profile outlines
 * by an offset taken from the rounded profile, reverses copies of the paths and hands everything
 * to the base InitMesh. SetYJXType changes the profile type and rebuilds the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

/***
* *******************************User************************************
            * 凸起线 mesh  输入 PlaneSlot 严格来说应该是 CustomLineSlot 因为需要经控制器中控制线条 
            * PlanePathKit -> PlanePathMesh -> CustomMesh  
            * *******依赖***********
            * 依赖 管理器  CustomLineMng  创建相关网格 
            * 依赖 信息  CHornyLine(外部数据类型，包含凸起线信息) ，CSingeMesh（继承 CHornyLine , 内部数据类型，可以表达 PlaneMeshKit 记录 的 路径 ） 
            * 依赖 材质管理器
            * *******Do***************
            * 添加表示凸起线的  GameObject
            * 添加一些属性
            * ******************************************************************
 */
public class HornyLineMesh : PlanePathMesh
{
    #region 数据
    public CHornyLine data { get; private set; }
    protected RoundMeshProfileBase round { get; private set; }
    public CustomLineMng _belong { get; private set; }
    /// <summary>
    /// Takes the owning line's offset; 0 when there is no owner.
    /// </summary>
    public override int plane_start_offset 
    {
        get
        {
            if(_belong == null)
            {
                return 0;
            }
            return _belong.plane_start_offset;
        }
    }

    /// <summary>
    /// 前一个圆角凸起信息
    /// </summary>
    protected List<Vector3> prve { get; private set; }
    /// <summary>
    /// 后一个圆角凸起信息
    /// </summary>
    protected List<Vector3> next { get; private set; }


    #endregion

    protected List<List<Vector3>> singe_paths { get; private set; }
    public YJXProfileBase profile { get; private set; }

    /// <summary>
    /// Paths and neighbour lists are stored by reference; callers pass copies when the paths are
    /// reversed.
    /// </summary>
    public void SetData(CHornyLine data, CustomLineMng _belong , List<List<Vector3>> paths, Vector3 belong_forward, List<Vector3> prve, List<Vector3> next, RoundMeshProfileBase round)
    {
        this.data = data;
        this.SetBelong(_belong);
        this._belong = _belong;
        this.singe_paths = paths;
        this.forward = belong_forward;
        this.round = round;
        this.prve = prve;
        this.next = next;
    }

    /// <summary>
    /// The mesh is built inside the material callback, so it waits until the default material
    /// lookup completes.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);

        FindMaterailDefault(this, 
            delegate
            { 
                InitMesh();
                OnUpdateFinish();
            }
        );
    }

    protected void InitMesh()
    {
        // Builds only while an update is pending; SetYJXType sets the flag before re-running Init.
        if (!b_update_mng) return;
        if (data == null) return;
        if (singe_paths == null) return;
        if (belong == null) return;
        // The profile is rebuilt from data.type and par_string on every build, so a new type takes
        // effect on the next Init.
        profile = YJXProfileBase.Get(data.type, data.par_string);

        List<List<Vector2>> paths = profile.GetPaths();
        List<List<Vector2>> closepoints = profile.GetPathsClosePol();

        float w = profile.GetX();
        float h = profile.GetY();

        Vector2 offset = Vector2.zero;
        // Width and height are rounded to whole numbers before the offset lookup, e.g. 12.6 × 4.4
        // becomes 13 × 4; with no rounded profile the outlines stay unshifted.
        if (round != null)
        {
            offset = round.GetHornyLineDPos(data.pos ,  Mathf.RoundToInt(w) , Mathf.RoundToInt(h));
        }

        #region paths
        // The shifted points go into new lists, so the lists returned by the profile are never
        // modified.
        List<List<Vector2>> tmp = new List<List<Vector2>>();
        for (int i = 0; i < paths.Count; i++)
        {
            List<Vector2> tmp_path = new List<Vector2>();
            for (int j = 0; j < paths[i].Count; j++)
            {
                tmp_path.Add(paths[i][j] + offset);
            }
            tmp.Add(tmp_path);
        }
        paths = tmp;
        #endregion

        #region close 
        List<List<Vector2>> tmpp = new List<List<Vector2>>();
        for (int j = 0; j < closepoints.Count; j++)
        {
            List<Vector2> ope_tmp = new List<Vector2>();
            for (int k = 0; k < closepoints[j].Count; k++)
            {
                ope_tmp.Add(closepoints[j][k] + offset);
            }
            tmpp.Add(ope_tmp);
        }
        closepoints = tmpp;
        #endregion

        List<List<Vector3>> paths_hornys = new List<List<Vector3>>();
        List<Vector3> next = this.next;
        List<Vector3> prve = this.prve;
        // Each path is copied and reversed again here; for ceiling-like planes the caller already
        // reversed the paths, so for those the sweep runs in the original point order.
        for (int i = 0; i < singe_paths.Count; i++)
        {
            List<Vector3> tmpp_k = new List<Vector3>();
            tmpp_k.AddRange(singe_paths[i]);
            tmpp_k.Reverse();
            paths_hornys.Add(tmpp_k);
        }

        // Passes next before prve, which is the reverse of the order SetData takes them in.
        InitMesh(paths_hornys, paths, closepoints , next, prve);



    }

    public override CSingeMesh GetCSingeMesh()
    {
        return data;
    }

    public override object GetDataPrt()
    {
        return data;
    }

    /// <summary>
    /// Collects raised lines with the same pos: under a cut line, from every connected line; under
    /// a closed line, from every closed area of the area's owner. The result can include this mesh,
    /// and any other owner type gives an empty list.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        if(belong != null && data != null)
        {
            List<CustomMesh> res = new List<CustomMesh>();
            if (belong is CustomCutLineMng)
            {
                CustomCutLineMng line = belong as CustomCutLineMng;
                if (line != null)
                {
                    List<CustomCutLineMng> lines = line.FindConnectedLines();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        CustomCutLineMng ln = lines[i];
                        if (ln == null) continue;
                        for (int j = 0; j < ln.hornys.Count; j++)
                        {
                            if (ln.hornys[j] == null || ln.hornys[j].data == null) continue;
                            if (ln.hornys[j].data.pos == this.data.pos)
                            {
                                res.Add(ln.hornys[j]);
                            }
                        }
                    }
                }
            }
            else if(belong is CustomCloseLineMng)
            {
                CustomCloseLineMng line = belong as CustomCloseLineMng;
                if (line != null)
                {
                    if(line.belong_ != null)
                    {
                        if(line.belong_.belong_ != null)
                        {
                            for (int i = 0; i < line.belong_.belong_.zdys_close.Count; i++)
                            {
                                CustomCloseLineAreaMesh ln = line.belong_.belong_.zdys_close[i];
                                if (ln == null || ln.line == null) continue;
                                for (int j = 0; j < ln.line.hornys.Count; j++)
                                {
                                    if (ln.line.hornys[j] == null || ln.line.hornys[j].data == null) continue;
                                    if (ln.line.hornys[j].data.pos == this.data.pos)
                                    {
                                        res.Add(ln.line.hornys[j]);
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
            return res;
        }
        return base.FindBortherMesh();
    }

    /// <summary>
    /// 仅去凸起线的组件模式
    /// </summary>
    public bool SetYJXType(long t)
    {
        // Returns false when there is no data; otherwise it returns SetJXType's result, and only
        // on success does it mark an update and rebuild the mesh through Init.
        if(data == null)
        {
            return false;
        }
        bool res = data.SetJXType(t);
        if (res)
        {
            b_update_mng = true;
            Init();
        }
        return res;
    }


}
