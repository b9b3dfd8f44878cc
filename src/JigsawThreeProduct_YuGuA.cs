/*
 * Lays out three staggered groups of four L1-by-W1 rectangles, one group per product. Within a
 * group, flat and upright bricks alternate, and each is anchored further right and lower than the
 * last. The groups are offset diagonally by W1+Gap, and the template returns a slanted across
 * vector, a diagonal up vector, both rotated by angle, and a non-zero bottom padding. As in the
 * other sizes-in-par layouts, Parsing reads l1 and w1 through Parsing_12, and every setter re-runs
 * UnParsing to re-check them and rewrite par.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 鱼骨铺3.1
/// </summary>
public class JigsawThreeProduct_YuGuA : JigsawBase
{
    public override string GetJigsawName()
    {
        return "鱼骨铺3.1";
    }
    public override byte GetNeedProductNum()
    {
        return 3;
    }
    int l1 = 0;
    int w1 = 0;
    
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 200;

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
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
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
        float W1 = this.w1 * zoom;
        float Gap = gap * zoom;

        List<Vector2> myPoints_brick1 = new List<Vector2>() { Vector2.zero, new Vector2(0, W1), new Vector2(L1, W1), new Vector2(L1, 0) };
        List<Vector2> myPoints_brick2 = new List<Vector2>() { new Vector2(-W1,0), new Vector2(-W1, L1), new Vector2(0, L1), new Vector2(0, 0) };

        float gap_half = Gap * 0.5f;
        List<Vector2> temp_gap_brick1 = GeometryHelper.OffsetPolOnly(myPoints_brick1, gap_half);
        List<Vector2> temp_gap_brick2 = GeometryHelper.OffsetPolOnly(myPoints_brick2, gap_half);
        List<List<byte>> indexs = new List<List<byte>>() { new List<byte>() { 0, 1, 2, 3 } };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();

        // Across span: two lengths, one width and three gaps; defaults at zoom 1 give 1000+200+12
        // = 1212.
        float w1 = L1 * 2 + W1 + Gap * 3;
        // Three group steps of W1+Gap each: 3·204 = 612 with defaults.
        float h1 = (W1 + Gap)*3;

        // Adds one group of four bricks for a product at origin p: flat, upright, flat, upright.
        // It captures the outlines, indexs and the bricks list, so it must be called only after
        // they exist.
        Action<Vector2, byte> func_add_bricks = new Action<Vector2, byte>((Vector2 p,byte index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(index, indexs, myPoints_brick1, temp_gap_brick1, 0,  p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(index, indexs, myPoints_brick2, temp_gap_brick2, 90, p + new Vector2(L1, -(L1 + Gap)), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(index, indexs, myPoints_brick1, temp_gap_brick1, 0,  p + new Vector2(L1 + Gap, -(L1 + Gap)), Vector2.zero));
            // The last upright is lowered by a further L1-W1, so its anchor y is -(2·L1+Gap-W1)
            // relative to p.
            bricks.Add(CreateJigsawSingeBrickTemplate(index, indexs, myPoints_brick2, temp_gap_brick2, 90, p + new Vector2(L1 + Gap + L1 + Gap + W1, -(L1 + Gap + (L1 - W1))), Vector2.zero));
        });

        // Group origins move diagonally by (W1+Gap, W1+Gap); with defaults they are (0,0),
        // (204,204) and (408,408), and products 0, 1 and 2 get one group each.
        func_add_bricks(Vector2.zero,0);
        func_add_bricks(new Vector2(W1+Gap,W1+Gap),1);
        func_add_bricks(new Vector2(W1 + Gap, W1+Gap) * 2, 2);

        var wl1 = Vector2.right * w1 ;
        // The across vector drops by 2·L1+Gap-W1 to line the next cell up with the lower end of
        // each stair; with defaults it is (1212, -804) before rotation.
        Vector2 owl1 = new Vector2(0, -(L1*2+Gap)+W1);
        wl1 = GeometryHelper.Rotate(wl1 + owl1, angle);
        var hl1 = Vector2.up * h1;
        // The up vector is the diagonal (612, 612) with defaults, three group steps on each axis.
        Vector2 ohl1 = new Vector2((W1+Gap)*3,0);
        hl1 = GeometryHelper.Rotate(hl1 + ohl1, angle);
        float paddingtop = 0;
        float paddingright = 0;
        float paddingleft = 0;
        // Bricks are anchored down to y = -(2·L1+Gap-W1), below the origin; the bottom padding is
        // 2·L1-W1, which is 800 with defaults.
        float paddingbottom = L1 * 2 - W1;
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
