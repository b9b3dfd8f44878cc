/*
 * Describes a staggered two-product pattern of equal L by W rectangles, with each row alternating
 * products 0 and 1 and every second row shifted half a pitch sideways. Parsing decodes gap, seed,
 * length and width from par, and UnParsing checks both sizes and re-encodes par. Both products
 * share the single length and width. GetJigsawTemplate places four rectangles in a repeat that is
 * two pitches wide and two rows high.
 */
using System.Collections.Generic;
using UnityEngine;
using static JigsawBase;

/// <summary>
/// 两款产品：错位铺2.1
/// </summary>
public class JigsawTwoProduct_CuoWei : JigsawBase
{
    /// <summary>
    /// Length of every rectangle, shared by both products.
    /// </summary>
    int l1;
    /// <summary>
    /// Width of every rectangle, shared by both products.
    /// </summary>
    int w1;

    private const int default_gap = 4;
    private const int default_seed = -1;
    private const int default_lenth = 500;
    private const int default_width = 500;

    private const int min_brick_size_l1 = 100;
    private const int max_brick_size_l1 = 5000;

    private const int min_brick_size_w1 = 100;
    private const int max_brick_size_w1 = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }

    protected override string UnParsing()
    {
        // Length and width are checked independently, each against 100 to 5000; nothing ties one
        // to the other.
        JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        JigsawBase.CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);

        par = UnParsing_12(gap, seed, l1, w1);

        return par;

    }

    protected override void Parsing()
    {
        base.Parsing();

        JigsawBase.Parsing_12(par,ref gap,ref seed, ref l1, ref w1);

        par = UnParsing();
    }

    public override string GetJigsawName()
    {
        return "错位铺2.1";
    }

    public override byte GetNeedProductNum()
    {
        return 2;
    }

    /// <summary>
    /// 获取尺寸参数
    /// </summary>
    /// <returns></returns>
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> res = new Dictionary<string, int>();
        res.Add("g", gap);
        res.Add("s", seed);
        res.Add(key_product_length1, l1);
        res.Add(key_product_width1, w1);
        return res;
    }
    /// <summary>
    /// 获取尺寸参数名
    /// </summary>
    /// <returns></returns>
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
        float L = (float)l1 * zoom;
        float W = (float)w1 * zoom;
        float C = (float)this.gap * zoom;



        // p1 to p4 are the rectangle's corners, going round from the origin.
        Vector2 p1 = Vector2.zero;
        Vector2 p2 = new Vector2(0, W);
        Vector2 p3 = new Vector2(L, W);
        Vector2 p4 = new Vector2(L, 0);

        Vector2 p5 = new Vector2(L + C, 0);//以12毫米为例，B1的位置变成开始的所有的正方形长+12，就是B的起始位置

        // One row pitch up.
        Vector2 p7 = new Vector2(0, W + C);

        // Half the horizontal pitch L + C; subtracting it from the upper row's positions produces
        // the stagger.
        Vector2 target = new Vector2(L / 2 + C / 2, 0);

        // The repeat holds two rectangles plus two joints across and two rows up. With L = W = 500
        // and C = 4 this is 1008 by 1008.
        float w = (L + C) * 2;
        float h = (W + C) * 2;

        Vector2 jigsaw_total_width = Vector2.right * w;
        jigsaw_total_width = GeometryHelper.Rotate(jigsaw_total_width, angle);
        Vector2 jigsaw_total_height = Vector2.up * h;
        jigsaw_total_height = GeometryHelper.Rotate(jigsaw_total_height, angle);

        List<Vector2> pts_A = new List<Vector2>() { p1, p2, p3, p4 };

        float t = C * 0.5f;

        // Each corner moves t outward on both axes, so the offset rectangle is C larger each way.
        // Neighbours placed L + C apart then have offset outlines that just touch, for example 504
        // wide at a pitch of 504.
        List<Vector2> pts_offset_A = new List<Vector2>() {
            p1 + new Vector2(-t,-t),
            p2 + new Vector2(-t,t),
            p3 + new Vector2(t,t),
            p4 + new Vector2(t,-t),
        };

        List<JigsawSingeBrickTemplate> signs = new List<JigsawSingeBrickTemplate>();

        // Product 0 sits at (0,0) in the lower row and at ((L + C)/2, W + C) in the upper row;
        // with L = W = 500 and C = 4 that is (252, 504).
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 0 }, new List<byte>() { 1 } }, pts_A, pts_offset_A, 0, p5 * 0 + p7 * 0, Vector2.zero));
        signs.Add(CreateJigsawSingeBrickTemplate(0, new List<List<byte>>() { new List<byte>() { 2 }, new List<byte>() { 3 } }, pts_A, pts_offset_A, 0, p5 * 1 +p7 * 1 - target, Vector2.zero));

        // Product 1 sits one pitch to the right of each: (L + C, 0) below and (1.5(L + C), W + C)
        // above, which is (504, 0) and (756, 504) in the same example.
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 0 }, new List<byte>() { 1 } }, pts_A, pts_offset_A, 0, p5 * 1 + p7 * 0, Vector2.zero));
        signs.Add(CreateJigsawSingeBrickTemplate(1, new List<List<byte>>() { new List<byte>() { 2 }, new List<byte>() { 3 } }, pts_A, pts_offset_A, 0, p5 * 2 + p7 * 1 - target, Vector2.zero));


        return new JigsawBricksTemplate(L / 2, 0, 0, 0, jigsaw_total_width, jigsaw_total_height, signs);
    }

    /// <summary>
    /// 为A设置砖块的宽、长、高
    /// </summary>
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 != v)
            {
                l1 = v;
                UnParsing();
                return true;
            }
        }
        else if (key == key_product_width1)
        {
            if (w1 != v)
            {
                w1 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置砖块的长，正数，单位毫米
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored: both products share l1, so any index sets it.
        if (l1 != v)
        {
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置砖块的宽，正数，单位毫米
    /// </summary>
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // product_index is ignored here too, since one width serves both products.
        if (w1 != v)
        {
            w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }

}
