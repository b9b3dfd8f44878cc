/*
 * Builds a two-product tiling in which an l1 by w1 rectangle is followed by four strips of the
 * same length that, with three gaps, fill a second w1. It keeps gap, seed, l1 and w1 in the
 * serialised string par. Parsing reads par, and UnParsing runs CheckSize on both sizes and
 * rewrites par; each setter updates a field and then calls UnParsing. GetJigsawTemplate stacks the
 * five bricks along y and returns them with a repeat of one brick across and two rectangle heights
 * along y, rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;
//双拼平行铺
public class JigsawTwoProduct_PingXingA : JigsawBase
{
    /// <summary>
    /// Length of every brick and width of the large rectangle; the strip width is derived from w1.
    /// </summary>
    int l1;
    int w1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 500;

    /// <summary>
    /// w1 has a lower bound of 200 and is split into four strips, so at 200 with gap 4 each strip
    /// is (200-12)/4 = 47.
    /// </summary>
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 200;
    const int max_brick_size_w1 = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        // CheckSize takes each size by ref, so par holds the values it leaves.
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

    public override string GetJigsawName() { return "平行铺2.1"; }
    public override byte GetNeedProductNum() { return 2; }
    public override Dictionary<string, int> GetParamerters()
    {
        var pars = new Dictionary<string, int>();
        pars.Add("g", gap);
        pars.Add("s", seed);
        pars.Add(key_product_length1, l1);
        pars.Add(key_product_width1, w1);
        return pars;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
            return "长";
        if (key == key_product_width1)
            return "宽";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        var z_l1 = l1 * zoom;
        var z_w1 = w1 * zoom;
        var z_gap = gap * zoom;
        // Four strips and three gaps fill w1, so colsize = (w1-3*gap)/4; for example (500-12)/4 =
        // 122.
        var colsize = (z_w1 - z_gap * 3) / 4;

        var pol = new List<Vector2>
        {
            Vector2.zero,
            new Vector2(0, z_w1),
            new Vector2(z_l1, z_w1),
            new Vector2(z_l1, 0)
        };

        var colpol = new List<Vector2>
        {
            Vector2.zero,
            new Vector2(0, colsize),
            new Vector2(z_l1, colsize),
            new Vector2(z_l1, 0)
        };

        // Both outlines are grown by half the gap, so adjacent bricks meet halfway across each
        // joint.
        var offset = z_gap * 0.5f;
        var offsetPol = GeometryHelper.OffsetPolOnly(pol, offset); //图片四周的偏移多边形
        var colOffsetPol = GeometryHelper.OffsetPolOnly(colpol, offset); //列图片的偏移多边形

        /*
         *      0
         *      1 
         *      2 
         *      3
         *      4
         */

        var levels = new List<List<byte>>
        {
            new List<byte> { (byte)0 },
            new List<byte> { (byte)1 },
            new List<byte> { (byte)2 },
            new List<byte> { (byte)3 }
        };

        // All five bricks share one four-entry level list: {0}, {1}, {2} and {3}.
        List<JigsawSingeBrickTemplate> brickTemplates = new List<JigsawSingeBrickTemplate>();

        var p = Vector2.zero;
        //创建图片
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(0, levels, pol, offsetPol, 0, p, Vector2.zero));

        // The first strip starts one rectangle plus one gap up, at y=w1+gap (504 with the
        // defaults). First arguments run 0,1,0,0,1 from the rectangle upwards.
        p += new Vector2(0, z_w1 + z_gap);
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, levels, colpol, colOffsetPol, 0, p, Vector2.zero));

        // Each later strip steps colsize+gap (126 with the defaults), which puts the strips at
        // 630, 756 and 882.
        p += new Vector2(0, colsize + z_gap);
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(0, levels, colpol, colOffsetPol, 0, p, Vector2.zero));

        p += new Vector2(0, colsize + z_gap);
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(0, levels, colpol, colOffsetPol, 0, p, Vector2.zero));

        p += new Vector2(0, colsize + z_gap);
        // The last strip ends at 882+122 = 1004, that is 2*(w1+gap)-gap, which leaves one gap
        // before the next block.
        brickTemplates.Add(CreateJigsawSingeBrickTemplate(1, levels, colpol, colOffsetPol, 0, p, Vector2.zero));


        // The repeat is l1+gap across and 2*(w1+gap) along y, 504 by 1008 with the defaults, both
        // rotated by angle.
        var up = Vector2.right * (z_l1 + z_gap);
        up = GeometryHelper.Rotate(up, angle);
        var side = Vector2.up * ((z_w1 + z_gap) * 2);
        side = GeometryHelper.Rotate(side, angle);

        var ox = 0f;
        var oy = 0f;
        var pox = 0f;
        var poy = 0f;
        return new JigsawBricksTemplate(ox, oy, pox, poy, up, side, brickTemplates);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // An unchanged value returns false and leaves par alone; a new value is stored, par is
        // rebuilt, and true is returned.
        if (key == key_product_length1)
        {
            if (l1 == v)
                return false;
            l1 = v;
            UnParsing();
            return true;
        }

        if (key == key_product_width1)
        {
            if (w1 == v)
                return false;
            w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored, because the rectangle and the strips share one l1.
        if (l1 == v)
            return false;
        l1 = v;
        UnParsing();
        return true;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (w1 == v)
            return false;
        w1 = v;
        UnParsing();
        return true;
    }
}
