/*
 * Base for arched-wall profiles. Get picks a subclass from RoundMeshProfileType and stores type,
 * offset and par_string. Init then builds the outline, the closed outline and the light-strip
 * outline, in that order. Types not matched in Get fall back to this class, whose hooks leave
 * every list empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弧面墙轮廓
/// </summary>
public class RoundMeshProfileBase : ProfileBase
{
    /// <summary>
    /// 灯带轮廓
    /// </summary>
    protected List<List<Vector2>> Light_paths = new List<List<Vector2>>();

    /// <summary>
    /// 轮廓类型
    /// </summary>
    protected RoundMeshProfileType type;
    /// <summary>
    /// 墙高
    /// </summary>
    protected int offset;
    /// <summary>
    /// 获取对应类型的轮廓
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static RoundMeshProfileBase Get(RoundMeshProfileType type, int offset, string par_string)
    {
        RoundMeshProfileBase newpro = null;
        switch (type)
        {
            case RoundMeshProfileType.e_default:
                newpro = new RoundMeshProfileDefault();
                break;
            case RoundMeshProfileType.e_light:
                newpro = new RoundMeshProfileLampWith();
                break;
        }
        
        // Enum values not listed in the switch leave newpro null and get this base class.
        if (newpro == null)
            newpro = new RoundMeshProfileBase();
        // offset must be set before Init, because subclass parsing and path builders read it.
        newpro.SetData(type, offset, par_string);
        return newpro;
    }

    protected void SetData(RoundMeshProfileType type, int offset, string par_string)
    {
        this.type = type;
        this.offset = offset;
        this.par_string = par_string;
        Init();
    }

    protected override void Init()
    {
        base.Init();
        // Runs after the base steps, so light paths can use the values that Parsing set.
        TakeLightPaths();
    }

    /// <summary>
    /// 获取灯带轮廓
    /// </summary>
    protected virtual void TakeLightPaths()
    {
    }

    /// <summary>
    /// 获取对应点的偏移点
    /// </summary>
    /// <param name="pos_index"></param>
    /// <param name="jx_x"></param>
    /// <param name="jx_y"></param>
    /// <returns></returns>
    public virtual Vector2 GetHornyLineDPos(int pos_index,int jx_x,int jx_y)
    {
        // Returns a zero offset unless a subclass overrides it.
        return Vector2.zero;
    }
    
    /// <summary>
    /// 获取灯带轮廓
    /// </summary>
    /// <returns></returns>
    public List<List<Vector2>> GetLightPaths()
    {
        return Light_paths;
    }
}
