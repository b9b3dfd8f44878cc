/*
 * Tiles three rhombi with side l1 and 60° and 120° angles into a skewed lattice. The single size
 * parameter l1 is decoded from par in Parsing and re-encoded through UnParsing, which every setter
 * that changes it also calls. GetJigsawTemplate scales by zoom, builds the rhombi from sine
 * values, places them, and returns two repeat vectors, the second leaning half a step sideways.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawThreeProduct_LiTiA : JigsawBase
{
    #region 除了默认 在构造函数时必须给出的 还有其他参数
    private int l1;
    #endregion
    #region 默认值
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 300;
    #endregion
    #region 拼块约束范围
    const int min_brick_size = 100;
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
        return "立体砖3.1";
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
        if (key == key_product_length1)
        {
            return "尺寸";
        }
        else
        {
            return "";
        }
    }
    #endregion
    #region 具体实现方法
    protected override bool CheckRandomProduct()
    {
        return true;
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float gap = this.gap * zoom;

        // Degrees are converted to radians; sin60≈0.866 and sin30=0.5 set the rhombus proportions.
        float sin60 = Mathf.Sin(Mathf.PI * 60 / 180);
        float sin30 = Mathf.Sin(Mathf.PI * 30 / 180);
        // Horizontal reach of one rhombus side: l1=300 gives x1≈259.81.
        float x1 = l1 * sin60;

        // Two upright rhombi with vertical sides of length l1: this one rises to the right and
        // tempMar2 falls, and both span x1 across.
        List<Vector2> tempMar1 = new List<Vector2>() { new Vector2(0, 0), new Vector2(0, l1), new Vector2(x1, l1 + sin30 * l1), new Vector2(x1, sin30 * l1) };
        List<Vector2> tempMar2 = new List<Vector2>() { new Vector2(0, sin30 * l1), new Vector2(0, l1 + sin30 * l1), new Vector2(x1, l1), new Vector2(x1, 0) };
        // Flat rhombus, 2×x1 wide and l1 tall, with corners at left, top, right and bottom.
        List<Vector2> tempMar3 = new List<Vector2>() { new Vector2(0, sin30 * l1), new Vector2(sin60 * l1, l1), new Vector2(sin60 * l1 * 2, sin30 * l1), new Vector2(sin60 * l1, 0) };


        // Local l2 is half the gap, used as the outline offset; it is unrelated to any length
        // parameter.
        float l2 = gap * 0.5f;
        List<Vector2> temp_gap1 = GeometryHelper.OffsetPolOnly(tempMar1, l2);
        List<Vector2> temp_gap2 = GeometryHelper.OffsetPolOnly(tempMar2, l2);
        List<Vector2> temp_gap3 = GeometryHelper.OffsetPolOnly(tempMar3, l2);

        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        List<List<byte>> par1 = new List<List<byte>>()
        {
            new List<byte>{ 0,1,2,3 },
        };
        // Each rhombus is its own product, 0 to 2, which matches the three from GetNeedProductNum.
        bricks.Add(CreateJigsawSingeBrickTemplate(0, par1, tempMar1, temp_gap1, 0, new Vector2(0, 0), new Vector2(0, 0)));
        // Placed one gap to the right of the first: x=300×0.866+4≈263.81 at the defaults.
        bricks.Add(CreateJigsawSingeBrickTemplate(1, par1, tempMar2, temp_gap2, 0, new Vector2(x1 + gap, 0), new Vector2(0, 0)));
        // Lowered by half a side to align edges, then moved one gap along (sin30, −sin60), the
        // normal of its upper-left edge, away from the first rhombus.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, par1, tempMar3, temp_gap3, 0, new Vector2(sin30 * gap, -l1 * 0.5f - sin60 * gap), new Vector2(0, 0)));

        // Horizontal repeat is two upright rhombi plus two gaps, ≈527.62 at the defaults.
        Vector2 x = new Vector2((x1 + gap) * 2, 0);
        // x就是向量 angle是角度，顺时针
        x = GeometryHelper.Rotate(x, angle);
        // The vertical repeat leans x1+gap to the right, half the horizontal step, so each row is
        // shifted by half a step.
        Vector2 y = new Vector2(x1 + gap, l1 * 0.5f + sin60 * gap + l1 + sin60 * gap);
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
        // product_index is ignored, because all three rhombi share l1.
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
        // No width parameter exists, so nothing changes.
        return false;
    }
    #endregion
}
