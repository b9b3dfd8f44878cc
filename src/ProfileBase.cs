using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 轮廓
/// </summary>
public class ProfileBase
{
    /// <summary>
    /// 开口地形轮廓
    /// </summary>
    protected List<List<Vector2>> paths = new List<List<Vector2>>();
    /// <summary>
    /// 封闭地形轮廓
    /// </summary>
    protected List<List<Vector2>> paths_close_pol = new List<List<Vector2>>();


    /// <summary>
    /// 字符串参数
    /// </summary>
    protected string par_string;

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    /// <returns></returns>
    public List<List<Vector2>> GetPaths()
    {
        return paths;
    }
    
    /// <summary>
    /// 获取封闭地形轮廓
    /// </summary>
    /// <returns></returns>
    public List<List<Vector2>> GetPathsClosePol()
    {
        return paths_close_pol;
    }

    /// <summary>
    /// The order matters: parameters are parsed first, and the closed outline may be built from the
    /// open one.
    /// </summary>
    protected virtual void Init()
    {
        Parsing();
        TakePaths();
        TakePathsClosePol();
    }

    /// <summary>
    /// 获取默认参数字符串
    /// </summary>
    /// <returns></returns>
    protected virtual string DefaultString()
    {
        // An empty default means Parsing has nothing to fall back on in this class.
        return "";
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected virtual void Parsing()
    {
    }

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    protected virtual void TakePaths()
    {
    }
    /// <summary>
    /// 获取封闭地形轮廓
    /// </summary>
    protected virtual void TakePathsClosePol()
    {
    }

    #region get or set

    /// <summary>
    /// x尺寸
    /// </summary>
    /// <returns></returns>
    public virtual float GetX()
    {
        return 0;
    }

    /// <summary>
    /// y尺寸
    /// </summary>
    /// <returns></returns>
    public virtual float GetY()
    {
        return 0;
    }

    /// <summary>
    /// Returns the new parameter string; this base class has no size and returns an empty string.
    /// </summary>
    public virtual string SetX(int x)
    {
        return "";
    }
    public virtual string SetY(int y)
    {
        return "";
    }

    #endregion

    /// <summary>
    /// 数据转参数
    /// </summary>
    /// <returns></returns>
    protected virtual string DataToString()
    {
        return "";
    }
}
