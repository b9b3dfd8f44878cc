/*
 * Builds a two-by-two tile of rectangles from two lengths and two widths, keeping those four
 * sizes, gap and seed mirrored in par. Parsing reads all six values from par, and UnParsing bounds
 * the four sizes and writes par again; each setter calls UnParsing after a change. In
 * GetJigsawTemplate the left column uses l1 and the right column l2, while the bottom row uses w1
 * and the top row w2, with one gap between neighbors. The tile repeats by its full length and
 * height plus one gap on each axis, with both vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;


public class JigsawFourProduct_PingXingA : JigsawBase
{

    /// <summary>
    /// l1 and l2 are the left and right column lengths; w1 and w2 below are the bottom and top row
    /// widths.
    /// </summary>
    private int l1;
    private int w1;
    private int l2;
    private int w2;
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth1 = 200;
    const int default_width1 = 200;
    const int default_lenth2 = 500;
    const int default_width2 = 50;
    const int min_brick_size_l1 = 200;
    const int max_brick_size_l1 = 5000;

    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;

    const int min_brick_size_l2 = 200;
    const int max_brick_size_l2 = 5000;

    const int min_brick_size_w2 = 50;
    const int max_brick_size_w2 = 5000;

    protected override string DefaultParsingParameter()
    {
        return JigsawBase.UnParsing_12_22(default_gap, default_seed, default_lenth1, default_width1, default_lenth2, default_width2);
    }

    protected override string UnParsing()
    {
        // Each size has its own bounds, and the widths may go lower (100 and 50) than the lengths
        // (200). CheckSize gets each value by reference, so any of them may change before par is
        // written.
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        JigsawBase.CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);
        JigsawBase.CheckSize(ref w2, min_brick_size_w2, max_brick_size_w2);
        par = JigsawBase.UnParsing_12_22(gap, seed, l1, w1, l2, w2);
        return par;
    }

    protected override void Parsing()
    {
        base.Parsing();
        // Fields are read in the same order that UnParsing_12_22 receives them. The next line
        // writes par again so it reflects the checked sizes.
        JigsawBase.Parsing_12_22(par, ref gap, ref seed, ref l1, ref w1, ref l2, ref w2);
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "平行铺4.1";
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
        dict.Add(key_product_width1, w1);
        dict.Add(key_product_length2, l2);
        dict.Add(key_product_width2, w2);
        return dict;
    }

    public override string GetParmerterNameByKey(string key)
    {
        if(key == key_product_length1)
        {
            return "长1";
        }
        if(key == key_product_width1)
        {
            return "宽1";
        }
        if(key == key_product_length2)
        {
            return "长2";
        }
        if(key == key_product_width2)
        {
            return "宽2";
        }    
        return ""; 
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float temp_l1 = (float)(l1) * zoom;
        float temp_w1 = (float)(w1) * zoom;
        float temp_l2 = (float)(l2) * zoom;
        float temp_w2 = (float)(w2) * zoom;
        float temp_g = (float)(gap) * zoom;
 
        // One outline per length and width pairing, each from the origin: l1 by w1, l2 by w1, l1
        // by w2 and l2 by w2.
        var temp1 = new List<Vector2>
        {
        (new Vector2(0, 0)),
        (new Vector2(0, temp_w1)),
        (new Vector2(temp_l1, temp_w1)),
        (new Vector2(temp_l1, 0))
        };
        var temp2 = new List<Vector2>
        {
         (new Vector2(0, 0)),
        (new Vector2(0, temp_w1)),
        (new Vector2(temp_l2, temp_w1)),
        (new Vector2(temp_l2, 0))
        };
        var temp3 = new List<Vector2>
        {
        (new Vector2(0, 0)),
        (new Vector2(0, temp_w2)),
        (new Vector2(temp_l1, temp_w2)),
        (new Vector2(temp_l1, 0))
        };
        var temp4 = new List<Vector2>
        {
        (new Vector2(0, 0)),
        (new Vector2(0, temp_w2)),
        (new Vector2(temp_l2, temp_w2)),
        (new Vector2(temp_l2, 0))
        };
        //GapOffset
        float temp_half_g = temp_g * 0.5f;
        // Each outline gets a companion polygon offset by half a gap, passed with it to its brick.
        var temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, temp_half_g);
        var temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, temp_half_g);
        var temp_gap3 = GeometryHelper.OffsetPolOnly(temp3, temp_half_g);
        var temp_gap4 = GeometryHelper.OffsetPolOnly(temp4, temp_half_g);

        // Repeat size is both columns or both rows plus two gaps. With the defaults 200, 200, 500,
        // 50 and gap 4, that is 708 along x and 258 along y.
        float temp_p_l = temp_l1 + temp_g + temp_l2 + temp_g;
        float temp_p_w = temp_w1 + temp_g + temp_w2 + temp_g;

        // A single shared list holding 0 to 3 is given to all four bricks.
        var index = new List<List<byte>>
       {
            new List<byte> { 0, 1, 2, 3 }
       };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();

        // Bottom-left brick at the origin; the right column shifts by l1 + g and the top row by w1
        // + g.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, Vector2.zero, Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 0, new Vector2(temp_l1 + temp_g, 0), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp3, temp_gap3, 0, new Vector2(0, temp_w1 + temp_g), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp4, temp_gap4, 0, new Vector2(temp_l1 + temp_g, temp_w1 + temp_g), Vector2.zero));

        // Both repeat vectors are turned by angle so the tile rotates as one piece.
        Vector2 p_r = Vector2.right * temp_p_l;
        p_r = GeometryHelper.Rotate(p_r, angle);
        Vector2 p_u = Vector2.up * temp_p_w;
        p_u = GeometryHelper.Rotate(p_u, angle);
        float merr_x = 0f;
        float merr_y = 0f;
        float length1 = 0f;
        float length2 = 0f;
        return new JigsawBricksTemplate(merr_x, merr_y, length1, length2, p_r, p_u, bricks);
    }

    /// <summary>
    /// Dispatches on key to one of the four sizes. An unknown key or unchanged value returns false;
    /// otherwise the value is stored and par is rewritten.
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
        if (key == key_product_width1)
        {
            if (w1 == v)
                return false;
            w1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_length2)
        {
            if (l2 == v)
                return false;
            l2 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width2)
        {
            if (w2 == v)
                return false;
            w2 = v;
            UnParsing();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Length is keyed by column, matching the placements: products 0 and 2 set l1, 1 and 3 set l2,
    /// and any other index returns false.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0 || product_index == 2)
        {
            if (l1 == v)
                return false;
            l1 = v;
            UnParsing();
            return true;
        }
        else if (product_index == 1 || product_index == 3)
        {
            if (l2 == v)
                return false;
            l2 = v;
            UnParsing();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Indices above 3 and unchanged values return false without calling UnParsing.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Width is keyed by row: products 0 and 1 set w1, and 2 and 3 set
        // w2.
        if (product_index == 0 || product_index == 1)
        {
            if (w1 == v)
                return false;
            w1 = v;
            UnParsing();
            return true;
        }
        else if (product_index == 2 || product_index == 3)
        {
            if (w2 == v)
                return false;
            w2 = v;
            UnParsing();
            return true;
        }
        return false;
    }
}
