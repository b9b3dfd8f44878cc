/*
 * Creates a profile from a component type id and a key=value parameter string. Get looks up a
 * component for any non-zero type, uses the product subclass when one is found and the rectangular
 * default otherwise. SetData stores both values before Init.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;


public class PXProfileBase : ProfileBase
{
    protected long type;

    /// <summary> 类型，解析参数 </summary>
    public static PXProfileBase Get(long type, string par_string)
    {
        PXProfileBase re = null;
        BelraDor.BasicComponent bc = null;
        if (type != 0)
            bc = SceneInterfaceFunHelper.GetBasicComponent(type);
        if (bc == null)
        {
            re = new PXProfileDefault();
        }
        else
        {
            re = new PXProfileProduct(bc);
        }

        if (re == null)
        {
            re = new PXProfileDefault();
        }
        re.SetData(type, par_string);
        return re;
    }

    protected void SetData(long type, string par_string)
    {
        this.type = type;
        this.par_string = par_string;
        Init();
    }
}

public class PXProfileDefault : PXProfileBase
{
    private const string key_a = "a";
    private const string key_b = "b";

    private int a;
    private int b;

    protected override string DefaultString()
    {
        string re = "";
        re += key_a + "=" + 50.ToString() + ",";
        re += key_b + "=" + 10.ToString();
        return re;
    }

    /// <summary>
    /// a and b are reset to 50 and 10 before parsing, so keys missing from a non-empty string keep
    /// those values. A value that int.TryParse rejects becomes 0.
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        a = 50;
        b = 10;

        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        foreach (var kv in maps)
        {
            if (kv.Key == key_a)
            {
                int.TryParse(kv.Value, out a);
            }
            else if (kv.Key == key_b)
            {
                int.TryParse(kv.Value, out b);
            }
        }
    }

    protected override void TakePaths()
    {
        paths.Clear();
        // Rectangle a wide and b high with its corner at the origin. The open path repeats (0,0)
        // to close the loop, while the closed outline lists each corner once.
        List<Vector2> list = new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(a,0),
                new Vector2(a,b),
                new Vector2(0,b),
                new Vector2(0,0)
            };
        paths.Add(list);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        List<Vector2> list = new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(a,0),
                new Vector2(a,b),
                new Vector2(0,b)
            };
        paths_close_pol.Add(list);
    }

    public override float GetX()
    {
        return a;
    }

    public override float GetY()
    {
        return b;
    }

    /// <summary>
    /// Sets a directly instead of scaling it. When a is 0, the defaults are parsed again first,
    /// which also resets b to 10; for example, a = 0 and b = 3 followed by SetX(80) give a=80,b=10.
    /// </summary>
    public override string SetX(int x)
    {
        if (GetX() == 0)
        {
            par_string = DefaultString();
            Parsing();
        }

        a = x;
        par_string = DataToString();
        return par_string;
    }

    /// <summary>
    /// Mirror of SetX for b. A zero b first restores both defaults, so a also returns to 50.
    /// </summary>
    public override string SetY(int y)
    {
        if (GetY() == 0)
        {
            par_string = DefaultString();
            Parsing();
        }
        b = y;
        par_string = DataToString();
        return par_string;
    }

    protected override string DataToString()
    {
        string re = "";
        re += key_a + "=" + a.ToString() + ",";
        re += key_b + "=" + b.ToString();
        return re;
    }
}
