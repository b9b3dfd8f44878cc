/*
 * Describes a two-product pattern in which each big square has a square notch at its top left
 * corner and a small square sits inside that notch. Each cell of A + C holds one big and one small
 * tile. Parsing decodes gap, seed and both lengths from par, and UnParsing checks them, keeps l2
 * below l1 and re-encodes par. Every setter ends in UnParsing. GetJigsawTemplate scales the values
 * by zoom and places the two outlines.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 两款产品：大砖嵌小砖铺2.3
/// </summary>
public class JigsawTwoProduct_BigInSmallC : JigsawBase
{
    /// <summary>
    /// Side A of the big square (product index 0).
    /// </summary>
    private int l1;
    /// <summary>
    /// Side of the small square (product index 1); UnParsing keeps l2 + gap below l1.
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
        // Clamp first, so that the l2 + gap < l1 rule compares values that are already inside their
        // ranges.
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);
        // The small square plus the gap must stay smaller than the big one. The notch takes B + C, so a
        // value of l2 near l1 leaves the notch walls at or below zero.
        if (l2 + gap >= l1)
        {
            // Worked case: l1 = 100, gap = 3 and l2 = 120 pass the 20 to 5000 check. Then 123 ≥
            // 100 sets l2 to 96, which leaves a notch wall of 100 − 96 − 3 = 1.
            l2 = l1 - gap - 1;
        }

        // par is rewritten from the adjusted values, so it carries the limited l2.
        par = UnParsing_11_21(gap, seed, l1, l2);

        return par;

    }

    protected override void Parsing()
    {
        // UnParsing has to run after Parsing_11_21, so that the values just read from par are the
        // ones checked.
        base.Parsing();

        JigsawBase.Parsing_11_21(par,ref gap,ref seed, ref l1, ref l2);

        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "大砖嵌小砖铺2.3";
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
        // Stored millimetre values times zoom; C is the scaled gap.
        float A = (float)l1* zoom;
        float B = (float)l2* zoom;
        float C = (float)this.gap * zoom;

        // An A by A square going round from the origin, with a (B + C) by (B + C) notch removed at
        // the (0, A) corner. A − B − C is the height where the notch starts, and the UnParsing
        // rule keeps it positive for any positive zoom.
        List<Vector2> pts_big = new List<Vector2>() {
            new Vector2(0, 0),
            new Vector2(0, A - B - C),
            new Vector2(B + C, A - B - C),
            new Vector2(B + C, A),
            new Vector2(A, A),
            new Vector2(A, 0)
        };

        // A B by B square with its corner at the origin.
        List<Vector2> pts_small = new List<Vector2>() {
            new Vector2(0, 0),
            new Vector2(0, B),
            new Vector2(B, B),
            new Vector2(B, 0)
        };

        // One big and one small tile fill a cell, so the repeat is A + C each way.
        float total_w = (A + C);
        float total_h = (A + C);

        float t = C * 0.5f;

        List<Vector2> pts_offset_big = GeometryHelper.OffsetPolOnly(pts_big, t);
        List<Vector2> pts_offset_small = GeometryHelper.OffsetPolOnly(pts_small, t);

        List<List<byte>> layout = new List<List<byte>>() { new List<byte>() { 0, 1 }, new List<byte>() { 2, 3 } };

        List<JigsawSingeBrickTemplate> signs = new List<JigsawSingeBrickTemplate>();

        // The big tile sits at the cell origin with no rotation.
        signs.Add(CreateJigsawSingeBrickTemplate(0, layout, pts_big, pts_offset_big, 0, Vector2.zero, Vector2.zero));

        // Shifting up by A − B puts the small square's top at A and its left edge at 0, flush with
        // the big tile's outer edges. Because the notch is C wider and taller than B, the gap C
        // remains to its right and below it. With A = 500, B = 100 and C = 3, the notch spans x 0
        // to 103 and y 397 to 500, and the square spans x 0 to 100 and y 400 to 500.
        Vector2 small_offset = new Vector2(0, A - B);
        signs.Add(CreateJigsawSingeBrickTemplate(1, layout, pts_small, pts_offset_small, 0, small_offset + new Vector2(0, 0), Vector2.zero));

        Vector2 total_w_v = Vector2.right * total_w;
        total_w_v = GeometryHelper.Rotate(total_w_v, angle);
        Vector2 total_h_v = Vector2.up * total_h;
        total_h_v = GeometryHelper.Rotate(total_h_v, angle);

        float all_product_w = 0;
        float all_product_h = 0;
        float product_w = 0;
        float product_h = 0;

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
        // True means the request differed from the stored value, even if UnParsing then lowers l2
        // again.
        if (key == key_product_length1)
        {
            if (l1 != v)
            {
                l1 = v;
                UnParsing();
                return true;
            }
        }
        else if (key == key_product_length2)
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
        // Index 0 sets the big square and index 1 the small one; other indexes return false.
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
        // No width is stored, so every call returns false.
        return false;
    }
}
