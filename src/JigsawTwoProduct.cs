/*
 * Five two-product tiling patterns built on JigsawBase: two stair-step layouts of squares or
 * strips, and three layouts of right-triangle pairs. Each class keeps its sizes in int fields next
 * to the base gap and seed. Parsing decodes the par string into those fields and then calls
 * UnParsing, which passes the sizes through CheckSize and writes par again, so par and the fields
 * stay in step. The setters change a field, call UnParsing and return true only when the value
 * actually changed. GetJigsawTemplate scales the sizes by zoom, builds brick outlines and their
 * half-gap offsets, places brick instances, and returns two repeat vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 包含2个产品的铺砖
/// 每个铺砖都必须统一订制接口
/// </summary>
public class JigsawTwoProduct_TiZiA : JigsawBase
{
    /// <summary>
    /// Side of the large product 0 square, in unzoomed units; the small product 1 square side is
    /// derived from it together with gap.
    /// </summary>
    private int l1;
    /// <summary>
    /// Used only by DefaultParsingParameter; a string built from these values goes through
    /// Parsing_11 like any stored par.
    /// </summary>
    const int default_gap = 4, default_seed = -1, default_lenth = 500;
    /// <summary>
    /// Bounds handed to CheckSize for l1 in UnParsing.
    /// </summary>
    const int min_brick_size = 100, max_brick_size = 5000;

    protected override string DefaultParsingParameter()
    {
        // Packs the defaults in the same three-value layout that Parsing_11 reads back in Parsing.
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        //尺寸矫正
        CheckSize(ref l1, min_brick_size, max_brick_size);
        // l1 is passed by ref to CheckSize before it is packed, so par holds the value after the
        // size check rather than the raw input.
        par = UnParsing_11(gap, seed, l1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        // Must come after base.Parsing so the decoded gap, seed and l1 replace whatever the base
        // step left in them.
        Parsing_11(par, ref gap, ref seed, ref l1);
        // Re-encoding right after decoding runs the size check on the stored l1 and rewrites par
        // to match the fields.
        par = UnParsing();
    }

    public override string GetJigsawName() { return "梯子铺2.1"; }
    public override byte GetNeedProductNum() { return 2; }//需要几种砌块
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        // gap and seed appear under the short keys "g" and "s"; only the length key has a display
        // name in GetParmerterNameByKey.
        list.Add("g", gap);
        list.Add("s", seed);
        list.Add(key_product_length1, l1);
        return list;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        // Every other key, including "g" and "s", gets an empty name.
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        //准备铺砖的数据，便于后续集中处理
        float L1 = l1 * zoom;
        float g = gap * zoom;
        // Chosen so that two small squares plus one gap exactly span L1: with l1=500, gap=4 and
        // zoom=1, a=248 and 248+4+248=500.
        float a = (L1 - g) * 0.5f;//最细的铺砖。最开始的砖边长是a的两倍

        //铺砖的节点数据
        List<Vector2> NodesL1 = new List<Vector2>() { Vector2.zero, new Vector2(0, L1), new Vector2(L1, L1), new Vector2(L1, 0) };
        // Both outlines are axis-aligned squares with one corner at the origin; each instance is
        // moved into place by its position argument.
        List<Vector2> NodesA = new List<Vector2>() { Vector2.zero, new Vector2(0, a), new Vector2(a, a), new Vector2(a, 0) };

        // One placement step is a+g. With a=248 and g=4 the step is 252, so hff=756 and hsf=504.
        float hff = (a + g) * 3;//第一个图纸的偏移
        float hsf = (a + g) * 2;//第二个图纸的偏移

        //铺砖砌块偏移
        float off = g * 0.5f;
        // The outline is passed to OffsetPolOnly with half the gap (2 for gap 4 at zoom 1); both
        // the raw and offset outlines go to each brick.
        List<Vector2> nodesL1_off = GeometryHelper.OffsetPolOnly(NodesL1, off);
        List<Vector2> nodesA_off = GeometryHelper.OffsetPolOnly(NodesA, off);

        //整个铺砖实例
        List<JigsawSingeBrickTemplate> JigsawSingeBrickInstanceList = new List<JigsawSingeBrickTemplate>();//整个铺砖包括5块单砖
        // One list holding all four indices 0 to 3, shared by every brick of this pattern.
        List<List<byte>> PIList1 = new List<List<byte>> { new List<byte>() { 0, 1, 2, 3 } };//角度偏移量编号
        // The large product 0 square starts one step right of the origin; with the numbers above
        // it covers x 252 to 752 and y 0 to 500.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList1, NodesL1, nodesL1_off, 0, new Vector2(a + g, 0), Vector2.zero));
        // The four product 1 squares run up the left column at y 0, 252 and 504, and the last one
        // sits at (252, 504) directly above the large square.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, NodesA, nodesA_off, 0, Vector2.zero, Vector2.zero));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, NodesA, nodesA_off, 0, new Vector2(0, a + g), Vector2.zero));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, NodesA, nodesA_off, 0, new Vector2(0, (a + g) * 2), Vector2.zero));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, NodesA, nodesA_off, 0, new Vector2(a + g, (a + g) * 2), Vector2.zero));

        //将经过旋转之后的实例转换为铺砖对象
        Vector2 v1 = Vector2.right * hff, offT1 = new Vector2(0, -(a + g));
        // The first repeat vector is (3 steps, -1 step) before rotation, (756, -252) in the
        // example, so the next unit is shifted right and down one small square.
        v1 = GeometryHelper.Rotate(v1 + offT1, angle);
        Vector2 v2 = Vector2.up * hsf, offT2 = new Vector2((a + g) * 2, 0);
        // The second repeat vector is (2 steps, 2 steps), (504, 504) in the example; both vectors
        // use the same angle as the rotation.
        v2 = GeometryHelper.Rotate(v2 + offT2, angle);

        // All four leading template arguments are passed as zero for this pattern.
        float lp1 = 0, lp2 = 0, ap1 = 0, ap2 = 0;
        return new JigsawBricksTemplate(lp1, lp2, ap1, ap2, v1, v2, JigsawSingeBrickInstanceList);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v)
                return false;
            l1 = v;
            // UnParsing writes par itself, so its return value is not needed here.
            UnParsing();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Product 0 sets the large square side directly; product 1 is given the small square side and
    /// l1 is rebuilt from it. Any other index changes nothing.
    /// </summary>
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;//没发生变化
            l1 = v;
            par = UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            // Inverse of the a formula in GetJigsawTemplate: a small side of 248 with gap 4 gives
            // l1=500. The no-change test compares the rebuilt value, not v.
            int l1Save = (v * 2) + gap;
            if (l1 == l1Save) return false;//没发生变化
            l1 = l1Save;
            par = UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // The square sides are tied to l1 alone, so no width can be set for either product.
        return false;
    }
}

/// <summary>
/// 包含2个产品的铺砖
/// 每个铺砖都必须统一订制接口
/// </summary>
public class JigsawTwoProduct_TiZiB : JigsawBase
{
    private int l1;
    private int w1;
    /// <summary>
    /// Defaults give a 1200 by 200 product 1 rectangle; product 0 is a strip of length l1 whose
    /// width is derived from l1 and the gap.
    /// </summary>
    const int default_gap = 4, default_seed = -1, default_lenth = 1200, default_width = 200;
    const int min_brick_size_l1 = 200, max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 50, max_brick_size_w1 = 5000;
    /// <summary>
    /// Packs four values; Parsing_12 reads them back in the same order.
    /// </summary>
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        //尺寸矫正
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_l1);
        // Keeps the product 1 rectangle no wider than it is long: l1=600 with w1=800 leaves
        // w1=600.
        if (w1 > l1) w1 = l1;
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        // Same order as the single-length pattern: base step first, then decoding, then
        // re-encoding through UnParsing.
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }

    public override string GetJigsawName() { return "梯子铺2.2"; }
    public override byte GetNeedProductNum() { return 2; }//需要几种砌块
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        list.Add("g", gap);
        list.Add("s", seed);
        list.Add(key_product_length1, l1);
        list.Add(key_product_width1, w1);
        return list;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        //准备铺砖的数据，便于后续集中处理
        float L1 = l1 * zoom;
        float W1 = w1 * zoom;
        float g = gap * zoom;
        // Width of the product 0 strip: two strips plus one gap span L1, so l1=1200 with gap 4
        // gives a=598.
        float a = (L1 - g) * 0.5f;//最细的铺砖。最开始的砖边长是a的两倍

        //铺砖的节点数据
        List<Vector2> NodesL1 = new List<Vector2>() { Vector2.zero, new Vector2(0, W1), new Vector2(L1, W1), new Vector2(L1, 0) };
        // Product 0 is an a by L1 upright strip (598 by 1200); NodesL1 above is an L1 by W1 lying
        // rectangle (1200 by 200).
        List<Vector2> NodesA = new List<Vector2>() { new Vector2(0,0), new Vector2(0, L1), new Vector2(a, L1), new Vector2(a, 0) };
         
        //铺砖砌块偏移
        float off = g * 0.5f;
        List<Vector2> nodesL1_off = GeometryHelper.OffsetPolOnly(NodesL1, off);
        List<Vector2> nodesA_off = GeometryHelper.OffsetPolOnly(NodesA, off);

        //整个铺砖实例
        List<JigsawSingeBrickTemplate> JigsawSingeBrickInstanceList = new List<JigsawSingeBrickTemplate>();//整个铺砖包括2块单砖
        List<List<byte>> PIList1 = new List<List<byte>> { new List<byte>() { 0, 1, 2, 3 } };//角度偏移量编号
        // With the defaults, hff=602 and hsf=1200+4+200+4=1408.
        float hff = a + g;//第一个图纸的偏移
        float hsf = L1 + g + W1 + g;//第二个图纸的偏移
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList1, NodesA, nodesA_off, 0, Vector2.zero, Vector2.zero));
        // The rectangle sits one gap right of the strip, raised by L1-W1 (1000) so its top edge
        // lines up with the strip's top edge at y=L1.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, NodesL1, nodesL1_off, 0, new Vector2(a + g, L1 - W1), Vector2.zero));

        //将经过旋转之后的实例转换为铺砖对象
        Vector2 v1 = Vector2.right * hff, offT1 = new Vector2(0, -(W1 + g));
        // The first repeat vector is (a+g, -(W1+g)) before rotation, (602, -204) with the
        // defaults, so each next strip steps right and drops by one rectangle height plus gap.
        v1 = GeometryHelper.Rotate(v1 + offT1, angle);
        // The second repeat vector is (a+g, hsf), (602, 1408) with the defaults.
        Vector2 v2 = Vector2.up * hsf, offT2 = new Vector2(a + g, 0);
        v2 = GeometryHelper.Rotate(v2 + offT2, angle);

        float lp1 = 0, lp2 = 0, ap1 = 0, ap2 = 0;
        return new JigsawBricksTemplate(lp1, lp2, ap1, ap2, v1, v2, JigsawSingeBrickInstanceList);
    }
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
        else if (key == key_product_width1)
        {
            if (w1 == v)
                return false;
            w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            // The given length is read as the strip width and converted back to l1: width 598 with
            // gap 4 gives 1200, the same inverse as in the first pattern.
            int v_save = v * 2 + gap;
            if (l1 == v_save) return false;//没发生变化
            l1 = v_save;
            par = UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            // The rectangle's length is l1 itself, so it is written without conversion.
            if (l1 == v) return false;//没发生变化
            l1 = v;
            par = UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (product_index == 0)
        {
            if (l1 == v) return false;//没发生变化
            l1 = v;
            par = UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            // The new w1 still passes through UnParsing, which caps it at l1.
            if (w1 == v) return false;//没发生变化
            w1 = v;
            par = UnParsing();
            return true;
        }
        return false;
    }
}


/// <summary>
/// 包含2个产品的铺砖
/// 每个铺砖都必须统一订制接口
/// </summary>
public class JigsawTwoProduct_TriangleA : JigsawBase
{
    /// <summary>
    /// Leg length shared by every right-angled triangle in this pattern; both products use it.
    /// </summary>
    private int l1;
    const int default_gap = 4, default_seed = -1, default_lenth = 500;
    const int min_brick_size = 100, max_brick_size = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        //尺寸矫正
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

    public override string GetJigsawName() { return "三角形铺2.1"; }
    public override byte GetNeedProductNum() { return 2; }//需要几种砌块
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        list.Add("g", gap);
        list.Add("s", seed);
        list.Add(key_product_length1, l1);
        return list;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // 准备铺砖的数据，便于后续集中处理
        float L = l1 * zoom;
        float g = gap * zoom;
        // 计算相关
        float r = Mathf.Sqrt(2);
        // Moving a triangle by a along both axes shifts its hypotenuse line by a times the square
        // root of 2, which is g, so facing hypotenuses end up one gap apart. For gap 4, a is about
        // 2.83.
        float a = g / r;
        // The second triangle of the pair starts at a, so the pair's right edge is at L+a; xC puts
        // the next pair one gap past that edge.
        float xA = 0, xA1 = xA + a, xB = L, xB1 = L + a;
        float xC = L + a + g, xC1 = xC + a;
        float xD = L + a + g + L, xD1 = xD + a;
        // Matching y values: the upper triangle of each pair is raised by a, so the pair spans y
        // from 0 to L+a.
        float yE = 0, yE1 = yE + a, yD = L, yD1 = L + a;
        // 铺砖的节点数据
        List<Vector2> NodesA = new List<Vector2>() { new Vector2(xA, yE), new Vector2(xA, yD), new Vector2(xB, yE) };
        // NodesA is the lower-left half of the first cell and NodesA1 the upper-right half; their
        // hypotenuses lie on x+y=L and x+y=L+2a.
        List<Vector2> NodesA1 = new List<Vector2>() { new Vector2(xA1, yD1), new Vector2(xB1, yD1), new Vector2(xB1, yE1) };
        List<Vector2> NodesC = new List<Vector2>() { new Vector2(xC, yE1), new Vector2(xC, yD1), new Vector2(xD, yD1) };
        List<Vector2> NodesC1 = new List<Vector2>() { new Vector2(xC1, yE), new Vector2(xD1, yD), new Vector2(xD1, yE) };
        // The last argument for each brick: zero for the A pair and the C pair's lower-left corner
        // (xC, 0) for the C pair.
        Vector2 ofA = Vector2.zero, ofC = new Vector2(xC, yE);
        // Two pairs placed xC apart repeat after 2*xC in both directions; for L=500 and g=4 that
        // is about 1013.66.
        float l_a = (L + g + a) * 2;
        float l_c = (L + g + a) * 2;
        // 铺砖砌块偏移
        float off = g * 0.5f;
        List<Vector2> nodesA_off = GeometryHelper.OffsetPolOnly(NodesA, off);
        List<Vector2> nodesA1_off = GeometryHelper.OffsetPolOnly(NodesA1, off);
        List<Vector2> nodesC_off = GeometryHelper.OffsetPolOnly(NodesC, off);
        List<Vector2> nodesC1_off = GeometryHelper.OffsetPolOnly(NodesC1, off);
        // 整个铺砖实例
        List<JigsawSingeBrickTemplate> JigsawSingeBrickInstanceList = new List<JigsawSingeBrickTemplate>();//整个铺砖包括8块单砖
        // Each list holds a single index, so each brick gets one index value instead of the full
        // set used by the stair patterns.
        List<List<byte>> PIListP = new List<List<byte>> { new List<byte>() { 0 } };
        List<List<byte>> PIListS = new List<List<byte>> { new List<byte>() { 1 } };
        List<List<byte>> PIListT = new List<List<byte>> { new List<byte>() { 2 } };
        List<List<byte>> PIListV = new List<List<byte>> { new List<byte>() { 3 } };
        // The A pair is product 0 and the C pair product 1; the A pair lies at the origin and at
        // (xC, xC), each brick getting a different index.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListP, NodesA, nodesA_off, 0, Vector2.zero, ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListS, NodesA1, nodesA1_off, 0, Vector2.zero, ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListT, NodesA, nodesA_off, 0, new Vector2(xC, xC), ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListV, NodesA1, nodesA1_off, 0, new Vector2(xC, xC), ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListP, NodesC, nodesC_off, 0, Vector2.zero, ofC));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListS, NodesC1, nodesC1_off, 0, Vector2.zero, ofC));
        // The C pair is shifted by -xC so that in the upper row it starts at x=0 under the second
        // A pair, giving a two by two checkerboard of diagonal directions.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListT, NodesC, nodesC_off, 0, new Vector2(-xC, xC), ofC));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListV, NodesC1, nodesC1_off, 0, new Vector2(-xC, xC), ofC));
        // 将经过旋转之后的实例转换为铺砖对象
        Vector2 v1 = Vector2.right * l_a;
        v1 = GeometryHelper.Rotate(v1, angle);
        // Both repeat vectors lie on the axes before rotation, so the unit repeats as a square of
        // side l_a.
        Vector2 v2 = Vector2.up * l_c;
        v2 = GeometryHelper.Rotate(v2, angle);
        // All four leading template arguments are passed as zero, as in the stair patterns.
        float lp1 = 0, lp2 = 0, ap1 = 0, ap2 = 0;
        return new JigsawBricksTemplate(lp1, lp2, ap1, ap2, v1, v2, JigsawSingeBrickInstanceList);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored: both products share the one leg length, so either index
        // changes l1.
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Triangles have only a leg length, so width requests are refused.
        return false;
    }
}

/// <summary>
/// 包含2个产品的铺砖
/// 每个铺砖都必须统一订制接口
/// </summary>
public class JigsawTwoProduct_TriangleB : JigsawBase
{
    /// <summary>
    /// Leg length shared by both products; the geometry matches the previous triangle pattern, only
    /// the product and index assignment differs.
    /// </summary>
    private int l1;
    const int default_gap = 4, default_seed = -1, default_lenth = 500;
    const int min_brick_size = 100, max_brick_size = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        //尺寸矫正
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

    public override string GetJigsawName() { return "三角形铺2.2"; }
    public override byte GetNeedProductNum() { return 2; }//需要几种砌块
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        list.Add("g", gap);
        list.Add("s", seed);
        list.Add(key_product_length1, l1);
        return list;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // 准备铺砖的数据，便于后续集中处理
        float L = l1 * zoom;
        float g = gap * zoom;
        // 计算相关
        float r = Mathf.Sqrt(2);
        // Same half-gap construction as before: a diagonal shift of a per axis moves the
        // hypotenuse by exactly g.
        float a = g / r;
        float xA = 0, xA1 = xA + a, xB = L, xB1 = L + a;
        float xC = L + a + g, xC1 = xC + a;
        float xD = L + a + g + L, xD1 = xD + a;
        float yE = 0, yE1 = yE + a, yD = L, yD1 = L + a;
        // 铺砖的节点数据
        List<Vector2> NodesA = new List<Vector2>() { new Vector2(xA, yE), new Vector2(xA, yD), new Vector2(xB, yE) };
        List<Vector2> NodesA1 = new List<Vector2>() { new Vector2(xA1, yD1), new Vector2(xB1, yD1), new Vector2(xB1, yE1) };
        List<Vector2> NodesC = new List<Vector2>() { new Vector2(xC, yE1), new Vector2(xC, yD1), new Vector2(xD, yD1) };
        List<Vector2> NodesC1 = new List<Vector2>() { new Vector2(xC1, yE), new Vector2(xD1, yD), new Vector2(xD1, yE) };
        Vector2 ofA = Vector2.zero, ofC = new Vector2(xC, yE);
        // Repeat length 2*(L+g+a), the same square unit as the previous pattern.
        float l_a = (L + g + a) * 2;
        float l_c = (L + g + a) * 2;
        // 铺砖砌块偏移
        float off = g * 0.5f;
        List<Vector2> nodesA_off = GeometryHelper.OffsetPolOnly(NodesA, off);
        List<Vector2> nodesA1_off = GeometryHelper.OffsetPolOnly(NodesA1, off);
        List<Vector2> nodesC_off = GeometryHelper.OffsetPolOnly(NodesC, off);
        List<Vector2> nodesC1_off = GeometryHelper.OffsetPolOnly(NodesC1, off);
        // 整个铺砖实例
        List<JigsawSingeBrickTemplate> JigsawSingeBrickInstanceList = new List<JigsawSingeBrickTemplate>();//整个铺砖包括8块单砖
        // Here the two triangles of each placed pair share one index, and the four placements use
        // indices 0 to 3 in turn.
        List<List<byte>> PIListP = new List<List<byte>> { new List<byte>() { 0 } };
        List<List<byte>> PIListS = new List<List<byte>> { new List<byte>() { 1 } };
        List<List<byte>> PIListT = new List<List<byte>> { new List<byte>() { 2 } };
        List<List<byte>> PIListV = new List<List<byte>> { new List<byte>() { 3 } };
        // Within every pair the two triangles belong to different products, and which half is
        // product 0 flips between neighbouring placements, so products alternate along both
        // diagonals.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListP, NodesA, nodesA_off, 0, Vector2.zero, ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListP, NodesA1, nodesA1_off, 0, Vector2.zero, ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListS, NodesA, nodesA_off, 0, new Vector2(xC, xC), ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListS, NodesA1, nodesA1_off, 0, new Vector2(xC, xC), ofA));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListT, NodesC, nodesC_off, 0, Vector2.zero, ofC));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListT, NodesC1, nodesC1_off, 0, Vector2.zero, ofC));
        // The C pair is moved by -xC to the left of the upper row, as in the previous pattern.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIListV, NodesC, nodesC_off, 0, new Vector2(-xC, xC), ofC));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIListV, NodesC1, nodesC1_off, 0, new Vector2(-xC, xC), ofC));
        // 将经过旋转之后的实例转换为铺砖对象
        Vector2 v1 = Vector2.right * l_a;
        // Axis-aligned repeat vectors rotated by the same angle.
        v1 = GeometryHelper.Rotate(v1, angle);
        Vector2 v2 = Vector2.up * l_c;
        v2 = GeometryHelper.Rotate(v2, angle);
        float lp1 = 0, lp2 = 0, ap1 = 0, ap2 = 0;
        return new JigsawBricksTemplate(lp1, lp2, ap1, ap2, v1, v2, JigsawSingeBrickInstanceList);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored here as well; either index sets the shared leg.
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // No width parameter exists for triangles, so this always returns false.
        return false;
    }
}


/// <summary>
/// 包含2个产品的铺砖
/// 每个铺砖都必须统一订制接口
/// </summary>
public class JigsawTwoProduct_TriangleC : JigsawBase
{
    /// <summary>
    /// Leg length of all four triangle shapes in this pattern.
    /// </summary>
    private int l1;
    const int default_gap = 4, default_seed = -1, default_lenth = 500;
    const int min_brick_size = 100, max_brick_size = 5000;

    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        //尺寸矫正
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

    public override string GetJigsawName() { return "三角形铺2.3"; }
    public override byte GetNeedProductNum() { return 2; }//需要几种砌块
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        list.Add("g", gap);
        list.Add("s", seed);
        list.Add(key_product_length1, l1);
        return list;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // 输入变量
        float L = l1 * zoom;
        float g = gap * zoom;

        // 计算相关
        float r = Mathf.Sqrt(2);
        // Same gap rule: a = g divided by the square root of 2, so facing hypotenuses are g apart.
        float a = g / r;
        // All four shapes fit in one square cell spanning 0 to L+a on both axes; the suffixes name
        // shapes, not positions.
        float x4 = 0, x41 = a, x40 = L, x39 = L + a;
        float y4 = 0, y41 = a, y40 = L, y39 = L + a;
        // 铺砖的节点数据
        List<Vector2> Nodes4 = new List<Vector2>() { new Vector2(x4, y4), new Vector2(x4, y40), new Vector2(x40, y4) };
        // Nodes4 is the lower-left half and Nodes39 the upper-right half (diagonal x+y); Nodes35
        // is upper-left and Nodes36 lower-right (diagonal y-x).
        List<Vector2> Nodes39 = new List<Vector2>() { new Vector2(x41, y39), new Vector2(x39, y39), new Vector2(x39, y41) };
        List<Vector2> Nodes35 = new List<Vector2>() { new Vector2(x4, y41), new Vector2(x4, y39), new Vector2(x40, y39) };
        List<Vector2> Nodes36 = new List<Vector2>() { new Vector2(x41, y4), new Vector2(x39, y40), new Vector2(x39, y4) };
        // Each offset is the lower-left corner of its own shape and goes with that shape to
        // CreateJigsawSingeBrickTemplate.
        Vector2 of4 = Vector2.zero, of39 = new Vector2(x41, y41), of35 = new Vector2(x4, y41), of36 = new Vector2(x41, y4);
        // Cells are placed a+g+L apart, so a two by two block repeats after twice that; for L=500
        // and g=4 about 1013.66.
        float l38 = (L + g + a) * 2;
        float l37 = (L + g + a) * 2;
        // 铺砖砌块偏移
        float off = g * 0.5f;
        List<Vector2> nodes4_off = GeometryHelper.OffsetPolOnly(Nodes4, off);
        List<Vector2> nodes39_off = GeometryHelper.OffsetPolOnly(Nodes39, off);
        List<Vector2> nodes35_off = GeometryHelper.OffsetPolOnly(Nodes35, off);
        List<Vector2> nodes36_off = GeometryHelper.OffsetPolOnly(Nodes36, off);
        // 整个铺砖实例
        List<JigsawSingeBrickTemplate> JigsawSingeBrickInstanceList = new List<JigsawSingeBrickTemplate>();//整个铺砖包括8块单砖
        // One index per cell position: 0 lower-left, 1 lower-right, 2 upper-left, 3 upper-right;
        // both bricks of a cell share it.
        List<List<byte>> PIList1 = new List<List<byte>> { new List<byte>() { 0 } };
        List<List<byte>> PIList2 = new List<List<byte>> { new List<byte>() { 1 } };
        List<List<byte>> PIList3 = new List<List<byte>> { new List<byte>() { 2 } };
        List<List<byte>> PIList4 = new List<List<byte>> { new List<byte>() { 3 } };
        // Product 0 fills one half of each of the four cells; product 1 below fills the other
        // half.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList1, Nodes4, nodes4_off, 0, Vector2.zero, of4));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList2, Nodes36, nodes36_off, 0, new Vector2(a + g + L, 0), of36));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList3, Nodes39, nodes39_off, 0, new Vector2(0, a + g + L), of39));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(0, PIList4, Nodes35, nodes35_off, 0, new Vector2(a + g + L, a + g + L), of35));
        // The left column pairs Nodes4 with Nodes39 and the right column Nodes35 with Nodes36, so
        // diagonal direction flips between columns while the products swap halves between rows.
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList1, Nodes39, nodes39_off, 0, Vector2.zero, of39));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList2, Nodes35, nodes35_off, 0, new Vector2(a + g + L, 0), of35));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList3, Nodes4, nodes4_off, 0, new Vector2(0, a + g + L), of4));
        JigsawSingeBrickInstanceList.Add(CreateJigsawSingeBrickTemplate(1, PIList4, Nodes36, nodes36_off, 0, new Vector2(a + g + L, a + g + L), of36));
        // 将经过旋转之后的实例转换为铺砖对象
        Vector2 v1 = Vector2.right * l38;
        // Repeat vectors of the cell block, rotated with the layout.
        v1 = GeometryHelper.Rotate(v1, angle);
        Vector2 v2 = Vector2.up * l37;
        v2 = GeometryHelper.Rotate(v2, angle);
        float lp1 = 0, lp2 = 0, ap1 = 0, ap2 = 0;
        return new JigsawBricksTemplate(lp1, lp2, ap1, ap2, v1, v2, JigsawSingeBrickInstanceList);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            if (l1 == v) return false;
            l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is not read, so either product updates the common leg length.
        if (l1 == v) return false;
        l1 = v;
        UnParsing();
        return true;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Triangles have no width setting; always false.
        return false;
    }
}
