/*
 * Describes a two-product pattern in which big square tiles, each with two opposite corners cut
 * off, surround small square tiles turned on a corner that sit at the joint crossings. Parsing
 * reads gap, seed and the two lengths from par. UnParsing checks the lengths, caps l2 against l1
 * and writes par back. Every setter ends in UnParsing, so par keeps matching the fields.
 * GetJigsawTemplate scales the stored values by zoom and lays out four big tiles and two diamonds
 * on a repeat of 2 by 2 cells.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 两款产品：大砖嵌小砖铺2.1
/// </summary>
public class JigsawTwoProduct_BigInSmallA : JigsawBase
{
    /// <summary>
    /// Scaled into A, the side of the big tiles (product index 0).
    /// </summary>
    private int l1;
    /// <summary>
    /// Scaled into B, the side of the small square tile (product index 1); after UnParsing it is at
    /// most the cap derived from l1 and gap.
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
        // CheckSize gets each length by ref with its own bounds, 100 to 5000 for l1 and 20 to 5000
        // for l2, before the cap below reads them.
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);

        // Largest l2 allowed: the diamond's half diagonal B/√2 must stay at or below l1/2 −
        // gap·√2. With l1 = 500 and gap = 3 this gives (250 − 4.24)·1.414 ≈ 347.55, and with l1 =
        // 100 about 64.7.
        float temp_l2 = (l1 * 0.5f - gap * Mathf.Sqrt(2)) * Mathf.Sqrt(2);
        // The cast drops the fraction, so 347.55 becomes 347.
        int temp_l2_i = (int)temp_l2;

        // This only ever lowers l2, and because it runs after CheckSize, the cap has the final say
        // on l2.
        if (l2 > temp_l2_i)
        {
            l2 = temp_l2_i;
        }

        // par is rebuilt from the adjusted values, so anything reading it sees the capped l2
        // rather than the requested one.
        par = UnParsing_11_21(gap, seed, l1, l2);

        return par;

    }

    protected override void Parsing()
    {
        // The order is base parsing, then decoding par into gap, seed and both lengths, then
        // re-encoding, so the bounds and the cap apply to whatever par held.
        base.Parsing();

        JigsawBase.Parsing_11_21(par, ref gap, ref seed, ref l1, ref l2);

        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "大砖嵌小砖铺2.1";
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
        // Gap and seed are exposed under the literal keys g and s, next to the two length keys.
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

        // Any other key, including g and s, gets an empty name.
        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // Every outline size is a stored millimetre value times zoom, so one builder serves every
        // scale.
        float A = (float)l1 * zoom;
        float B = (float)l2 * zoom;
        float C = (float)this.gap * zoom;
        float sqrt2 = Mathf.Sqrt(2);

        // The diamond is built around (−C/2, −C/2), the middle of the joint crossing below and to
        // the left of a tile placed at the origin.
        Vector2 small_origin = new Vector2(-C * 0.5f, -C * 0.5f);
        // Distance from the small square's centre to each of its corners, which is also how far
        // each cut corner of a big tile reaches along its two edges.
        float half_diagonal = B / sqrt2;

        List<Vector2> pts_small = new List<Vector2>() {
            small_origin + new Vector2(0, -half_diagonal),
            small_origin + new Vector2(-half_diagonal, 0),
            small_origin + new Vector2(0, half_diagonal),
            small_origin + new Vector2(half_diagonal, 0)
        };
        // The reference point is the diamond's bottom corner, not its centre.
        Vector2 center_small = small_origin + new Vector2(0, -half_diagonal);

        // An A by A square with its (0,0) and (A,A) corners cut off by half_diagonal; pts_big2
        // below cuts the other two corners instead.
        List<Vector2> pts_big1 = new List<Vector2>() {
            new Vector2(half_diagonal, 0),
            new Vector2(0, half_diagonal),
            new Vector2(0, A),
            new Vector2(A - half_diagonal, A),
            new Vector2(A, A - half_diagonal),
            new Vector2(A, 0)
        };
        Vector2 center_big1 = Vector2.zero;

        List<Vector2> pts_big2 = new List<Vector2>() {
            new Vector2(0, 0),
            new Vector2(0, A - half_diagonal),
            new Vector2(half_diagonal, A),
            new Vector2(A, A),
            new Vector2(A, half_diagonal),
            new Vector2(A - half_diagonal, 0)
        };
        Vector2 center_big2 = Vector2.zero;

        // The pattern repeats every two cells of A + C in each direction, where C is the scaled
        // gap.
        float total_w = (A + C) * 2;
        float total_h = (A + C) * 2;

        // Half the scaled gap, the single offset distance handed to OffsetPolOnly for all three
        // outlines.
        float t = C * 0.5f;

        List<Vector2> pts_offset_big1 = GeometryHelper.OffsetPolOnly(pts_big1, t);
        List<Vector2> pts_offset_big2 = GeometryHelper.OffsetPolOnly(pts_big2, t);
        List<Vector2> pts_offset_small = GeometryHelper.OffsetPolOnly(pts_small, t);

        List<JigsawSingeBrickTemplate> signs = new List<JigsawSingeBrickTemplate>();

        // The four big tiles fill the 2 by 2 cells: pts_big1 at (0,0) and (A+C, A+C), and pts_big2
        // at (0, A+C) and (A+C, 0). As a result, all four corners that meet at (A + C/2, A + C/2)
        // are cut ones.
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 0 } }, pts_big1, pts_offset_big1, 0, Vector2.zero, center_big1));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 1 } }, pts_big1, pts_offset_big1, 0, new Vector2(A + C, A + C), center_big1));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 2 } }, pts_big2, pts_offset_big2, 0, new Vector2(0, A + C), center_big2));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 3 } }, pts_big2, pts_offset_big2, 0, new Vector2(A + C, 0), center_big2));

        // The shift of (A+C, A+C) moves the diamond centre from (−C/2, −C/2) to (A + C/2, A +
        // C/2), the crossing framed by those four cut corners.
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 0, 1 } }, pts_small, pts_offset_small, 45, new Vector2(A + C, A + C), center_small));
        // The shift of 2(A+C) is one full repeat, which places this diamond at the crossing at the
        // repeat's corner, the one the first tile's cut (0,0) corner faces.
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 2, 3 } }, pts_small, pts_offset_small, 45, new Vector2(A + C, A + C) * 2, center_small));

        // Both repeat vectors are rotated by angle, so the whole pattern turns as one.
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
        if (key == key_product_length1)
        {
            // True means the request differed from the stored value. UnParsing may still clamp or
            // cap it, so the stored value can end up unchanged.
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
        // Index 0 sets the big tile and index 1 the small one; any other index changes nothing and
        // returns false.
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
        // The class keeps no width field, so every call returns false.
        return false;
    }
}
