/*
 * Builds a two-product tiling of four equal l1 by w1 rectangles in a two-by-two cell, with first
 * arguments set in a checkerboard, and keeps gap, seed, l1 and w1 in the serialised string par.
 * Parsing reads par into the fields. Each setter changes a field and calls UnParsing, which runs
 * CheckSize on both sizes and rewrites par. GetJigsawTemplate scales the sizes by zoom and places
 * the four cells one l1+gap or w1+gap apart. It returns them with repeat vectors of two cells in
 * each direction, rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

//双拼交错铺
public class JigsawTwoProduct_JiaoCuo : JigsawBase
{
    /// <summary>
    /// Length and width shared by all four bricks, in unscaled units.
    /// </summary>
    int l1;
    int w1;

    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 500;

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
        // CheckSize receives each size by ref, so par is built from the value it leaves rather
        // than the raw setter input.
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);

        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        // par is read first and then regenerated by UnParsing, so after this call it matches the
        // fields exactly.
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }

    public override string GetJigsawName() { return "交错铺2.1"; }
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


        // With the defaults at zoom 1, x runs 0, 500, 504 and 1008, and y uses the same steps with
        // w1; the last value of each is the period.
        float up_0_x = 0;
        float up_1_x = up_0_x + z_l1;
        float up_2_x = up_1_x + z_gap;
        float up_3_x = up_2_x + z_l1 + z_gap;

        float up_0_y = 0;
        float up_1_y = up_0_y + z_w1;
        float up_2_y = up_1_y + z_gap;
        float up_3_y = up_2_y + z_w1 + z_gap;

        var pol = new List<Vector2>
        {
            new Vector2(up_0_x, up_0_y),
            new Vector2(up_0_x, up_1_y),
            new Vector2(up_1_x, up_1_y),
            new Vector2(up_1_x, up_0_y)
        };

        // Each corner moves outwards by half the gap, so neighbouring outlines meet at the centre
        // of the joint.
        var colsize_half = z_gap * 0.5f;
        var offsetPol = new List<Vector2>
        {
            new Vector2(up_0_x, up_0_y) + new Vector2(-colsize_half, -colsize_half),
            new Vector2(up_0_x, up_1_y) + new Vector2(-colsize_half, colsize_half),
            new Vector2(up_1_x, up_1_y) + new Vector2(colsize_half, colsize_half),
            new Vector2(up_1_x, up_0_y) + new Vector2(colsize_half, -colsize_half)
        };

        var p = Vector2.zero;
        var right = up_3_x;
        var down = up_3_y;

        var far = new List<JigsawSingeBrickTemplate>();
        // The left column (x=0) takes level list {0,2} and the right column (x=l1+gap) takes
        // {1,3}.
        var l1_0_2 = new List<List<byte>> { new List<byte> { (byte)0, (byte)2 } };
        var l1_1_3 = new List<List<byte>> { new List<byte> { (byte)1, (byte)3 } };

        // First arguments run 0,1,1,0 in cell order, so equal values lie on the diagonals: (0,0)
        // pairs with (l1+gap,w1+gap), and (0,w1+gap) pairs with (l1+gap,0).
        far.Add(CreateJigsawSingeBrickTemplate(0, l1_0_2, pol, offsetPol, 0, Vector2.zero, p));

        far.Add(CreateJigsawSingeBrickTemplate(1, l1_0_2, pol, offsetPol, 0, new Vector2(up_0_x, up_2_y), p));

        far.Add(CreateJigsawSingeBrickTemplate(1, l1_1_3, pol, offsetPol, 0, new Vector2(up_2_x, up_0_y), p));

        far.Add(CreateJigsawSingeBrickTemplate(0, l1_1_3, pol, offsetPol, 0, new Vector2(up_2_x, up_2_y), p));

        // The periods are 2*(l1+gap) across and 2*(w1+gap) along y, rotated by angle; the offsets
        // passed with them are zero.
        var up = Vector2.right * right;
        up = GeometryHelper.Rotate(up, angle);
        var side = Vector2.up * down;
        side = GeometryHelper.Rotate(side, angle);

        var ox = 0f;
        var oy = 0f;
        var pox = 0f;
        var poy = 0f;
        return new JigsawBricksTemplate(ox, oy, pox, poy, up, side, far);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            // An unchanged value returns false without touching par; otherwise the field is set,
            // par is rebuilt and true is returned.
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
    /// product_index is not used, because both products draw from the same l1.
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
