/*
 * Lays out a square repeat cell of four square blocks, each cut into six parallel strips, with
 * upright-strip blocks on one diagonal and flat-strip blocks on the other. The only size parameter
 * is l1, the block side. Parsing decodes gap, seed and l1 from par and then re-encodes them
 * through UnParsing, and each setter that changes l1 also calls UnParsing, so par follows the
 * checked values. GetJigsawTemplate scales by zoom, builds the strips and returns them with two
 * rotated repeat vectors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JigsawSixProduct_FengCheA : JigsawBase
{
    #region 除了默认 在构造函数时必须给出的 还有其他参数
    /// <summary>
    /// Side of one square block in unscaled units, and also the length of every strip.
    /// </summary>
    private int l1;
    #endregion
    #region 默认值
    const int default_gap = 3;
    const int default_seed = -1;
    const int default_lenth1 = 500;
    #endregion
    #region 拼块约束范围
    const int min_brick_size = 300;
    const int max_brick_size = 2500;
    #endregion
    #region 参数解码
    //获取默认参数字符串
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth1);
    }
    //数值参数编码成字符串
    protected override string UnParsing()
    {
        // l1 goes through CheckSize first, so par encodes the value as CheckSize leaves it.
        CheckSize(ref l1, min_brick_size, max_brick_size);
        par = UnParsing_11(gap, seed, l1);
        return par;
    }
    //字符串参数解码为各数值
    protected override void Parsing()
    {
        base.Parsing();
        // Decoding comes after the base step, and then par is rewritten from the decoded,
        // size-checked values.
        Parsing_11(par, ref gap, ref seed, ref l1);
        par = UnParsing();
    }
    #endregion

    #region 转换为真实对象
    //获取拼块参数
    public override string GetJigsawName()
    {
        return "风车铺6.1";
    }
    public override byte GetNeedProductNum()
    {
        return 6;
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
        // Only the length key has a label; g, s and any other key yield an empty string.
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


        // Six strips and five gaps fill one side: l1=500 and gap=3 give w2=(500-15)/6≈80.83, and
        // 6×80.83+5×3=500.
        float w2 = (l1 - gap * 5) / 6f;

        // Flat strip, l1 long and w2 high, with its corner at the origin.
        List<Vector2> tempMar = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, w2), new Vector2(l1, w2), new Vector2(l1, 0) };
        // Upright strip lying left of x=0, so a block placed at x=w2 starts at x=0.
        List<Vector2> tempMar2 = new List<Vector2>() { new Vector2(-w2, 0), new Vector2(-w2, l1), new Vector2(0, l1), new Vector2(0, 0) };


        //水平方向的
        float x_length = (l1 + gap) * 2;
        // The cell is square, two blocks plus two gaps each way: 2×(500+3)=1006 at the defaults.
        float y_length = (l1 + gap) * 2;
        float gap2 = gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(tempMar, gap2);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(tempMar2, gap2);

        // Each block passes its own single-entry list, 0 to 3, to all six of its strips.
        List<List<byte>> par1 = new List<List<byte>>()
        {
            new List<byte>{ 0 },
        };
        List<List<byte>> par2 = new List<List<byte>>()
        {
            new List<byte>{ 1 },
        };
        List<List<byte>> par3 = new List<List<byte>>()
        {
            new List<byte>{ 2 },
        };
        List<List<byte>> par4 = new List<List<byte>>()
        {
            new List<byte>{ 3 },
        };

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        //第一块
        Action<Vector2, List<List<byte>>> action1 = (p, index) =>
        {
            // Strip k sits k×(w2+gap) right of p, with product index k and angle 90.
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, tempMar2, temp_gap2, 90, p + new Vector2(0, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, tempMar2, temp_gap2, 90, p + new Vector2(w2 + gap, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, tempMar2, temp_gap2, 90, p + new Vector2((w2 + gap) * 2, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, tempMar2, temp_gap2, 90, p + new Vector2((w2 + gap) * 3, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, tempMar2, temp_gap2, 90, p + new Vector2((w2 + gap) * 4, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(5, index, tempMar2, temp_gap2, 90, p + new Vector2((w2 + gap) * 5, 0), new Vector2(0, 0)));
        };
        // The first upright block spans [0,l1] on both axes. The second, offset by l1+gap each
        // way, fills the opposite quarter on that diagonal.
        action1?.Invoke(new Vector2(w2, 0), par1);
        //第二块
        action1?.Invoke((new Vector2(w2, 0) + new Vector2(l1 + gap, l1 + gap)), par2);
        //第三块
        Action<Vector2, List<List<byte>>> action2 = (p, index) =>
        {
            // Strips stack upward in steps of w2+gap, with product index 5 at the bottom and 0 at
            // the top.
            bricks.Add(CreateJigsawSingeBrickTemplate(5, index, tempMar, temp_gap1, 0, p + new Vector2(0, 0), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(4, index, tempMar, temp_gap1, 0, p + new Vector2(0, (w2 + gap) * 1), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(3, index, tempMar, temp_gap1, 0, p + new Vector2(0, (w2 + gap) * 2), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(2, index, tempMar, temp_gap1, 0, p + new Vector2(0, (w2 + gap) * 3), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(1, index, tempMar, temp_gap1, 0, p + new Vector2(0, (w2 + gap) * 4), new Vector2(0, 0)));
            bricks.Add(CreateJigsawSingeBrickTemplate(0, index, tempMar, temp_gap1, 0, p + new Vector2(0, (w2 + gap) * 5), new Vector2(0, 0)));
        };
        // These fill the other two quarters: lower right here, upper left next.
        action2?.Invoke(new Vector2(l1 + gap, 0), par3);
        //第四块
        action2?.Invoke(new Vector2(0, l1 + gap), par4);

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
        if (key == key_product_length1)
        {
            // Only the length key applies, and the result is true only when the value actually
            // changes, after UnParsing re-encodes par.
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
        // product_index is ignored, because all six products share l1.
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
        // There is no separate width parameter, so this always returns false.
        return false;
    }
    #endregion
}
