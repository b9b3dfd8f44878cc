using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 折线铺贴中的拐角基类
/// </summary>
public class ChamferingBase
{
    /// <summary>
    /// 类型
    /// </summary>
    protected Data.Common.ChamferingType type;
    /// <summary>
    /// 参数
    /// </summary>
    protected string par_string;
    
    /// <summary>
    /// 路径点集合
    /// </summary>
    protected List<Vector2> paths = new List<Vector2>();
    /// <summary>
    /// 前方点
    /// </summary>
    public Vector2 prve { get; protected set; }
    /// <summary>
    /// 自身点
    /// </summary>
    public Vector2 point { get; protected set; }
    /// <summary>
    /// 后方点
    /// </summary>
    public Vector2 next { get; protected set; }

    /// <summary>
    /// 获取拐角
    /// </summary>
    /// <param name="type">拐角类型</param>
    /// <param name="par_string">参数</param>
    /// <param name="prve">前方点</param>
    /// <param name="point">自身点</param>
    /// <param name="next">后方点</param>
    /// <returns></returns>
    public static ChamferingBase Get(Data.Common.ChamferingType type, string par_string, Vector2 prve, Vector2 point, Vector2 next)
    {
        // An unknown type falls back to ChamferingNone, so the result is never null.
        ChamferingBase result = null;
        switch (type)
        {
            case Data.Common.ChamferingType.none: result = new ChamferingNone(); break;
            case Data.Common.ChamferingType.arc: result = new ChamferingArc(); break;
            case Data.Common.ChamferingType.arc_un: result = new ChamferingArcUn(); break;
            case Data.Common.ChamferingType.cut: result = new ChamferingCut(); break;
            case Data.Common.ChamferingType.orthogonal: result = new ChamferingOrthogonal(); break;
        }
        if (result == null) result = new ChamferingNone();
        // SetData runs Parsing and then TakePaths, so paths are ready once Get returns.
        result.SetData(type, par_string, prve, point, next);
        return result;
    }

    /// <summary>
    /// 获取路径点
    /// </summary>
    /// <returns></returns>
    public List<Vector2> GetPaths()
    {
        // Returns the live list; each TakePaths call replaces it with a new list instead of
        // editing the old one.
        return paths;
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="type">拐角类型</param>
    /// <param name="par_string">参数</param>
    /// <param name="prve">前方点</param>
    /// <param name="point">自身点</param>
    /// <param name="next">后方点</param>
    protected void SetData(Data.Common.ChamferingType type, string par_string, Vector2 prve, Vector2 point, Vector2 next)
    {
        this.type = type;
        this.par_string = par_string;
        this.prve = prve;
        this.point = point;
        this.next = next;
        Init();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    protected virtual void Init()
    {
        // Parsing must run before TakePaths, because the paths are built from the parsed
        // parameters.
        Parsing();
        TakePaths();
    }
    /// <summary>
    /// 解析参数
    /// </summary>
    protected virtual void Parsing()
    {
        
    }
    /// <summary>
    /// 获取点集
    /// </summary>
    protected virtual void TakePaths()
    {

    }


    /// <summary>
    /// 获取实际参数
    /// </summary>
    /// <returns></returns>
    public virtual string GetActualParameter()
    {
        return "";
    }
    /// <summary>
    /// 获取之前设置的参数
    /// </summary>
    /// <returns></returns>
    public virtual Dictionary<string, int> GetParsingParameteer()
    {
        // A null return means this corner type has no parameters.
        return null;
    }
    /// <summary>
    /// 设置参数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    public virtual void SetParameter(string key, int v)
    {

    }
}
