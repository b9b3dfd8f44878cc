/*
 * Builds scaled copies of a product's outline polygons for the PXProfileBase hooks it overrides.
 * The constructor loads the component's JSON outline once, keeping its source size in oldw/oldh
 * and its polygons in pol. Parsing reads the target w/h from par_string. TakePaths and
 * TakePathsClosePol then copy pol, scale each copy by w/oldw and h/oldh, and store the result. The
 * default parameter string is the source size, so an empty par_string gives a scale of 1. SetX and
 * SetY change the size and rewrite par_string, but do not rebuild the stored paths themselves.
 */
using System.Collections.Generic;
using CommFun;
using ZalreRen;
using BelraDor;
using PathProfile;
using UnityEngine;

public class PXProfileProduct : PXProfileBase
{
    private const string key_w="w";
    private const string key_h="h";

    private BasicComponent compontentConfig;

    private PathProfileData pathpro;

    /// <summary>
    /// 地形多边形数据
    /// </summary>
    private List<List<Vector2>> pol;

    /// <summary>
    /// x尺寸
    /// </summary>
    private int w=50;

    /// <summary>
    /// y尺寸
    /// </summary>
    private int h=50;

    /// <summary>
    /// 原始数据x尺寸
    /// </summary>
    private int oldw=50;

    /// <summary>
    /// 原始数据y尺寸
    /// </summary>
    private int oldh=50;

    public PXProfileProduct()
    {
    }

    public PXProfileProduct(BasicComponent compontentConfig)
    {
        this.compontentConfig = compontentConfig;
        // With no config, or no outline loaded, pol stays null and both path builders return empty
        // lists, while w, h, oldw and oldh keep their initial 50.
        if (this.compontentConfig != null)
        {
            pathpro = JsonHelper.ConvertClass<PathProfileData>(
                CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true))));
            if (pathpro != null)
            {
                oldw = pathpro.w;
                oldh = pathpro.h;
                pol = Helper.ToPolygon(pathpro);
            }
        }
    }

    /// <summary>
    /// 获取默认参数
    /// </summary>
    /// <returns></returns>
    protected override string DefaultString()
    {
        return ToParmeterString(oldw, oldh);
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected override void Parsing()
    {
        // A key that is missing leaves w or h at its current value; a value that fails to parse
        // sets it to 0 through int.TryParse, which collapses that axis in Zoom.
        if (par_string == "" || par_string == null)
            par_string = DefaultString();

        foreach (var ii in StringHelper.GetMaps(par_string))
        {
            if (ii.Key == key_w)
            {
                int.TryParse(ii.Value, out w);
            }
            else if (ii.Key == key_h)
            {
                int.TryParse(ii.Value, out h);
            }
        }
    }

    /// <summary>
    /// 获取开口轮廓
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        if (pol == null) return;

        List<List<Vector2>> new_po=new List<List<Vector2>>();

        for (int i = 0; i < pol.Count; i++)
        {
            List<Vector2> point = pol[i];

            List<Vector2> new_point = new List<Vector2>();

            for (int j = 0; j < point.Count; j++)
            {
                Vector2 item = point[j];
                new_point.Add(new Vector2(item.x,item.y));
            }
            // Repeats the first vertex so the open path ends where it started; the closed list
            // does not do this.
            if (new_point.Count > 0)
                new_point.Add(new_point[0]);

            new_po.Add(new_point);
        }
        
        
        // Scaling works on the fresh copies, so pol keeps the source coordinates and repeated
        // builds never compound the zoom.
        Zoom(new_po);
        paths = new_po;
    }

    /// <summary>
    /// 获取封闭轮廓
    /// </summary>
    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        if (pol == null) return;

        List<List<Vector2>> new_po=new List<List<Vector2>>();

        for (int i = 0; i < pol.Count; i++)
        {
            List<Vector2> point = pol[i];

            List<Vector2> new_point = new List<Vector2>();

            for (int j = 0; j < point.Count; j++)
            {
                Vector2 item = point[j];
                new_point.Add(new Vector2(item.x,item.y));
            }

            new_po.Add(new_point);
        }
        Zoom(new_po);
        paths_close_pol = new_po;
    }

    /// <summary>
    /// 比例缩放
    /// </summary>
    private void Zoom(List<List<Vector2>> target)
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            Zoom(target[i]);
        }
    }

    /// <summary>
    /// 比例缩放
    /// </summary>
    private void Zoom(List<Vector2> target)
    {
        if (target == null) return;
        // A zero source size would divide by zero, so the points are left unscaled.
        if (oldw == 0 || oldh == 0) return;
        
        // Example: oldw=200, w=100, oldh=50, h=100 gives zoomx 0.5 and zoomy 2, so (40,10) becomes
        // (20,20).
        float zoomx = w * 1f / oldw;
        float zoomy = h * 1f / oldh;

        for (int i = 0; i < target.Count; i++)
        {
            Vector2 v=target[i];
            Vector2 newv = new Vector2(v.x*zoomx, v.y*zoomy);
            
            target[i] = newv;
        }
    }

    #region get or set
    public override float GetX()
    {
        return w;
    }

    public override float GetY()
    {
        return h;
    }

    public override string SetX(int x)
    {
        w = x;
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        h = y;
        par_string = DataToString();
        return par_string;
    }
    
    #endregion

    /// <summary>
    /// 参数转参数字符串
    /// </summary>
    /// <returns></returns>
    protected override string DataToString()
    {
        return ToParmeterString(w, h);
    }
    
    /// <summary>
    /// 参数转参数字符串
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <returns></returns>
    public static string ToParmeterString(int w,int h)
    {
        // Example: w=120, h=80 gives "w=120,h=80", the key=value form that Parsing splits with
        // StringHelper.GetMaps.
        return $"{key_w}={w},{key_h}={h}";
    }
}
