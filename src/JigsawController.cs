/*
 * Defines single-product brick layouts. Each is a JigsawBase subclass that keeps a brick length l1
 * and width w1 alongside the inherited gap and seed, and round-trips all four through the par
 * string. Parsing reads par with Parsing_12, then calls UnParsing, which runs CheckSize on both
 * sizes and writes par again with UnParsing_12, so par and the fields agree after either call.
 * Every setter that returns true also goes through UnParsing. GetJigsawTemplate scales the sizes
 * by zoom, builds brick outlines and their gap-widened borders, places them in a repeating unit,
 * and returns them with two vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;
using DG.Tweening;




//拼铺选择
public class JigsawNone : JigsawBase
{
    /// <summary>
    /// Adds no state or overrides and only forwards to the JigsawBase constructor, so all of its
    /// behaviour comes from the base class.
    /// </summary>
    public JigsawNone() : base() { }
}
//拼铺选择
public class JigsawOneProduct_Tiled : JigsawBase
{
    /// <summary>
    /// Brick length and width in unscaled integer units. GetJigsawTemplate multiplies them by zoom,
    /// and UnParsing passes both to CheckSize with the bounds below before serialising.
    /// </summary>
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 500;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    /// <summary>
    /// Gives the par string for a fresh layout: a 500 by 500 brick with gap 4 and seed -1,
    /// serialised by the same UnParsing_12 that UnParsing uses for live values.
    /// </summary>
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        // CheckSize takes each size by ref with its min and max, so the fields hold whatever it
        // leaves before they are written. A caller that just set l1 or w1 therefore sees that
        // value, not necessarily the one it passed.
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        // Order matters: the base parse runs first, then Parsing_12 reads gap, seed, l1 and w1 out
        // of par, then UnParsing rebuilds par from the values CheckSize leaves in the fields.
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "连续平铺";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    /// <summary>
    /// Exposes the four persisted values under fixed keys: "g" and "s" carry gap and seed, and the
    /// size keys come from the base class. A new dictionary is built on every call, so editing it
    /// does not change this object.
    /// </summary>
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        // Only the two size keys get a label; "g", "s" and any other key give an empty string.
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // These locals shadow the fields, so the geometry is in scaled units while the stored
        // integers stay unchanged. For example, zoom 0.5 turns a 500 brick with gap 4 into 250 and
        // 2.
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        Vector2 o = Vector2.zero;//边界基础偏移点
        Vector2 a = new Vector2(0, w1);//边界基础偏移点
        Vector2 b = new Vector2(l1, w1);//边界基础偏移点
        Vector2 c = new Vector2(l1, 0);//边界基础偏移点
        // Corners run o, a, b, c: up the left edge, across the top, then down the right edge.
        var brick_border = new System.Collections.Generic.List<Vector2>() { o, a, b, c };
        var gap_half = gap * 0.5f;
        // Each corner is pushed outward by half a gap on both axes, so this outline is the brick
        // grown by gap/2 all round. With defaults at zoom 1 it spans (-2,-2) to (502,502), 504 per
        // side, which matches l and w below.
        var inner_border = new System.Collections.Generic.List<Vector2>() { o + new Vector2(-gap_half, -gap_half), a + new Vector2(-gap_half, gap_half), b + new Vector2(gap_half, gap_half), c + new Vector2(gap_half, -gap_half) };
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具生成
        var l = l1 + gap;
        var w = w1 + gap;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 2, 0 });
        brick_colors1.Add(new List<byte>() { 3, 1 });
        // One unrotated brick at the origin forms the whole repeating unit; c*0 + o*0 is the zero
        // vector.
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, (c * 0 + o * 0), Vector2.zero));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        // All four control values stay 0 here; in this file only the herringbone layout sets one
        // of them.
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = 0;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }



    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Returns false for an unchanged value or an unrecognised key. A true result therefore
        // means a size was written and par was rebuilt through UnParsing.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is not read, because with one product l1 is the only length. An equal
        // value returns false without rebuilding par.
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // Same contract as the length setter, applied to w1.
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
//拼铺选择
public class JigsawOneProduct_SLJ : JigsawBase
{
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    /// <summary>
    /// The defaults describe a 1200 by 200 plank. Both sizes go to CheckSize with 100 and 5000.
    /// </summary>
    const int default_lenth = 1200;
    const int default_width = 200;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        // As in the other layouts, par is reassigned here, so every caller of UnParsing leaves the
        // object with an up-to-date string.
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        // Same order as the other layouts: base parse, then field extraction, then par rebuilt
        // from the checked fields.
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "369铺";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        Vector2 o = Vector2.zero;//边界基础偏移点
        Vector2 a = new Vector2(0, w1);//边界基础偏移点
        Vector2 b = new Vector2(l1, w1);//边界基础偏移点
        Vector2 c = new Vector2(l1, 0);//边界基础偏移点
        // d is one brick length plus gap along x, and e is one width plus gap along y: the
        // distance from one brick's corner to the next brick's corner in each direction.
        Vector2 d = new Vector2(l1 + gap, 0);//边界基础偏移点
        Vector2 e = new Vector2(0, w1 + gap);//边界基础偏移点
        // Each row is shifted left by a third of the brick plus half a gap. With defaults at zoom
        // 1 that is 1200/3 + 2 = 402.
        Vector2 offset = new Vector2(l1 / 3f + gap / 2f, 0);//边界基础偏移值
        var brick_border = new System.Collections.Generic.List<Vector2>() { o, a, b, c };
        var gap_half = gap * 0.5f;
        var inner_border = new System.Collections.Generic.List<Vector2>() { o + new Vector2(-gap_half, -gap_half), a + new Vector2(-gap_half, gap_half), b + new Vector2(gap_half, gap_half), c + new Vector2(gap_half, -gap_half) };
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具生成
        var l = l1 + gap;
        // The unit is three rows high, so w = 3 * (200 + 4) = 612 with defaults, while l stays one
        // brick plus gap, 1204.
        var w = (w1 + gap) * 3;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 0 });
        brick_colors1.Add(new List<byte>() { 1 });
        brick_colors1.Add(new List<byte>() { 2 });
        brick_colors1.Add(new List<byte>() { 3 });
        // brick_colors2 holds the same four single-byte lists as brick_colors1, rotated by two
        // places, and only the middle row uses it.
        var brick_colors2 = new List<List<byte>>();
        brick_colors2.Add(new List<byte>() { 2 });
        brick_colors2.Add(new List<byte>() { 3 });
        brick_colors2.Add(new List<byte>() { 0 });
        brick_colors2.Add(new List<byte>() { 1 });
        // Rows sit at e*k - offset*k for k = 0, 1, 2. With defaults that gives (0,0), (-402,204)
        // and (-804,408), each row a further 402 to the left.
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, d * 0 + e * 0, Vector2.zero));
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors2, brick_border, inner_border, 0, d * 0 + e * 1 - offset, Vector2.zero));
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, d * 0 + e * 2 - offset * 2, Vector2.zero));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = 0;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }

    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Same contract as in the other layouts: false on an unchanged value or an unknown key,
        // otherwise the size is written and par is rebuilt.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored; an equal value returns false and leaves par as it is.
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
//拼铺选择
//工字铺1.2
public class JigsawOneProduct_GongZi_1_2 : JigsawBase
{
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    /// <summary>
    /// Same 1200 by 200 default and 100 to 5000 bounds as the 369 layout; only the row shift and
    /// the row count differ.
    /// </summary>
    const int default_lenth = 1200;
    const int default_width = 200;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        // gap and seed are written back unchanged; only l1 and w1 pass through CheckSize first.
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "工字铺1.2";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        Vector2 o = Vector2.zero;//边界基础偏移点
        Vector2 a = new Vector2(0, w1);//边界基础偏移点
        Vector2 b = new Vector2(l1, w1);//边界基础偏移点
        Vector2 c = new Vector2(l1, 0);//边界基础偏移点
        Vector2 d = new Vector2(l1 + gap, 0);//边界基础偏移点
        Vector2 e = new Vector2(0, w1 + gap);//边界基础偏移点
        // Half a brick plus half a gap: 1200/2 + 2 = 602 with defaults. The upper brick then spans
        // -602 to 598, so its gap to the next brick (598 to 602) is centred on x = 600, the middle
        // of the lower brick.
        Vector2 offset = new Vector2(l1 / 2f + gap / 2f, 0);//边界基础偏移值
        var brick_border = new System.Collections.Generic.List<Vector2>() { o, a, b, c };
        var gap_half = gap * 0.5f;
        var inner_border = new System.Collections.Generic.List<Vector2>() { o + new Vector2(-gap_half, -gap_half), a + new Vector2(-gap_half, gap_half), b + new Vector2(gap_half, gap_half), c + new Vector2(gap_half, -gap_half) };
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具1生成
        var l = l1 + gap;
        // Two rows make the unit: w = 2 * (200 + 4) = 408 with defaults, and l = 1204.
        var w = (w1 + gap) * 2f;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 2 });
        brick_colors1.Add(new List<byte>() { 3 });
        var brick_colors2 = new List<List<byte>>();
        brick_colors2.Add(new List<byte>() { 0 });
        brick_colors2.Add(new List<byte>() { 1 });
        // Row 0 sits at the origin with brick_colors1. Row 1 sits at e - offset, (-602,204) with
        // defaults, and uses brick_colors2, whose bytes differ from row 0's.
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, d * 0 + e * 0, Vector2.zero));
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors2, brick_border, inner_border, 0, d * 0 + e * 1 - offset, Vector2.zero));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = 0;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }

    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Same contract as the other layouts' size setter: false on no change or an unknown key.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
//拼铺选择
//工字铺1.3
public class JigsawOneProduct_GongZi_1_3 : JigsawBase
{
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 1200;
    const int default_width = 200;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        // The same serialisation as every layout in this file, so par strings share the gap, seed,
        // length, width shape across layouts.
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "工字铺1.3";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        Vector2 o = Vector2.zero;//边界基础偏移点
        Vector2 a = new Vector2(0, w1);//边界基础偏移点
        Vector2 b = new Vector2(l1, w1);//边界基础偏移点
        Vector2 c = new Vector2(l1, 0);//边界基础偏移点
        Vector2 d = new Vector2(l1 + gap, 0);//边界基础偏移点
        Vector2 e = new Vector2(0, w1 + gap);//边界基础偏移点
        // The shift is 1200/3 + 2 = 402 with defaults. Unlike the 369 layout, this unit holds two
        // rows, so w is 408 rather than 612.
        Vector2 offset = new Vector2(l1 / 3f + gap / 2f, 0);//边界基础偏移值
        var brick_border = new System.Collections.Generic.List<Vector2>() { o, a, b, c };
        var gap_half = gap * 0.5f;
        var inner_border = new System.Collections.Generic.List<Vector2>() { o + new Vector2(-gap_half, -gap_half), a + new Vector2(-gap_half, gap_half), b + new Vector2(gap_half, gap_half), c + new Vector2(gap_half, -gap_half) };
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具1生成
        var l = l1 + gap;
        var w = (w1 + gap) * 2f;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 2 });
        brick_colors1.Add(new List<byte>() { 3 });
        var brick_colors2 = new List<List<byte>>();
        brick_colors2.Add(new List<byte>() { 0 });
        brick_colors2.Add(new List<byte>() { 1 });
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, d * 0 + e * 0, Vector2.zero));
        // The upper row lands at (-402,204) with defaults; the lower row stays at the origin.
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors2, brick_border, inner_border, 0, d * 0 + e * 1 - offset, Vector2.zero));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = 0;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }

    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Returns true only when a recognised size actually changed; par is rebuilt before
        // returning.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
//拼铺选择
//工字铺1.5
public class JigsawOneProduct_GongZi_4_5 : JigsawBase
{
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 1200;
    /// <summary>
    /// Same default plank and bounds as the other staggered layouts.
    /// </summary>
    const int default_width = 200;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    const int min_brick_size_w1 = 100;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "工字铺1.5";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        Vector2 o = Vector2.zero;//边界基础偏移点
        Vector2 a = new Vector2(0, w1);//边界基础偏移点
        Vector2 b = new Vector2(l1, w1);//边界基础偏移点
        Vector2 c = new Vector2(l1, 0);//边界基础偏移点
        Vector2 d = new Vector2(l1 + gap, 0);//边界基础偏移点
        Vector2 e = new Vector2(0, w1 + gap);//边界基础偏移点
        // A fifth of the brick plus half a gap: 1200/5 + 2 = 242 with defaults, which places the
        // upper row at (-242,204).
        Vector2 offset = new Vector2(l1 / 5f + gap / 2f, 0);//边界基础偏移值
        var brick_border = new System.Collections.Generic.List<Vector2>() { o, a, b, c };
        var gap_half = gap * 0.5f;
        var inner_border = new System.Collections.Generic.List<Vector2>() { o + new Vector2(-gap_half, -gap_half), a + new Vector2(-gap_half, gap_half), b + new Vector2(gap_half, gap_half), c + new Vector2(gap_half, -gap_half) };
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具1生成
        var l = l1 + gap;
        // Two rows again, so w = 408 and l = 1204 with defaults.
        var w = (w1 + gap) * 2f;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 2 });
        brick_colors1.Add(new List<byte>() { 3 });
        var brick_colors2 = new List<List<byte>>();
        brick_colors2.Add(new List<byte>() { 0 });
        brick_colors2.Add(new List<byte>() { 1 });
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border, inner_border, 0, d * 0 + e * 0, Vector2.zero));
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors2, brick_border, inner_border, 0, d * 0 + e * 1 - offset, Vector2.zero));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = 0;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }

    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Same contract as the other layouts: false on an unchanged value or an unknown key.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
//拼铺选择
//人字铺1.1
public class JigsawOneProduct_RenZi : JigsawBase
{
    int l1, w1;//长宽
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int default_width = 200;
    const int min_brick_size_l1 = 100;
    const int max_brick_size_l1 = 5000;
    /// <summary>
    /// Width may go down to 50 here, below the floor of 100 in the other layouts. The default brick
    /// is 500 by 200.
    /// </summary>
    const int min_brick_size_w1 = 50;
    const int max_brick_size_w1 = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_12(default_gap, default_seed, default_lenth, default_width);
    }
    protected override string UnParsing()
    {
        CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
        CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
        // Serialises in the same shape as the rectangle layouts, although the geometry built from
        // these values is diagonal.
        par = UnParsing_12(gap, seed, l1, w1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_12(par, ref gap, ref seed, ref l1, ref w1);
        par = UnParsing();
    }
    //拼接名称
    public override string GetJigsawName()
    {
        return "人字铺1.1";
    }
    //产品数量
    public override byte GetNeedProductNum()
    {
        return 1;
    }
    public override System.Collections.Generic.Dictionary<string, int> GetParamerters()
    {
        var dic = new System.Collections.Generic.Dictionary<string, int>();
        dic.Add("g", this.gap);
        dic.Add("s", this.seed);
        dic.Add(key_product_length1, this.l1);
        dic.Add(key_product_width1, this.w1);
        return dic;
    }
    //获取参数名
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1) return "长";
        if (key == key_product_width1) return "宽";
        return "";
    }
    //获取单块铺成
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1 = this.l1 * zoom;
        float w1 = this.w1 * zoom;
        float gap = this.gap * zoom;
        //块模块创建
        var sqrt2 = Mathf.Sqrt(2);
        var lmm = w1 * sqrt2;
        var wmm = w1 / sqrt2;
        var l2 = l1 / sqrt2;
        var gap2 = gap * sqrt2;
        var wgap = gap / sqrt2;

        Vector2 o1 = Vector2.zero;//边界基础偏移点
        // Brick 1 starts at the origin, goes up-left by its width, up-right by its length, then
        // down-right by its width. c1 works out to (l2, l2), about (353.55, 353.55) with defaults.
        Vector2 a1 = new Vector2(-wmm, wmm);//边界基础偏移点
        Vector2 b1 = a1 + new Vector2(l2, l2);//边界基础偏移点
        Vector2 c1 = b1 + new Vector2(wmm, -wmm);//边界基础偏移点
        var brick_border_1 = new System.Collections.Generic.List<Vector2>() { o1, a1, b1, c1 };

        Vector2 o2 = Vector2.zero;//边界基础偏移点
        // Brick 2 starts one gap (wgap on each axis) down-right of c1. It runs down-right by its
        // length, down-left by its width, then up-left by its length, mirroring brick 1. With
        // defaults c2 ≈ (356.38, 350.72), b2 ≈ (709.94, -2.83) and a2 ≈ (568.52, -144.25).
        Vector2 c2 = c1 + new Vector2(wgap, -wgap);//边界基础偏移点
        Vector2 b2 = c2 + new Vector2(l2, -l2);//边界基础偏移点
        Vector2 a2 = b2 + new Vector2(-wmm, -wmm);//边界基础偏移点
        Vector2 d2 = a2 + new Vector2(-l2, l2);//边界基础偏移点
        // d2 closes brick 2 at about (214.96, 209.30) with defaults. The list starts from d2, and
        // o2 is not one of its corners.
        var brick_border_2 = new System.Collections.Generic.List<Vector2>() { d2, c2, b2, a2 };

        // d2 goes to the second template as its last vector argument; the first template gets o2,
        // the zero vector, in that slot.
        Vector2 offset = d2;//边界基础偏移值
        var gap_half = gap * 0.5f;
        // Unlike the rectangle layouts, the widened outline comes from
        // GeometryHelper.OffsetPolOnly with half a gap, since these corners are not axis-aligned
        // and cannot be shifted per axis.
        var inner_border_1 = GeometryHelper.OffsetPolOnly(brick_border_1, gap_half);
        var inner_border_2 = GeometryHelper.OffsetPolOnly(brick_border_2, gap_half);
        System.Collections.Generic.List<JigsawSingeBrickTemplate> jigsawSingeBrickTemplates = new System.Collections.Generic.List<JigsawSingeBrickTemplate>();
        //块模具1生成
        var l = l2 * 2f + wgap * 2f;
        var w = lmm + gap2;
        var brick_colors1 = new List<List<byte>>();
        brick_colors1.Add(new List<byte>() { 2, 0 });
        var brick_colors2 = new List<List<byte>>();
        brick_colors2.Add(new List<byte>() { 3, 1 });
        // Template 1 gets rotation 45 and template 2 gets -45, each with a colour list holding one
        // two-byte entry. Both pass the zero vector in the sixth argument, the slot the rectangle
        // layouts use for row positions.
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors1, brick_border_1, inner_border_1, 45, Vector2.zero, o2));
        jigsawSingeBrickTemplates.Add(CreateJigsawSingeBrickTemplate(0, brick_colors2, brick_border_2, inner_border_2, -45, Vector2.zero, offset));
        //持久化存储
        Vector2 blockSize = Vector2.right * l;
        blockSize = GeometryHelper.Rotate(blockSize, angle);
        Vector2 picSize = Vector2.up * w;
        picSize = GeometryHelper.Rotate(picSize, angle);
        // contrl_pieceheight is l1/√2, the same value as l2, about 353.55 with defaults; the other
        // three control values stay 0.
        float contrl_block_width = 0, contrl_block_height = 0, contrl_piecewidth = 0, contrl_pieceheight = l1 / sqrt2;
        return new JigsawBricksTemplate(contrl_block_width, contrl_block_height, contrl_piecewidth, contrl_pieceheight, blockSize, picSize, jigsawSingeBrickTemplates);
    }
    //设置拼铺参数
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        // Same contract as the other layouts: false on an unchanged value or an unknown key,
        // otherwise the size is written and par is rebuilt.
        if (key == key_product_length1)
        {
            if (this.l1 == v) return false;
            this.l1 = v;
            UnParsing();
            return true;
        }
        if (key == key_product_width1)
        {
            if (this.w1 == v) return false;
            this.w1 = v;
            UnParsing();
            return true;
        }
        return false;
    }
    //设置拼捕样式1长度
    public override bool SetJigsawLength(byte product_index, int v)
    {
        // product_index is ignored; a new length is written and par is rebuilt through UnParsing.
        if (this.l1 == v) return false;
        this.l1 = v;
        UnParsing();
        return true;
    }
    //设置拼捕样式1宽度
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // A new width is written and passed through CheckSize with its lower floor of 50 before
        // par is rebuilt.
        if (this.w1 == v) return false;
        this.w1 = v;
        UnParsing();
        return true;
    }
}
