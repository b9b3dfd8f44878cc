/*
 * Builds a repeating tile of strip bricks from one side length, keeping l1, gap and seed mirrored
 * in par. Parsing reads par, and UnParsing bounds l1 and writes par again; every setter calls
 * UnParsing after a change. GetJigsawTemplate cuts each square of side l1 into four strips
 * separated by gaps. It places four squares in a two-by-two grid, vertical strips on the diagonal
 * and horizontal strips off it, and returns them with two repeat vectors rotated by angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class JigsawFourProduct_FengCheA : JigsawBase
{    
    /// <summary>
    /// Unscaled square side and the only size parameter; strip widths follow from it and from gap.
    /// </summary>
    private int l1;
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int min_brick_size = 200;
    const int max_brick_size = 2500;

    protected override string DefaultParsingParameter()
    {
        return JigsawBase.UnParsing_11(default_gap, default_seed, default_lenth1);
    }

    protected override string UnParsing()
    {
        // CheckSize gets l1 by reference with bounds 200 and 2500 before par is written.
        JigsawBase.CheckSize(ref l1, min_brick_size, max_brick_size);
        par = JigsawBase.UnParsing_11(gap, seed, l1);
        return par; 
    }

    protected override void Parsing()
    {
        base.Parsing();
        // Reads the fields back in the order that UnParsing_11 is given them. The next line writes
        // par again so it holds the checked l1.
        JigsawBase.Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "风车铺4.1";
    }

    public override byte GetNeedProductNum()
    {
        return 4;
    }

    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> dict = new Dictionary<string, int>();
        dict.Add("g", gap);
        dict.Add("s", seed);
        dict.Add(key_product_length1, l1);
        return dict;
    }

    public override string GetParmerterNameByKey(string key) 
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float temp_ll = (float)(l1) * zoom;
        float temp_g = (float)(gap) * zoom;

        // Four strips and three gaps span ll: with l1 500, gap 3 and zoom 1, (500 - 9) / 4 =
        // 122.75. A positive width needs ll greater than 3g.
        float temp_l_small = (temp_ll - 3 * temp_g) / 4;
        var temp1 = new List<Vector2>
        {
            (new Vector2(0, 0)),
            (new Vector2(0, temp_l_small)),
            (new Vector2(temp_ll, temp_l_small)),
            (new Vector2(temp_ll, 0))
        };
        // Upright outline, l_small wide and ll tall, extending left of the origin, hence the x =
        // l_small start in the action1 calls.
        var temp2 = new List<Vector2>
        {
        (new Vector2(-temp_l_small, 0)),
        (new Vector2(-temp_l_small, temp_ll)),
        (new Vector2(0, temp_ll)),
            (new Vector2(0, 0))
        };
        // Two blocks and two gaps per axis: 2 * (500 + 3) = 1006 in the example.
        float temp_p_l = (temp_ll + temp_g) * 2;
        float temp_p_w = (temp_ll + temp_g) * 2;
        //GapOffset
        float temp_half_g = temp_g * 0.5f;
        // Companion outlines offset by half a gap; each brick receives both shapes.
        var temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, temp_half_g);
        var temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, temp_half_g);

        // Each of the four blocks gets its own one-element list, 0 to 3.
        var index1 = new List<List<byte>>
       {
            new List<byte> { 0 }
       };
        var index2 = new List<List<byte>>
       {
            new List<byte> { 1 }
       };
        var index3 = new List<List<byte>>
       {
            new List<byte> { 2 }
       };
        var index4 = new List<List<byte>>
       {
            new List<byte> { 3 }
       };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // Four vertical strips stepping right by l_small + g, with first arguments 0 to 3 from
        // left to right.
        Action<Vector2, List<List<byte>>> action1 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 90, p + new Vector2(temp_l_small + temp_g, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp2, temp_gap2, 90, p + new Vector2((temp_l_small + temp_g) * 2f, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp2, temp_gap2, 90, p + new Vector2((temp_l_small + temp_g) * 3f, 0), Vector2.zero));
        };
        // Bottom-left block first, then the top-right block, offset by ll + g on both axes.
        action1?.Invoke(new Vector2(temp_l_small, 0) + new Vector2(0, 0), index1);
        action1?.Invoke(new Vector2(temp_l_small, 0) + new Vector2(temp_ll + temp_g, temp_ll + temp_g), index2);

        // Four horizontal strips stacked upward; numbering runs 3 down to 0, so 0 sits on top.
        Action<Vector2, List<List<byte>>> action2 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp1, temp_gap1, 0, p + new Vector2(0, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp1, temp_gap1, 0, p + new Vector2(0, temp_l_small + temp_g), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp1, temp_gap1, 0, p + new Vector2(0, (temp_l_small + temp_g) * 2f), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, p + new Vector2(0, (temp_l_small + temp_g) * 3f), Vector2.zero));
        };
        // Bottom-right and top-left blocks, which complete the grid.
        action2?.Invoke(new Vector2(temp_ll + temp_g, 0), index3);
        action2?.Invoke(new Vector2(0, temp_ll + temp_g), index4);

        float merr_x = 0f;
        float merr_y = 0f;
        float length1 = 0f;
        float length2 = 0f;


        Vector2 p_r = Vector2.right * temp_p_l;
        p_r = GeometryHelper.Rotate(p_r, angle);
        Vector2 p_u = Vector2.up * temp_p_w;
        p_u = GeometryHelper.Rotate(p_u, angle);
        return new JigsawBricksTemplate(merr_x, merr_y, length1, length2, p_r,p_u, bricks);

    }

    /// <summary>
    /// Only the length key is recognized; an unchanged value returns false without touching par.
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if(key == key_product_length1)
        {
            if (l1 == v)
                return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false; 
    }

    /// <summary>
    /// Every strip derives from l1, so product_index plays no part.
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
        return false ;
    }
}
