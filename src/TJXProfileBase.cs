/*
 * Chooses a skyline profile for a component type. Type 0, or a type with no BasicComponent, gets
 * TJXProfileDefault; any other type gets TJXProfileProduct built from its config. SetData then
 * stores the inputs and runs Init to build the paths.
 */
using BelraDor;
using UnityEngine;

/// <summary>
/// 天际线轮廓
/// </summary>
public class TJXProfileBase : ProfileBase
{
    /// <summary>
    /// 天际线类型
    /// </summary>
    protected long type;
    
    /// <summary>
    /// 获取对应的轮廓
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static TJXProfileBase Get(long type,string par_string)
    {
        TJXProfileBase newpro = null;
        BasicComponent config = null;
        if (type != 0)
            config = SceneInterfaceFunHelper.GetBasicComponent(type);

        if (config == null)
        {
            newpro = new TJXProfileDefault();
        }
        else
        {
            newpro = new TJXProfileProduct(config);
        }
        if (newpro == null)
            newpro = new TJXProfileDefault();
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
