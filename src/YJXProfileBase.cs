/*
 * Chooses a yard-boundary profile for a component type. Type 0, or a type with no BasicComponent,
 * gets YJXProfileDefault; any other type gets YJXProfileProduct built from its config. SetData
 * then stores the inputs and runs Init to build the paths.
 */
using BelraDor;
using UnityEngine;

/// <summary>
/// 院界线轮廓
/// </summary>
public class YJXProfileBase : ProfileBase
{
    /// <summary>
    /// 院界线类型
    /// </summary>
    protected long type;
    
    /// <summary>
    /// 获取对应的轮廓
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static YJXProfileBase Get(long type,string par_string)
    {
        YJXProfileBase newpro = null;
        BasicComponent config = null;
        if (type != 0)
            config = SceneInterfaceFunHelper.GetBasicComponent(type);

        if (config == null)
        {
            newpro = new YJXProfileDefault();
        }
        else
        {
            newpro = new YJXProfileProduct(config);
        }
        if (newpro == null)
            newpro = new YJXProfileDefault();
        newpro.SetData(type, par_string);
        return newpro;
    }

    protected void SetData(long type, string par_string)
    {
        this.type = type;
        this.par_string = par_string;
        // Init parses par_string, so both fields must be set first.
        Init();
    }
}
