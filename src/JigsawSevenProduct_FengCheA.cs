/*
 * Builds a tiling from seven products of one length, each a strip about one seventh of that length
 * across, so seven strips and six gaps fill a square block. Four blocks make a 2 by 2 tile, with
 * vertical strips on one diagonal and horizontal strips on the other. Gap, seed and l1 travel
 * through par, with l1 checked between 350 and 2500 in UnParsing; SetJigsawWidth refuses every
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JigsawSevenProduct_FengCheA : JigsawBase
{
    private int l1;
    private int default_gap = 3;
    private int default_seed = -1;
    private int default_lenth1 = 500;
    private int min_brick_size = 350;
    private int max_brick_size = 2500;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth1);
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
        return "风车铺7.1";
    }
    public override byte GetNeedProductNum()
    {
        return 7;
    }
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();

        dic.Add("g", gap);
        dic.Add("s", seed);
        dic.Add(key_product_length1, l1);

        return dic;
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

        //转换成单位
        float longer = l1 * zoom;
        float spacing = gap * zoom;
        // Example at zoom 1, l1 500, gap 3: smalll = (500 − 18)/7 ≈ 68.86, and 7·68.86 + 6·3 =
        // 500, so each block measures longer on both sides.
        float smalll = (longer - spacing * 6) / 7;

        // temp1 is a horizontal strip longer wide and smalll tall, with its lower-left corner at
        // the origin.
        List<Vector2> temp1 = new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(0, smalll),
            new Vector2(longer, smalll),
            new Vector2(longer, 0),
        };
        // temp2 is a vertical strip smalll wide and longer tall lying left of the origin, with x
        // from −smalll to 0, which is why its blocks start from x = smalll.
        List<Vector2> temp2 = new List<Vector2>()
        {
            new Vector2(-smalll, 0),
            new Vector2(-smalll, longer),
            new Vector2(0, longer),
            new Vector2(0, 0),
        };

        // The tile holds two blocks and two spacings in each direction: 2·(500+3) = 1006 in the
        // example.
        float realwidth = (longer + spacing) * 2;
        float realheight = (longer + spacing) * 2;

        float gap_temp = spacing * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, gap_temp);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, gap_temp);


        //创建模板
        List<List<byte>> path1 = new List<List<byte>>()
        {
            new List<byte>() { (byte)0}
        };
        // Each block gets its own path byte from 0 to 3, shared by its seven strips.
        List<List<byte>> path2 = new List<List<byte>>()
        {
            new List<byte>() { (byte)1}
        };
        List<List<byte>> path3 = new List<List<byte>>()
        {
            new List<byte>() { (byte)2}
        };
        List<List<byte>> path4 = new List<List<byte>>()
        {
            new List<byte>() { (byte)3}
        };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // Lays seven vertical strips left to right, each smalll + spacing further on (71.86 in the
        // example), with product indices 0 to 6, matching the 7 from GetNeedProductNum.
        Action<Vector2, List<List<byte>>> iAction1 = delegate (Vector2 p, List<List<byte>> index)
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 90, p + new Vector2(smalll + spacing, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp2, temp_gap2, 90, p + new Vector2((smalll + spacing) * 2, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp2, temp_gap2, 90, p + new Vector2((smalll + spacing) * 3, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, temp2, temp_gap2, 90, p + new Vector2((smalll + spacing) * 4, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(5, index, temp2, temp_gap2, 90, p + new Vector2((smalll + spacing) * 5, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(6, index, temp2, temp_gap2, 90, p + new Vector2((smalll + spacing) * 6, 0), Vector2.zero));
        };
        // The vertical blocks take the lower-left cell and, shifted by longer + spacing on both
        // axes, the upper-right cell.
        iAction1?.Invoke(new Vector2(smalll, 0), path1);
        iAction1?.Invoke(new Vector2(smalll, 0) + new Vector2(longer + spacing, longer + spacing), path2);
        // Stacks seven horizontal strips upward by smalll + spacing, with the product index
        // counting down from 6 at the bottom to 0 at the top.
        Action<Vector2, List<List<byte>>> iAction2 = delegate (Vector2 p, List<List<byte>> index)
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(6, index, temp1, temp_gap1, 0, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(5, index, temp1, temp_gap1, 0, p + new Vector2(0, smalll + spacing), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + spacing) * 2), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + spacing) * 3), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + spacing) * 4), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + spacing) * 5), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + spacing) * 6), Vector2.zero));
        };
        // The horizontal blocks take the lower-right and upper-left cells, completing the
        // checkerboard.
        iAction2?.Invoke(new Vector2(longer + spacing, 0), path3);
        iAction2?.Invoke(new Vector2(0, longer + spacing), path4);




        Vector2 xlvector2 = (Vector2.right * realwidth);
        xlvector2 = GeometryHelper.Rotate(xlvector2, angle);

        Vector2 xhvector2 = (Vector2.up * realheight);
        xhvector2 = GeometryHelper.Rotate(xhvector2, angle);

        // All four shift values are zero here, unlike the hexagon and slanted patterns, which set
        // shift_long_w.
        float templength = 0;
        float walllength = 0;
        float shift_long_l = 0;
        float shift_long_w = 0;


        return new JigsawBricksTemplate(templength, walllength, shift_long_l, shift_long_w, xlvector2, xhvector2, bricks);
    }


    /// <summary>
    /// Only the length key is accepted; an unchanged value returns false, otherwise it is stored,
    /// checked by UnParsing and true is returned.
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v)
            {
                return false;
            }

            l1 = v;
            UnParsing();
            return true;
        }

        return false;
    }

    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v)
        {
            return false;
        }
        l1 = v;
        UnParsing();
        return true;

    }

    public override bool SetJigsawWidth(byte product_index, int v)
    {

        return false;

    }
}
