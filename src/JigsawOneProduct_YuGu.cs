/*
 * Builds a tiling from one product of length l1 and width w1 as two mirrored slanted four-sided
 * bricks, turned 45 and -45, repeated by a row vector and a column vector. The sizes travel in the
 * par string. Parsing reads gap, seed, l1 and w1 from it, and UnParsing checks l1 and w1 against
 * their bounds and writes them back, so each setter that changes a value ends with UnParsing.
 * GetJigsawTemplate scales every size by zoom before building outlines.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawOneProduct_YuGu : JigsawBase
{
    private int l1;
    private int w1;
    private int default_gap = 4;
    private int default_seed = -1;
    private int default_lenth = 500;
    private int default_width = 200;
    /// <summary>
    /// UnParsing checks l1 against 100..5000 and w1 against 50..5000; the defaults 500 and 200 lie
    /// inside both ranges.
    /// </summary>
    private int min_brick_size_l1 = 100;
    private int max_brick_size_l1 = 5000;
    private int min_brick_size_w1 = 50;
    private int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);

    }

    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        // base.Parsing runs first, then the fields are read from par, then par is rebuilt from
        // whatever values CheckSize leaves in the fields.
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "鱼骨铺1.1";
    }
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        dic.Add("g", gap);
        dic.Add("s", seed);
        dic.Add(key_product_length1, l1);
        dic.Add(key_product_width1, w1);
        return dic;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        else if (key == key_product_width1)
        {
            return "宽";
        }
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        //转换成单位
        float ll = l1 * zoom;
        float ww = w1 * zoom;
        float spacing = gap * zoom;

        // At zoom 1, l1 500, w1 200, gap 4: totallonger = 200·√2 ≈ 282.84 is the vertical edge,
        // and shoter = 500/√2 ≈ 353.55 is both the x and y rise of the slanted edge, whose length
        // is therefore 500.
        float square_d = Mathf.Sqrt(2);
        float totallonger = ww * square_d;
        float shoter = ll / square_d;
        float gap_longer = spacing * square_d;
        float gap_shoter = ww / square_d;

        Vector2 offset1 = Vector2.zero;
        //创建横向p
        Vector2 v = new Vector2(0, totallonger);
        // In the example the first brick's corners are (0,0), (0,282.84), (353.55,636.39) and
        // (353.55,353.55).
        Vector2 v2 = v + new Vector2(shoter, shoter);
        Vector2 v3 = v2 + new Vector2(0, -totallonger);
        List<Vector2> templist1 = new List<Vector2>() { offset1, v, v2, v3 };
        Vector2 offset2 = Vector2.zero;
        // The second brick starts one spacing right of the first brick's last corner, at
        // (357.55,353.55), and its slanted edge falls instead of rising, so the two mirror each
        // other.
        Vector2 jia = v3 + new Vector2(spacing, 0);
        //竖向长的p
        Vector2 v12 = jia + new Vector2(0, totallonger);
        Vector2 v13 = v12 + new Vector2(shoter, -shoter);
        Vector2 v14 = v13 + new Vector2(0, -totallonger);
        List<Vector2> templist2 = new List<Vector2>() { jia, v12, v13, v14 };
        // offset3 moves jia left and up by ww/√2 each, to about (216.13,494.97) in the example;
        // only the second brick receives it.
        Vector2 offset3 = jia + new Vector2(-gap_shoter, gap_shoter);
        float gap_temp = spacing * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(templist1, gap_temp);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(templist2, gap_temp);
        List<JigsawSingeBrickTemplate> brickss = new List<JigsawSingeBrickTemplate>();
        // In the example the row step is (353.55+4)·2 ≈ 715.1 and the column step is 282.84+5.66 ≈
        // 288.5.
        float realwidth = (shoter + spacing) * 2;
        float realheight = totallonger + gap_longer;

        //创建模板
        List<List<byte>> path1 = new List<List<byte>>()
        {
            new List<byte>() { (byte)BrickSymbol.LVertical,(byte)BrickSymbol.LHorizon}
        };
        List<List<byte>> path2 = new List<List<byte>>()
        {
            new List<byte>() { (byte)BrickSymbol.RHorizon,(byte)BrickSymbol.RVertical}
        };
        brickss.Add(CreateJigsawSingeBrickTemplate(0, path1, templist1, temp_gap1, 45, offset1, Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(0, path2, templist2, temp_gap2, -45, offset2, offset3));


        Vector2 xlvector2 = (Vector2.right * realwidth);
        xlvector2 = GeometryHelper.Rotate(xlvector2, angle);

        Vector2 xhvector2 = (Vector2.up * realheight);
        xhvector2 = GeometryHelper.Rotate(xhvector2, angle);

        float templength = 0;
        float walllength = 0;
        float shift_long_l = 0;
        // shift_long_w equals shoter, the 45 degree rise of each slanted edge (353.55 in the
        // example); the other three values are zero.
        float shift_long_w = ll / square_d;
        return new JigsawBricksTemplate(templength, walllength, shift_long_l, shift_long_w, xlvector2, xhvector2, brickss);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Each branch returns false for an unchanged value, otherwise stores it, runs UnParsing
        // and returns true; any other key returns false.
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
        else if (key == key_product_width1)
        {
            if (w1 == v)
            {
                return false;
            }
            w1 = v;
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
        if (w1 == v)
        {
            return false;
        }
        w1 = v;
        UnParsing();
        return true;

    }
}
