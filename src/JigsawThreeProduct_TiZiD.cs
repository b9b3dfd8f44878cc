/*
 * Describes a three-product tile cell built from an L1 square (product 0), a W1 square (product 1)
 * and a W1-by-L1 strip (product 2), sized by the two integers l1 and w1 plus the inherited gap and
 * seed. These four values travel in the par string. Parsing reads them out with Parsing_12, and
 * each setter changes a field and then calls UnParsing, which re-checks the ranges and writes par
 * again. GetJigsawTemplate scales the sizes by zoom, places the three bricks and returns two
 * repeat vectors, rotated by angle, whose offsets make successive cells climb in steps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 梯子铺3.4
/// </summary>
public class JigsawThreeProduct_TiZiD : JigsawBase
{
    public override string GetJigsawName()
    {
        return "梯子铺3.4";
    }
    public override byte GetNeedProductNum()
    {
        return 3;
    }
    /// <summary>
    /// Side of the large square and height of the strip, in unscaled units; UnParsing checks it
    /// against 200..5000.
    /// </summary>
    int l1 = 0;
    /// <summary>
    /// Side of the small square and width of the strip; after its own range check, UnParsing caps
    /// it at l1.
    /// </summary>
    int w1 = 0;
    
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 200 * 6;
    const int default_width = 200;

    const int min_brick_size_l1 = 200;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        // The cap runs after both range checks, so it compares against the already checked l1;
        // e.g. l1 = 300 and w1 = 450 leave w1 = 300.
        if (w1 > l1)
        {
            w1 = l1;
        }
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        // Parsing_12 must fill the fields before UnParsing runs, so that the checked values, not
        // the raw parsed ones, end up in par.
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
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
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float L1 = l1 * zoom;
        // this.w1 is required because the local w1 declared further down shadows the field for the
        // whole method body.
        float W1 = this.w1 * zoom;
        float Gap = gap * zoom;

        List<Vector2> myPoints_brick1 = new List<Vector2>() { Vector2.zero, new Vector2(0, L1), new Vector2(L1, L1), new Vector2(L1, 0) };

        List<Vector2> myPoints_brick2 = new List<Vector2>() {
            new Vector2(0, 0),
            new Vector2(0, W1),
            new Vector2(W1, W1),
            new Vector2(W1, 0)
        };
        List<Vector2> myPoints_brick3 = new List<Vector2>() {
            new Vector2(0, 0),
            new Vector2(0, L1),
            new Vector2(W1, L1),
            new Vector2(W1, 0)
        }
        ;
        float gap_half = Gap * 0.5f;

        List<Vector2> temp_gap_brick1 = GeometryHelper.OffsetPolOnly(myPoints_brick1, gap_half);
        List<Vector2> temp_gap_brick2 = GeometryHelper.OffsetPolOnly(myPoints_brick2, gap_half);
        List<Vector2> temp_gap_brick3 = GeometryHelper.OffsetPolOnly(myPoints_brick3, gap_half);
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();

        float w1 = L1 + Gap + W1 + Gap;
        float h1 = L1 + Gap;
        List<List<byte>> indexs = new List<List<byte>>() { new List<byte>() { 0, 1, 2, 3 } };
        bricks.Add(CreateJigsawSingeBrickTemplate(0, indexs, myPoints_brick1, temp_gap_brick1, 0, Vector2.zero, Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, indexs, myPoints_brick2, temp_gap_brick2, 0, new Vector2(L1 + Gap, 0), Vector2.zero));
        // The strip sits W1+Gap above the small square in the same column at x = L1+Gap, so that
        // column reaches W1+Gap+L1, taller than the large square by W1+Gap.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, indexs, myPoints_brick3, temp_gap_brick3, 0, new Vector2(L1 + Gap, W1 + Gap), Vector2.zero));
        var wl1 = Vector2.right * w1;
        Vector2 ooffsetx = new Vector2(0, W1 + Gap);
        // The across vector is lifted by W1+Gap and the up vector shifted left by the same amount,
        // which gives the stepped repeat; with defaults at zoom 1 and angle 0 they are (1408, 204)
        // and (-204, 1204).
        wl1 = GeometryHelper.Rotate(wl1 + ooffsetx, angle);
        var hl1 = Vector2.up * h1;
        Vector2 ooffsety = new Vector2(-(W1 + Gap), 0);
        hl1 = GeometryHelper.Rotate(hl1 + ooffsety, angle);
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
            // An unchanged value returns false before UnParsing, so par stays as it was.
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
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;
            l1 = v;
            par = UnParsing();
            return true;

        }
        else if (product_index == 1)
        {
            if (w1 == v) return false;
            w1 = v;
            par = UnParsing();
            return true;

        }
        else if (product_index == 2)
        {
            // For product 2 a length request sets w1, the strip's x extent, while a width request
            // in SetJigsawWidth sets l1, its y extent; any index above 2 changes nothing.
            if (w1 == v) return false;
            w1 = v;
            par = UnParsing();
            return true;

        }
        return false;
    }

    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;
            l1 = v;
            par = UnParsing();
            return true;

        }
        else if (product_index == 1)
        {
            if (w1 == v) return false;
            w1 = v;
            par = UnParsing();
            return true;

        }
        else if (product_index == 2)
        {
            if (l1 == v) return false;
            l1 = v;
            par = UnParsing();
            return true;

        }
        return false;
    }
}
