/*
 * Tiles a rectangular cell holding one l1 square, a bar of the same height to its right, and a row
 * of five small squares above both. All sizes derive from l1 and gap: each small square is half of
 * l1 less a gap, and the bar is sized so the row matches the square plus bar. Parsing decodes gap,
 * seed and l1 and re-encodes them via UnParsing, which each changing setter also calls.
 * GetJigsawTemplate places the seven pieces and returns two rotated repeat vectors.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawThreeProduct_PingXingA : JigsawBase
{
    #region 除了默认 在构造函数时必须给出的 还有其他参数
    /// <summary>
    /// Side of the large square, which also sets the bar height and the small-square size.
    /// </summary>
    private int l1;
    #endregion
    #region 默认值
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    #endregion
    #region 拼块约束范围
    const int min_brick_size = 200;
    const int max_brick_size = 5000;
    #endregion
    #region 参数解码
    //获取默认参数字符串
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    //数值参数编码成字符串
    protected override string UnParsing()
    {
        // CheckSize runs before encoding, so par carries l1 as CheckSize leaves it.
        CheckSize(ref l1, min_brick_size, max_brick_size);
        par = UnParsing_11(gap, seed, l1);
        return par;
    }
    //字符串参数解码为各数值
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }
    #endregion

    #region 转换为真实对象
    //获取拼块参数
    public override string GetJigsawName()
    {
        return "平行铺3.1";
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
        return paramters;
    }
    public override string GetParmerterNameByKey(string key)
    {
        // Only the length key is labelled; other keys yield an empty string.
        if (key == key_product_length1)
        {
            return "长";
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
        float gap = this.gap * zoom;

        // Two small squares and one gap span l1: l1=500 and gap=4 give X2=248.
        float X2 = (l1 - gap) / 2f;
        // The bar is three small-square steps less one gap: (248 + 4) * 3 - 4 = 752, so the bar and gap plus
        // the square span five steps.
        float x1 = (X2 + gap) * 3 - gap;
        List<Vector2> tempMar = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l1), new Vector2(l1, l1), new Vector2(l1, 0) };
        List<Vector2> tempMar2 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, X2), new Vector2(X2, X2), new Vector2(X2, 0) };
        // Bar x1 long and l1 tall, matching the large square's height.
        List<Vector2> tempMar3 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l1), new Vector2(x1, l1), new Vector2(x1, 0) };

        // Outlines are offset by half the gap. The cell below is 500+4+752+4=1260 wide and
        // 500+4+248+4=756 tall at the defaults.
        float gap2 = gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(tempMar, gap2);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(tempMar2, gap2);
        List<Vector2> temp_gap3 = GeometryHelper.OffsetPolOnly(tempMar3, gap2);




        //水平方向的
        float x_length = l1 + gap + x1 + gap;
        //垂直方向的
        float y_length = l1 + gap + X2 + gap;

        // All seven pieces share one index list.
        List<List<byte>> par1 = new List<List<byte>>()
        {
            new List<byte>{ 0,1,2,3 },
        };

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // Product 0 is the large square at the origin.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, par1, tempMar, temp_gap1, 0, new Vector2(0, 0), new Vector2(0, 0)));
        // The five small squares step X2+gap along a row one gap above the square; the first two
        // sit over the square, since 2×248+4=500.
        Vector2 p1 = new Vector2(0, l1 + gap);
        Vector2 p2 = new Vector2(X2 + gap, l1 + gap);
        Vector2 p3 = new Vector2((X2 + gap) * 2, l1 + gap);
        Vector2 p4 = new Vector2((X2 + gap) * 3, l1 + gap);
        Vector2 p5 = new Vector2((X2 + gap) * 4, l1 + gap);
        // All five small squares are product 1.
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, p1, new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, p2, new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, p3, new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, p4, new Vector2(0, 0)));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, p5, new Vector2(0, 0)));
        // Product 2 is the bar, one gap right of the square and sharing its bottom edge.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar3, temp_gap3, 0, new Vector2(l1 + gap, 0), new Vector2(0, 0)));


        // Both repeat vectors are axis-aligned before they are turned by the caller's angle.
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
        // Only the length key applies, and the result is true only on an actual change, after par
        // is re-encoded.
        if (key == key_product_length1)
        {
            if (this.l1 != v)
            {
                this.l1 = v;
                UnParsing();
                return true;
            }
        }
        return false;
    }
    ///设置拼块长
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored, because all three products share l1.
        if (this.l1 != v)
        {
            this.l1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    ///设置拼块宽
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // No width parameter exists, so this always returns false.
        return false;
    }
    #endregion
}
