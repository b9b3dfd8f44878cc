/*
 * Holds an area attribute as a raw parameter string together with an integer dictionary of its
 * values. Get chooses the class from the type, stores the string and calls the virtual Resolver,
 * which does nothing in this base. Static helpers convert between "key=value," strings and
 * dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.SpellPlate;

public class SpellPlateAreaAttributeBase
{
    /// <summary>
    /// 轮廓的参数字符
    /// </summary>
    public string par_str = "";

    protected Dictionary<string, int> dic_par = new Dictionary<string, int>();

    /// <summary>
    /// 轮廓类型
    /// </summary>
    public Data.SpellPlate.SpellPlateAreaAttributeType type;

    /// <summary>
    /// e_door gets the door class; any other type falls back to this base, so it still yields an
    /// object with the string stored.
    /// </summary>
    public static SpellPlateAreaAttributeBase Get(Data.SpellPlate.SpellPlateAreaAttributeType type, string par_str)
    {
        SpellPlateAreaAttributeBase line = null;

        if (type == Data.SpellPlate.SpellPlateAreaAttributeType.e_door)
        {
            line = new SpellPlateAreaAttributeDoor();
        }

        if (line == null)
        {
            line = new SpellPlateAreaAttributeBase();
        }

        line.SetData(par_str);

        return line;
    }

    void SetData(string par_str)
    {
        // The string is assigned before Resolver runs, so an overriding Resolver can parse it.
        this.par_str = par_str;
        this.Resolver();
    }

    protected virtual void Resolver()
    {
    }

    public Dictionary<string, int> GetParameterDic()
    {
        // Returns the field itself, so the caller's changes show up in this object.
        return dic_par;
    }


    public string GetParameterString()
    {
        return par_str;
    }

    protected virtual string GetDefaultPar()
    {
        return "";
    }

    /// <summary>
    /// Writes each pair as key=value followed by a comma, trailing one included, so {a:1, b:2}
    /// gives "a=1,b=2,". A null dictionary gives "".
    /// </summary>
    protected static string ToStringByDic(Dictionary<string, int> dic)
    {
        string s = "";
        if (dic == null) return s;
        foreach (var kv in dic)
        {
            s += kv.Key + "=" + kv.Value.ToString() + ",";
        }
        return s;
    }

    /// <summary>
    /// Values that int.TryParse rejects become 0.
    /// </summary>
    protected static Dictionary<string, int> ToDicByString(string s)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        Dictionary<string, string> maps = StringHelper.GetMaps(s);
        foreach (var kv in maps)
        {
            if (!dic.ContainsKey(kv.Key))
            {
                int v = 0;
                int.TryParse(kv.Value, out v);
                dic.Add(kv.Key, v);
            }
        }
        maps.Clear();
        maps = null;
        return dic;
    }

    /// <summary>
    /// This base accepts no parameters and always reports false.
    /// </summary>
    public virtual bool SetParameter(string key, int v)
    {
        return false;
    }
}
