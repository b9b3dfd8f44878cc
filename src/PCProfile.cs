/*
 * Builds the profile for the PC round type, which reduces to a vertical segment of length offset.
 * Get maps PCRoundProfileType.Default to PCRoundProfileDefault and any other type to the plain
 * base. SetData stores the type, offset and parameter string before Init.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;


public class PCProfileBase : ProfileBase
{
    protected PCRoundProfileType type;
    protected int offset;

    /// <summary> 类型，解析参数 </summary>
    public static PCProfileBase Get(PCRoundProfileType type, int offset,string par_string)
    {
        PCProfileBase re = null;
        if (type == PCRoundProfileType.Default)
        {
            re = new PCRoundProfileDefault();
        }
        if (re == null)
        {
            re = new PCProfileBase();
        }
        re.SetData(type, offset,par_string);
        return re;
    }

    protected void SetData(PCRoundProfileType type, int offset,string par_string)
    {
        this.type = type;
        this.offset = offset;
        this.par_string = par_string;
        Init();
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// The base class returns no displacement for any index.
    /// </summary>
    public virtual Vector2 GetHornyLineDPos(int pos_index, int jx_x, int jx_y)
    {
        return Vector2.zero;
    }
}

public class PCRoundProfileDefault : PCProfileBase
{
    protected override string DefaultString()
    {
        return "";
    }

    protected override void Parsing()
    {
    }

    protected override void TakePaths()
    {
        paths.Clear();
        // Only a segment from (0,0) to (0,offset); the closed outline stays empty and GetX reports
        // a width of 0.
        List<Vector2> list = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, offset) };
        paths.Add(list);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
    }

    public override float GetX()
    {
        return 0;
    }

    public override float GetY()
    {
        return offset;
    }

    /// <summary>
    /// The size is fixed by offset, so SetX and SetY change nothing and return an empty string.
    /// </summary>
    public override string SetX(int x)
    {
        return "";
    }

    public override string SetY(int y)
    {
        return "";
    }

    protected override string DataToString()
    {
        return "";
    }

    /// <summary>
    /// Index 1 moves by offset - jx_y in y, so offset 200 and jx_y 50 give (0,150). Index 0 and any
    /// other index give zero, and jx_x is not used.
    /// </summary>
    public override Vector2 GetHornyLineDPos(int pos_index, int jx_x, int jx_y)
    {
        Vector2 re = Vector2.zero;
        switch (pos_index)
        {
            case 0:
                break;
            case 1:
                re.y = offset - jx_y;
                break;
        }
        return re;
    }
}
