/*
 * Builds a herringbone layout for two products from a single length l1, deriving the brick width
 * so that four widths and three gaps exactly span l1. Parsing reads gap, seed and l1 from par,
 * then UnParsing bounds l1 with CheckSize and rebuilds par. Only the length can be changed, and
 * each change calls UnParsing. GetJigsawTemplate scales by zoom, places twelve bricks (six upright
 * and six flat, six for each product) and returns two diagonal repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_RenZiB : JigsawBase
{
    int l1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;

    const int min_brick_size = 200, max_brick_size = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }

    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size, max_brick_size);
        par = UnParsing_11(gap, seed, l1);
        return par;
    }

    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "人字铺2.2";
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
        return re;
    }
    public override string GetParmerterNameByKey(string key)
    {
        switch (key)
        {
            case key_product_length1:
                return "长";
        }
        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1z = l1 * zoom;
        float gapz = gap * zoom;
        // Worked example: l1=500 and gap=4 give l2z=(500-12)/4=122, and indeed 4*122+3*4=500. At
        // the minimum l1 of 200 the width is 47.
        float l2z = (l1z - gapz * 3) / 4;
        List<Vector2> brickPol1 = new List<Vector2>()
        {
            new Vector2(0,0),
            new Vector2(0,l2z),
            new Vector2(l1z,l2z),
            new Vector2(l1z,0)
        };
        // The upright outline runs from x=-l2z to 0, which is why the upright offsets below carry
        // an extra l2z.
        List<Vector2> brickPol2 = new List<Vector2>()
        {
            new Vector2(-l2z,0),
            new Vector2(-l2z,l1z),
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

        // Since l1z=4*l2z+3*gapz, maxY reduces to 10*(l2z+gapz), which is 1260 in the example. As
        // in the x/y swap above, maxY is the x step and maxX the y step.
        float maxY = l1z * 2 + l2z * 2 + gapz * 4;
        float maxX = l1z + gapz;


        // After subtracting l2z, the first two uprights sit at 0 and l2z+gapz with y offset 0.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z, 0), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z + l2z + gapz, 0), Vector2.zero));

        // Two flat bricks at x=2(l2z+gapz). The first one's offset y plus l2z equals l1z, and the
        // second sits one l2z+gapz step lower.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 2, l1z - l2z), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 2, l1z - l2z - gapz - l2z), Vector2.zero));

        // Four more uprights at 2 to 5 steps of l2z+gapz after subtracting l2z, all dropped by two
        // steps.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z + ((l2z + gapz) * 2), -(gapz + l2z) * 2), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z + ((l2z + gapz) * 3), -(gapz + l2z) * 2), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z + ((l2z + gapz) * 4), -(gapz + l2z) * 2), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 90, new Vector2(l2z + ((l2z + gapz) * 5), -(gapz + l2z) * 2), Vector2.zero));

        // Four flat bricks at x=6(l2z+gapz), stacked one step apart from -2 to +1 steps in y.
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 6, -(gapz + l2z) * 2), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 6, -(gapz + l2z)), Vector2.zero));

        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 6, 0), Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, new Vector2((gapz + l2z) * 6, gapz + l2z), Vector2.zero));

        // Before rotation the first vector is 10 steps right and 2 down, (1260,-252) in the
        // example. The second is (l1z+gapz, l1z+gapz), which is (504,504), or four steps each way.
        Vector2 product1_dir = Vector2.right * maxY;
        product1_dir = GeometryHelper.Rotate(product1_dir + new Vector2(0, -(gapz + l2z) * 2), angle);
        Vector2 product2_dir = Vector2.up * maxX;
        product2_dir = GeometryHelper.Rotate(product2_dir + new Vector2(l1z + gapz, 0), angle);

        return new JigsawBricksTemplate(0, 0, 0, 0, product1_dir, product2_dir, singeBrickTemplates);
    }
    /// <summary>
    /// Only key_product_length1 is accepted; false for other keys or an unchanged value.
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
        }
        return false;
    }
    /// <summary>
    /// product_index is ignored because l1 alone drives every brick.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    /// <summary>
    /// Always false, because the width follows from l1 and the gap.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        return false;
    }

}
