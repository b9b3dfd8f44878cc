/*
 * Lays out a four-brick tile from one length and one width: two upright bricks side by side and
 * two flat bricks stacked beside them. It keeps l1, w1, gap and seed mirrored in par. Parsing
 * reads par, and UnParsing bounds the sizes and writes par again; each setter calls UnParsing
 * after a change. The tile repeats along two diagonal vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;


public class JigsawFourProduct_RenZiA : JigsawBase
{
    /// <summary>
    /// Length and width shared by all four bricks, in unscaled units.
    /// </summary>
    private int l1;
    private int w1;
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 200;
    const int min_brick_size_l1 = 200;
    const int max_brick_size_l1 = 5000;

    const int min_brick_size_w1 = 50;
    const int max_brick_size_w1 = 5000;


    protected override string DefaultParsingParameter()
    {
        return JigsawBase.UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }

    protected override string UnParsing()
    {
        // Length bounds are 200 to 5000 and width bounds 50 to 5000. CheckSize gets each value by
        // reference before par is written.
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        par = JigsawBase.UnParsing_12(gap, seed, l1, w1);
        return par;
    }

    protected override void Parsing()
    {
        base.Parsing();
        JigsawBase.Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        // Writing par again lets it carry the sizes that CheckSize left.
        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "人字铺4.1";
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
        return dict;
    }

    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        if (key == key_product_width1)
        {
            return "宽";
        }
        return "";
    }


    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {


        float temp_l1 = (float)(l1) * zoom;
        float temp_w1 = (float)(w1) * zoom;
        float temp_g = (float)(gap) * zoom;
        var temp1 = new List<Vector2>
        {
        (new Vector2(0,0)),
        (new Vector2(0, temp_w1)),
        (new Vector2(temp_l1, temp_w1)),
        (new Vector2(temp_l1, 0))
        };
        // temp1 turned upright, w1 wide and l1 tall and lying left of the origin, so an x offset
        // of w1 puts a brick on 0 to w1.
        var temp2 = new List<Vector2>
        {
        (new Vector2(-temp_w1, 0)),
        (new Vector2(-temp_w1, temp_l1)),
        (new Vector2(0, temp_l1)),
        (new Vector2(0, 0))
        };

        float temp_half_g = temp_g * 0.5f;
        var temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, temp_half_g);
        var temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, temp_half_g);

        var index = new List<List<byte>>
      {
            new List<byte> { 0, 1, 2, 3 }
      };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();

        //Top
        float temp_p1_l = (temp_w1 + temp_g) * 2;
        // With l1 500, w1 200 and gap 4, the two upright bricks cover x 0 to 200 and 204 to 404,
        // each spanning y 0 to 500.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, new Vector2(temp_w1, 0), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 90, new Vector2(temp_w1 + (temp_w1 + temp_g), 0), Vector2.zero));

        //Button
        float temp_p2_l = temp_l1 + temp_g;
        // Flat bricks start at x = 2(w1 + g) = 408. The upper one spans y 300 to 500, level with
        // the upright tops, and the lower one spans 96 to 296, one gap below.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, index, temp1, temp_gap1, 0, new Vector2((temp_w1 + temp_g) * 2f, temp_l1 - temp_w1), Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(3, index, temp1, temp_gap1, 0, new Vector2((temp_w1 + temp_g) * 2f, temp_l1 - temp_w1 - (temp_g + temp_w1)), Vector2.zero));

        // Repeat vectors are diagonal, (p1_l, -p1_l) = (408, -408) and (p2_l, p2_l) = (504, 504)
        // in the example, and both are rotated afterwards.
        Vector2 p_r = Vector2.right * temp_p1_l;
        Vector2 p_r_v = new Vector2(0, -temp_p1_l);
        p_r = GeometryHelper.Rotate(p_r + p_r_v, angle);
        Vector2 p_u = Vector2.up * temp_p2_l;
        Vector2 p_u_v = new Vector2(temp_p2_l, 0);
        p_u = GeometryHelper.Rotate(p_u + p_u_v, angle);
        float merr_x = 0f;
        float merr_y = 0f;
        float length1 = 0f;
        float length2 = 0f;
        return new JigsawBricksTemplate(merr_x, merr_y, length1, length2, p_r, p_u, bricks);

    }

    /// <summary>
    /// Accepts the length or width key only; an unchanged value returns false and leaves par as it
    /// is.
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
        return false;
    }

    /// <summary>
    /// product_index is ignored here and in SetJigsawWidth, because every brick shares l1 and w1.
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
