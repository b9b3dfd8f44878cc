/*
 * Describes a two-product layout made of one large square of side l1 and one small square of side
 * l2. The settings are kept as the parameter string par and turned into a brick template. Setters
 * change l1 or l2 and call UnParsing, which passes both lengths through CheckSize, caps l2 at l1
 * and rewrites par. Parsing goes the other way: it reads par and then calls UnParsing, so loaded
 * values get the same checks. GetJigsawTemplate scales both squares by zoom, places one of each
 * per tile and returns two perpendicular repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_FengCheB : JigsawBase
{
    int l1;//长1
    int l2;//长2
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int default_lenth2 = 100;
    /// <summary>
    /// These ranges are handed to CheckSize in UnParsing; the small square's lower bound is 20,
    /// while the large square's is 100.
    /// </summary>
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_l2 = 20;
    const int max_brick_size_l2 = 5000;
    /// <summary>
    /// Builds the parameter string from the default constants, in the same 11_21 layout (gap, seed,
    /// two lengths) that Parsing reads back.
    /// </summary>
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11_21(default_gap, default_seed, default_lenth1, default_lenth2);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);
        // Runs after both range checks, so the small square is never larger than the large one;
        // e.g. l1 = 300 and l2 = 450 leave l2 = 300.
        if (l2 > l1)
        {
            l2 = l1;
        }
        // par is stored as well as returned, so the string always matches l1 and l2 as adjusted
        // above.
        par = UnParsing_11_21(gap, seed, l1, l2);
        return par;
    }
    protected override void Parsing()
    {
        // base.Parsing runs first. Then the four values are read from par by ref, and UnParsing
        // checks them and replaces par with the rebuilt string.
        base.Parsing();
        Parsing_11_21(par, ref gap, ref seed, ref l1, ref l2);
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "风车铺2.2";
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
        paramerters.Add(key_product_length2, l2);
        return paramerters;
    }

    /// <summary>
    /// Only the two length keys get labels; gap, seed and any other key get an empty string.
    /// </summary>
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长1";
        }

        if (key == key_product_length2)
        {
            return "长2";
        }

        return "";
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // Every size is scaled by zoom before any geometry is built, so positions and repeat
        // vectors stay proportional.
        float temp_l1 = l1 * zoom;
        float temp_l2 = l2 * zoom;
        float temp_gap = gap * zoom;
        List<Vector2> temp1 = new List<Vector2>()
        {
               new Vector2(0,0),
               new Vector2(0,temp_l1),
               new Vector2(temp_l1,temp_l1),
               new Vector2(temp_l1,0),
        };
        List<Vector2> temp2 = new List<Vector2>()
        {
               new Vector2(0,0),
               new Vector2(0,temp_l2),
               new Vector2(temp_l2,temp_l2),
               new Vector2(temp_l2,0),
        };
        // One large square plus one gap along each axis of a tile.
        float needW = temp_l1 + temp_gap;
        float needL = temp_l1 + temp_gap;
        // Half the gap is the distance handed to OffsetPolOnly for each square's gap outline.
        float g_r = temp_gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, g_r);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, g_r);
        List<List<byte>> temp_index1 = new List<List<byte>>()
        {
                new List<byte>(){0,1},
                new List<byte>(){2,3},
        };
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // The large square (product 0) sits at the origin. The small square (product 1) sits
        // directly above it, one gap past its top edge, at y = l1 + gap.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, temp_index1, temp1, temp_gap1, 0, Vector2.zero, Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, temp_index1, temp2, temp_gap2, 0, new Vector2(0, temp_l1 + temp_gap), Vector2.zero));
        // Repeat vectors are v1 = (l1 + gap, -(l2 + gap)) and v2 = (l2 + gap, l1 + gap), which are
        // perpendicular and of equal length before rotation by angle. With l1 = 500, l2 = 100, gap
        // = 3 and zoom 1 they are (503, -103) and (103, 503).
        Vector2 v1 = Vector2.right * needW;
        Vector2 offset1 = new Vector2(0, -(temp_l2 + temp_gap));
        v1 = GeometryHelper.Rotate(v1 + offset1, angle);
        Vector2 v2 = Vector2.up * needL;
        Vector2 offset2 = new Vector2(temp_l2 + temp_gap, 0);
        v2 = GeometryHelper.Rotate(v2 + offset2, angle);


        //产出
        return new JigsawBricksTemplate(temp_l1, temp_l1, temp_l1, temp_l1, v1, v2, bricks);

    }
    /// <summary>
    /// Returns false for an unchanged value or an unknown key. Otherwise it stores v and calls
    /// UnParsing, which can still change both lengths; e.g. lowering l1 below l2 also pulls l2
    /// down.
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
        //长2
        if (key == key_product_length2)
        {
            if (l2 == v) return false;
            l2 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Index 0 is the large square and index 1 the small one, matching the first argument passed to
    /// CreateJigsawSingeBrickTemplate; any other index returns false.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }

        if (product_index == 1)
        {
            if (l2 == v) return false;
            l2 = v;
            UnParsing();
            return true;
        }

        return false;
    }
    /// <summary>
    /// Both products are squares sized by length alone, so width requests are always refused.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        return false;
    }
}
