/*
 * Builds a two-product layout in which each tile holds one large square of side l1 and four small
 * squares of side l2 set in a 2 by 2 block. The parameters are kept in the string par. Setters and
 * Parsing both end in UnParsing, which passes the lengths through CheckSize, caps l2 so the block
 * is no wider than the large square, and rewrites par. GetJigsawTemplate scales everything by
 * zoom, places the five bricks and returns repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawTwoProduct_FengCheC : JigsawBase
{
    int l1;//长1
    int l2;//长2
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int default_lenth2 = 100;
    /// <summary>
    /// These ranges are handed to CheckSize; after that, l2 is further limited by l1 and gap.
    /// </summary>
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_l2 = 20;
    const int max_brick_size_l2 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11_21(default_gap, default_seed, default_lenth1, default_lenth2);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);
        // see is the largest l2 for which two small squares plus the gap between them fit in l1,
        // that is 2 * l2 + gap <= l1. With l1 = 500 and gap = 3, integer division gives see = 248,
        // and 2 * 248 + 3 = 499.
        int see = (l1 - gap) / 2;
        if (l2 > see)
        {
            l2 = see;
        }
        // par is rebuilt from the adjusted values, so it never holds an l2 above the cap.
        par = UnParsing_11_21(gap, seed, l1, l2);
        return par;
    }
    protected override void Parsing()
    {
        // base.Parsing runs first. Then gap, seed, l1 and l2 are read from par, and UnParsing
        // applies the checks and cap to them before rewriting par.
        base.Parsing();
        Parsing_11_21(par, ref gap, ref seed, ref l1, ref l2);
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "风车铺2.3";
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
    /// Only the two length keys get labels; gap, seed and other keys get an empty string.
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
        // Every size is scaled by zoom before any geometry is built.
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
        //1
        Vector2 offset1 = Vector2.zero;
        // offset1 and offset2 both stay zero and are passed as the last argument of every brick.
        Vector2 offset2 = Vector2.zero;


        // One large square plus one gap along each axis; the small-square block is added to the
        // repeat vectors further down.
        float needW = temp_l1 + temp_gap;
        float needL = temp_l1 + temp_gap;
        float g_r = temp_gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(temp1, g_r);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(temp2, g_r);
        List<List<byte>> temp1_index1 = new List<List<byte>>()
        {
                new List<byte>(){0,1},
                new List<byte>(){2,3},
        };

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // The large square, product 0, sits at the origin with the paired index groups {0,1} and
        // {2,3}.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, temp1_index1, temp1, temp_gap1, 0, Vector2.zero, offset1));

        // Each small square gets its own single-entry index group, 0 to 3, rather than the shared
        // pairs used by the large square.
        List<List<byte>> temp2_index1 = new List<List<byte>>()
        {
                new List<byte>(){0},
         };
        List<List<byte>> temp2_index2 = new List<List<byte>>()
       {
                new List<byte>(){1},
        };
        List<List<byte>> temp2_index3 = new List<List<byte>>()
      {
                new List<byte>(){2},
        };
        List<List<byte>> temp2_index4 = new List<List<byte>>()
          {
                new List<byte>(){3},
        };
        // The four small squares form a 2 by 2 block above the large square. Its columns are at x
        // = 0 and x = l2 + gap, and its rows at y = l1 + gap and y = l1 + 2 * gap + l2. With l1 =
        // 500, l2 = 100 and gap = 3, the corners are (0, 503), (0, 606), (103, 503) and (103,
        // 606).
        bricks.Add(CreateJigsawSingeBrickTemplate(1, temp2_index1, temp2, temp_gap2, 0, new Vector2(0, temp_l1 + temp_gap), offset2));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, temp2_index2, temp2, temp_gap2, 0, new Vector2(0, temp_l1 + temp_gap + temp_l2 + temp_gap), offset2));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, temp2_index3, temp2, temp_gap2, 0, new Vector2(temp_l2 + temp_gap, temp_l1 + temp_gap), offset2));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, temp2_index4, temp2, temp_gap2, 0, new Vector2(temp_l2 + temp_gap, temp_l1 + temp_gap + temp_l2 + temp_gap), offset2));
        // The repeat vectors step by twice (l2 + gap) across the block: v1 = (l1 + gap, -2 * (l2 +
        // gap)) and v2 = (2 * (l2 + gap), l1 + gap). They are perpendicular and equal in length,
        // then rotated by angle; with the numbers above they are (503, -206) and (206, 503).
        Vector2 v1 = Vector2.right * needW;
        Vector2 offset3 = new Vector2(0, -(temp_l2 + temp_gap) * 2);
        v1 = GeometryHelper.Rotate(v1 + offset3, angle);
        Vector2 v2 = Vector2.up * needL;
        Vector2 offset4 = new Vector2((temp_l2 + temp_gap) * 2, 0);
        v2 = GeometryHelper.Rotate(v2 + offset4, angle);


        //产出
        return new JigsawBricksTemplate(temp_l1, temp_l1, temp_l1, temp_l1, v1, v2, bricks);

    }
    /// <summary>
    /// Returns false for an unchanged value or an unknown key. Otherwise UnParsing may still shrink
    /// l2; e.g. setting l1 to 300 with gap 3 limits l2 to 148.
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
    /// Index 0 is the large square and index 1 the small squares; any other index returns false.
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
