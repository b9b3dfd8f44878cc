/*
 * Lays out two products in a parallel tiling: an l1-by-l1 square for product 0, with an l1-long,
 * w1-high strip for product 1 set one gap above it. Parsing reads gap, seed, l1 and w1 from par
 * and then calls UnParsing, which passes each size through CheckSize with its own bounds and
 * rebuilds par. Every setter that changes a value also calls UnParsing. GetJigsawTemplate scales
 * the sizes by zoom and returns both bricks together with repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_PingXingC : JigsawBase
{
    int l1;
    int w1;


    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 50;

    /// <summary>
    /// Each field has its own bounds: the square side l1 starts at 300 and the strip height w1 at
    /// 50, both capped at 5000.
    /// </summary>
    const int min_brick_size_l1 = 300, max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 50, max_brick_size_w1 = 5000;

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

    /// <summary>
    /// Base parsing runs first, then the four values are read from par, and UnParsing rebuilds par
    /// after bounding them.
    /// </summary>
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "平行铺2.3";
    }

    public override byte GetNeedProductNum()
    {
        return 2;
    }

    public override Dictionary<string, int> GetParamerters()
    {
        var re = new Dictionary<string, int>();
        re.Add("g", gap);
        re.Add("s", seed);
        re.Add(key_product_length1, l1);
        re.Add(key_product_width1, w1);
        return re;
    }
    public override string GetParmerterNameByKey(string key)
    {
        switch (key)
        {
            case key_product_length1:
                return "长";
            case key_product_width1:
                return "宽";
        }
        return "";
    }

    /// <summary>
    /// Worked example with l1=500, w1=50, gap=4 and zoom=1: the strip starts at y=504, maxX=504 and
    /// maxY=500+50+8=558. The next pair in y therefore begins one gap above the strip.
    /// </summary>
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1z = l1 * zoom;
        float w1z = w1 * zoom;

        float gapz = gap * zoom;

        List<Vector2> brickPol1 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,l1z),
            new Vector2(l1z,l1z),
            new Vector2(l1z,0)
        };
        List<Vector2> brickPol2 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,w1z),
            new Vector2(l1z,w1z),
            new Vector2(l1z,0)
        };

        // Half the gap is the outward offset for each brick's second outline.
        float halfGap = gapz * 0.5f;
        List<Vector2> brickBolPol1 = GeometryHelper.OffsetPolOnly(brickPol1, halfGap);
        List<Vector2> brickBolPol2 = GeometryHelper.OffsetPolOnly(brickPol2, halfGap);

        float maxX = (l1z + gapz);
        float maxY = (l1z + w1z + 2 * gapz);

        // Both bricks are given this same list object.
        List<List<byte>> allInLine = new List<List<byte>>()
        {
            new List<byte>(){0,1,2,3},
        };

        List<JigsawSingeBrickTemplate> singeBrickTemplates = new List<JigsawSingeBrickTemplate>();

        Vector2 c1 = Vector2.zero;
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, c1, Vector2.zero));
        // Moves the strip above the square by the square's side plus one gap.
        c1 = c1 + new Vector2(0, l1z + gapz);
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 0, c1, Vector2.zero));


        // Repeat vectors of maxX along x and maxY along y, rotated together by angle.
        Vector2 product1_dir = Vector2.right * maxX;
        product1_dir = GeometryHelper.Rotate(product1_dir, angle);
        Vector2 product2_dir = Vector2.up * maxY;
        product2_dir = GeometryHelper.Rotate(product2_dir, angle);

        return new JigsawBricksTemplate(0, 0, 0, 0, product1_dir, product2_dir, singeBrickTemplates);
    }
    /// <summary>
    /// Returns false for an unknown key or an unchanged value; true means a field changed and par
    /// was rebuilt.
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)//根据修改参数更新拼版
    {
        switch (key)
        {
            case key_product_length1:
                if (l1 == v) return false;
                l1 = v;
                UnParsing();
                return true;
            case key_product_width1:
                if (w1 == v) return false;
                w1 = v;
                UnParsing();
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// product_index is ignored because both products share l1, so setting either length changes
    /// both bricks.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    /// <summary>
    /// Index 0 sets l1 because the square's width equals its length, and index 1 sets the strip
    /// height w1. Any other index returns false and changes nothing.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        switch (product_index)
        {
            case 0:
                if (l1 == v) return false;
                l1 = v;
                UnParsing();
                return true;
            case 1:
                if (w1 == v) return false;
                w1 = v;
                UnParsing();
                return true;
        }
        return false;
    }

}
