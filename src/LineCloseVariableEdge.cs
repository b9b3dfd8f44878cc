/*
 * Base for shapes with a side count n, which is clamped to 3..20 on top of the size limits.
 * Subclasses fill r, center_r and max_o while building their outline.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// 闭合线 可变边数
/// </summary>
public class LineCloseVariableEdge : LineClose
{
    /// <summary>
    /// 最小边数
    /// </summary>
    public const int MIN_N = 3;
    /// <summary>
    /// 最大边数
    /// </summary>
    public const int MAX_N = 20;

    protected const string key_n = "n";

    /// <summary>
    /// 边数
    /// </summary>
    public int n { get; protected set; }

    public float r { get; protected set; }
    public Vector2 center_r { get; protected set; }
    public float max_o { get; protected set; }

    protected override void CheckVariableEdge()
    {
        base.CheckVariableEdge();

        if (n < MIN_N)
        {
            n = MIN_N;
        }
        if (n > MAX_N)
        {
            n = MAX_N;
        }
    }

    /// <summary>
    /// 改变边数
    /// </summary>
    /// <param name="v"></param>
    public override void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        // Like the other Change methods: sets n, rewrites par_str, then calls Init again.
        this.n = v;
        this.UpdateParameterString();

        Init();
    }
}
