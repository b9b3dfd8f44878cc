/*
 * Describes a three-product tile cell in which the W1-wide bands beside an L1 square are each
 * split lengthwise into two strips of width my_w. Two flat strips lie below the square and two
 * upright strips sit at its right; each pair has one product-0 and one product-1 strip, and a W1
 * corner square and the L1 square both belong to product 2. l1 and w1 live in par with gap and
 * seed: Parsing reads them via Parsing_12, and UnParsing re-checks and rewrites them after each
 * setter. GetJigsawTemplate returns a square repeat cell rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 星光璀璨3.2
/// </summary>
public class JigsawThreeProduct_XGCCB : JigsawBase
{
    public override string GetJigsawName()
    {
        return "星光璀璨3.2";
    }
    int l1 = 0;
    /// <summary>
    /// The total width of each split band and the side of the small square; each band holds two
    /// strips and one gap.
    /// </summary>
    int w1 = 0;
    
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 100 * 5;
    const int default_width = 50;

    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 50;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, 50, max_brick_size_l1);
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        // Runs after Parsing_12 so that par is rebuilt from the range-checked fields.
        par = UnParsing();
    }
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> jpd = new Dictionary<string, int>();
        jpd.Add("g", gap);
        jpd.Add("s", seed);
        jpd.Add(key_product_length1, l1);
        jpd.Add(key_product_width1, w1);
        return jpd;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        else if (key == key_product_width1)
        {
            return "宽";
        }
        else
        {
            return "";
        }
    }
    public override byte GetNeedProductNum()
    {
        return 3;
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float L1 = l1 * zoom;
        float W1 = this.w1 * zoom;
        float Gap = gap * zoom;

        // Splits W1 into two strips with a gap between them, so 2·my_w + Gap = W1; e.g. W1 = 50
        // and Gap = 4 give my_w = 23. my_w stays positive only while W1 exceeds Gap.
        float my_w = (W1 - Gap) * 0.5f;

        List<Vector2> myPoints_brick1 = new List<Vector2>() { Vector2.zero, new Vector2(0, my_w), new Vector2(L1, my_w), new Vector2(L1, 0) };
        List<Vector2> myPoints_brick2 = new List<Vector2>() { new Vector2(-my_w,0), new Vector2(-my_w, L1), new Vector2(0, L1), new Vector2(0, 0) };
        List<Vector2> myPoints_brick3 = new List<Vector2>() { Vector2.zero, new Vector2(0, L1), new Vector2(L1, L1), new Vector2(L1, 0) };
        List<Vector2> myPoints_brick4 = new List<Vector2>() { Vector2.zero, new Vector2(0, W1), new Vector2(W1, W1), new Vector2(W1, 0) };

        float gap_half = Gap * 0.5f;
        List<Vector2> temp_gap_brick1 = GeometryHelper.OffsetPolOnly(myPoints_brick1, gap_half);
        List<Vector2> temp_gap_brick2 = GeometryHelper.OffsetPolOnly(myPoints_brick2, gap_half);
        List<Vector2> temp_gap_brick3 = GeometryHelper.OffsetPolOnly(myPoints_brick3, gap_half);
        List<Vector2> temp_gap_brick4 = GeometryHelper.OffsetPolOnly(myPoints_brick4, gap_half);
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();

        // The cell side uses the unsplit W1, so splitting does not change the repeat; defaults
        // give 558 at zoom 1.
        float w1 = L1 + Gap + W1 + Gap;
        float h1 = L1 + Gap + W1 + Gap;
        List<List<byte>> indexs = new List<List<byte>>() { new List<byte>() { 0, 1, 2, 3 } };
        bricks.Add(CreateJigsawSingeBrickTemplate(0, indexs, myPoints_brick1, temp_gap_brick1, 0, Vector2.zero, Vector2.zero));
        // The second flat strip starts my_w+Gap higher, so the pair ends exactly at y = W1.
        bricks.Add(CreateJigsawSingeBrickTemplate(1, indexs, myPoints_brick1, temp_gap_brick1, 0, new Vector2(0, my_w + Gap), Vector2.zero));
        // The upright anchors L1+Gap+W1 here and L1+Gap+my_w on the next line differ by W1-my_w =
        // my_w+Gap, the same step as between the flat pair.
        bricks.Add(CreateJigsawSingeBrickTemplate(1, indexs, myPoints_brick2, temp_gap_brick2, 90, new Vector2(L1 + Gap + W1, W1 + Gap), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(0, indexs, myPoints_brick2, temp_gap_brick2, 90, new Vector2(L1 + Gap + my_w, W1 + Gap), Vector2.zero));
        // Product 2 gets both squares, the L1 one here and the W1 one on the next line.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, indexs, myPoints_brick3, temp_gap_brick3,  0, new Vector2(0, W1 + Gap), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(2, indexs, myPoints_brick4, temp_gap_brick4,  0, new Vector2(L1 + Gap, 0), Vector2.zero));

        var wl1 = Vector2.right * w1;
        wl1 = GeometryHelper.Rotate(wl1, angle);
        var hl1 = Vector2.up * h1;
        hl1 = GeometryHelper.Rotate(hl1, angle);
        float paddingtop = 0;
        float paddingright = 0;
        float paddingleft = 0;
        float paddingbottom = 0;
        return new JigsawBricksTemplate(paddingtop, paddingright, paddingleft, paddingbottom, wl1, hl1, bricks);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        else if (key == key_product_width1)
        {
            if (w1 == v) return false;
            w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }

    /// <summary>
    /// product_index is ignored: any index sets l1, and SetJigsawWidth below always sets w1.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v)
        {
            return false;
        }
        l1 = v;
        UnParsing();
        return true;
    }

    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (w1 == v)
        {
            return false;
        }
        w1 = v;
        UnParsing();
        return true;
    }

}
