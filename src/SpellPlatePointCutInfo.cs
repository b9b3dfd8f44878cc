/*
 * Represents one chamfer point of a spell plate: its stored chamfer data, its position, whether it
 * may move, and the open cut lines that end at it. The constructor only stores data and belong, so
 * Init must be called before point, key_point, b_can_move or move_dic are used. Chamfer queries
 * and edits go to data, whose ch.t value IGetChamType maps to a ChamferingType. The QieJu setters
 * also need a shape object passed in earlier through SetChamObj. Mirror and rotate forward to data
 * and leave point, key_point and move_dic as Init set them.
 */
using Data;
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;
using Data.Common;

public class SpellPlatePointCutInfo : HouseInfoBase, IPointCham
{
    /// <summary>
    /// Stored chamfer record; every query and edit below reads or changes it, and most of them
    /// return false or do nothing when it is null.
    /// </summary>
    public CSpellPlateChamfer data { get; protected set; }

    /// <summary>
    /// 所属模板
    /// </summary>
    public SpellPlateInfo belong { get; protected set; }

    /// <summary>
    /// 点坐标
    /// </summary>
    public Vector2 point { get; protected set; }

    /// <summary>
    /// 字符串key
    /// </summary>
    public string key_point { get; protected set; }

    /// <summary>
    /// 是否可移动
    /// </summary>
    public bool b_can_move { get; protected set; }

    /// <summary>
    /// <see cref="SpellPlateLineCutOpenInfo"/>和是不是起点
    /// </summary>
    public Dictionary<SpellPlateLineCutOpenInfo, bool> move_dic { get; protected set; }

    /// <summary>
    /// 对应的倒角对象
    /// </summary>
    public ChamferingBase cham { get; protected set; }

