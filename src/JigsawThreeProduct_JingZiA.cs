/*
 * Builds a square tiling cell from two sizes. It holds a large square of side l1, a small square
 * of side l2 at its far corner, and four strips l2 wide, each half of l1 long: two along the top
 * of the large square and two up its right side. Parsing decodes gap, seed, l1 and l2 and
 * re-encodes them through UnParsing, which each changing setter also calls. GetJigsawTemplate
 * scales by zoom, places the six pieces and returns two rotated repeat vectors.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawThreeProduct_JingZiA : JigsawBase
{
    #region 除了默认 在构造函数时必须给出的 还有其他参数
    /// <summary>
    /// Side of the large square; the strips beside it each take half of it less a gap.
    /// </summary>
    private int l1;
    /// <summary>
    /// Side of the small square and width of all four strips.
    /// </summary>
    private int l2;
    #endregion
    #region 默认值
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    const int default_lenth2 = 100;
    #endregion
    #region 拼块约束范围
    const int min_brick_size_l1 = 200;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_l2 = 50;
    const int max_brick_size_l2 = 5000;
    #endregion
    #region 参数解码
    //获取默认参数字符串
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11_21(default_gap, default_seed, default_lenth1, default_lenth2);
    }
    //数值参数编码成字符串
    protected override string UnParsing()
    {
        // Both lengths go through CheckSize before encoding, so par carries the values as
        // CheckSize leaves them.
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref l2, min_brick_size_l2, max_brick_size_l2);
        par = UnParsing_11_21(gap, seed, l1, l2);
        return par;
    }
    //字符串参数解码为各数值
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11_21(par, ref gap, ref seed, ref l1, ref l2);
        par = UnParsing();
    }
    #endregion

    #region 转换为真实对象
    //获取拼块参数
    public override string GetJigsawName()
    {
        return "井字铺3.1";
    }
    public override byte GetNeedProductNum()
    {
        return 3;
    }
    public override Dictionary<string, int> GetParamerters()
    {
        Dictionary<string, int> paramters = new Dictionary<string, int>();
        paramters.Add("g", gap);
        paramters.Add("s", seed);
        paramters.Add(key_product_length1, l1);
        paramters.Add(key_product_length2, l2);
        return paramters;
    }
    public override string GetParmerterNameByKey(string key)
    {
        // Only the two length keys have labels; everything else, g and s included, gets an empty
        // string.
        if (key == key_product_length1)
        {
            return "长1";
        }
        else if (key == key_product_length2)
        {
            return "长2";
        }
        else
        {
            return "";
        }
    }
    #endregion
    #region 具体实现方法
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float l2 = this.l2 * zoom;
        float gap = this.gap * zoom;

        // Two half-strips and one gap fill l1: l1=500 and gap=3 give x4=248.5, and 2×248.5+3=500.
        float x4 = (l1 - gap) / 2f;

        List<Vector2> tempMar = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l1), new Vector2(l1, l1), new Vector2(l1, 0) };
        List<Vector2> tempMar2 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l2), new Vector2(x4, l2), new Vector2(x4, 0) };
        // Upright strip l2 wide and x4 high, lying left of x=0, so its placement point marks its
        // right edge.
        List<Vector2> tempMar3 = new List<Vector2>() { new Vector2(-l2, 0), new Vector2(-l2, x4), new Vector2(0, x4), new Vector2(0, 0) };
        List<Vector2> tempMar4 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l2), new Vector2(l2, l2), new Vector2(l2, 0) };

        //水平方向的
        float x_length = l1 + gap + l2 + gap;
        //垂直方向的
        float y_length = l1 + gap + l2 + gap;
        // The cell is l1+l2+2×gap each way, which is 606 at the defaults, and outlines are offset
        // by half the gap.
        float gap2 = gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(tempMar, gap2);
        // temp_gap2 comes from tempMar4 and goes with the small square; temp_gap3 and temp_gap4 go
        // with the strips.
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(tempMar4, gap2);
        List<Vector2> temp_gap3 = GeometryHelper.OffsetPolOnly(tempMar2, gap2);
        List<Vector2> temp_gap4 = GeometryHelper.OffsetPolOnly(tempMar3, gap2);


        // All six pieces share one list of two pairs.
        List<List<byte>> par1 = new List<List<byte>>()
        {
            new List<byte>{ 0,1 },
            new List<byte>{ 2,3 },
        };

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();


        // Product 0 is the large square at the origin, and product 1 is the small square offset by
        // l1+gap on both axes.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, par1, tempMar, temp_gap1, 0, new Vector2(0, 0), new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar4, temp_gap2, 0, new Vector2(l1 + gap, l1 + gap), new Vector2(0, 0)));
        // All four strips are product 2. These two sit above the large square, x4+gap apart.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar2, temp_gap3, 0, new Vector2(0, l1 + gap), new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar2, temp_gap3, 0, new Vector2(x4 + gap, l1 + gap), new Vector2(0, 0)));
        // Placed at x=l1+gap+l2 with the shape left of zero, these cover x from l1+gap to
        // l1+gap+l2, stacked x4+gap apart.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar3, temp_gap4, 90, new Vector2(l1 + gap + l2, 0), new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar3, temp_gap4, 90, new Vector2(l1 + gap + l2, x4 + gap), new Vector2(0, 0)));

        Vector2 x = Vector2.right * x_length;
        // x就是向量 angle是角度，顺时针
        x = GeometryHelper.Rotate(x, angle);
        Vector2 y = Vector2.up * y_length;
        // y就是向量 angle是角度，顺时针
        y = GeometryHelper.Rotate(y, angle);
        float move_x = 0;
        float move_y = 0;
        float on_center_x = 0;
        float on_center_y = 0;
        return new JigsawBricksTemplate(move_x, move_y, on_center_x, on_center_y, x, y, bricks);
    }
    #endregion
    #region 工具方法
    ///按参数键设置拼块尺寸
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Each length key updates its own field, and the result is true only when the value
        // changes.
        if (key == key_product_length1)
        {
            if (this.l1 != v)
            {
                this.l1 = v;
                UnParsing();
                return true;
            }
        }
        else if (key == key_product_length2)
        {
            if (this.l2 != v)
            {
                this.l2 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }
    ///设置拼块长
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // Product 0 maps to l1 and product 1 maps to l2; any other index returns false.
        if (product_index == 0)
        {
            if (this.l1 != v)
            {
                this.l1 = v;
                UnParsing();
                return true;
            }
        }
        else if (product_index == 1)
        {
            if (this.l2 != v)
            {
                this.l2 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }
    ///设置拼块宽
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Always false, because no width parameter exists.
        return false;
    }
    #endregion
}
