/*
 * Builds a two-product tiling of one l1 by l1 square with five smaller squares beside it, and
 * keeps gap, seed and l1 in the serialised string par. Parsing reads par, and UnParsing runs
 * CheckSize on l1 and writes par back; setters change l1 and then call UnParsing.
 * GetJigsawTemplate sizes the small squares so that two of them plus one gap equal l1. It places
 * the large square at the origin, three small ones past it in y and two more past it in x, and
 * returns the block with repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;
//双拼井字铺
public class JigsawTwoProduct_JingZiA : JigsawBase
{
    /// <summary>
    /// Side of the large square and the only size parameter; the small squares are derived from it.
    /// </summary>
    int l1;
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;


    /// <summary>
    /// Lower bound of 200 for l1, which keeps colsize at (200-gap)/2, for example 98 with gap 4.
    /// </summary>
    const int min_brick_size = 200;
    const int max_brick_size = 5000;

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
        // Only three values are read from par, then UnParsing rewrites it after CheckSize.
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }

    public override string GetJigsawName() { return "井字铺2.1"; }
    public override byte GetNeedProductNum() { return 2; }
    public override Dictionary<string, int> GetParamerters()
    {
        var pars = new Dictionary<string, int>();
        pars.Add("g", gap);
        pars.Add("s", seed);
        pars.Add(key_product_length1, l1);
        return pars;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
            return "长";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        var z_l1 = l1 * zoom;
        var z_gap = gap * zoom;
        // Two small squares and one gap fill the large side, so colsize = (l1-gap)/2; for example
        // (500-4)/2 = 248.
        var colsize = (z_l1 - z_gap) * 0.5f;

        var pol = new List<Vector2>
        {
            Vector2.zero,
            new Vector2(0, z_l1),
            new Vector2(z_l1, z_l1),
            new Vector2(z_l1, 0)
        };

        var colpol = new List<Vector2>
        {
            Vector2.zero,
            new Vector2(0, colsize),
            new Vector2(colsize, colsize),
            new Vector2(colsize, 0)
        };

        // The block repeats every 3*(colsize+gap) in both directions, which equals
        // l1+gap+colsize+gap; that is 756 with the defaults.
        var bw = (colsize + z_gap) * 3;
        var bh = (colsize + z_gap) * 3;


        var offset = z_gap * 0.5f;
        var offsetPol = GeometryHelper.OffsetPolOnly(pol, offset); //图片四周的偏移多边形
        var colOffsetPol = GeometryHelper.OffsetPolOnly(colpol, offset); //列图片的偏移多边形

        // Every brick uses this same level list {0,1,2,3}.
        var level0 = new List<List<byte>> { new List<byte> { (byte)0, (byte)1, (byte)2, (byte)3 } };

        List<JigsawSingeBrickTemplate> brickTemplates = new List<JigsawSingeBrickTemplate>();

        //创建题头图片
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(0, level0, pol, offsetPol, 0, Vector2.zero, Vector2.zero));

        //创建列图片
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, level0, colpol, colOffsetPol, 0,
            new Vector2(0, z_l1 + z_gap), Vector2.zero));

        // The row at y=l1+gap steps by colsize+gap to x = 0, 252 and 504 with the defaults. The
        // last x, 2*(colsize+gap), equals l1+gap, so the two bricks below at y=0 and colsize+gap
        // line up beside the large square.
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, level0, colpol, colOffsetPol, 0,
            new Vector2(colsize + z_gap, z_l1 + z_gap), Vector2.zero));

        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, level0, colpol, colOffsetPol, 0,
            new Vector2((colsize + z_gap) * 2, z_l1 + z_gap), Vector2.zero));

        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, level0, colpol, colOffsetPol, 0,
            new Vector2((colsize + z_gap) * 2, 0), Vector2.zero));

        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, level0, colpol, colOffsetPol, 0,
            new Vector2((colsize + z_gap) * 2, colsize + z_gap), Vector2.zero));



        // up is the horizontal period bw and right is the vertical period bh, both rotated by
        // angle.
        var up = Vector2.right * bw;
        up = GeometryHelper.Rotate(up, angle);
        var right = Vector2.up * bh;
        right = GeometryHelper.Rotate(right, angle);

        var ox = 0f;
        var oy = 0f;
        var pox = 0f;
        var poy = 0f;

        return new JigsawBricksTemplate(ox, oy, pox, poy, up, right, brickTemplates);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Only the length key is accepted; any other key returns false.
        if (key == key_product_length1)
        {
            if (l1 == v)
                return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // Index 0 sets l1 directly. Index 1 or 2 treats v as the small side and inverts colsize,
        // giving l1 = 2*v+gap, so v=248 with gap=4 gives 500. Any other index returns false.
        if (product_index == 0)
        {
            if (l1 == v)
                return false;
            l1 = v;
            par = UnParsing();
            return true;
        }

        if (product_index == 1 || product_index == 2)
        {
            var l = (v * 2) + gap;
            if (l1 == l)
                return false;
            l1 = l;
            par = UnParsing();
            return true;
        }

        return false;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Always false, since this pattern has no width of its own.
        return false;
    }
}
