/*
 * Builds an inward arc corner: a circle centred on the corner point itself, cut off where it
 * crosses the previous leg and where it crosses the next leg. The arc therefore bites into the
 * corner instead of rounding it. Parsing reads "r=..,num=.." and falls back to defaults, then
 * TakePaths fills paths. SetParameter changes one value, rewrites the string and recomputes.
 * TakePaths caps r by the shorter leg and writes the capped value back into r.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 折线铺贴中的圆弧拐角
/// </summary>
public class ChamferingArcUn : ChamferingBase
{
    private const string key_r = "r";
    private const string key_num = "num";

    /// <summary>
    /// 半径
    /// </summary>
    public int r { get; protected set; }
    /// <summary>
    /// 点数
    /// </summary>
    public int num { get; protected set; }


    /// <summary>
    /// 圆弧拐角的弧心点
    /// </summary>
    public Vector2 center { get; protected set; }

    /// <summary>
    /// 弧形的弧中点
    /// </summary>
    public Vector2 arc_center { get; protected set; }

    /// <summary>
    /// 当前线条上的前切点
    /// </summary>
    public Vector2 jq_prve { get; protected set; }
    /// <summary>
    /// 当前线条上的后切点
    /// </summary>
    public Vector2 jq_next { get; protected set; }

    /// <summary>
    /// 圆弧的为起始角度
    /// </summary>
    public float start_angle { get; protected set; }
    /// <summary>
    /// 圆弧的为结束角度
    /// </summary>
    public float end_angle { get; protected set; }


    /// <summary>
    /// An invalid stored string is replaced by "r=30,num=30" before parsing.
    /// </summary>
    protected override void Parsing()
    {
        if (!CheckString(par_string)) par_string = DefaultParsingParameter();

        int m_r = 0;
        int m_num = 0;
        ParsingString(par_string, ref m_r, ref m_num);
        r = m_r;
        num = m_num;
    }

    protected override void TakePaths()
    {
        paths = new List<Vector2>();
        float p_d = Vector2.Distance(prve, point);
        float n_d = Vector2.Distance(next, point);
        int max_jq = Mathf.RoundToInt(Mathf.Min(p_d, n_d)) - 1;
        
        // Clamps the radius to one unit short of the nearer neighbour: legs of 10 and 50 give r =
        // 9. Legs shorter than about 1.5 make r zero or negative, and the path is then left empty.
        if (r > max_jq) r = max_jq;
        if (r <= 0) return;

        Vector2 t_p = prve - point;
        Vector2 t_n = next - point;
        float t_angle = Vector2.Angle(t_p, t_n);
        t_angle = GeometryHelper.TakeAngle(t_angle);
        // Nearly collinear legs yield no arc, and paths stays empty.
        if (GeometryHelper.CheckEqual(t_angle, 180, 1)) return;

        // Since the centre is the corner, each tangent point lies exactly r along its own leg.
        Vector2 c_p = point;
        jq_prve = point + t_p.normalized * r;
        jq_next = point + t_n.normalized * r;

        Vector2 tt_v = jq_prve - c_p;
        Vector2 tn_v = jq_next - c_p;
        // The sweep here is the interior angle itself. Rotating by +t_angle and -t_angle and
        // keeping the result nearer tn_v picks the direction that reaches the next leg.
        Vector2 rr_v = GeometryHelper.Rotate(tt_v, t_angle);    // 与tn_v的夹角为小值的旋转
        Vector2 rl_v = GeometryHelper.Rotate(tt_v, -t_angle);    // 与tn_v的夹角为大值的旋转
        float rr_a = Vector2.Angle(rr_v, tn_v);
        float rl_a = Vector2.Angle(rl_v, tn_v);

        // Uses the same cap as the rounded corner: r = 30 at 90° gives round(47.12) / 2 = 23
        // steps, with at least one.
        int max_num = Mathf.RoundToInt(Mathf.PI * 2 * r * t_angle / 360) / 2;
        int t_num = num;
        if (t_num > max_num) t_num = max_num;
        if (t_num <= 0) t_num = 1;

        // Emits t_num + 1 points, running from jq_prve to jq_next.
        double d_a = t_angle / t_num;
        if (rr_a < rl_a)
        {
            for (int i = 0; i <= t_num; i++)
            {
                Vector2 p = c_p + GeometryHelper.Rotate(tt_v.normalized, (float)(i * d_a)) * r;
                paths.Add(p);
            }
            arc_center = c_p + GeometryHelper.Rotate(tt_v.normalized, t_angle / 2) * r;
            if (paths.Count > 0)
            {
                start_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[0] - c_p);
                end_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[paths.Count - 1] - c_p);
            }
        }
        else
        {
            for (int i = 0; i <= t_num; i++)
            {
                Vector2 p = c_p + GeometryHelper.Rotate(tt_v.normalized, (float)(-i * d_a)) * r;
                paths.Add(p);
            }
            // In this direction start_angle and end_angle are taken from the last and first points
            // respectively.
            arc_center = c_p + GeometryHelper.Rotate(tt_v.normalized, -t_angle / 2) * r;
            if (paths.Count > 0)
            {
                start_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[paths.Count - 1] - c_p);
                end_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[0] - c_p);
            }
        }
        center = c_p;
    }

    /// <summary>
    /// With the centre on the corner, the cut distance along each leg already equals the radius, so
    /// qj is returned unchanged.
    /// </summary>
    public int GetRByQieJu(int qj)
    {
        return qj;
    }

    /// <summary>
    /// 根据参数获取参数字符串
    /// </summary>
    /// <param name="r"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string ToParameterString(int r, int num)
    {
        string result = "";
        result += "r=" + r.ToString() + ",";
        result += "num=" + num.ToString();
        return result;
    }

    /// <summary>
    /// 获取参数串的默认值
    /// </summary>
    /// <returns></returns>
    public static string DefaultParsingParameter()
    {
        return ToParameterString(30, 30);
    }

    /// <summary>
    /// 解析参数串
    /// </summary>
    /// <param name="s"></param>
    /// <param name="r"></param>
    /// <param name="num"></param>
    public static void ParsingString(string s, ref int r, ref int num)
    {
        System.Collections.Generic.Dictionary<string, string> ss = StringHelper.GetMaps(s);
        foreach (System.Collections.Generic.KeyValuePair<string, string> kv in ss)
        {
            string k = kv.Key;
            string v = kv.Value;
            if (k == key_r) int.TryParse(v, out r);
            else if (k == key_num) int.TryParse(v, out num);
        }
    }

    /// <summary>
    /// 监测参数串
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool CheckString(string s)
    {
        // Passes only when there are exactly two entries, r and num, both parsing as integers.
        System.Collections.Generic.Dictionary<string, string> ss = StringHelper.GetMaps(s);
        if (ss.Count != 2) return false;
        bool b_r = false;
        bool b_num = false;
        foreach (System.Collections.Generic.KeyValuePair<string, string> kv in ss)
        {
            string k = kv.Key;
            string v = kv.Value;
            if (k == key_r)
            {
                int i_r = 0;
                b_r = int.TryParse(v, out i_r);
            }
            else if (k == key_num)
            {
                int i_num = 0;
                b_num = int.TryParse(v, out i_num);
            }
        }
        return b_r && b_num;
    }

    /// <summary>
    /// Shows r after any clamp applied by TakePaths.
    /// </summary>
    public override string GetActualParameter()
    {
        return ToParameterString(r, num);
    }

    public override System.Collections.Generic.Dictionary<string, int> GetParsingParameteer()
    {
        System.Collections.Generic.Dictionary<string, int> result = new System.Collections.Generic.Dictionary<string, int>();
        result.Add(key_r, r);
        result.Add(key_num, num);
        return result;
    }

    public override void SetParameter(string key, int v)
    {
        if (key == key_r)
        {
            SetR(v);
        }
        else if (key == key_num)
        {
            SetNum(v);
        }
    }

    /// <summary>
    /// par_string keeps the requested radius, while TakePaths may clamp r right after.
    /// </summary>
    private void SetR(int r)
    {
        this.r = r;
        par_string = ToParameterString(this.r, num);
        TakePaths();
    }

    private void SetNum(int num)
    {
        this.num = num;
        par_string = ToParameterString(r, this.num);
        TakePaths();
    }
}
