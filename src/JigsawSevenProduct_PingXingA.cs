/*
 * Builds a tiling of seven equal rectangles placed side by side, l1 along x and w1 along y, one
 * per product. Gap, seed, l1 and w1 travel through par, and UnParsing checks l1 between 50 and
 * 5000 and w1 between 300 and 5000. Each setter stores a changed value, re-runs UnParsing and
 * returns true, or returns false when nothing changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawSevenProduct_PingXingA : JigsawBase
{
    private int l1;
    private int w1;
    private int default_gap = 4;
    private int default_seed = -1;
    /// <summary>
    /// With the defaults each brick is 50 along the row and 500 across it, ten times taller than
    /// wide before rotation.
    /// </summary>
    private int default_lenth = 50;
    private int default_width = 500;
    private int min_brick_size_l1 = 50;
    private int max_brick_size_l1 = 5000;
    private int min_brick_size_w1 = 300;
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
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "平行铺7.1";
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
    public override byte GetNeedProductNum()
    {
        return 7;
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {

        //转换成单位
        float longer = l1 * zoom;
        float shoter = w1 * zoom;
        float spacing = gap * zoom;

        Vector2 v1 = Vector2.zero;
        Vector2 v2 = new Vector2(0, shoter);
        Vector2 v3 = new Vector2(longer, shoter);
        Vector2 v4 = new Vector2(longer, 0);
        List<Vector2> templist1 = new List<Vector2>() { v1, v2, v3, v4 };
        float gap_temp = spacing * 0.5f;
        // The gap outline is built by hand: each corner moves half the spacing outward on both
        // axes, giving a (longer + spacing) by (shoter + spacing) rectangle centred on the brick.
        List<Vector2> temp_gap1 = new List<Vector2>() {
            v1 + new Vector2(-gap_temp, -gap_temp),
            v2 + new Vector2(-gap_temp, gap_temp),
            v3 + new Vector2(gap_temp, gap_temp),
            v4 + new Vector2(gap_temp, -gap_temp) };
        List<JigsawSingeBrickTemplate> brickss = new List<JigsawSingeBrickTemplate>();
        // Example at zoom 1, l1 50, w1 500, gap 4: each slot is 54 wide, so realwidth = 378 and
        // realheight = 504, one row of seven bricks per tile.
        float realwidth = (longer + spacing) * 7;
        float realheight = shoter + spacing;
        //创建模板
        List<List<byte>> path1 = new List<List<byte>>()
        {
            new List<byte>() { (byte)0,(byte)1,(byte)2,(byte)3}
        };
        // All seven bricks share the path 0,1,2,3 and rotation 0. Only the product index k from 0
        // to 6 and the x offset k·(longer + spacing) differ, so brick k starts at 54·k in the
        // example.
        brickss.Add(CreateJigsawSingeBrickTemplate(0, path1, templist1, temp_gap1, 0, Vector2.zero, Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(1, path1, templist1, temp_gap1, 0, new Vector2(longer + spacing, 0), Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(2, path1, templist1, temp_gap1, 0, new Vector2((longer + spacing) * 2, 0), Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(3, path1, templist1, temp_gap1, 0, new Vector2((longer + spacing) * 3, 0), Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(4, path1, templist1, temp_gap1, 0, new Vector2((longer + spacing) * 4, 0), Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(5, path1, templist1, temp_gap1, 0, new Vector2((longer + spacing) * 5, 0), Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(6, path1, templist1, temp_gap1, 0, new Vector2((longer + spacing) * 6, 0), Vector2.zero));
        // The row vector is realwidth long and the column vector realheight long, both turned by
        // angle before they go into the template.
        Vector2 xlvector2 = (Vector2.right * realwidth);
        xlvector2 = GeometryHelper.Rotate(xlvector2, angle);

        Vector2 xhvector2 = (Vector2.up * realheight);
        xhvector2 = GeometryHelper.Rotate(xhvector2, angle);

        // All four shift values are zero, unlike the hexagon and slanted patterns.
        float templength = 0;
        float walllength = 0;
        float shift_long_l = 0;
        float shift_long_w = 0;

        return new JigsawBricksTemplate(templength, walllength, shift_long_l, shift_long_w, xlvector2, xhvector2, brickss);
    }

    /// <summary>
    /// Unknown keys return false; an unchanged length or width also returns false without
    /// re-running UnParsing.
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

    /// <summary>
    /// Unlike the single-size patterns, width here is a stored value and goes through the same
    /// check in UnParsing as length.
    /// </summary>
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
