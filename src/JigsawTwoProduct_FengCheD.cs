/*
 * Builds a two-product layout from a single length l1. Each of the four l1 squares in a 2 by 2
 * tile is cut into three strips: the middle strip belongs to product 1 and the two outer strips to
 * product 0. l1 lives in the parameter string par, and setters and Parsing both finish with
 * UnParsing, which passes l1 to CheckSize and rewrites par. GetJigsawTemplate scales by zoom,
 * derives the strip width, adds twelve bricks through two local helpers, and returns repeat
 * vectors of twice (l1 + gap), rotated by angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_FengCheD : JigsawBase
{
    int l1;//长
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    /// <summary>
    /// These bounds are handed to CheckSize for the only length; there is no second length to cap.
    /// </summary>
    const int min_brick_size = 300;
    const int max_brick_size = 5000;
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
        // base.Parsing runs first. Then gap, seed and l1 are read from par, and UnParsing
        // re-checks l1 and rewrites par.
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "风车铺2.4";
    }
    public override byte GetNeedProductNum()
    {
        return 2;
    }
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> paramerters = new Dictionary<string, int>();
        paramerters.Add(key_gap, gap);
        paramerters.Add(key_seed, seed);
        paramerters.Add(key_product_length1, l1);
        return paramerters;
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
        float temp_l1 = l1 * zoom;
        float temp_gap = gap * zoom;
        // Three strips and two gaps fill l1, so smalll = (l1 - 2 * gap) / 3; with l1 = 500, gap =
        // 3 and zoom 1 that is about 164.67.
        float smalll = (temp_l1 - temp_gap * 2) / 3;
        // temp1 is a horizontal strip l1 long and smalll tall. temp2 is an l1-tall strip lying
        // left of x = 0 and is always placed with angle argument 90.
        List<Vector2> temp1 = new List<Vector2>()
        {
               new Vector2(0,0),
               new Vector2(0,smalll),
               new Vector2(temp_l1,smalll),
               new Vector2(temp_l1,0),
        };
        List<Vector2> temp2 = new List<Vector2>()
        {
               new Vector2(-smalll,0),
               new Vector2(-smalll,temp_l1),
               new Vector2(0,temp_l1),
               new Vector2(0,0),
        };
        // The tile is two squares plus two gaps along each axis, e.g. 1006 by 1006 for l1 = 500
        // and gap = 3.
        float needW = (temp_l1 + temp_gap) * 2;
        float needL = (temp_l1 + temp_gap) * 2;
        float g_r = temp_gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, g_r);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, g_r);
        // There are four single-entry index groups, one for each square of the tile; all three
        // strips of a square share that square's group.
        List<List<byte>> temp1_index1 = new List<List<byte>>()
        {
                new List<byte>(){0}
        };
        List<List<byte>> temp1_index2 = new List<List<byte>>()
        {
                new List<byte>(){1}
        };
        List<List<byte>> temp1_index3 = new List<List<byte>>()
        {
                new List<byte>(){2}
        };
        List<List<byte>> temp1_index4 = new List<List<byte>>()
        {
                new List<byte>(){3}
        };

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // Adds the three temp2 strips of one square side by side in x, each smalll + gap apart, as
        // products 0, 1, 0.
        Action<Vector2, List<List<byte>>> addpart1 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp2, temp_gap2, 90, p + new Vector2(smalll + temp_gap, 0), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp2, temp_gap2, 90, p + new Vector2((smalll + temp_gap) * 2, 0), Vector2.zero));

        };
        // The temp2 squares sit on one diagonal of the tile: at the origin and at (l1 + gap, l1 +
        // gap), each start point shifted right by smalll.
        addpart1?.Invoke(new Vector2(smalll, 0), temp1_index1);
        addpart1?.Invoke(new Vector2(smalll, 0) + new Vector2(temp_l1 + temp_gap, temp_l1 + temp_gap), temp1_index2);
        // Adds the same three strips using temp1, stacked in y instead of x.
        Action<Vector2, List<List<byte>>> addpart2 = (p, index) =>
        {
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, p + Vector2.zero, Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, temp1, temp_gap1, 0, p + new Vector2(0, smalll + temp_gap), Vector2.zero));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, temp1, temp_gap1, 0, p + new Vector2(0, (smalll + temp_gap) * 2), Vector2.zero));

        };
        // The temp1 squares fill the two off-diagonal positions, so strip directions alternate
        // like a checkerboard.
        addpart2?.Invoke(new Vector2(temp_l1 + temp_gap, 0), temp1_index3);
        addpart2?.Invoke(new Vector2(0, temp_l1 + temp_gap), temp1_index4);

        // The repeat vectors are (needW, 0) and (0, needL) rotated by angle, because the 2 by 2
        // tile is square.
        Vector2 v1 = Vector2.right * needW;

        v1 = GeometryHelper.Rotate(v1, angle);
        Vector2 v2 = Vector2.up * needL;
        v2 = GeometryHelper.Rotate(v2, angle);


        //产出
        return new JigsawBricksTemplate(0, 0, 0, 0, v1, v2, bricks);

    }
    /// <summary>
    /// Returns false for an unchanged value or any other key. Otherwise UnParsing re-checks l1 and
    /// rewrites par.
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        //长1
        if (key == key_product_length1)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    /// <summary>
    /// product_index is ignored because both products take their size from l1, so either index
    /// changes it.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    /// <summary>
    /// The strips are sized only through l1, so width requests are always refused.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        return false;
    }
}
