/*
 * Builds a staggered two-row parallel tiling: an l1-by-w1 brick for product 0, with an l1-by-l2
 * brick for product 1 above it. The upper brick is shifted sideways by half of one horizontal
 * step, so the rows alternate. Sizes round-trip through par via Parsing and UnParsing, and
 * UnParsing runs all three sizes through CheckSize with the same bounds before rebuilding par.
 * Setters store a changed value and call UnParsing. GetJigsawTemplate scales everything by zoom
 * and produces the outlines, offsets and rotated repeat vectors.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_PingXingCuoWeiA : JigsawBase
{
    int l1;
    int w1;
    /// <summary>
    /// Height of the second brick. It is keyed as key_product_length2 but labelled "宽2", and
    /// SetJigsawWidth sets it through index 1.
    /// </summary>
    int l2;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int default_width1 = 500;
    const int default_lenth2 = 500;

    const int min_brick_size = 100, max_brick_size = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_12_21(default_gap, default_seed, default_lenth1, default_width1, default_lenth2);
    }

    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size, max_brick_size);
        CheckSize(ref w1, min_brick_size, max_brick_size);
        CheckSize(ref l2, min_brick_size, max_brick_size);
        par = UnParsing_12_21(gap, seed, l1, w1, l2);
        return par;
    }

    /// <summary>
    /// Base parsing runs first, then gap, seed and the three sizes are read from par, and par is
    /// rewritten after bounding.
    /// </summary>
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12_21(par, ref gap, ref seed, ref l1, ref w1, ref l2);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "平行错位2.1";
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
        re.Add(key_product_length2, l2);
        return re;
    }

    public override string GetParmerterNameByKey(string key)
    {
        switch (key)
        {
            case key_product_length1:
                return "长1";
            case key_product_width1:
                return "宽1";
            case key_product_length2:
                return "宽2";
        }
        return "";
    }

    /// <summary>
    /// Worked example with l1=500, w1=500, l2=500, gap=4 and zoom=1: maxX=504,
    /// maxY=500+4+500+4=1008, and the second brick's offset is (252, 504).
    /// </summary>
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1z = l1 * zoom;
        float w1z = w1 * zoom;
        float l2z = l2 * zoom;
        float gapz = gap * zoom;

        List<Vector2> brickPol1 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,w1z),
            new Vector2(l1z,w1z),
            new Vector2(l1z,0)
        };
        List<Vector2> brickPol2 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,l2z),
            new Vector2(l1z,l2z),
            new Vector2(l1z,0)
        };

        // Half the gap is the outward offset applied to both outlines.
        float halfGap = gapz * 0.5f;
        List<Vector2> brickBolPol1 = GeometryHelper.OffsetPolOnly(brickPol1, halfGap);
        List<Vector2> brickBolPol2 = GeometryHelper.OffsetPolOnly(brickPol2, halfGap);

        float maxX = (l1z + gapz);
        float maxY = (w1z + gapz + l2z + gapz);

        List<List<byte>> allInLine = new List<List<byte>>()
        {
            new List<byte>(){0,1,2,3},
        };

        List<JigsawSingeBrickTemplate> singeBrickTemplates = new List<JigsawSingeBrickTemplate>();

        Vector2 c1 = Vector2.zero;
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, allInLine, brickPol1, brickBolPol1, 0, c1, Vector2.zero));
        // The x offset (l1+gap)/2 is half the horizontal repeat maxX, which produces the
        // half-brick stagger. The y offset places the brick one gap above the first.
        c1 = c1 + new Vector2(l1z * 0.5f + gapz * 0.5f, w1z + gapz);
        singeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(1, allInLine, brickPol2, brickBolPol2, 0, c1, Vector2.zero));


        // Repeat vectors of maxX along x and maxY along y, rotated by angle.
        Vector2 product1_dir = Vector2.right * maxX;
        product1_dir = GeometryHelper.Rotate(product1_dir, angle);
        Vector2 product2_dir = Vector2.up * maxY;
        product2_dir = GeometryHelper.Rotate(product2_dir, angle);

        return new JigsawBricksTemplate(0, 0, 0, 0, product1_dir, product2_dir, singeBrickTemplates);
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
            case key_product_length2:
                if (l2 == v) return false;
                l2 = v;
                UnParsing();
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// product_index is ignored because both bricks share l1.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {

        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;

    }
    /// <summary>
    /// Index 0 sets w1 and index 1 sets l2; any other index returns false.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        switch (product_index)
        {
            case 0:
                if (w1 == v) return false;
                w1 = v;
                UnParsing();
                return true;
            case 1:
                if (l2 == v) return false;
                l2 = v;
                UnParsing();
                return true;
        }
        return false;
    }

}
