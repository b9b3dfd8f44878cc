/*
 * Builds a herringbone layout for two products from one brick size, l1 by w1, using the same
 * rectangle both lying flat and standing upright. Parsing reads gap, seed, l1 and w1 from par,
 * then UnParsing passes both sizes through CheckSize and rebuilds par. Each setter changes a field
 * and calls UnParsing. GetJigsawTemplate scales by zoom and places six bricks, four for product 0
 * and two for product 1, in a stepped arrangement. It returns diagonal repeat vectors plus two
 * values derived from how l1 compares with three brick widths.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_RenZiA : JigsawBase
{
    int l1;
    int w1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 200;

    /// <summary>
    /// Separate bounds for length and width, so w1 can go as low as 50 while l1 stays at 200 or
    /// more.
    /// </summary>
    const int min_brick_size_l1 = 200, max_brick_size_l1 = 5000;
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

    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "人字铺2.1";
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

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1z = l1 * zoom;
        float w1z = w1 * zoom;
        float gapz = gap * zoom;

        // brickPol1 lies flat along x starting at the origin. brickPol2 is the same brick standing
        // along y, lying left of the origin from x=-w1 to 0.
        List<Vector2> brickPol1 = new List<Vector2>()
        {
            new Vector2(0,0),
            new Vector2(0,w1z),
            new Vector2(l1z,w1z),
            new Vector2(l1z,0)
        };
        List<Vector2> brickPol2 = new List<Vector2>()
        {
            new Vector2(-w1z,0),
            new Vector2(-w1z,l1z),
            new Vector2(0,l1z),
            new Vector2(0,0)
        };

        float halfGap = gapz * 0.5f;
        List<Vector2> brickBolPol1 = GeometryHelper.OffsetPolOnly(brickPol1, halfGap);
        List<Vector2> brickBolPol2 = GeometryHelper.OffsetPolOnly(brickPol2, halfGap);

        List<List<byte>> allInLine = new List<List<byte>>()
        {
            new List<byte>(){0,1,2,3},
        };

        List<JigsawSingeBrickTemplate> singeBrickTemplates = new List<JigsawSingeBrickTemplate>();

        // Below, maxY is used as the x step and maxX as the y step.
        float maxY = (w1z + gapz) * 3;
        float maxX = l1z + gapz;


        // Upright bricks are passed 90 in the fifth argument and flat ones 0. Subtracting the w1
        // that the upright outline reaches left of the origin, the upright x offsets give 0,
        // w1+gap and 2(w1+gap): one column per brick width plus gap.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol2, brickBolPol2, 90, new Vector2(w1z, 0), Vector2.zero));

        // Offset y plus w1 equals l1, which lines this flat brick's top up with the top of the
        // first upright outline.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, new Vector2(w1z + gapz, l1z - w1z), Vector2.zero));

        // The next two uprights drop by w1+gap, one brick width plus gap.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 90, new Vector2(w1z + gapz + w1z, -w1z - gapz), Vector2.zero));

        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol2, brickBolPol2, 90, new Vector2(w1z + gapz + w1z + gapz + w1z, -w1z - gapz), Vector2.zero));

        // The two remaining flat bricks both start at x=3(w1+gap) and are stacked one w1+gap
        // apart.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, new Vector2((w1z + gapz) * 3, l1z - w1z - gapz - w1z), Vector2.zero));

        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol1, brickBolPol1, 0, new Vector2((w1z + gapz) * 3, l1z - w1z - gapz - w1z - gapz - w1z), Vector2.zero));

        // Both repeat vectors are diagonal before rotation. With w1=200 and gap=4 the first is
        // (612,-612); with l1=500 the second is (504,504).
        Vector2 product1_dir = Vector2.right * maxY;
        product1_dir = GeometryHelper.Rotate(product1_dir + new Vector2(0, -(w1z + gapz) * 3), angle);
        Vector2 product2_dir = Vector2.up * maxX;
        product2_dir = GeometryHelper.Rotate(product2_dir + new Vector2(l1z + gapz, 0), angle);

        // The second and fourth arguments are l1+gap minus three steps of w1+gap, floored at 0.
        // For l1=500, w1=200, gap=4 that is 504-612, so 0; with w1=100 it is 504-312=192.
        return new JigsawBricksTemplate(0, Mathf.Max(0, l1z + gapz - (w1z + gapz) * 3), 0, Mathf.Max(0, l1z + gapz - (w1z + gapz) * 3), product1_dir, product2_dir, singeBrickTemplates);
    }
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
    /// product_index is ignored here and in SetJigsawWidth, because both products use the same
    /// brick.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (w1 == v) return false;
        w1 = v;
        UnParsing();
        return true;
    }
}
