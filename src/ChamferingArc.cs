/*
 * Builds a rounded corner for a polyline from the previous point, the corner point and the next
 * point. It finds a circle of radius r that touches both legs and samples points along the arc
 * between the two touch points. Parameters arrive as an "r=..,num=.." string; Parsing checks and
 * reads it, then TakePaths fills the inherited paths list. SetParameter changes one value,
 * rewrites the string and recomputes the path. TakePaths may lower r when the legs are too short,
 * so r can end smaller than the string asks for.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 折线铺贴中的圆弧拐角
/// </summary>
public class ChamferingArc : ChamferingBase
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
    /// An invalid stored string is replaced by "r=30,num=30" first, so parsing always reads a
    /// string whose r and num keys both hold integers.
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

    /// <summary>
    /// Each early return leaves paths empty, while center, the tangent points and the angles keep
    /// whatever an earlier run set.
    /// </summary>
    protected override void TakePaths()
    {
        paths = new List<Vector2>();
        float p_d = Vector2.Distance(prve, point);
        float n_d = Vector2.Distance(next, point);
        // Tangent points must stay at least one unit short of the nearer neighbour: legs of 21 and
        // 50 give max_jq = 20.
        int max_jq = Mathf.RoundToInt(Mathf.Min(p_d, n_d)) - 1;
        if(r <= 0) return;

        Vector2 p_v = prve - point;
        Vector2 n_v = next - point;
        float angle = Vector2.Angle(p_v, n_v);
        angle = GeometryHelper.TakeAngle(angle);
        // Legs that are nearly collinear, judged against 180 by GeometryHelper.CheckEqual, get no
        // fillet and an empty path.
        if (GeometryHelper.CheckEqual(angle, 180, 1)) return;

        // a1 is the turning angle between the legs, which is also how far the fillet arc sweeps.
        float a1 = 180 - angle;
        // Half the sum of the two unit leg vectors points along the angle bisector, where the arc
        // centre must lie.
        Vector2 end = (p_v.normalized + n_v.normalized) * 0.5f;

        // For r = 30 at a 90° corner: t_r = 30 / sin 45° ≈ 42.43 is the distance from the corner
        // to the centre, and jq = 30 / tan 45° = 30 is the distance to each tangent point.
        float t_r = r / Mathf.Sin(angle * 0.5f * Mathf.PI / 180);
        float jq = r / Mathf.Tan(angle * 0.5f * Mathf.PI / 180);

        Vector2 c_p = point + end.normalized * t_r;
        // If the tangent distance exceeds the leg limit, it is cut to max_jq and r is rederived to
        // fit. With max_jq = 20 at 90°, r becomes 20, and this overwrites the r property.
        if (jq > max_jq)
        {
            jq = max_jq;
            r = GetRByQieJu(Mathf.RoundToInt(jq));
            t_r = r / Mathf.Sin(angle * 0.5f * Mathf.PI / 180);
            c_p = point + end.normalized * t_r;
        }

        // These are set from the final jq; GetRByQieJu also writes them, but these assignments
        // replace its values.
        jq_prve = point + p_v.normalized * jq;
        jq_next = point + n_v.normalized * jq;

        Vector2 tt_v = jq_prve - c_p;
        Vector2 tn_v = jq_next - c_p;
        // Rotating the centre-to-front-tangent vector by +a1 and by -a1, then keeping whichever
        // lands nearer tn_v, chooses the sweep direction that ends at the back tangent point.
        Vector2 rr_v = GeometryHelper.Rotate(tt_v, a1);    // 与tn_v的夹角为小值的旋转
        Vector2 rl_v = GeometryHelper.Rotate(tt_v, -a1);    // 与tn_v的夹角为大值的旋转
        float rr_a = Vector2.Angle(rr_v, tn_v);
        float rl_a = Vector2.Angle(rl_v, tn_v);

        // Caps the step count at half the rounded arc length. For r = 30 and a1 = 90 the length is
        // 47.12, which rounds to 47 and halves to 23, so the default num of 30 becomes 23; at
        // least one step is always kept.
        int max_num = Mathf.RoundToInt(Mathf.PI * 2 * r * a1 / 360f) / 2;
        int t_num = num;
        if (t_num > max_num) t_num = max_num;
        if(t_num <= 0) t_num = 1;

        // The loop emits t_num + 1 points from the front tangent to the back tangent, for example
        // 24 points about 3.91° apart when t_num = 23.
        double d_a = a1 / t_num;
        if (rr_a < rl_a)
        {
            for (int i = 0; i <= t_num; i++)
            {
                Vector2 p = c_p + GeometryHelper.Rotate(tt_v.normalized, (float)(i * d_a)) * r;
                paths.Add(p);
            }
            // arc_center is the point halfway along the sweep.
            arc_center = c_p + GeometryHelper.Rotate(tt_v.normalized, a1 / 2) * r;
            if (paths.Count > 0)
            {
                // Both angles are measured from +X to the first and last sampled points using
                // GeometryHelper.AngleFromTo.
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
            arc_center = c_p + GeometryHelper.Rotate(tt_v.normalized, -a1 / 2) * r;
            if (paths.Count > 0)
            {
                // For the opposite sweep the endpoints are swapped, so start_angle belongs to the
                // back-tangent end.
                start_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[paths.Count - 1] - c_p);
                end_angle = GeometryHelper.AngleFromTo(Vector2.right, paths[0] - c_p);
            }
        }
        center = c_p;
    }

    /// <summary>
    /// Returns the fillet radius whose tangent points lie qj from the corner, computed as round(qj
    /// · tan(half corner angle)) with qj first capped at max_jq. It also writes jq_prve and
    /// jq_next. For a nearly straight corner it returns the current r unchanged.
    /// </summary>
    public int GetRByQieJu(int qj)
    {
        Vector2 p_v = prve - point;
        Vector2 n_v = next - point;
        jq_prve = point + p_v.normalized * qj;
        jq_next = point + n_v.normalized * qj;

        float p_d = Vector2.Distance(prve, point);
        float n_d = Vector2.Distance(next, point);
        int max_jq = Mathf.RoundToInt(Mathf.Min(p_d, n_d)) - 1;
        if (qj > max_jq)
        {
            qj = max_jq;
            jq_prve = point + p_v.normalized * qj;
            jq_next = point + n_v.normalized * qj;
        }

        float angle = Vector2.Angle(p_v, n_v);
        angle = GeometryHelper.TakeAngle(angle);
        if (GeometryHelper.CheckEqual(angle, 180, 1)) return r;
        return Mathf.RoundToInt(qj * Mathf.Tan(angle * 0.5f * Mathf.PI / 180));
    }

    /// <summary>
    /// 根据参数获取参数字符串
    /// </summary>
    /// <param name="r"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string ToParameterString(int r, int num)
    {
        // Produces "r=<r>,num=<num>", the format that CheckString and ParsingString read.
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
        // Keys other than r and num are ignored, and a value that fails int.TryParse sets its
        // target to 0.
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
        // Passes only when there are exactly two entries, r and num, each parsing as an integer;
        // an unknown key makes it fail. Negative values still pass.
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
    /// Built from the current fields, so it shows r after any reduction made by TakePaths.
    /// </summary>
    public override string GetActualParameter()
    {
        return ToParameterString(r, num);
    }

    /// <summary>
    /// Holds the current r and num, which may differ from par_string once r has been clamped.
    /// </summary>
    public override System.Collections.Generic.Dictionary<string, int> GetParsingParameteer()
    {
        System.Collections.Generic.Dictionary<string, int> result = new System.Collections.Generic.Dictionary<string, int>();
        result.Add(key_r, r);
        result.Add(key_num, num);
        return result;
    }

    /// <summary>
    /// Keys other than r and num are ignored.
    /// </summary>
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
    /// par_string records the requested radius even if the following TakePaths then lowers r.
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
