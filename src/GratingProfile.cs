/*
 * Builds a grating cross-section from a product component's stored profile data, or from the
 * default subclass when no component is found. Get looks a component up only for a positive type,
 * and SetData stores the type, parameter string and fill range before calling Init. Parameters are
 * held both as par_string and as the dic_par map, and SetParameter edits the map and rewrites the
 * string. The product profile lays its start piece, repeated middle pieces and end piece side by
 * side along x, starting at start_fill_pos.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using System.Linq;


public class GratingProfileBase : ProfileBase
{
    /// <summary>
    /// Integer parameters by name. SetParameter changes only keys that are already present, so the
    /// key set comes from Parsing.
    /// </summary>
    protected Dictionary<string, int> dic_par = new Dictionary<string, int>();

    protected long type;
    protected int start_fill_pos;
    protected int end_fill_pos;

    /// <summary> 类型，解析参数 </summary>
    public static GratingProfileBase Get(long type, string par_string,int start_fill_pos,int end_fill_pos)
    {
        GratingProfileBase re = null;
        BelraDor.BasicComponent bc = null;
        if (type > 0)
            bc = SceneInterfaceFunHelper.GetBasicComponent(type);
        if (bc == null)
        {
            re = new GratingProfileDefault();
        }
        else
        {
            re = new GratingProfileProduct(bc);
        }

        if (re == null)
        {
            re = new GratingProfileDefault();
        }
        re.SetData(type, par_string,start_fill_pos,end_fill_pos);
        return re;
    }

    protected void SetData(long type, string par_string, int start_fill_pos, int end_fill_pos)
    {
        this.type = type;
        this.par_string = par_string;
        this.start_fill_pos = start_fill_pos;
        this.end_fill_pos = end_fill_pos;
        Init();
    }

    public Dictionary<string,int> GetParameterDic()
    {
        return dic_par;
    }


    public string GetParameterString()
    {
        return par_string;
    }


    /// <summary>
    /// Each entry ends with a comma, so {a:3, b:4} yields "a=3,b=4," with a trailing comma. A null
    /// or empty map yields an empty string.
    /// </summary>
    protected static string ToParameterString(Dictionary<string,int> dic)
    {
        string re = "";
        if (dic == null)
            return re;
        foreach (var kv in dic)
        {
            re += kv.Key + "=" + kv.Value.ToString() + ",";
        }
        return re;
    }

    /// <summary>
    /// Returns false for a null map or an unknown key. Otherwise it updates the value and rebuilds
    /// par_string, but does not regenerate paths.
    /// </summary>
    public bool SetParameter(string key, int v)
    {
        if (dic_par == null)
            return false;
        if (!dic_par.ContainsKey(key))
            return false;
        dic_par[key] = v;
        par_string = ToParameterString(dic_par);
        return true;
    }
}

public class GratingProfileDefault : GratingProfileBase
{

}





public class GratingProfileProduct : GratingProfileBase
{
    BelraDor.BasicComponent compontentConfig = null;
    Grating.GratingProfileData pathpro;
    List<Vector2> path_start = new List<Vector2>();
    List<Vector2> path_ps = new List<Vector2>();
    List<Vector2> path_end = new List<Vector2>();

    /// <summary>
    /// Reads the component's JSON profile file into pathpro. A null component leaves pathpro null,
    /// and TakePaths then adds no path.
    /// </summary>
    public GratingProfileProduct(BelraDor.BasicComponent compontentConfig)
    {
        this.compontentConfig = compontentConfig;
        if (this.compontentConfig != null)
        {
            pathpro = ZalreRen.JsonHelper.ConvertClass<Grating.GratingProfileData>(
                CommFun.CommFuns.ReadJson(
                    CommFun.CommFuns.GetFileLoadOutPath(
                        CommFun.CommFuns.GetComponentPath(compontentConfig, true)
                        )
                    )
                );
        }
    }

    /// <summary>
    /// Starts from an empty map every time. An empty string takes its defaults from the profile
    /// data and writes them back into par_string; otherwise each value is parsed, and one that
    /// int.TryParse rejects is stored as 0.
    /// </summary>
    protected override void Parsing()
    {
        dic_par = new Dictionary<string, int>();
        if (par_string == "" || par_string == null)
        {
            dic_par = Grating.Helper.GetDefaultPar(pathpro);
            par_string = ToParameterString(dic_par);
        }
        else
        {
            Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
            foreach (var kv in maps)
            {
                if (!dic_par.ContainsKey(kv.Key))
                {
                    int v = 0;
                    int.TryParse(kv.Value, out v);
                    dic_par.Add(kv.Key, v);
                }
            }
        }
    }

    protected override void TakePaths()
    {
        paths.Clear();
        if (pathpro == null)
            return;
        // ToPolygon fills the three piece outlines through the ref lists, and their x extents give
        // each piece's width.
        Grating.Helper.ToPolygon(pathpro, dic_par,
            ref path_start,
            ref path_ps,
            ref path_end);

        float start_min_x = GeometryHelper.GetMinX(path_start);
        float start_max_x = GeometryHelper.GetMaxX(path_start);
        float start_wid = start_max_x - start_min_x;

        float ps_min_x = GeometryHelper.GetMinX(path_ps);
        float ps_max_x = GeometryHelper.GetMaxX(path_ps);
        float ps_wid = ps_max_x - ps_min_x;

        float end_min_x = GeometryHelper.GetMinX(path_end);
        float end_max_x = GeometryHelper.GetMaxX(path_end);
        float end_wid = end_max_x - end_min_x;



        float pattern_wid = start_wid + ps_wid + end_wid;

        //按图素宽度进行填充计算
        float tc_wid = end_fill_pos - start_fill_pos;

        float cur_pos = start_fill_pos;
        List<Vector2> path = new List<Vector2>();
        // When one start, one middle and one end piece together are wider than the fill span,
        // exactly one of each is laid down.
        if (pattern_wid > tc_wid)
        {
            // Each piece's points are shifted right by cur_pos with y unchanged, and the cursor
            // then advances by that piece's width.
            AddToList(path, path_start, new Vector2(cur_pos, 0));
            cur_pos += start_wid;

            AddToList(path, path_ps, new Vector2(cur_pos, 0));
            cur_pos += ps_wid;

            AddToList(path, path_end, new Vector2(cur_pos, 0));
        }
        else
        {
            AddToList(path, path_start, new Vector2(cur_pos, 0));
            cur_pos += start_wid;

            // Middle copies fill the span left after the start and end pieces, and the loop runs
            // count rounded up times. For example, span 100 with start 10, end 10 and middle 30
            // gives count 2.67, so 3 copies are placed and the pieces reach 110.
            float count = (tc_wid - start_wid - end_wid) / ps_wid;
            for (int i = 0; i < count; i++)
            {
                AddToList(path, path_ps, new Vector2(cur_pos, 0));
                cur_pos += ps_wid;
            }
            AddToList(path, path_end, new Vector2(cur_pos, 0));
        }
        paths.Add(path);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        // Adds the same list objects that paths holds, so both contain the identical outline.
        paths_close_pol.AddRange(paths);
    }

    private static void AddToList(List<Vector2> paths,List<Vector2> target,Vector2 dpos)
    {
        if (paths == null || target == null)
            return;
        for (int i = 0; i < target.Count; i++)
            paths.Add(target[i] + dpos);
    }

    /// <summary>
    /// Lowest y over the three pieces as last filled by TakePaths; GetMaxOffset returns the
    /// matching highest y.
    /// </summary>
    public float GetMinOffset()
    {
        float min_start = GeometryHelper.GetMinY(path_start);
        float min_ps = GeometryHelper.GetMinY(path_ps);
        float min_end = GeometryHelper.GetMinY(path_end);
        return Mathf.Min( min_start, min_ps,min_end);
    }

    public float GetMaxOffset()
    {
        float max_start = GeometryHelper.GetMaxY(path_start);
        float max_ps = GeometryHelper.GetMaxY(path_ps);
        float max_end = GeometryHelper.GetMaxY(path_end);
        return Mathf.Max(max_start, max_ps, max_end);
    }
}
