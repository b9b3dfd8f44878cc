/*
 * Describes a two-product tile cell: a flat L1-by-W1 strip and an upright one (product 0) with two
 * squares (product 1) flanking the upright strip above the flat one. The square side new_L1 is
 * derived so that two squares, one strip width and two gaps add up to exactly L1. l1 and w1 are
 * kept in par with gap and seed; Parsing reads them through Parsing_12, and every setter re-runs
 * UnParsing, which range-checks them and caps w1 against l1. GetJigsawTemplate returns a diagonal
 * repeat lattice rotated by angle, and the product-1 setters convert a requested square side back
 * into l1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 编织铺2.1
/// </summary>
public class JigsawTwoProduct_BianZhi:JigsawBase
{
    public override string GetJigsawName()
    {
        return "编织铺2.1";
    }
    public override byte GetNeedProductNum()
    {
        return 2;
    }

    int l1 = 0;
    int w1 = 0;
    
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 100*5;
    const int default_width1 = 100;

    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 50;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        // The literals equal default_gap, default_seed and default_width1.
        return UnParsing_12(3,-1,default_lenth1,100);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, 100, max_brick_size_l1);
        CheckSize(ref w1,min_brick_size_w1, max_brick_size_w1);
        // Width is capped below length minus two gaps, keeping new_L1 positive so the square fits.
        if (w1 >= l1 - gap * 2)
        {
            // e.g. l1 = 300, gap = 3 and w1 = 296 give w1 = 293, so new_L1 = (300-293-6)/2 = 0.5
            // before zoom.
            w1 = l1 - gap * 2 - 1;
        }
        par = UnParsing_12(gap,seed,l1,w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par,ref gap,ref seed, ref l1, ref w1);
        // Placed after Parsing_12 so the cap and range checks apply to the parsed values before
        // par is rebuilt.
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
        else if(key == key_product_width1)
        {
            return "宽";
        }
        else
        {
            return "";
        }
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom,float angle)
    {
        float L1 = l1 * zoom;
        float W1 = this.w1 * zoom;
        float Gap = gap * zoom;
        // Because 2·new_L1 + W1 + 2·Gap = L1, defaults l1 = 500, w1 = 100 and gap = 3 give new_L1
        // = (500-100-6)/2 = 197.
        float new_L1 = (L1 - W1 - Gap * 2) * 0.5f;
        List<Vector2> myPoints_brick1 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, W1), new Vector2(L1, W1), new Vector2(L1, 0)};
        List<Vector2> myPoints_brick2 = new List<Vector2>() { new Vector2(-W1,0), new Vector2(-W1, L1), new Vector2(0, L1),new Vector2(0, 0)};
        // If L1 drops below W1+2*Gap, new_L1 goes negative and the square outline inverts;
        // clamping in UnParsing keeps L1 above W1+2*Gap.
        List<Vector2> myPoints_brick3 = new List<Vector2>()
            {new Vector2(0, 0), new Vector2(0, new_L1), new Vector2(new_L1, new_L1), new Vector2(new_L1, 0)};

        float gap_half = Gap * 0.5f;

        List<Vector2> temp_gap_brick1 = GeometryHelper.OffsetPolOnly(myPoints_brick1,gap_half);
        List<Vector2> temp_gap_brick2 = GeometryHelper.OffsetPolOnly(myPoints_brick2,gap_half);
        List<Vector2> temp_gap_brick3 = GeometryHelper.OffsetPolOnly(myPoints_brick3,gap_half);

        List<List<byte>> indexs = new List<List<byte>>() { new List<byte>() { 0, 1, 2, 3 } };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        bricks.Add(CreateJigsawSingeBrickTemplate(0, indexs,  myPoints_brick1, temp_gap_brick1, 0,  Vector2.zero, Vector2.zero));
        // The upright strip is anchored after one square and one gap.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, indexs, myPoints_brick2, temp_gap_brick2, 90, new Vector2(new_L1 + Gap + W1, W1 + Gap), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, indexs,  myPoints_brick3, temp_gap_brick3, 0,  new Vector2(0, W1 + Gap), Vector2.zero));
        // The second square is anchored past the upright strip and a second gap, so the two
        // squares flank the strip.
        bricks.Add(CreateJigsawSingeBrickTemplate(1, indexs,  myPoints_brick3, temp_gap_brick3, 0,  new Vector2(new_L1 + Gap * 2 + W1, W1 + Gap), Vector2.zero));
        
        // The cell side is new_L1 + W1 + 2·Gap, which is 197+100+6 = 303 with defaults.
        float h1 = new_L1 + Gap * 2 + W1;
        float w1 = new_L1 + Gap * 2 + W1;

        var wl1 = Vector2.right * w1 ;
        // The across vector points right and down by the cell side, and the up vector right and
        // up, forming a diagonal lattice: (303, -303) and (303, 303) with defaults before
        // rotation.
        Vector2 owl1 = new Vector2(0, -(new_L1 + W1 + Gap * 2));
        wl1 = GeometryHelper.Rotate(wl1 + owl1, angle);
        var hl1 = Vector2.up * h1;
        Vector2 ohl1 = new Vector2(new_L1 + W1 + Gap * 2, 0);
        hl1 = GeometryHelper.Rotate(hl1 + ohl1, angle);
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
    /// Index 0 sets l1 directly, index 1 sets the square side through l1, and any other index
    /// returns false.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            // Inverts the new_L1 formula: a square side v needs l1 = w1 + 2·gap + 2·v, e.g. 100 +
            // 6 + 394 = 500 for v = 197. SetJigsawWidth uses the same conversion, since the
            // product-1 piece is square.
            int l = w1 + gap * 2 + v * 2;
            if (l1 == l) return false;
            l1 = l;
            UnParsing();
            return true;
        }
        return false;
    }

    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (product_index == 0)
        {
            // Raising w1 here can still be cut back by the cap in UnParsing if it reaches l1 -
            // 2·gap.
            if (w1 == v) return false;
            w1 = v;
            UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            int l = w1 + gap * 2 + v * 2;
            if (l1 == l) return false;
            l1 = l;
            UnParsing();
            return true;
        }
        return false;
    }

}
