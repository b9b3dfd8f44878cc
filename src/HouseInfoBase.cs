/*
 * Holds an initialization flag for house data managers and a set of static ToKey overloads that
 * flatten geometry and line data into strings. The flag starts true, is set back to true by
 * NotiInitTrue and is cleared by OnInitFinish, so subclasses can mark when they must rebuild. The
 * ToKey overloads call one another, and numeric parts end up as an underscore followed by the
 * number. Floats and vectors are first multiplied by zoom and rounded, so values that round to the
 * same integer after scaling give the same key.
 */
using Data.Common;
using Data.House.Client;
using HelperClass;
using static HelperClass.Curved;
using OfferQuote.Systematic;
using System.Collections.Generic;
using UnityEngine;
using static PlaneHelper;

public class HouseInfoBase
{
    /// <summary>
    /// True from construction and after NotiInitTrue; false only once a subclass calls
    /// OnInitFinish.
    /// </summary>
    public bool b_need_init
    {
        get;
        private set;
    }

    public HouseInfoBase()
    {
        b_need_init = true;
    }

    protected virtual void ClearChildsInfo()
    {

    }

    /// <summary>
    /// 获取整层高度
    /// </summary>
    /// <returns></returns>
    public virtual int GetLayerHeight()
    {
        return 0;
    }

    public virtual int GetLayerStartHigh()
    {
        return 0;
    }

    /// <summary>
    /// Virtual so subclasses can add work, but an override must still reach NotiInitTrue_ or the
    /// flag is not set back to true.
    /// </summary>
    public virtual void NotiInitTrue()
    {
        NotiInitTrue_();
    }

    protected void NotiInitTrue_()
    {
        b_need_init = true;
    }

    protected void OnInitFinish()
    {
        b_need_init = false;
    }

    protected static string ToKey(DOpenLine target)
    {
        if (target == null)
        {
            return "_";
        }

        // par_string follows an extra underscore; a null par_string adds nothing after it under C#
        // string concatenation.
        return ToKey(target.type) + ToKey(target.start) + ToKey(target.end) + "_" + target.par_string;
    }

    protected static string ToKey(DCloseLine target)
    {
        if (target == null)
        {
            return "_";
        }

        return ToKey(target.type) + "_" + target.par_string;
    }

    protected static string ToKey(DPoint2 target)
    {
        if (target == null)
        {
            return "_";
        }

        return ToKey(target.x) + ToKey(target.y);
    }

    /// <summary>
    /// A null list yields "_" while an empty list yields an empty string, so the two give different
    /// keys.
    /// </summary>
    protected static string ToKey(List<Hole> target, int zoom)
    {
        string str = "";
        if (target != null)
        {
            for (int i = 0; i < target.Count; i++)
            {
                str += ToKey(target[i], zoom);
            }
        }
        else
        {
            str = "_";
        }

        return str;
    }

    protected static string ToKey(Hole target, int zoom)
    {
        string str = "";
        if (target != null)
        {
            str += ToKey(target.list, zoom);
        }
        else
        {
            str = "_";
        }

        return str;
    }

    protected static string ToKey(List<Vector2> target, int zoom)
    {
        string str = "";
        if (target != null)
        {
            for (int i = 0; i < target.Count; i++)
            {
                str += ToKey(target[i], zoom);
            }
        }
        else
        {
            str = "_";
        }

        return str;
    }

    protected static string ToKey(List<Vector3> target, int zoom)
    {
        string str = "";
        if (target != null)
        {
            for (int i = 0; i < target.Count; i++)
            {
                str += ToKey(target[i], zoom);
            }
        }
        else
        {
            str = "_";
        }

        return str;
    }

    protected static string ToKey(Vector2 target, int zoom)
    {
        // Example: (1.24, 3.5) with zoom 10 rounds to 12 and 35, giving "_12_35".
        return ToKey(Mathf.RoundToInt(target.x * zoom)) + ToKey(Mathf.RoundToInt(target.y * zoom));
    }

    protected static string ToKey(Vector3 target, int zoom)
    {
        return ToKey(Mathf.RoundToInt(target.x * zoom)) + ToKey(Mathf.RoundToInt(target.y * zoom)) + ToKey(Mathf.RoundToInt(target.z * zoom));
    }

    protected static string ToKey(float target, int zoom)
    {
        return ToKey(Mathf.RoundToInt(target * zoom));
    }

    protected static string ToKey(List<int> target)
    {
        string str = "";
        if (target != null)
        {
            for (int i = 0; i < target.Count; i++)
            {
                str += ToKey(target[i]);
            }
        }
        else
        {
            str = "_";
        }

        return str;
    }

    protected static string ToKey(int target)
    {
        return "_" + target.ToString();
    }

    protected static string ToKey(bool target)
    {
        // bool.ToString gives "True" or "False", so the key is "_True" or "_False".
        return "_" + target.ToString();
    }
}