    public SpellPlatePointCutInfo(CSpellPlateChamfer data, SpellPlateInfo belong)
    {
        this.data = data;
        this.belong = belong;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The dictionary is created before the null checks, so after any Init call move_dic is an
        // empty dictionary rather than null, even when belong or data is missing.
        move_dic = new Dictionary<SpellPlateLineCutOpenInfo, bool>();
        if (belong == null)
        {
            return;
        }
        if(data == null)
        {
            return;
        }
        point = new Vector2(data.x, data.y);
        // A point that belong.CheckIsAtRootOut reports as lying on the root outline is marked as
        // not movable.
        b_can_move = !belong.CheckIsAtRootOut(point);
        // The key has the form x_y and is matched against rounded line endpoints below: data (100,
        // 250) gives 100_250, and a line starting at (99.6, 250.2) rounds to the same key.
        key_point = data.x.ToString() + "_" + data.y.ToString();
        for (int i = 0; i < belong.ls_open_cut.Count; i++)
        {
            SpellPlateLineCutOpenInfo m = belong.ls_open_cut[i];
            if(m != null)
            {
                if(m.template_line != null)
                {
                    Vector2 v = m.template_line.start;
                    string k = Mathf.RoundToInt(v.x).ToString() + "_" + Mathf.RoundToInt(v.y).ToString();
                    // Start is tested first, so a line whose two endpoints both round to this
                    // point is recorded once, with true. Dictionary.Add throws if the same line
                    // object appears twice in ls_open_cut.
                    if(key_point == k)
                    {
                        move_dic.Add(m, true);
                    }
                    else
                    {
                        Vector2 v2 = m.template_line.end;
                        string k2 = Mathf.RoundToInt(v2.x).ToString() + "_" + Mathf.RoundToInt(v2.y).ToString();
                        if(key_point == k2)
                        {
                            move_dic.Add(m, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 修改倒角类型
    /// </summary>
    public bool ChangeChamferingType(ChamferingType t)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingType(t);
    }

    /// <summary>
    /// 倒角圆弧半径
    /// </summary>
    public bool ChangeChamferingArcR(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcR(i);
    }

    /// <summary>
    /// 倒角圆弧边数
    /// </summary>
    public bool ChangeChamferingArcNum(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcNum(i);
    }

    /// <summary>
    /// 内倒角圆弧半径
    /// </summary>
    public bool ChangeChamferingUnArcR(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcR(i);
    }

    /// <summary>
    /// 内倒角边数
    /// </summary>
    public bool ChangeChamferingUnArcNum(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcNum(i);
    }

    /// <summary>
    /// 倒直角P
    /// </summary>
    public bool ChangeChamferingCutPL(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutPL(i);
    }

    /// <summary>
    /// 倒直角N
    /// </summary>
    public bool ChangeChamferingCutNL(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutNL(i);
    }

    /// <summary>
    /// 直角型P
    /// </summary>
    public bool ChangeChamferingOrthogonalPL(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalPL(i);
    }

    /// <summary>
    /// 直角型N
    /// </summary>
    public bool ChangeChamferingOrthogonalNL(int i)
    {
        if(data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalNL(i);
    }

    /// <summary>
    /// Every point of this kind accepts a chamfer.
    /// </summary>
    public bool ICheckCanCham()
    {
        return true;
    }

    /// <summary>
    /// No data, no ch, or t equal to 0 all count as none. A t outside 0 to 4 is not none here, yet
    /// IGetChamType still returns none for it.
    /// </summary>
    public bool ICheckIsNone()
    {
        if(data == null)
        {
            return true;
        }
        if(data.ch == null)
        {
            return true;
        }
        if(data.ch.t == 0)
        {
            return true;
        }
        return false;
    }

    public bool ICheckIsArc()
    {
        if(data == null)
        {
            return false;
        }
        if(data.ch == null)
        {
            return false;
        }
        if(data.ch.t == 1)
        {
            return true;
        }
        return false;
    }

    public bool ICheckIsUnArc()
    {
        if (data == null)
        {
            return false;
        }
        if (data.ch == null)
        {
            return false;
        }
        if (data.ch.t == 2)
        {
            return true;
        }
        return false;
    }

    public bool ICheckIsCut()
    {
        if (data == null)
        {
            return false;
        }
        if (data.ch == null)
        {
            return false;
        }
        if (data.ch.t == 3)
        {
            return true;
        }
        return false;
    }

    public bool ICheckIsOrthogonal()
    {
        if (data == null)
        {
            return false;
        }
        if (data.ch == null)
        {
            return false;
        }
        if (data.ch.t == 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns an empty string when data or ch is missing.
    /// </summary>
    public string IGetChamParameterString()
    {
        if(data != null)
        {
            if(data.ch != null)
            {
                return data.ch.GetChamParameterString();
            }
        }
        return "";
    }

    /// <summary>
    /// Tests arc, inner arc, cut and orthogonal in that order, matching t values 1 to 4; anything
    /// else falls through to none.
    /// </summary>
    public ChamferingType IGetChamType()
    {
        if (ICheckIsArc())
        {
            return ChamferingType.arc;
        }
        else if (ICheckIsUnArc())
        {
            return ChamferingType.arc_un;
        }
        else if (ICheckIsCut())
        {
            return ChamferingType.cut;
        }
        else if (ICheckIsOrthogonal())
        {
            return ChamferingType.orthogonal;
        }
        return ChamferingType.none;
    }

    public void SetChamParameterString(string s)
    {
        if(data == null)
        {
            return;
        }
        data.SetChamParameterString(s);
    }

    /// <summary>
    /// Must be called before SetArcQieJu or SetUnArcQieJu, which return false while cham is null or
    /// of the wrong shape class.
    /// </summary>
    public void SetChamObj(ChamferingBase cham)
    {
        this.cham = cham;
    }

    /// <summary>
    /// 设置倒角切距
    /// </summary>
    public bool SetArcQieJu(int v)
    {
        if(cham == null)
        {
            return false;
        }
        if(!ICheckIsArc())
        {
            return false;
        }
        ChamferingArc m = cham as ChamferingArc;
        if(m == null)
        {
            return false;
        }
        // v is replaced by the radius that m.GetRByQieJu derives from it, so the rest of the
        // method compares and stores radii.
        v = m.GetRByQieJu(v);
        // An unreadable parameter string is replaced by the default before parsing; this write
        // stays even when the method later returns false.
        if(!ChamferingArc.CheckString(IGetChamParameterString()))
        {
            SetChamParameterString(ChamferingArc.DefaultParsingParameter());
        }
        int r = 0, num_limit = 0;
        ChamferingArc.ParsingString(IGetChamParameterString(), ref r, ref num_limit);
        // Returns false when the radius is unchanged. Otherwise the existing num_limit is kept: a
        // parsed r of 20 with a limit of 8 and a derived radius of 30 are saved as
        // ToParameterString(30, 8), and true is returned.
        if(r == v)
        {
            return false;
        }
        SetChamParameterString(ChamferingArc.ToParameterString(v, num_limit));
        return true;
    }

    /// <summary>
    /// 设置倒角内切距
    /// </summary>
    public bool SetUnArcQieJu(int v)
    {
        if (cham == null)
        {
            return false;
        }
        if (!ICheckIsUnArc())
        {
            return false;
        }
        ChamferingArcUn m = cham as ChamferingArcUn;
        if (m == null)
        {
            return false;
        }
        // Follows the same steps as SetArcQieJu, using the inner-arc class and requiring t to mark
        // an inner arc.
        v = m.GetRByQieJu(v);
        if (!ChamferingArcUn.CheckString(IGetChamParameterString()))
        {
            SetChamParameterString(ChamferingArcUn.DefaultParsingParameter());
        }
        int r = 0, num_limit = 0;
        ChamferingArcUn.ParsingString(IGetChamParameterString(), ref r, ref num_limit);
        if (r == v)
        {
            return false;
        }
        SetChamParameterString(ChamferingArcUn.ToParameterString(v, num_limit));
        return true;
    }

    /// <summary>
    /// Passes the coordinates straight to data; point and key_point are not refreshed.
    /// </summary>
    public void SetPointChamCut(int x, int y)
    {
        if (data == null)
        {
            return;
        }
        data.SetPointChamCut(x, y);
    }

    /// <summary>
    /// Changes only data; point, key_point and move_dic keep the values Init computed until Init
    /// runs again.
    /// </summary>
    public void MirrorX(int center)
    {
        if (data == null)
        {
            return;
        }
        data.MirrorX(center);
    }

    public void MirrorY(int center)
    {
        if (data == null)
        {
            return;
        }
        data.MirrorY(center);
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (data == null)
        {
            return;
        }
        data.Rotate(c, angle);
    }
}
