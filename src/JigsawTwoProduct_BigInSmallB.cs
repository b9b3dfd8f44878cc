/*
 * Describes a two-product pattern of octagonal big tiles, which are squares with all four corners
 * cut, with a small diamond in each joint crossing. The pattern repeats every A + C in both
 * directions. Parsing decodes par, UnParsing checks the lengths, caps l2 against l1 and re-encodes
 * par, and each setter ends in UnParsing. GetJigsawTemplate builds one big outline and one
 * diamond, which together cover a single cell.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 两款产品：大砖嵌小砖铺2.2
/// </summary>
public class JigsawTwoProduct_BigInSmallB : JigsawBase
{
    /// <summary>
    /// Side A of the octagon's bounding square (product index 0).
    /// </summary>
    private int l1;
    /// <summary>
    /// Side of the small square tile (product index 1); UnParsing caps it from l1 and gap.
    /// </summary>
    private int l2;

    private const int default_gap = 3;
    private const int default_seed = -1;
    private const int default_lenth1 = 500;
    private const int default_lenth2 = 100;

    private const int min_brick_size_l1 = 100;
    private const int max_brick_size_l1 = 5000;

    private const int min_brick_size_l2 = 20;
    private const int max_brick_size_l2 = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_11_21(default_gap, default_seed, default_lenth1, default_lenth2);
    }

    protected override string UnParsing()
    {
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);

        // Here the octagon cuts half_diagonal from both ends of every edge. With l1 = 500 and gap
        // = 3 the cap is 347, a half diagonal of about 245.4, which leaves about 9.3 of straight
        // edge in the middle of each side. Any larger l2 is cut back to 347.
        float temp_l2 = (l1 * 0.5f - gap * Mathf.Sqrt(2)) * Mathf.Sqrt(2);
        // Truncation drops the fraction of the cap.
        int temp_l2_i = (int)temp_l2;

        if (l2 > temp_l2_i)
        {
            l2 = temp_l2_i;
        }

        par = UnParsing_11_21(gap, seed, l1, l2);

        return par;

    }

    protected override void Parsing()
    {
        // The order matters: base parsing first, then decoding par into the fields, then
        // UnParsing, so the decoded values pass the checks and par is rewritten from them.
        base.Parsing();

        JigsawBase.Parsing_11_21(par,ref gap,ref seed, ref l1, ref l2);

        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "大砖嵌小砖铺2.2";
    }

    public override byte GetNeedProductNum()
    {
        return 2;
    }

    /// <summary>
    /// 获取尺寸参数
    /// </summary>
    /// <returns></returns>
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> res = new Dictionary<string, int>();
        res.Add("g", gap);
        res.Add("s", seed);
        res.Add(key_product_length1, l1);
        res.Add(key_product_length2, l2);
        return res;
    }
    /// <summary>
    /// 获取尺寸参数名
    /// </summary>
    /// <returns></returns>
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长1";
        }
        if (key == key_product_length2)
        {
            return "长2";
        }

        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float A = (float)l1 * zoom;
        float B = (float)l2 * zoom;
        float C = (float)this.gap * zoom;
        float sqrt2 = Mathf.Sqrt(2);

        Vector2 small_origin = new Vector2(-C * 0.5f, -C * 0.5f);
        // Distance from the diamond's centre to its corners, B/√2, reused as the length cut off
        // each corner of the octagon, so the cut faces run parallel to the diamond's sides.
        float half_diagonal = B / sqrt2;

        List<Vector2> pts_small = new List<Vector2>() {
            small_origin + new Vector2(0, -half_diagonal),
            small_origin + new Vector2(-half_diagonal, 0),
            small_origin + new Vector2(0, half_diagonal),
            small_origin + new Vector2(half_diagonal, 0)
        };
        // The reference point is the diamond's bottom corner.
        Vector2 center_small = small_origin + new Vector2(0, -half_diagonal);

        // Eight corners going round the square from next to the origin, with each square corner
        // pulled back half_diagonal along both of its edges.
        List<Vector2> pts_big = new List<Vector2>() {
            new Vector2(half_diagonal, 0),
            new Vector2(0, half_diagonal),
            new Vector2(0, A - half_diagonal),
            new Vector2(half_diagonal, A),
            new Vector2(A - half_diagonal, A),
            new Vector2(A, A - half_diagonal),
            new Vector2(A, half_diagonal),
            new Vector2(A - half_diagonal, 0)
        };
        Vector2 center_big = Vector2.zero;

        // One octagon and one diamond cover a whole cell, so a single cell of A + C repeats in
        // both directions.
        float total_w = (A + C);
        float total_h = (A + C);

        float t = C * 0.5f;

        List<Vector2> pts_offset_big = GeometryHelper.OffsetPolOnly(pts_big, t);
        List<Vector2> pts_offset_small = GeometryHelper.OffsetPolOnly(pts_small, t);

        // Both entries below share this one layout list.
        List<List<byte>> layout = new List<List<byte>>() { new List<byte>() { 0, 1 }, new List<byte>() { 2, 3 } };

        List<JigsawSingeBrickTemplate> signs = new List<JigsawSingeBrickTemplate>();

        signs.Add(CreateJigsawSingeBrickTemplate(0, layout, pts_big, pts_offset_big, 0, Vector2.zero, center_big));
        // No shift is applied, so the diamond stays at (−C/2, −C/2), facing the octagon's cut
        // (0,0) corner. With a repeat of A + C, every crossing gets one diamond.
        signs.Add(CreateJigsawSingeBrickTemplate(1, layout, pts_small, pts_offset_small, 45, new Vector2(0, 0), center_small));

        Vector2 total_w_v = Vector2.right * total_w;
        total_w_v = GeometryHelper.Rotate(total_w_v, angle);
        Vector2 total_h_v = Vector2.up * total_h;
        total_h_v = GeometryHelper.Rotate(total_h_v, angle);

        float all_product_w = B;
        float all_product_h = B;
        float product_w = B;
        float product_h = B;

        return new JigsawBricksTemplate(
            all_product_w
           , all_product_h
           , product_w
           , product_h
           , total_w_v
           , total_h_v
           , signs);
    }

    /// <summary>
    /// 为A设置砖块的宽、长、高
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Returns true whenever the value differs from the stored one, even if UnParsing then cuts
        // it back.
        if (key == key_product_length1)
        {
            if (l1 != v)
            {
                l1 = v;
                UnParsing();
                return true;
            }
        }
        else if ( key == key_product_length2)
        {
            if (l2 != v)
            {
                l2 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置砖块的长，正数，单位毫米
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // Index 0 sets the octagon length and index 1 the diamond length; other indexes return
        // false.
        if (product_index == 0)
        {
            if (l1 != v)
            {
                l1 = v;
                UnParsing();
                return true;
            }
        }
        else if (product_index == 1)
        {
            if (l2 != v)
            {
                l2 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置砖块的宽，正数，单位毫米
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // No width is stored, so nothing changes.
        return false;
    }
}
