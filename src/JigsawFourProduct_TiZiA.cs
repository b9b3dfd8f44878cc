/*
 * Builds a four-tile layout whose sizes all come from one base length l1 plus the inherited gap: a
 * square of side 3*l1+gap, then an l1 by 2*l1 strip beside a 2*l1 square, then a 3*l1+gap by l1
 * strip, stacked upward. Parsing reads gap, seed and l1 from par, and UnParsing writes them back,
 * so each setter that changes l1 ends by rewriting par. GetJigsawTemplate scales the shapes by
 * zoom, places them and rotates two vectors that go into the template.
 */
using OpenCVForUnity.CoreModule;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JigsawFourProduct_TiZiA : JigsawBase
{
    /// <summary>
    /// Base length in unscaled units; every side in the template is l1, 2*l1 or 3*l1+gap.
    /// </summary>
    int l1;
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int min_brick_size = 50;
    const int max_brick_size = 5000;
    protected override string DefaultParsingParameter()
    {
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        // l1 passes through CheckSize with bounds 50 and 5000 before it is serialized.
        CheckSize(ref l1, min_brick_size, max_brick_size);
        par = UnParsing_11(gap, seed, l1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        // Re-serializing right after reading makes par carry the length as CheckSize left it.
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "梯子铺4.1";
    }
    public override byte GetNeedProductNum()
    {
        return 4;
    }
    public override Dictionary<string, int> GetParamerters()
    {
        var res = new Dictionary<string, int>();
        res.Add("g", gap);
        res.Add("s", seed);
        res.Add(key_product_length1, l1);
        return res;
    }
    public override string GetParmerterNameByKey(string key)
    {
        if (key == key_product_length1)
        {
            return "长";
        }
        // Only the length key has a label; "g", "s" and anything else get an empty string.
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1_ = l1 * zoom, g_ = gap * zoom;
        // With l1 500, gap 4 and zoom 1, l2 is 1000 and l3 is 1504, so a 500 strip, a gap and a
        // 1000 square span exactly the big square's width.
        float l2_ = l1_ * 2, l3_ = l1_ * 3 + g_;
        List<Vector2> p1 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0, l3_),
            new Vector2(l3_, l3_),
            new Vector2(l3_, 0)
        };
        List<Vector2> p2 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,l2_),
            new Vector2(l1_, l2_),
            new Vector2(l1_, 0)
        };
        List<Vector2> p3 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,l2_),
            new Vector2(l2_, l2_),
            new Vector2(l2_, 0)
        };
        List<Vector2> p4 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0, l1_),
            new Vector2(l3_, l1_),
            new Vector2(l3_, 0)
        };
        float x_size = l3_ + g_;
        // In the example, 1504+4+1000+4+500+4 gives 3016, and the width is 1504+4 = 1508.
        float y_size = l3_ + g_ + l2_ + g_ + l1_ + g_;
        float o_ = g_ * 0.5f;
        List<Vector2> pl1 = GeometryHelper.OffsetPolOnly(p1, o_);
        List<Vector2> pl2 = GeometryHelper.OffsetPolOnly(p2, o_);
        List<Vector2> pl3 = GeometryHelper.OffsetPolOnly(p3, o_);
        List<Vector2> pl4 = GeometryHelper.OffsetPolOnly(p4, o_);
        //拼块
        List<JigsawSingeBrickTemplate> bricks = new List<JigsawSingeBrickTemplate>();
        // One list instance is shared by all four bricks.
        List<List<byte>> pat = new List<List<byte>>()
        {
            new List<byte>() {0,1,2,3}
        };
        bricks.Add(CreateJigsawSingeBrickTemplate(0, pat, p1, pl1, 0, Vector2.zero, Vector2.zero));
        bricks.Add(CreateJigsawSingeBrickTemplate(1, pat, p2, pl2, 0, new Vector2(0, l3_ + g_), Vector2.zero));
        // This square starts at x 504 and ends at 1504, flush with the big square's edge.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, pat, p3, pl3, 0, new Vector2(l1_ + g_, l3_ + g_), Vector2.zero));
        // The top strip starts at 1508+1000+4 = 2512.
        bricks.Add(CreateJigsawSingeBrickTemplate(3, pat, p4, pl4, 0, new Vector2(0, l3_ + g_ + l2_ + g_), Vector2.zero));
        Vector2 lr = Vector2.right * x_size;
        // This gives (1508, 504) before rotation in the example, while lu stays (0, 3016).
        Vector2 center_r = new Vector2(0, l1_ + g_);
        lr = GeometryHelper.Rotate(lr + center_r, angle);
        Vector2 lu = Vector2.up * y_size;
        Vector2 center_u = Vector2.zero;
        lu = GeometryHelper.Rotate(lu + center_u, angle);
        return new JigsawBricksTemplate(0, 0, 0, 0, lr, lu, bricks);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            // The comparison uses the raw v, before CheckSize bounds it in UnParsing.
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
        if (product_index == 0)
        {
            // Tile 0's side is 3*l1+gap, so the gap is removed and the rest split in three; 1504
            // and 1506 both give 500.
            int l1_ = (v - gap) / 3;
            if (l1 == l1_)
            {
                return false;
            }
            l1 = l1_;
            par = UnParsing();
            return true;
        }
        else if (product_index == 1)
        {
            // v maps straight to l1, tile 1's narrow side.
            if (l1 == v)
            {
                return false;
            }
            l1 = v;
            par = UnParsing();
            return true;
        }
        else if (product_index == 2)
        {
            // Tile 2 is a 2*l1 square; an odd v loses one unit.
            int l1_ = v / 2;
            if (l1 == l1_)
            {
                return false;
            }
            l1 = l1_;
            par = UnParsing();
            return true;
        }
        else if (product_index == 3)
        {
            int l1_ = (v-gap) / 3;
            if (l1 == l1_)
            {
                return false;
            }
            l1 = l1_;
            par = UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawWidth(byte product_index, int v)
    {
        // No index accepts a width, so l1 changes only through lengths or the size key.
        return false;
    }
}
