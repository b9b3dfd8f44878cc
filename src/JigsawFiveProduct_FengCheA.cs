/*
 * Builds a repeating tile of strip bricks from one side length, and keeps that length, the gap and
 * the seed in step with the serialized par string. Parsing reads par, and UnParsing bounds l1 and
 * writes par again; each setter calls UnParsing after a change. GetJigsawTemplate scales l1 and
 * gap by zoom and cuts each square of side l1 into five strips. It lays four such squares in a
 * two-by-two grid, with vertical strips on one diagonal and horizontal strips on the other, and
 * returns the bricks with two rotated repeat vectors.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class JigsawFiveProduct_FengCheA : JigsawBase
{
    /// <summary>
    /// Side of each square block in unscaled units; it is the only size parameter and is exposed
    /// under key_product_length1.
    /// </summary>
    private int l1;
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int min_brick_size = 250;
    const int max_brick_size = 2500;

    protected override string DefaultParsingParameter()
    {
        return JigsawBase.UnParsing_11(default_gap, default_seed, default_lenth1);
    }

    protected override string UnParsing()
    {
        // CheckSize gets l1 by reference with bounds 250 and 2500, so l1 may be adjusted before it
        // is written into par.
        JigsawBase.CheckSize(ref l1, min_brick_size, max_brick_size);
        par = JigsawBase.UnParsing_11(gap, seed, l1);
        return par;
    }

    protected override void Parsing()
    {
        base.Parsing();
        // Takes the same three fields in the same order that UnParsing_11 receives them.
        JigsawBase.Parsing_11(par, ref gap, ref seed, ref l1);
        // Writing par again sends l1 through CheckSize, so par ends up holding whatever value
        // CheckSize left.
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "风车铺5.1";
    }

    public override byte GetNeedProductNum()
    {
        return 5;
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

        // Five strips and four gaps fill one side, so l_small = (ll - 4g) / 5; with l1 500, gap 3
        // and zoom 1 this is (500 - 12) / 5 = 97.6. The width is positive only while ll exceeds
        // 4g.
        float temp_l_small = (temp_ll - 4 * temp_g) / 5;
        var temp1 = new List<Vector2>
        {
            (new Vector2(0, 0)),
            (new Vector2(0, temp_l_small)),
            (new Vector2(temp_ll, temp_l_small)),
            (new Vector2(temp_ll, 0))
        };
        // Vertical outline, l_small wide and ll tall, lying left of the origin; this is why
        // action1 is called with x = l_small.
        var temp2 = new List<Vector2>
        {
        (new Vector2(-temp_l_small, 0)),
        (new Vector2(-temp_l_small, temp_ll)),
        (new Vector2(0, temp_ll)),
            (new Vector2(0, 0))
        };
        // Each repeat holds two blocks and two gaps per axis, so with the numbers above it is 2 *
        // 503 = 1006.
        float temp_p_l = (temp_ll + temp_g) * 2;
        float temp_p_w = (temp_ll + temp_g) * 2;
        //GapOffset
        float temp_half_g = temp_g * 0.5f;
        // Each outline gets a companion polygon offset by half a gap, and both are passed together
        // to every brick.
        var temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, temp_half_g);
        var temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, temp_half_g);

        // Four single-entry index lists, 0 to 3, so each block receives a distinct list.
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
        // Places five vertical strips, stepping right from p by l_small + g; the first argument
        // runs 0 to 4 from left to right.
        Action<Vector2, List<List<byte>>> action1 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 90, p + new Vector2(temp_l_small + temp_g, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp2, temp_gap2, 90, p + new Vector2((temp_l_small + temp_g) * 2f, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp2, temp_gap2, 90, p + new Vector2((temp_l_small + temp_g) * 3f, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, temp2, temp_gap2, 90, p + new Vector2((temp_l_small + temp_g) * 4f, 0), Vector2.zero));
        };
        // The first call makes the bottom-left block, whose strips cover x 0 to ll. The second
        // makes the top-right block, shifted by ll + g on both axes.
        action1?.Invoke(new Vector2(temp_l_small, 0) + new Vector2(0, 0), index1);
        action1?.Invoke(new Vector2(temp_l_small, 0) + new Vector2(temp_ll + temp_g, temp_ll + temp_g), index2);

        // Stacks five horizontal strips upward from p by l_small + g; the first argument counts
        // down from 4, so 0 is the top strip.
        Action<Vector2, List<List<byte>>> action2 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, temp1, temp_gap1, 0, p + new Vector2(0, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp1, temp_gap1, 0, p + new Vector2(0, temp_l_small + temp_g), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp1, temp_gap1, 0, p + new Vector2(0, (temp_l_small + temp_g) * 2f), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp1, temp_gap1, 0, p + new Vector2(0, (temp_l_small + temp_g) * 3f), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, p + new Vector2(0, (temp_l_small + temp_g) * 4f), Vector2.zero));
        };
        // Bottom-right and top-left blocks, which fill the other diagonal.
        action2?.Invoke(new Vector2(temp_ll + temp_g, 0), index3);
        action2?.Invoke(new Vector2(0, temp_ll + temp_g), index4);

        float merr_x = 0f;
        float merr_y = 0f;
        float length1 = 0f;
        float length2 = 0f;


        // Both repeat vectors are turned by angle, so the whole tile rotates as one.
        Vector2 p_r = Vector2.right * temp_p_l;
        p_r = GeometryHelper.Rotate(p_r, angle);
        Vector2 p_u = Vector2.up * temp_p_w;
        p_u = GeometryHelper.Rotate(p_u, angle);
        return new JigsawBricksTemplate(merr_x, merr_y, length1, length2, p_r, p_u, bricks);
    }


    /// <summary>
    /// Only key_product_length1 is accepted. Returns false for any other key or an unchanged value;
    /// otherwise it stores v and refreshes par.
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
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

    /// <summary>
    /// product_index is ignored because every strip derives from l1.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v)
            return false;
        l1 = v;
        UnParsing();
        return true;
    }

    /// <summary>
    /// Strip width comes from l1 and gap, so no separate width can be set.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        return false;
    }
}
