/*
 * Builds a tiling from one flat-topped regular hexagon whose corner-to-corner width is l1, placed
 * twice per tile, the second copy shifted so it nests against the first. Parsing and UnParsing
 * move gap, seed and l1 through par, with l1 checked between 100 and 5000.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawOneProduct_ZLBX : JigsawBase
{
    private int l1;
    /// <summary>
    /// 0.866 approximates cos 30°, the ratio of a regular hexagon's flat-to-flat height to its
    /// corner-to-corner width.
    /// </summary>
    private const float bl = 0.866f;
    private int default_gap = 4;
    private int default_seed = -1;
    private int default_lenth = 500;
    private int min_brick_size = 100;
    private int max_brick_size = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);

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
        return "正六边形铺1.1";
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
        return dic;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "尺寸";
        }
        return "";
    }
    protected override bool CheckRandomProduct()
    {
        return true;
    }

    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float ll = l1 * zoom;
        // Example at zoom 1, l1 500, gap 4: w = RoundToInt(433.0) = 433, side half_width = 250,
        // realwidth1 = 125, realheight1 ≈ 216.5.
        int w = Mathf.RoundToInt(ll * bl);
        float spacing = gap * zoom;
        float half_width = ll / 2;
        float cosvalue = Mathf.Cos(Mathf.PI / 6);
        float realwidth1 = half_width * 0.5f;
        float realheight1 = half_width * cosvalue;

        // In the example the corners run (125,0), (0,216.5), (125,433), (375,433), (500,216.5),
        // (375,0), giving a flat top and bottom with points at left and right.
        Vector2 offset1 = new Vector2(realwidth1, 0);
        Vector2 v1 = offset1 + new Vector2(-realwidth1, realheight1);
        Vector2 v2 = v1 + new Vector2(realwidth1, realheight1);
        Vector2 v3 = v2 + new Vector2(half_width, 0);
        Vector2 v4 = v3 + new Vector2(realwidth1, -realheight1);
        Vector2 v5 = v4 + new Vector2(-realwidth1, -realheight1);

        List<Vector2> templist1 = new List<Vector2>() { offset1, v1, v2, v3, v4, v5 };
        // offset2 starts at the right point v4, steps one spacing out along the 30° normal, then
        // subtracts offset1, giving about (378.46,218.5). The second copy's lower-left edge then
        // lies parallel to the first's upper-right edge, 4 apart.
        Vector2 offset2 = v4 + new Vector2(spacing * cosvalue, spacing * 0.5f) - offset1;
        float gap_temp = spacing * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(templist1, gap_temp);
        List<JigsawSingeBrickTemplate> brickss = new List<JigsawSingeBrickTemplate>();
        // In the example realwidth = 500 + 6.93 + 250 ≈ 756.93 and realheight = 437; w is rounded
        // to an int, so realheight can differ slightly from the exact height plus spacing.
        float realwidth = ll + spacing * cosvalue * 2 + half_width;
        float realheight = w + spacing;

        //创建模板
        List<List<byte>> path1 = new List<List<byte>>()
        {
            new List<byte>() { (byte)BrickSymbol.LVertical,(byte)BrickSymbol.LHorizon}
        };
        List<List<byte>> path2 = new List<List<byte>>()
        {
            new List<byte>() { (byte)BrickSymbol.RHorizon,(byte)BrickSymbol.RVertical}
        };
        brickss.Add(CreateJigsawSingeBrickTemplate(0, path1, templist1, temp_gap1, 0, Vector2.zero, Vector2.zero));
        brickss.Add(CreateJigsawSingeBrickTemplate(0, path2, templist1, temp_gap1, 0, offset2, Vector2.zero));

        Vector2 xlvector2 = (Vector2.right * realwidth);
        xlvector2 = GeometryHelper.Rotate(xlvector2, angle);

        Vector2 xhvector2 = (Vector2.up * realheight);
        xhvector2 = GeometryHelper.Rotate(xhvector2, angle);

        // templength is a quarter of the width (125 in the example) and shift_long_w half the
        // height (216.5).
        float templength = ll / 4;
        float walllength = 0;
        float shift_long_l = 0;
        float shift_long_w = ll * bl / 2;

        return new JigsawBricksTemplate(templength, walllength, shift_long_l, shift_long_w, xlvector2, xhvector2, brickss);
    }

    /// <summary>
    /// Only the length key is accepted; an unchanged value returns false.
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

    /// <summary>
    /// Returns false for any value, since the hexagon is sized by l1 alone.
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {

        return false;

    }
}
