/*
 * Builds a stepped corner: it cuts pl along the previous leg and nl along the next leg. A third
 * point joins the two cuts, so each new edge runs parallel to one of the original legs. Parameters
 * come from a "pl=..,nl=.." string, with 100 for each when the string is invalid. SetParameter
 * updates one length, rewrites the string and recomputes the path.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 折线铺贴中的正交斜切拐角
/// </summary>
public class ChamferingOrthogonal : ChamferingBase
{
    private const string key_pl = "pl";
    private const string key_nl = "nl";

    /// <summary>
    /// 前切方向长度
    /// </summary>
    public int pl { get; protected set; }
    /// <summary>
    /// 后切方向长度
    /// </summary>
    public int nl { get; protected set; }

    /// <summary>
    /// 当前线条上的前切点
    /// </summary>
    public Vector2 point_p { get; protected set; }
    /// <summary>
    /// 当前线条上的后切点
    /// </summary>
    public Vector2 point_n { get; protected set; }

    protected override void Parsing()
    {
        if (!CheckString(par_string)) par_string = DefaultParsingParameter();

        int t_pl = 0;
        int t_nl = 0;
        ParsingString(par_string, ref t_pl, ref t_nl);
        pl = t_pl;
        nl = t_nl;
    }

    protected override void TakePaths()
    {
        paths = new List<Vector2>();
        int d_p = Mathf.RoundToInt(Vector2.Distance(prve, point));
        int d_n = Mathf.RoundToInt(Vector2.Distance(next, point));

        // Each length is capped at its rounded leg length and written back into pl or nl.
        if (pl > d_p) pl = d_p;
        if (nl > d_n) nl = d_n;

        // Non-positive lengths or nearly collinear legs leave paths empty and the cut points
        // unchanged.
        if (pl <= 0 || nl <= 0) return;

        Vector2 p_v = prve - point;
        Vector2 n_v = next - point;

        bool b = GeometryHelper.CheckEqual(GeometryHelper.TakeAngle(Vector2.Angle(p_v, n_v)), 180, 1);
        if (b) return;

        Vector2 p_c = point + p_v.normalized * pl;
        Vector2 n_c = point + n_v.normalized * nl;

        // The middle point is the front cut moved nl along the next leg's direction, which is the
        // fourth vertex of the parallelogram built on the corner. For corner (0,0), prve (-200,0),
        // next (0,200) and pl = nl = 100, the path is (-100,0), (-100,100), (0,100).
        paths.Add(p_c);
        paths.Add(p_c + n_v.normalized * nl);
        paths.Add(n_c);


        point_p = p_c;
        point_n = n_c;
    }

    /// <summary>
    /// 根据参数获取参数字符串
    /// </summary>
    /// <param name="pl"></param>
    /// <param name="n1"></param>
    /// <returns></returns>
    public static string ToParameterString(int pl, int n1)
    {
        string result = "";
        result += key_pl + "=" + pl.ToString() + ",";
        result += key_nl + "=" + n1.ToString();
        return result;
    }

    /// <summary>
    /// 获取参数串的默认值
    /// </summary>
    /// <returns></returns>
    public static string DefaultParsingParameter()
    {
        return ToParameterString(100, 100);
    }

    /// <summary>
    /// 解析参数串
    /// </summary>
    /// <param name="s"></param>
    /// <param name="pl"></param>
    /// <param name="nl"></param>
    public static void ParsingString(string s, ref int pl, ref int nl)
    {
        // Keys other than pl and nl are ignored, and a failed parse sets its target to 0.
        System.Collections.Generic.Dictionary<string, string> ss = StringHelper.GetMaps(s);
        foreach (System.Collections.Generic.KeyValuePair<string, string> kv in ss)
        {
            string k = kv.Key;
            string v = kv.Value;
            if (k == key_pl) int.TryParse(v, out pl);
            else if (k == key_nl) int.TryParse(v, out nl);
        }
    }

    /// <summary>
    /// 监测参数串
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool CheckString(string s)
    {
        // Passes only when there are exactly two entries, pl and nl, both parsing as integers.
        System.Collections.Generic.Dictionary<string, string> ss = StringHelper.GetMaps(s);
        if (ss.Count != 2) return false;
        bool b_pl = false;
        bool b_nl = false;
        foreach (System.Collections.Generic.KeyValuePair<string, string> kv in ss)
        {
            string k = kv.Key;
            string v = kv.Value;
            if (k == key_pl)
            {
                int i_pl = 0;
                b_pl = int.TryParse(v, out i_pl);
            }
            else if (k == key_nl)
            {
                int i_nl = 0;
                b_nl = int.TryParse(v, out i_nl);
            }
        }
        return b_pl && b_nl;
    }

    /// <summary>
    /// Shows the lengths after any cap applied by TakePaths.
    /// </summary>
    public override string GetActualParameter()
    {
        return ToParameterString(pl, nl);
    }

    public override System.Collections.Generic.Dictionary<string, int> GetParsingParameteer()
    {
        System.Collections.Generic.Dictionary<string, int> result = new System.Collections.Generic.Dictionary<string, int>();
        result.Add(key_pl, pl);
        result.Add(key_nl, nl);
        return result;
    }

    public override void SetParameter(string key, int v)
    {
        if (key == key_pl)
        {
            SetPrve(v);
        }
        else if (key == key_nl)
        {
            SetNext(v);
        }
    }

    /// <summary>
    /// par_string keeps the requested length even if TakePaths then caps pl.
    /// </summary>
    private void SetPrve(int p)
    {
        pl = p;
        par_string = ToParameterString(pl, nl);
        TakePaths();
    }

    private void SetNext(int n)
    {
        nl = n;
        par_string = ToParameterString(pl, nl);
        TakePaths();
    }
}
