/*
 * Builds a two-product tiling of l1 by w1 rectangles with a gap between them, and keeps its
 * settings in the serialised string par. Parsing reads par into gap, seed, l1 and w1. Every setter
 * writes a field and then calls UnParsing, which passes both sizes through CheckSize and rebuilds
 * par, so par and the fields stay in step. GetJigsawTemplate scales the sizes by zoom and lays out
 * an eight-brick block of two columns and four rows, with the upper two rows shifted by half a
 * column. It returns that block with its two repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

//双拼工字铺
public class JigsawTwoProduct_GongZi_1_2 : JigsawBase
{
    /// <summary>
    /// Length and width of every brick, in unscaled units; all eight bricks use this one pair.
    /// </summary>
    int l1;
    int w1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 1200;
    const int default_width = 200;

    /// <summary>
    /// Bounds handed to CheckSize for l1 and w1 in UnParsing.
    /// </summary>
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        // CheckSize takes the field by ref, so it may change the stored size before that size is
        // serialised.
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);

        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        // Reads gap, seed, l1 and w1 out of par in that order; UnParsing then rewrites par from
        // the values CheckSize left behind.
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }

    public override string GetJigsawName() { return "双拼工字铺"; }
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
        // All geometry below is in zoomed units; with the defaults at zoom 1, l1=1200, w1=200 and
        // gap=4.
        var z_l1 = l1 * zoom;
        var z_w1 = w1 * zoom;
        var z_gap = gap * zoom;


        var p = Vector2.zero;
        var p1 = new Vector2(0, z_w1);
        var p2 = new Vector2(z_l1, z_w1);
        var p3 = new Vector2(z_l1, 0);
        // p4 steps one column to the right (l1+gap), p5 steps one row (w1+gap), and p6 is half a
        // column step; with the defaults these are 1204, 204 and 602.
        var p4 = new Vector2(z_l1 + z_gap, 0);
        var p5 = new Vector2(0, z_w1 + z_gap);
        var p6 = new Vector2(z_l1 / 2 + z_gap / 2, 0);

        var pol = new List<Vector2>
        {
            p,p1,p2,p3
        };

        // pol_r pushes each corner of pol outwards by half the gap, so the outlines of
        // neighbouring bricks meet in the middle of the joint.
        var offset = z_gap * 0.5f;
        var pol_r = new List<Vector2>
        {
            p + new Vector2(-offset,-offset),
            p1 + new Vector2(-offset,offset),
            p2 + new Vector2(offset,offset),
            p3 + new Vector2(offset,-offset)
        };

        var l1_1_2 = new List<JigsawSingeBrickTemplate>();

        var level1_0 = new List<List<byte>> { new List<byte> { (byte)0 } };
        var level1_1 = new List<List<byte>> { new List<byte> { (byte)1 } };
        var level1_2 = new List<List<byte>> { new List<byte> { (byte)2 } };
        var level1_3 = new List<List<byte>> { new List<byte> { (byte)3 } };

        // The block spans two columns and four rows, so its repeat sizes are 2*(l1+gap) and
        // 4*(w1+gap): 2408 by 816 with the defaults.
        var bw = (z_l1 + z_gap) * 2;
        var bh = (z_w1 + z_gap) * 2 * 2;
        // Column 0 runs rows 0..3 with first argument 0,1,0,1 and level lists {0},{1},{0},{1};
        // rows 2 and 3 add p6, so the upper half of the block sits half a column to the right.
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(0, level1_0, pol, pol_r, 0, p4 * 0 + p5 * 0, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(1, level1_1, pol, pol_r, 0, p4 * 0 + p5 * 1, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(0, level1_0, pol, pol_r, 0, p4 * 0 + p5 * 2 + p6, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(1, level1_1, pol, pol_r, 0, p4 * 0 + p5 * 3 + p6, Vector2.zero));
        // Column 1 repeats the rows of column 0 one p4 over, with the first argument flipped to
        // 1,0,1,0 and level lists {2},{3},{2},{3}.
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(1, level1_2, pol, pol_r, 0, p4 * 1 + p5 * 0, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(0, level1_3, pol, pol_r, 0, p4 * 1 + p5 * 1, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(1, level1_2, pol, pol_r, 0, p4 * 1 + p5 * 2 + p6, Vector2.zero));
        l1_1_2.Add(CreateJigsawSingeBrickTemplate(0, level1_3, pol, pol_r, 0, p4 * 1 + p5 * 3 + p6, Vector2.zero));

        // up carries the horizontal period bw and right carries the vertical period bh, both
        // rotated by angle; the four offsets passed with them are zero.
        var up = Vector2.right * bw;
        up = GeometryHelper.Rotate(up, angle);
        var right = Vector2.up * bh;
        right = GeometryHelper.Rotate(right, angle);

        var ox = 0f;
        var oy = 0f;
        var pox = 0f;
        var poy = 0f;
        return new JigsawBricksTemplate(ox, oy, pox, poy, up, right, l1_1_2);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            // An unchanged value returns false without calling UnParsing; a new value is stored,
            // par is rebuilt, and true is returned.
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
    /// <summary>
    /// product_index is not read, so either index changes the same shared length.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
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
