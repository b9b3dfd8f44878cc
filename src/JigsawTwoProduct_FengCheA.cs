/*
 * Describes a two-product pattern built from right isosceles triangles with legs of length l1.
 * Each pair of triangles forms a square split along a diagonal joint, and four such pairs in
 * alternating orientation make a repeating block. Only gap, seed and one length are stored.
 * Parsing decodes them from par, UnParsing checks the length and re-encodes par, and the setters
 * end in UnParsing. GetJigsawTemplate derives every corner coordinate from the scaled length and
 * gap.
 */
using System.Collections.Generic;
using UnityEngine;
using static JigsawBase;

public class JigsawTwoProduct_FengCheA : JigsawBase
{
    /// <summary>
    /// Leg length of every triangle, used by both products.
    /// </summary>
    int l1;

    private const int default_gap = 4;
    private const int default_seed = -1;
    private const int default_lenth = 500;


    private const int min_brick_size = 100;
    private const int max_brick_size = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }

    protected override string UnParsing()
    {
        // Only the length has bounds here, 100 to 5000.
        JigsawBase.CheckSize(ref l1, min_brick_size, max_brick_size);

        par = UnParsing_11(gap, seed, l1);

        return par;

    }

    protected override void Parsing()
    {
        base.Parsing();

        JigsawBase.Parsing_11(par,ref gap,ref seed, ref l1);

        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "风车铺2.1";
    }

    public override byte GetNeedProductNum()
    {
        return 2;
    }

    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> res = new Dictionary<string, int>();
        res.Add("g", gap);
        res.Add("s", seed);
        res.Add(key_product_length1, l1);

        return res;
    }

    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom,float angle)
    {
        float L = (float)l1 * zoom;
        float W = (float)this.gap * zoom;


        float t_half = W / Mathf.Sqrt(2);

        // x5 starts the second pair one gap W to the right of x4, the right edge of the first
        // pair; x6 and x8 repeat the diagonal shift for that pair.
        float x1 = 0;
        float x2 = x1 + t_half;
        float x3 = L;
        float x4 = L + t_half;
        float x5 = x4 + W;
        float x6 = x5 + t_half;
        float x7 = x5 + L;
        float x8 = x6 + L;


        float y1 = 0;
        float y2 = y1 + t_half;
        float y3 = L;
        float y4 = L + t_half;
        float y5 = y4 + W;
        float y6 = y5 + t_half + L;

        // A triangle with its right angle at (0, L + t_half) and legs of L along its left and top
        // edges.
        List<Vector2> pts_A = new List<Vector2>() { 
            new Vector2(x1,y2),
            new Vector2(x1,y4),
            new Vector2(x3,y4),
        };

        // A triangle with its right angle at (L + t_half, 0); together with pts_A it fills the
        // square from 0 to L + t_half, minus the diagonal joint.
        List<Vector2> pts_B= new List<Vector2>() {
            new Vector2(x2,y1),
            new Vector2(x4,y3),
            new Vector2(x4,y1),
        };

        // Right angle at (x5, 0), with its diagonal on x + y = x5 + L.
        List<Vector2> pts_C = new List<Vector2>() {
            new Vector2(x5,y1),
            new Vector2(x5,y3),
            new Vector2(x7,y1),
        };

        // Right angle at (x8, y4), with its diagonal on x + y = x5 + L + 2·t_half. That is again W
        // from pts_C's diagonal, but running the other way from pts_A and pts_B.
        List<Vector2> pts_D = new List<Vector2>() {
            new Vector2(x6,y4),
            new Vector2(x8,y4),
            new Vector2(x8,y2),
        };

        Vector2 center_A = Vector2.zero;
        // Reference point of the second pair: the right-angle corner of pts_C.
        Vector2 center_C = new Vector2(x5, y1);

        // Both sizes work out to 2L + 2·t_half + 2W; with l1 = 500 and gap = 4 that is about
        // 1013.66.
        float width = x8 + W;
        float height = y6 + W;

        // Half the gap, used for every outline offset and separate from the diagonal shift t_half.
        float t_half_A = W * 0.5f;

        List<Vector2> pts_offset_A = GeometryHelper.OffsetPolOnly(pts_A, t_half_A);
        List<Vector2> pts_offset_B = GeometryHelper.OffsetPolOnly(pts_B, t_half_A);
        List<Vector2> pts_offset_C = GeometryHelper.OffsetPolOnly(pts_C, t_half_A);
        List<Vector2> pts_offset_D = GeometryHelper.OffsetPolOnly(pts_D, t_half_A);

        List<JigsawSingeBrickTemplate> signs = new List<JigsawSingeBrickTemplate>();

        // Each pair appears twice. The second copy is turned 180 degrees, moved by (x5, y5) and
        // has its product indexes swapped, so each triangle shape shows up in both products.
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 0 } }, pts_A, pts_offset_A, 0, Vector2.zero, center_A));
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 0 } }, pts_B, pts_offset_B, 0, Vector2.zero, center_A));
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 1 } }, pts_A, pts_offset_A, 180, new Vector2(x5, y5), center_A));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 1 } }, pts_B, pts_offset_B, 180, new Vector2(x5, y5), center_A));

        // The pts_C and pts_D pair follows the same scheme at 90 and 270 degrees, with the second
        // copy moved by (−x5, y5) and its products again swapped.
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 2 } }, pts_C, pts_offset_C, 90, Vector2.zero, center_C));
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 2 } }, pts_D, pts_offset_D, 90, Vector2.zero, center_C));
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 3 } }, pts_C, pts_offset_C, 270, new Vector2(-x5, y5), center_C));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 3 } }, pts_D, pts_offset_D, 270, new Vector2(-x5, y5), center_C));

        Vector2 total_w = Vector2.right * width;
        total_w = GeometryHelper.Rotate(total_w, angle);
        Vector2 total_h = Vector2.up * height;
        total_h = GeometryHelper.Rotate(total_h, angle);

        return new JigsawBricksTemplate(0, 0, 0,0, total_w, total_h, signs);
    }


    /// <summary>
    /// 为A设置砖块的宽、长、高
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 != v)
            {
                l1 = v;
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
        // product_index is ignored, since one length serves both products.
        if (l1 != v)
        {
            l1 = v;
            par = UnParsing();
            return true;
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
