/*
 * Builds a two-product parallel tiling from one length l1. Product 0 is a large l1 square, and
 * above it sit two smaller squares for product 1, sized so that the two of them plus one gap span
 * l1. Parameters move between the par string and the fields through Parsing and UnParsing, and
 * UnParsing passes l1 through CheckSize before writing par again. The setters change l1 and then
 * call UnParsing. GetJigsawTemplate scales the current values by zoom and turns them into
 * outlines, offsets and two rotated repeat vectors.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_PingXingB : JigsawBase
{
    /// <summary>
    /// Side of the large square in unscaled units. The small square's side is not stored; it is
    /// derived from l1 and the gap.
    /// </summary>
    int l1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;

    /// <summary>
    /// Bounds handed to CheckSize for l1 on every UnParsing.
    /// </summary>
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

    /// <summary>
    /// The base class parses first, then gap, seed and l1 are read from par. UnParsing then
    /// rebuilds par from the fields after CheckSize.
    /// </summary>
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "平行铺2.2";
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

    /// <summary>
    /// Only l1 has a label here; "g", "s" and any other key get an empty string.
    /// </summary>
    public override string GetParmerterNameByKey(string key)
    {
        switch (key)
        {
            case key_product_length1:
                return "长";
        }
        return "";
    }

    /// <summary>
    /// Worked example with l1=500, gap=4 and zoom=1: l2z=(500-4)/2=248, maxX=504 and
    /// maxY=500+248+8=756. The second small square starts at x=252, so its far edge lands at 500,
    /// flush with the large square.
    /// </summary>
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1z = l1 * zoom;
        float gapz = gap * zoom;
        float l2z = (l1z - gapz) * 0.5f;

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
            new Vector2(0,l2z),
            new Vector2(l2z,l2z),
            new Vector2(l2z,0)
        };

        // Each outline is offset by half the gap through GeometryHelper.OffsetPolOnly. Both the
        // exact outline and the offset one are passed to each brick.
        float halfGap = gapz * 0.5f;
        List<Vector2> brickBolPol1 = GeometryHelper.OffsetPolOnly(brickPol1, halfGap);
        List<Vector2> brickBolPol2 = GeometryHelper.OffsetPolOnly(brickPol2, halfGap);

        float maxX = (l1z + gapz);
        float maxY = (l1z + l2z + 2 * gapz);

        // The large square gets the full 0–3 index list, while the two small squares get {0,1} and
        // {2,3}.
        List<List<byte>> allTureLine = new List<List<byte>>()
        {
            new List<byte>(){0,1,2,3},
        };
        List<List<byte>> allFalseLine1 = new List<List<byte>>()
        {
            new List<byte>(){0,1},
        };
        List<List<byte>> allFalseLine2 = new List<List<byte>>()
        {
            new List<byte>(){2,3},
        };

        List<JigsawSingeBrickTemplate> singeBrickTemplates = new List<JigsawSingeBrickTemplate>();

        Vector2 c1 = Vector2.zero;
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allTureLine, brickPol1, brickBolPol1, 0, c1, Vector2.zero));

        Vector2 c2 = new Vector2(0, l1z + gapz);
        Vector2 c3 = new Vector2(l2z + gapz, l1z + gapz);
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allFalseLine1, brickPol2, brickBolPol2, 0, c2, Vector2.zero));
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allFalseLine2, brickPol2, brickBolPol2, 0, c3, Vector2.zero));


        // One tile step of maxX along x and one of maxY along y, both rotated by angle so the
        // whole pattern turns together.
        Vector2 product1_dir = Vector2.right * maxX;
        product1_dir = GeometryHelper.Rotate(product1_dir, angle);
        Vector2 product2_dir = Vector2.up * maxY;
        product2_dir = GeometryHelper.Rotate(product2_dir, angle);

        return new JigsawBricksTemplate(0, 0, 0, 0, product1_dir, product2_dir, singeBrickTemplates);
    }
    /// <summary>
    /// Returns false for any other key or an unchanged value, so true means l1 changed and par was
    /// rebuilt.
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
            default:
                return false;
        }
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        switch (product_index)
        {
            case 0:
                if (l1 == v) return false;
                l1 = v;
                UnParsing();
                return true;
            // Index 1 sets the small square's side, so l1 is solved back from l2=(l1-gap)/2. For
            // example, v=248 with gap=4 gives l1=500.
            case 1:
                int test1 = v * 2 + gap;
                if (l1 == test1) return false;
                l1 = test1;
                UnParsing();
                return true;
        }
        return false;
    }
    /// <summary>
    /// Always false, since neither square has a width separate from l1.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        return false;
    }
}
