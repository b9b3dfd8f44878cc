/*
 * Lays out four tiles from one base length l1 and the inherited gap: a 2*l1 by l1 strip under a
 * 2*l1 square forms a left column, beside a square of side 3*l1+gap topped by a 3*l1+gap by 2*l1
 * block. Parsing and UnParsing move gap, seed and l1 between the fields and par, and each setter
 * that changes l1 rewrites par. GetJigsawTemplate scales by zoom, places the tiles and rotates two
 * vectors that go into the template.
 */
using OpenCVForUnity.CoreModule;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JigsawFourProduct_TiZiB : JigsawBase
{
    /// <summary>
    /// Base length; every side in the template is l1, 2*l1 or 3*l1+gap.
    /// </summary>
    int l1;
    const int default_gap = 4;
    const int default_seed = -1;
    const int default_lenth = 500;
    const int min_brick_size = 50;
    const int max_brick_size = 5000;
    protected override string DefaultParsingParameter()
    {
        // The default string carries gap 4, seed -1 and length 500.
        return UnParsing_11(default_gap, default_seed, default_lenth);
    }
    protected override string UnParsing()
    {
        // CheckSize receives l1 by reference with bounds 50 and 5000 before it is serialized.
        CheckSize(ref l1, min_brick_size, max_brick_size);
        par = UnParsing_11(gap, seed, l1);
        return par;
    }
    protected override void Parsing()
    {
        base.Parsing();
        Parsing_11(par, ref gap, ref seed, ref l1);
        // Re-serializes right after reading so par holds the length as CheckSize left it.
        par = UnParsing();
    }
    public override string GetJigsawName()
    {
        return "梯子铺4.2";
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
        // Only the length key gets a label; other keys yield an empty string.
        return "";
    }
    protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        float l1_ = l1 * zoom, g_ = gap * zoom;
        // With l1 500, gap 4 and zoom 1, l2 is 1000 and l3 is 1504, so the 500 strip, a gap and
        // the 1000 square stack to the big square's 1504 height.
        float l2_ = l1_ * 2, l3_ = l1_ * 3 + g_;
        List<Vector2> p1 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0, l1_),
            new Vector2(l2_, l1_),
            new Vector2(l2_, 0)
        };
        List<Vector2> p2 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0, l2_),
            new Vector2(l2_, l2_),
            new Vector2(l2_, 0)
        };
        List<Vector2> p3 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0,l3_),
            new Vector2(l3_, l3_),
            new Vector2(l3_, 0)
        };
        List<Vector2> p4 = new List<Vector2>()
        {
            Vector2.zero,
            new Vector2(0, l2_),
            new Vector2(l3_, l2_),
            new Vector2(l3_, 0)
        };
        float x_size = l3_ + g_;
        // In the example, 1504+4+1000+4 gives 2512, and x_size is 1508.
        float y_size = l3_ + g_ + l2_ + g_;
        // The outlines are offset by half the gap, 2 units in the example.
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
        bricks.Add(CreateJigsawSingeBrickTemplate(1, pat, p2, pl2, 0, new Vector2(0, l1_ + g_), Vector2.zero));
        // The right column starts at x l2+g, which is 1004 in the example.
        bricks.Add(CreateJigsawSingeBrickTemplate(2, pat, p3, pl3, 0, new Vector2(l2_ + g_, 0), Vector2.zero));
        // The block rests above the big square at y 1508.
        bricks.Add(CreateJigsawSingeBrickTemplate(3, pat, p4, pl4, 0, new Vector2(l2_ + g_, l3_ + g_), Vector2.zero));
        Vector2 lr = Vector2.right * x_size;
        // This gives lr = (1508, -1508) before rotation, and shifting lu right gives (1004, 2512).
        Vector2 center_r = new Vector2(0, -(l3_ + g_));
        lr = GeometryHelper.Rotate(lr + center_r, angle);
        Vector2 lu = Vector2.up * y_size;
        Vector2 center_u = new Vector2(l2_ + g_, 0);
        lu = GeometryHelper.Rotate(lu + center_u, angle);
        return new JigsawBricksTemplate(0, 0, 0, 0, lr, lu, bricks);
    }
    public override bool SetJigsawSizeParmeter(string key, int v)
    {
        if (key == key_product_length1)
        {
            // Returns false and leaves par alone; the check uses v before CheckSize bounds it.
            if (l1 == v)
            {
                return false;
            }
            l1 = v;
            // UnParsing assigns par itself, so the result is dropped.
            UnParsing();
            return true;
        }
        return false;
    }
    public override bool SetJigsawLength(byte product_index, int v)
    {
        if (product_index == 0)
        {
            // Tile 0 here is 2*l1 long; halves v with integer division, so an odd v loses one unit.
            int l1_ = v / 2;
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
            // Tile 1 is a 2*l1 square, halved like tile 0.
            int l1_ = v / 2;
            if (l1 == l1_)
            {
                return false;
            }
            l1 = l1_;
            par = UnParsing();
            return true;
        }
        else if (product_index == 2)
        {
            // Tile 2's side is 3*l1+gap: subtract the gap and divide by three, so 1504 and 1506
            // both give 500.
            int l1_ = (v - gap) / 3;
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
            // Tile 3's long side is also 3*l1+gap.
            int l1_ = (v - gap) / 3;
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
        // No index accepts a width; the size follows lengths and the size key only.
        return false;
    }
}
