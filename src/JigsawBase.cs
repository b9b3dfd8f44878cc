/*
 * Lays out a repeating tile pattern over flat 2D outlines and cuts it into bricks and the seams
 * between them. Get turns a JigsawType into a pattern object, stores the type and the parameter
 * text, then runs the virtual Parsing. That text is a comma-separated list of key=value pairs
 * (gap, random seed, and lengths and widths per product). The Parsing_ helpers read it, and
 * UnParsing rebuilds it after SetGap, ChangeRandomSeed or ChangeGrp change the gap or seed.
 * GetJigsawBricks asks the subclass for a template of brick polygons and two lattice step vectors,
 * and finds the lattice cells near each outline. It stamps the template bricks there, keeping
 * whole tiles as triangulated points and clipping the rest against the outline and holes. Bricks
 * are then sorted and, when a seed is set, given seeded random pattern and product indices.
 */
using System.Collections.Generic;
using UnityEngine;
using static PlaneHelper;
using Data.House.Client;
using System.Linq;
using CommFun;

/// <summary>
/// Base of every pattern type. The base versions of the virtual members return neutral values:
/// empty text, a null template, false, or one product. A subclass must override GetJigsawTemplate
/// for GetJigsawBricks to return any bricks.
/// </summary>
public class JigsawBase
{
    /// <summary>
    /// Scale passed to GetJigsawTemplate and used in CreateJigsawSingeBrickTemplate. Templates are
    /// built at this scale and GetJigsawBricks then shrinks them by 0.01, so their final geometry
    /// is in the same units as the outlines.
    /// </summary>
    private const float zoom = 100f;
    /// <summary>
    /// 砖块之间的缝隙宽度 g
    /// </summary>
    public const string key_gap = "g";
    /// <summary>
    /// 随机种子 s
    /// </summary>
    public const string key_seed = "s";
    /// <summary>
    /// 砖块子产品长度。l1
    /// </summary>
    public const string key_product_length1 = "l1";
    /// <summary>
    /// 砖块子产品宽度。w1
    /// </summary>
    public const string key_product_width1 = "w1";
    /// <summary>
    /// 砖块子产品长度。l2
    /// </summary>
    public const string key_product_length2 = "l2";
    /// <summary>
    /// 砖块子产品宽度。w2
    /// </summary>
    public const string key_product_width2 = "w2";
    /// <summary>
    /// 砖块子产品长度。l3
    /// </summary>
    public const string key_product_length3 = "l3";
    /// <summary>
    /// 砖块子产品宽度。w3
    /// </summary>
    public const string key_product_width3 = "w3";
    /// <summary>
    /// 砖块子产品长度。l4
    /// </summary>
    public const string key_product_length4 = "l4";
    /// <summary>
    /// 砖块子产品宽度。w4
    /// </summary>
    public const string key_product_width4 = "w4";
    /// <summary>
    /// 砖块子产品长度。l5
    /// </summary>
    public const string key_product_length5 = "l5";
    /// <summary>
    /// 砖块子产品宽度。w5
    /// </summary>
    public const string key_product_width5 = "w5";
    /// <summary>
    /// 砖块间的缝隙最小值
    /// </summary>
    public const int min_gap = 0;
    /// <summary>
    /// 砖块间的缝隙最大值
    /// </summary>
    public const int max_gap = 10;


    /// <summary>
    /// 砖块缝隙宽
    /// </summary>
    protected int gap;

    /// <summary>
    /// 依据枚举生成所有模板
    /// </summary>
    public static void Save()
    {
        // Only the pattern types in this list are written out; any other type gets no file.
        List<JigsawType> list = new List<JigsawType>
        {
            JigsawType.two_product_JingZi_A,
            JigsawType.two_product_PingXing_CuoWei_A,
            JigsawType.two_product_TiZi_A,
            JigsawType.two_product_TiZi_B,
            JigsawType.three_product_jingzi_A,
            JigsawType.three_product_PingXing_A,
            JigsawType.Four_product_PingXing_A,
            JigsawType.Seven_product_PingXing_A,
            JigsawType.Four_product_RenZi_A,
            JigsawType.three_product_TiZi_B,
            JigsawType.three_product_TiZi_C,
            JigsawType.three_product_TiZi_D,
            JigsawType.Four_product_TiZi_A,
            JigsawType.Four_product_TiZi_B,
            JigsawType.three_product_XGCC_A,
            JigsawType.three_product_XGCC_B,
        };
        // Each type is built with empty parameter text, and the mesh record is given
        // DefaultParsingParameter directly, so every saved file holds the type's default settings.
        for (int i = 0; i < list.Count; i++)
        {
            // Get returns null for a type with no case in its switch; each type in the list above
            // has one.
            JigsawBase b = JigsawBase.Get(list[i], "");
            CMeshBusiness jigsaw = new CMeshBusiness();
            jigsaw.SetJigsawType((int)list[i]);
            jigsaw.SetJigsawPar(b.DefaultParsingParameter());
            // This name is both the folder and the file name, so two types that return the same
            // name would write to the same file.
            string mesh_path = b.GetJigsawName();

            // The mesh record carrying the type number and the default text is wrapped in
            // JigsawModelClass and serialised to JSON.
            string json = ZalreRen.JsonHelper.ConvertJson<JigsawModelClass>(new JigsawModelClass(jigsaw));
            CommFun.CommFuns.SaveFile("E:/ZJS文件/json数据/拼砖数据/temp1/" + mesh_path + "/" + mesh_path + ".json", json);
        }
    }

    /// <summary>
    /// 砖块类型
    /// </summary>
    public JigsawType type { get; protected set; }

    /// <summary>
    /// 砖块参数
    /// </summary>
    public string par { get; protected set; }
    /// <summary>
    /// 根据类型获取砖块
    /// </summary>
    public static JigsawBase Get(JigsawType t, string par)
    {
        // Maps the enum to its subclass. A type with no case leaves this null, and null is
        // returned without calling SetData.
        JigsawBase jigsaw = null;
        switch (t)
        {
            case JigsawType.none:
                jigsaw = new JigsawNone();
                break;
            case JigsawType.one_product_tiled:
                jigsaw = new JigsawOneProduct_Tiled();
                break;
            case JigsawType.one_product_gongzi_1_2:
                jigsaw = new JigsawOneProduct_GongZi_1_2();
                break;
            case JigsawType.one_product_gongzi_4_5:
                jigsaw = new JigsawOneProduct_GongZi_4_5();
                break;
            case JigsawType.one_product_gongzi_1_3:
                jigsaw = new JigsawOneProduct_GongZi_1_3();
                break;
            case JigsawType.one_product_369:
                jigsaw = new JigsawOneProduct_SLJ();
                break;
            case JigsawType.one_product_yu_gu:
                jigsaw = new JigsawOneProduct_YuGu();
                break;
            case JigsawType.one_product_ren_zi:
                jigsaw = new JigsawOneProduct_RenZi();
                break;
            case JigsawType.one_product_zlbx:
                jigsaw = new JigsawOneProduct_ZLBX();
                break;

            case JigsawType.two_product_gongzi_1_2:
                jigsaw = new JigsawTwoProduct_GongZi_1_2();
                break;
            case JigsawType.two_product_bianzhi:
                jigsaw = new JigsawTwoProduct_BianZhi();
                break;
            case JigsawType.two_product_jiange:
                jigsaw = new JigsawTwoProduct_JianGe();
                break;
            case JigsawType.two_product_jiaocuo:
                jigsaw = new JigsawTwoProduct_JiaoCuo();
                break;
            case JigsawType.two_product_cuowei:
                jigsaw = new JigsawTwoProduct_CuoWei();
                break;
            case JigsawType.two_product_big_in_small_A:
                jigsaw = new JigsawTwoProduct_BigInSmallA();
                break;
            case JigsawType.two_product_big_in_small_B:
                jigsaw = new JigsawTwoProduct_BigInSmallB();
                break;
            case JigsawType.two_product_big_in_small_C:
                jigsaw = new JigsawTwoProduct_BigInSmallC();
                break;
            case JigsawType.two_product_big_in_small_D:
                jigsaw = new JigsawTwoProduct_BigInSmallD();
                break;
            case JigsawType.two_product_fengche_A:
                jigsaw = new JigsawTwoProduct_FengCheA();
                break;
            case JigsawType.two_product_fengche_B:
                jigsaw = new JigsawTwoProduct_FengCheB();
                break;
            case JigsawType.two_product_fengche_C:
                jigsaw = new JigsawTwoProduct_FengCheC();
                break;
            case JigsawType.two_product_fengche_D:
                jigsaw = new JigsawTwoProduct_FengCheD();
                break;
            case JigsawType.two_product_fengche_E:
                jigsaw = new JigsawTwoProduct_FengCheE();
                break;
            case JigsawType.two_product_triangle_A:
                jigsaw = new JigsawTwoProduct_TriangleA();
                break;
            case JigsawType.two_product_triangle_B:
                jigsaw = new JigsawTwoProduct_TriangleB();
                break;
            case JigsawType.two_product_triangle_C:
                jigsaw = new JigsawTwoProduct_TriangleC();
                break;
            case JigsawType.two_product_HengShu_A:
                jigsaw = new JigsawTwoProduct_HengShuA();
                break;
            case JigsawType.two_product_HengShu_B:
                jigsaw = new JigsawTwoProduct_HengShuB();
                break;
            case JigsawType.two_product_HengShu_C:
                jigsaw = new JigsawTwoProduct_HengShuC();
                break;
            case JigsawType.two_product_jiaocuo_B:
                jigsaw = new JigsawTwoProduct_JiaoCuoB();
                break;
            case JigsawType.two_product_jiaocuo_C:
                jigsaw = new JigsawTwoProduct_JiaoCuoC();
                break;
            case JigsawType.two_product_jiaocuo_D:
                jigsaw = new JigsawTwoProduct_JiaoCuoD();
                break;
            case JigsawType.two_product_jiaocuo_E:
                jigsaw = new JigsawTwoProduct_JiaoCuoE();
                break;
            case JigsawType.two_product_jiaocuo_F:
                jigsaw = new JigsawTwoProduct_JiaoCuoF();
                break;
            case JigsawType.two_product_JingZi_A:
                jigsaw = new JigsawTwoProduct_JingZiA();
                break;
            case JigsawType.two_product_JJXY_A:
                jigsaw = new JigsawTwoProduct_JJXYA();
                break;
            case JigsawType.two_product_MoFang_A:
                jigsaw = new JigsawTwoProduct_MoFangA();
                break;
            case JigsawType.two_product_MoFang_B:
                jigsaw = new JigsawTwoProduct_MoFangB();
                break;
            case JigsawType.two_product_MoFang_C:
                jigsaw = new JigsawTwoProduct_MoFangC();
                break;
            case JigsawType.two_product_MoFang_D:
                jigsaw = new JigsawTwoProduct_MoFangD();
                break;
            case JigsawType.two_product_PingXing_A:
                jigsaw = new JigsawTwoProduct_PingXingA();
                break;
            case JigsawType.two_product_PingXing_B:
                jigsaw = new JigsawTwoProduct_PingXingB();
                break;
            case JigsawType.two_product_PingXing_C:
                jigsaw = new JigsawTwoProduct_PingXingC();
                break;
            case JigsawType.two_product_PingXing_CuoWei_A:
                jigsaw = new JigsawTwoProduct_PingXingCuoWeiA();
                break;
            case JigsawType.two_product_RenZi_A:
                jigsaw = new JigsawTwoProduct_RenZiA();
                break;
            case JigsawType.two_product_RenZi_B:
                jigsaw = new JigsawTwoProduct_RenZiB();
                break;
            case JigsawType.two_product_TiZi_A:
                jigsaw = new JigsawTwoProduct_TiZiA();
                break;
            case JigsawType.two_product_TiZi_B:
                jigsaw = new JigsawTwoProduct_TiZiB();
                break;
            case JigsawType.three_product_big_in_small_A:
                jigsaw = new JigsawThreeProduct_BigInSmallA();
                break;
            case JigsawType.three_product_big_in_small_B:
                jigsaw = new JigsawThreeProduct_BigInSmallB();
                break;
            case JigsawType.three_product_big_in_small_C:
                jigsaw = new JigsawThreeProduct_BigInSmallC();
                break;
            case JigsawType.three_product_big_in_small_D:
                jigsaw = new JigsawThreeProduct_BigInSmallD();
                break;
            case JigsawType.three_product_big_in_small_E:
                jigsaw = new JigsawThreeProduct_BigInSmallE();
                break;
            case JigsawType.three_product_big_in_small_F:
                jigsaw = new JigsawThreeProduct_BigInSmallF();
                break;
            case JigsawType.three_product_big_in_small_G:
                jigsaw = new JigsawThreeProduct_BigInSmallG();
                break;
            case JigsawType.three_product_big_in_small_H:
                jigsaw = new JigsawThreeProduct_BigInSmallH();
                break;
            case JigsawType.three_product_fengche_in_small_A:
                jigsaw = new JigsawThreeProduct_FengCheInSmallA();
                break;
            case JigsawType.three_product_jiaocuo_A:
                jigsaw = new JigsawThreeProduct_JiaoCuoA();
                break;
            case JigsawType.three_product_jingzi_A:
                jigsaw = new JigsawThreeProduct_JingZiA();
                break;
            case JigsawType.three_product_LiTi_A:
                jigsaw = new JigsawThreeProduct_LiTiA();
                break;
            case JigsawType.three_product_MoFang_A:
                jigsaw = new JigsawThreeProduct_MoFangA();
                break;
            case JigsawType.three_product_MoFang_B:
                jigsaw = new JigsawThreeProduct_MoFangB();
                break;
            case JigsawType.three_product_MoFang_C:
                jigsaw = new JigsawThreeProduct_MoFangC();
                break;
            case JigsawType.three_product_MoFang_D:
                jigsaw = new JigsawThreeProduct_MoFangD();
                break;
            case JigsawType.three_product_MoFang_E:
                jigsaw = new JigsawThreeProduct_MoFangE();
                break;
            case JigsawType.three_product_MoFang_F:
                jigsaw = new JigsawThreeProduct_MoFangF();
                break;
            case JigsawType.three_product_MoFang_G:
                jigsaw = new JigsawThreeProduct_MoFangG();
                break;
            case JigsawType.three_product_PingXing_A:
                jigsaw = new JigsawThreeProduct_PingXingA();
                break;
            case JigsawType.three_product_RenZi_A:
                jigsaw = new JigsawThreeProduct_RenZiA();
                break;
            case JigsawType.three_product_SWYT_A:
                jigsaw = new JigsawThreeProduct_SWYTA();
                break;
            case JigsawType.three_product_SWYT_B:
                jigsaw = new JigsawThreeProduct_SWYTB();
                break;
            case JigsawType.three_product_TiZi_B:
                jigsaw = new JigsawThreeProduct_TiZiB();
                break;
            case JigsawType.three_product_TiZi_C:
                jigsaw = new JigsawThreeProduct_TiZiC();
                break;
            case JigsawType.three_product_TiZi_D:
                jigsaw = new JigsawThreeProduct_TiZiD();
                break;
            case JigsawType.three_product_XGCC_A:
                jigsaw = new JigsawThreeProduct_XGCCA();
                break;
            case JigsawType.three_product_XGCC_B:
                jigsaw = new JigsawThreeProduct_XGCCB();
                break;
            case JigsawType.three_product_YuGu_A:
                jigsaw = new JigsawThreeProduct_YuGuA();
                break;
            case JigsawType.Four_product_FengChe_A:
                jigsaw = new JigsawFourProduct_FengCheA();
                break;
            case JigsawType.Four_product_HengShu_A:
                jigsaw = new JigsawFourProduct_HengShuA();
                break;
            case JigsawType.Four_product_JJXY_A:
                jigsaw = new JigsawFourProduct_JJXYA();
                break;
            case JigsawType.Four_product_MoFang_A:
                jigsaw = new JigsawFourProduct_MoFangA();
                break;
            case JigsawType.Four_product_MoFang_B:
                jigsaw = new JigsawFourProduct_MoFangB();
                break;
            case JigsawType.Four_product_PingXing_A:
                jigsaw = new JigsawFourProduct_PingXingA();
                break;
            case JigsawType.Four_product_TiZi_A:
                jigsaw = new JigsawFourProduct_TiZiA();
                break;
            case JigsawType.Four_product_TiZi_B:
                jigsaw = new JigsawFourProduct_TiZiB();
                break;
            case JigsawType.Four_product_RenZi_A:
                jigsaw = new JigsawFourProduct_RenZiA();
                break;
            case JigsawType.Five_product_FengChe_A:
                jigsaw = new JigsawFiveProduct_FengCheA();
                break;
            case JigsawType.Six_product_FengChe_A:
                jigsaw = new JigsawSixProduct_FengCheA();
                break;
            case JigsawType.Six_product_JJXY_A:
                jigsaw = new JigsawSixProduct_JJXYA();
                break;
            case JigsawType.Seven_product_PingXing_A:
                jigsaw = new JigsawSevenProduct_PingXingA();
                break;
            case JigsawType.Seven_product_FengChe_A:
                jigsaw = new JigsawSevenProduct_FengCheA();
                break;
        }
        // SetData runs only after the constructor has finished, so the virtual Parsing sees a
        // fully built subclass and can fill its size fields from par.
        if (jigsaw != null)
        {
            jigsaw.SetData(t, par);
        }
        return jigsaw;
    }

    /// <summary>
    /// par must be stored before Parsing runs, because the base Parsing reads it and replaces an
    /// empty string with the type's default text.
    /// </summary>
    private void SetData(JigsawType t, string par)
    {
        type = t;
        this.par = par;
        Parsing();
    }
    /// <summary>
    /// 默认的解析参数文本
    /// </summary>
    protected virtual string DefaultParsingParameter()
    {
        // The base pattern has no default text, so for it the empty string stays empty after
        // Parsing.
        return "";
    }

    /// <summary>
    /// 反解析参数至字符串。
    /// </summary>
    public static string UnParsing_11(int gap, int seed, int l1)
    {
        // Builds the text that Parsing_11 reads back. Keys come in a fixed order, joined by commas
        // with no trailing comma. For gap 2, seed -1 and l1 600 the result is g=2,s=-1,l1=600. The
        // literal key names here must match the key_ constants or the values will not be read
        // back.
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1;
        return str;
    }

    /// <summary>
    /// Same layout as UnParsing_11 with w1 appended. For gap 2, seed 5, l1 600 and w1 300 it gives
    /// g=2,s=5,l1=600,w1=300.
    /// </summary>
    public static string UnParsing_12(int gap, int seed, int l1, int w1)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1;
        return str;
    }


    /// <summary>
    /// The digit pairs in the name follow the key suffixes: _11_21 writes l1 and l2 and no widths.
    /// Parsing_11_21 reads it back.
    /// </summary>
    public static string UnParsing_11_21(int gap, int seed, int l1, int l2)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "l2=" + l2;
        return str;
    }

    /// <summary>
    /// Writes l1, w1 and then l2, with the second product given by length only. Parsing_12_21 reads
    /// it back.
    /// </summary>
    public static string UnParsing_12_21(int gap, int seed, int l1, int w1, int l2)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1 + ",";
        str += "l2=" + l2;
        return str;
    }
    /// <summary>
    /// Two products, each with length and width, in the order l1, w1, l2, w2. Parsing_12_22 reads
    /// it back.
    /// </summary>
    public static string UnParsing_12_22(int gap, int seed, int l1, int w1, int l2, int w2)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1 + ",";
        str += "l2=" + l2 + ",";
        str += "w2=" + w2;
        return str;
    }

    /// <summary>
    /// Three products, with length before width for each. Parsing_12_22_32 reads it back.
    /// </summary>
    public static string UnParsing_12_22_32(int gap, int seed, int l1, int w1, int l2, int w2, int l3, int w3)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1 + ",";
        str += "l2=" + l2 + ",";
        str += "w2=" + w2 + ",";
        str += "l3=" + l3 + ",";
        str += "w3=" + w3;
        return str;
    }

    /// <summary>
    /// Four products in the same length-then-width order. Parsing_12_22_32_42 reads it back.
    /// </summary>
    public static string UnParsing_12_22_32_42(int gap, int seed, int l1, int w1, int l2, int w2, int l3, int w3, int l4, int w4)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1 + ",";
        str += "l2=" + l2 + ",";
        str += "w2=" + w2 + ",";
        str += "l3=" + l3 + ",";
        str += "w3=" + w3 + ",";
        str += "l4=" + l4 + ",";
        str += "w4=" + w4;
        return str;
    }

    /// <summary>
    /// Five products in the same order, ending with w5 and no trailing comma.
    /// Parsing_12_22_32_42_52 reads it back.
    /// </summary>
    public static string UnParsing_12_22_32_42_52(int gap, int seed, int l1, int w1, int l2, int w2, int l3, int w3, int l4, int w4, int l5, int w5)
    {
        string str = "";
        str += "g=" + gap + ",";
        str += "s=" + seed + ",";
        str += "l1=" + l1 + ",";
        str += "w1=" + w1 + ",";
        str += "l2=" + l2 + ",";
        str += "w2=" + w2 + ",";
        str += "l3=" + l3 + ",";
        str += "w3=" + w3 + ",";
        str += "l4=" + l4 + ",";
        str += "w4=" + w4 + ",";
        str += "l5=" + l5 + ",";
        str += "w5=" + w5;

        return str;
    }

    /// <summary>
    /// 反解析参数至字符串。
    /// </summary>
    protected virtual string UnParsing()
    {
        // The base returns empty text. On a type that does not override this, SetGap,
        // ChangeRandomSeed and ChangeGrp leave par empty.
        return "";
    }

    /// <summary>
    /// Splits par with StringHelper.GetMaps and writes only the recognised keys into the ref
    /// variables. Keys that are absent leave the caller's values untouched, and unknown keys are
    /// ignored. A value that int.TryParse rejects sets its variable to 0, because TryParse always
    /// assigns its out argument. For g=3,s=x the caller gets gap 3, seed 0, and l1 unchanged.
    /// </summary>
    protected static void Parsing_11(string par, ref int gap, ref int seed, ref int l1)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            // Keys are compared with ordinal string equality against the key_ constants, so G=3 or
            // a key with surrounding spaces is not recognised.
            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
        }
    }

    /// <summary>
    /// Same rules as Parsing_11, with w1 added. A bad w1 value becomes 0 and a missing w1 keeps the
    /// caller's value.
    /// </summary>
    protected static void Parsing_12(string par, ref int gap, ref int seed, ref int l1, ref int w1)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
        }
    }

    /// <summary>
    /// Reads l1 and l2 only. A w1 or w2 present in the text is ignored here.
    /// </summary>
    protected static void Parsing_11_21(string par, ref int gap, ref int seed, ref int l1, ref int l2)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
        }
    }

    /// <summary>
    /// Reads l1, w1 and l2. Any w2 key falls through every branch and is dropped.
    /// </summary>
    protected static void Parsing_12_21(string par, ref int gap, ref int seed, ref int l1, ref int w1, ref int l2)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);

        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
        }
    }


    /// <summary>
    /// Reads lengths and widths for two products under the same absent-keeps, unparsable-zeroes
    /// rules.
    /// </summary>
    protected static void Parsing_12_22(string par, ref int gap, ref int seed, ref int l1, ref int w1, ref int l2, ref int w2)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
            else if (key == key_product_width2)
            {
                int.TryParse(value, out w2);
            }
        }
    }

    /// <summary>
    /// Three products. The caller should preload defaults into the ref variables, since only keys
    /// present in par overwrite them.
    /// </summary>
    protected static void Parsing_12_22_32(string par, ref int gap, ref int seed, ref int l1, ref int w1, ref int l2, ref int w2, ref int l3, ref int w3)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
            else if (key == key_product_width2)
            {
                int.TryParse(value, out w2);
            }
            else if (key == key_product_length3)
            {
                int.TryParse(value, out l3);
            }
            else if (key == key_product_width3)
            {
                int.TryParse(value, out w3);
            }
        }
    }

    /// <summary>
    /// Four products under the same rules.
    /// </summary>
    protected static void Parsing_12_22_32_42(string par, ref int gap, ref int seed, ref int l1, ref int w1, ref int l2, ref int w2, ref int l3, ref int w3, ref int l4, ref int w4)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
            else if (key == key_product_width2)
            {
                int.TryParse(value, out w2);
            }
            else if (key == key_product_length3)
            {
                int.TryParse(value, out l3);
            }
            else if (key == key_product_width3)
            {
                int.TryParse(value, out w3);
            }
            else if (key == key_product_length4)
            {
                int.TryParse(value, out l4);
            }
            else if (key == key_product_width4)
            {
                int.TryParse(value, out w4);
            }
        }
    }

    /// <summary>
    /// Five products. GetMaps returns a dictionary, so each key is applied at most once per call.
    /// </summary>
    protected static void Parsing_12_22_32_42_52(string par, ref int gap, ref int seed, ref int l1, ref int w1, ref int l2, ref int w2, ref int l3, ref int w3, ref int l4, ref int w4, ref int l5, ref int w5)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(par);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;

            if (key == key_gap)
            {
                int.TryParse(value, out gap);
            }
            else if (key == key_seed)
            {
                int.TryParse(value, out seed);
            }
            else if (key == key_product_length1)
            {
                int.TryParse(value, out l1);
            }
            else if (key == key_product_width1)
            {
                int.TryParse(value, out w1);
            }
            else if (key == key_product_length2)
            {
                int.TryParse(value, out l2);
            }
            else if (key == key_product_width2)
            {
                int.TryParse(value, out w2);
            }
            else if (key == key_product_length3)
            {
                int.TryParse(value, out l3);
            }
            else if (key == key_product_width3)
            {
                int.TryParse(value, out w3);
            }
            else if (key == key_product_length4)
            {
                int.TryParse(value, out l4);
            }
            else if (key == key_product_width4)
            {
                int.TryParse(value, out w4);
            }
            else if (key == key_product_length5)
            {
                int.TryParse(value, out l5);
            }
            else if (key == key_product_width5)
            {
                int.TryParse(value, out w5);
            }
        }
    }

    protected virtual void Parsing()
    {
        // Only an exactly empty string is replaced. A null par does not equal string.Empty and
        // stays null.
        if (par == string.Empty)
        {
            par = DefaultParsingParameter();
        }
    }

    /// <summary>
    /// 随机种子
    /// </summary>
    protected int seed = -1;

    /// <summary>
    /// 是否有随机种子
    /// </summary>
    public bool CheckHaveRandomSeed()
    {
        // Any non-negative seed counts, including 0. -1 is the no-seed value, which
        // ChangeRandomSeed writes when randomness is turned off.
        if (seed >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否产品也是随机的
    /// </summary>
    protected virtual bool CheckRandomProduct()
    {
        // When a subclass returns true, the seeded pass in GetJigsawBricks also picks a random
        // product index for each brick. Otherwise every brick keeps its template's product.
        return false;
    }

    /// <summary>
    /// 检测值没有超出范围
    /// </summary>
    protected static void CheckSize(ref int target, int min, int max)
    {
        // Clamps target in place. For target 12, min 0 and max 10 the result is 10. If min is
        // greater than max, the upper check runs last, so the result ends at max.
        if (target < min)
        {
            target = min;
        }
        if (target > max)
        {
            target = max;
        }
    }

    /// <summary>
    /// 获取砖块名称
    /// </summary>
    public virtual string GetJigsawName()
    {
        // Save uses this as both folder and file name. The base empty name gives an empty path
        // segment.
        return "";
    }

    public virtual byte GetNeedProductNum()
    {
        // Number of sub-products. GetJigsawBricks uses it as the exclusive upper bound when it
        // picks random product indices.
        return 1;
    }

    /// <summary>
    /// 获取尺寸参数
    /// </summary>
    public virtual Dictionary<string, int> GetParamerters()
    {
        // Size parameters by key; the base pattern has none.
        return new Dictionary<string, int>();
    }

    /// <summary>
    /// 根据参数名字获取
    /// </summary>
    public virtual string GetParmerterNameByKey(string key)
    {
        // Display name for a size key; the base returns empty text.
        return "";
    }


    /// <summary>
    /// 获取缝隙宽度
    /// </summary>
    public int GetGap()
    {
        return gap;
    }

    /// <summary>
    /// 计算需要的倍数
    /// </summary>
    private static int CalculateNum(float all, float singe)
    {
        // Ceiling of all/singe for either sign. 2.3 gives 3 and 3.0 gives 3. -2.3 truncates to -2,
        // which is not below -2.3, so it stays -2. singe must not be 0.
        float d = all / singe;
        int num = (int)d;
        if (num < d)
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// 获取直线与轮廓相交的最小值与最大值
    /// </summary>
    private static void GetLineMinMaxDis(List<List<Vector2>> outs, Vector2 uv_zero, Vector2 dir_line, ref float? tempmin, ref float? tempmax)
    {
        // Flattens every non-null ring into one point list, so the bounds cover all rings
        // together. A null list of rings leaves tempmin and tempmax as they were.
        if (outs == null)
        {
            return;
        }
        List<Vector2> list = new List<Vector2>();
        for (int i = 0; i < outs.Count; i++)
        {
            if (outs[i] == null)
            {
                continue;
            }
            list.AddRange(outs[i]);
        }
        GetLineMinMaxDis(list, uv_zero, dir_line, ref tempmin, ref tempmax);
    }

    /// <summary>
    /// 获取直线与轮廓相交的最小值与最大值
    /// </summary>
    private static void GetLineMinMaxDis(List<Vector2> outs, Vector2 uv_zero, Vector2 dir_line, ref float? tempmin, ref float? tempmax)
    {
        // Null or empty input leaves the bounds unchanged, and the caller's HasValue check then
        // decides.
        if (outs == null || outs.Count == 0)
        {
            return;
        }
        for (int i = 0; i < outs.Count; i++)
        {
            Vector2 pp = outs[i];
            Vector2 dir_pp = (pp - uv_zero).normalized;
            // GetDistance measures pp against two points 100000 units either side of uv_zero along
            // dir_line. The result has no sign yet.
            float dis = GeometryHelper.GetDistance(uv_zero - dir_line * 100000, uv_zero + dir_line * 100000, pp);
            // Assigns a side: when the angle from the point's direction to dir_line is 180 or
            // more, the distance counts as negative. min and max can then span both sides of the
            // line.
            if (GeometryHelper.AngleFromTo(dir_pp, dir_line) >= 180)
            {
                dis *= -1;
            }
            // The bounds only ever widen, so a caller that wants fresh bounds must start from
            // null, as GetLineMinMaxNum does.
            if (!tempmin.HasValue)
            {
                tempmin = dis;
            }
            else
            {
                if (dis < tempmin.Value)
                {
                    tempmin = dis;
                }
            }
            if (!tempmax.HasValue)
            {
                tempmax = dis;
            }
            else
            {
                if (dis > tempmax.Value)
                {
                    tempmax = dis;
                }
            }
        }
    }

    /// <summary>
    /// 获取最小值与最大值的取整
    /// </summary>
    private static void GetLineMinMaxNum(List<Vector2> outs, Vector2 uv_zero, Vector2 dir_line, float additional_min, float additional_max, Vector2 other_dir, float other_dir_len, ref int? num_x_min, ref int? num_x_max)
    {
        // Turns the signed spread of the points across dir_line into lattice step numbers. dir_len
        // is how far one step of other_dir times other_dir_len moves away from the line, so
        // dividing by it counts steps; other_dir must not be parallel to dir_line. With min -250,
        // max 430 and dir_len 100 the range is ceil(-2.5)-1 = -3 to ceil(4.3) = 5.
        float? tempmin = null, tempmax = null;
        GetLineMinMaxDis(outs, uv_zero, dir_line, ref tempmin, ref tempmax);
        if (!tempmin.HasValue || !tempmax.HasValue)
        {
            return;
        }
        float min = tempmin.Value;
        float max = tempmax.Value;
        float dir_len = GeometryHelper.GetDistance(uv_zero - dir_line * 100000, uv_zero + dir_line * 100000, uv_zero + other_dir * other_dir_len);
        // The -1 adds one more step on the low side beyond the ceiling, while the high side uses
        // the ceiling alone.
        num_x_min = (int)(CalculateNum(min, dir_len)) - 1;
        num_x_max = CalculateNum(max, dir_len);
    }

    /// <summary>
    /// 获取最小值与最大值的取整
    /// </summary>
    private static void GetLineMinMaxNum(List<List<Vector2>> outs, Vector2 uv_zero, Vector2 dir_line, float additional_min, float additional_max, Vector2 other_dir, float other_dir_len, ref int? num_x_min, ref int? num_x_max)
    {
        // Same computation over several rings. The list overload of GetLineMinMaxDis flattens them
        // first.
        float? tempmin = null, tempmax = null;
        GetLineMinMaxDis(outs, uv_zero, dir_line, ref tempmin, ref tempmax);
        if (!tempmin.HasValue || !tempmax.HasValue)
        {
            return;
        }
        float min = tempmin.Value;
        float max = tempmax.Value;
        float dir_len = GeometryHelper.GetDistance(uv_zero - dir_line * 100000, uv_zero + dir_line * 100000, uv_zero + other_dir * other_dir_len);
        num_x_min = (int)(CalculateNum(min, dir_len)) - 1;
        num_x_max = CalculateNum(max, dir_len);
    }

    /// <summary>
    /// Wraps the single ring in a list so it can use the multi-ring version.
    /// </summary>
    private static Dictionary<int, List<List<Vector2>>> GetMinMaxInterLine(List<Vector2> outs, Vector2 uv_zero, Vector2 dir_line, float dir_line_len, Vector2 other_dir, int num_x_min, int num_x_max)
    {
        return GetMinMaxInterLine(new List<List<Vector2>> { outs }, uv_zero, dir_line, dir_line_len, other_dir, num_x_min, num_x_max);
    }

    private static Dictionary<int, List<List<Vector2>>> GetMinMaxInterLine(List<List<Vector2>> outs, Vector2 uv_zero, Vector2 dir_line, float dir_line_len, Vector2 other_dir, int num_x_min, int num_x_max)
    {
        // For each index from num_x_min to num_x_max inclusive, builds a line through uv_zero +
        // dir_line*i*dir_line_len running 100000 units each way along other_dir. That line is
        // passed with outs to Cli.IntersectionPath and the result is stored under i. Every index
        // in the range gets a key, even when its result is empty.
        Dictionary<int, List<List<Vector2>>> dp = new Dictionary<int, List<List<Vector2>>>();
        for (int i = num_x_min; i <= num_x_max; i++)
        {
            Vector2 p = uv_zero + dir_line * i * dir_line_len;
            dp.Add(i, Cli.IntersectionPath(new List<List<Vector2>> { new List<Vector2> { p - other_dir * 100000, p + other_dir * 100000 } }, outs));
        }
        return dp;
    }

    /// <summary>
    /// Reads the [min, max] pair stored for a column. A missing key or a null entry sets both to
    /// null. An entry needs at least two values; GetJigsawBricks always stores exactly two.
    /// </summary>
    private static void GetMinMaxByIndex(Dictionary<int, List<int>> nums, int index, ref int? min, ref int? max)
    {
        if (nums == null || !nums.ContainsKey(index) || nums[index] == null)
        {
            min = null;
            max = null;
            return;
        }
        min = nums[index][0];
        max = nums[index][1];
    }

    /// <summary>
    /// Widens min and max with the row ranges of columns index-1, index and index+1, so a column is
    /// scanned over every row that it or a neighbouring column reaches. With ranges -1:[0,3],
    /// 0:[2,6] and 1:null, index 0 gives rows 0 to 6. Non-null min or max passed in are merged too;
    /// GetJigsawBricks passes null.
    /// </summary>
    private static void GetMinMaxByIndex3(Dictionary<int, List<int>> nums, int index, ref int? min, ref int? max)
    {
        int? min_1 = null, max_1 = null;
        GetMinMaxByIndex(nums, index - 1, ref min_1, ref max_1);
        if (min_1.HasValue)
        {
            if (!min.HasValue || min_1.Value < min.Value)
            {
                min = min_1;
            }
        }
        if (max_1.HasValue)
        {
            if (!max.HasValue || max_1.Value > max.Value)
            {
                max = max_1;
            }
        }

        int? min_0 = null, max_0 = null;

        GetMinMaxByIndex(nums, index, ref min_0, ref max_0);

        if (min_0.HasValue)
        {
            if (!min.HasValue || min_0.Value < min.Value)
            {
                min = min_0;
            }
        }
        if (max_0.HasValue)
        {
            if (!max.HasValue || max_0.Value > max.Value)
            {
                max = max_0;
            }
        }

        int? min_2 = null, max_2 = null;

        GetMinMaxByIndex(nums, index + 1, ref min_2, ref max_2);

        if (min_2.HasValue)
        {
            if (!min.HasValue || min_2.Value < min.Value)
            {
                min = min_2;
            }
        }
        if (max_2.HasValue)
        {
            if (!max.HasValue || max_2.Value > max.Value)
            {
                max = max_2;
            }
        }
    }


    /// <summary>
    /// Result of GetJigsawBricks. It keeps the list objects it is given, and GetJigsawBricks fills
    /// them after building this object.
    /// </summary>
    public class JigsawInfo
    {
        public List<Brick> bricks { get; private set; }

        public List<BrickGap> gaps { get; private set; }

        public JigsawInfo(List<Brick> bricks, List<BrickGap> gaps)
        {
            this.bricks = bricks;
            this.gaps = gaps;
        }
    }

    /// <summary>
    /// One placed tile. Which constructor was used tells how it is stored: a tile wholly inside has
    /// triangulated points, and a clipped tile has outer rings and holes. The other members stay
    /// null, so readers must check which set is present.
    /// </summary>
    public class Brick
    {
        /// <summary>
        /// 砖块 产品子索引
        /// </summary>
        public byte product_index { get; private set; }

        /// <summary>
        /// 砖块 花纹子索引
        /// </summary>
        public byte huawen_index { get; private set; }
        /// <summary>
        /// 砖块轮廓点集合
        /// </summary>
        public List<Vector2> old_list { get; private set; }

        /// <summary>
        /// 合并后轮廓
        /// </summary>
        public List<List<Vector2>> use_outs_list { get; private set; }
        /// <summary>
        /// 合并后洞
        /// </summary>
        public List<List<Vector2>> use_holes_list { get; private set; }

        /// <summary>
        /// 缺少合并数据时使用的点数据
        /// </summary>
        public List<Vector2> points { get; private set; }

        /// <summary>
        /// 砖块角度
        /// </summary>
        public float angel { get; private set; }

        /// <summary>
        /// UV中心
        /// </summary>

        public Vector2 uv_zero { get; private set; }

        /// <summary>
        /// Used for clipped tiles; points stays null. old_list still holds the full unclipped
        /// polygon at its placed position.
        /// </summary>
        public Brick(byte product_index, byte huawen_index, List<Vector2> old_list, List<List<Vector2>> use_outs_list, List<List<Vector2>> use_holes_list, float angel, Vector2 uv_zero)
        {
            this.product_index = product_index;
            this.huawen_index = huawen_index;
            this.old_list = old_list;
            this.use_outs_list = use_outs_list;
            this.use_holes_list = use_holes_list;
            this.angel = angel;
            this.uv_zero = uv_zero;
        }

        /// <summary>
        /// Used for tiles wholly inside the outline; use_outs_list and use_holes_list stay null.
        /// </summary>
        public Brick(byte product_index, byte huawen_index, List<Vector2> old_list, List<Vector2> points, float angel, Vector2 uv_zero)
        {
            this.product_index = product_index;
            this.huawen_index = huawen_index;
            this.old_list = old_list;
            this.points = points;
            this.angel = angel;
            this.uv_zero = uv_zero;
        }

        /// <summary>
        /// The indices can be set after creation so the seeded pass in GetJigsawBricks can replace
        /// the template values once all bricks exist.
        /// </summary>
        public void SetProductIndex(byte product_index)
        {
            this.product_index = product_index;
        }
        public void SetProductHuaWenIndex(byte huawen_index)
        {
            this.huawen_index = huawen_index;
        }
    }

    /// <summary>
    /// Seam area around one tile. Like Brick, it holds either triangulated points or clipped outer
    /// rings and holes, with the other member left null.
    /// </summary>
    public class BrickGap
    {
        /// <summary>
        /// 合并后轮廓
        /// </summary>
        public List<List<Vector2>> use_outs_list_gap { get; private set; }
        /// <summary>
        /// 合并后洞
        /// </summary>
        public List<List<Vector2>> use_holes_list_gap { get; private set; }

        /// <summary>
        /// 缺少合并数据时使用的点数据
        /// </summary>
        public List<Vector2> points { get; private set; }

        public BrickGap(List<List<Vector2>> use_outs_list_gap, List<List<Vector2>> use_holes_list_gap)
        {
            this.use_outs_list_gap = use_outs_list_gap;
            this.use_holes_list_gap = use_holes_list_gap;
        }

        public BrickGap(List<Vector2> points)
        {
            this.points = points;
        }
    }
    /// <summary>
    /// 获取砖块 矩形组 信息
    /// </summary>
    public JigsawInfo GetJigsawBricks(List<List<Vector2>> outs, List<List<Vector2>> holes, Vector2 uv_zero, float angel)
    {
        // Returns the same info object whose lists are filled below. A null outline list, a null
        // template or a template with null bricks yields it empty.
        List<Brick> bs = new List<Brick>();
        List<BrickGap> gaps = new List<BrickGap>();
        JigsawInfo jigsawInfo = new JigsawInfo(bs, gaps);
        if (outs == null)
        {
            return jigsawInfo;
        }
        // The template is requested at zoom 100 and then shrunk by 0.01, so its polygons, steps
        // and anchors end in the units of outs.
        JigsawBricksTemplate template = GetJigsawTemplate(zoom, angel);

        if (template == null || template.bricks == null)
        {
            return jigsawInfo;
        }
        template.Zoom(0.01f);
        // Each outer ring is tiled on its own, against the shared holes. Rings with fewer than
        // three points are skipped.
        for (int i1 = 0; i1 < outs.Count; i1++)
        {
            List<Vector2> singe_outs = outs[i1];
            if (singe_outs == null || singe_outs.Count < 3)
            {
                continue;
            }
            GetJigsawBricks(singe_outs, holes, uv_zero, angel, template, bs, gaps);

        }

        //有随机数优先使用种子
        bool b_have_seed = CheckHaveRandomSeed();

        //随机产品编号
        bool random_product_num = CheckRandomProduct();
        //子产品个数
        byte product_num = GetNeedProductNum();

        // LINQ OrderBy is stable, so the second sort orders by the y of each brick's first vertex
        // and keeps x order among equal y. The result does not depend on ring or template order,
        // which keeps the seeded assignment below repeatable.
        List<Brick> list = bs.OrderBy(item => item.old_list[0].x).OrderBy(item => item.old_list[0].y).ToList();
        bs.Clear();
        bs.AddRange(list);

        //有随机种子，前随机换花纹
        if (b_have_seed)
        {
            // Seeding Unity's global Random means the same seed and the same sorted bricks always
            // get the same indices. It also resets the global generator for any other code that
            // uses it.
            Random.InitState(seed);
            for (int i = 0; i < bs.Count; i++)
            {
                if (bs[i] == null)
                {
                    continue;
                }
                // The integer Random.Range excludes its upper bound, so pattern indices run from 0
                // to 3.
                byte huawen_index = (byte)(Random.Range(0, 4) % 4);
                bs[i].SetProductHuaWenIndex(huawen_index);
                if (random_product_num)
                {
                    // Product indices run from 0 to product_num-1 and replace the template's
                    // product for this brick.
                    byte product_index = (byte)(Random.Range(0, product_num) % product_num);
                    bs[i].SetProductIndex(product_index);
                }
            }
        }

        return jigsawInfo;
    }

    /// <summary>
    /// Tiles one outer ring. Lattice columns step along template.right and rows along template.up.
    /// Every template brick is stamped at each cell in range, and each copy is kept whole, clipped,
    /// or dropped. Bricks and seams are appended to bs and gaps.
    /// </summary>
    private void GetJigsawBricks(List<Vector2> singe_outs, List<List<Vector2>> holes, Vector2 uv_zero, float angel, JigsawBricksTemplate template, List<Brick> bs, List<BrickGap> gaps)
    {
        if (singe_outs == null || template == null)
        {
            return;
        }
        Vector2 dir_up = template.up;
        Vector2 dir_right = template.right;
        float dir_right_len = dir_right.magnitude;
        float dir_up_len = dir_up.magnitude;
        // Steps shorter than one unit (after the 0.01 zoom) stop tiling this ring. This also keeps
        // the step lengths away from zero before they are used as divisors.
        if (dir_right_len < 1f || dir_up_len < 1f)
        {
            return;
        }
        float max_dir_len = Mathf.Max(dir_right_len, dir_up_len);
        List<List<Vector2>> list = new List<List<Vector2>> { singe_outs };
        // The ring is offset by the longer step. The grown outline is used only to find the column
        // and row ranges, so cells that partly overlap the ring are still visited; clipping below
        // uses the original list.
        List<List<Vector2>> new_outs = Cli.Offset(list, max_dir_len);

        // The directions become unit vectors, and their lengths are kept in dir_right_len and
        // dir_up_len. Cell positions are built as direction times index times length.
        dir_right.Normalize();
        dir_up.Normalize();

        int? num_x_min = null, num_x_max = null;

        // The measuring line runs along up, flipped to -up when the angle from right to up is 180
        // or more. The outline's spread across it, counted in right steps, gives the column range.
        Vector2 temp_dir_inter_up = GeometryHelper.AngleFromTo(dir_right, dir_up) < 180 ? dir_up : -dir_up;
        GetLineMinMaxNum(new_outs, uv_zero, temp_dir_inter_up, template.additional_left, template.additional_right, dir_right, dir_right_len, ref num_x_min, ref num_x_max);

        if (!num_x_min.HasValue || !num_x_max.HasValue)
        {
            return;
        }
        int start_dir_right = num_x_min.Value;
        int end_dir_right = num_x_max.Value;

        // One sample line per column, running along up through the grown outline. Each column's
        // row range is then taken from its own pieces of that line.
        Dictionary<int, List<List<Vector2>>> dict = GetMinMaxInterLine(new_outs, uv_zero, dir_right, dir_right_len, dir_up, start_dir_right, end_dir_right);


        Dictionary<int, List<int>> dict_range = new Dictionary<int, List<int>>();

        foreach (var item in dict)
        {
            int? num_x_min_next = null, num_x_max_next = null;
            // Rows are counted the same way: distances across a line along right, flipped by the
            // same angle rule, measured in up steps.
            Vector2 temp_dir_inter_right = GeometryHelper.AngleFromTo(dir_up, dir_right) < 180 ? dir_right : -dir_right;

            GetLineMinMaxNum(item.Value, uv_zero, temp_dir_inter_right, template.additional_down, template.additional_up, dir_up, dir_up_len, ref num_x_min_next, ref num_x_max_next);

            if (!num_x_min_next.HasValue || !num_x_max_next.HasValue)
            {
                // A column whose line yields no pieces stores null, and GetMinMaxByIndex reads
                // that as no range.
                dict_range.Add(item.Key, null);
            }
            else
            {
                int start_dir_up = num_x_min_next.Value;
                int end_dir_up = num_x_max_next.Value;
                dict_range.Add(item.Key, new List<int> { start_dir_up, end_dir_up });
            }
        }

        //有随机数优先使用种子
        bool b_have_seed = CheckHaveRandomSeed();

        // The outer loop runs over template bricks, so bricks are added template brick by template
        // brick before the final sort in the public overload.
        for (int i = 0; i < template.bricks.Count; i++)
        {
            JigsawSingeBrickTemplate t = template.bricks[i];
            if (t == null)
            {
                continue;
            }
            List<Vector2> old_list = t.old_list;
            List<Vector2> old_list_gap = t.old_list_gap;
            int singe_angle = t.angel;
            Vector2 puv_zero = t.uv_zero;
            if (old_list == null || old_list.Count < 3)
            {
                continue;
            }
            // Only the UV anchor is rotated here. Polygon points are rotated for each copy below,
            // and the lattice steps are used as the template gives them.
            puv_zero = GeometryHelper.Rotate(puv_zero, angel);


            //默认的产品编号
            byte product_index = t.product_index;
            byte huawen_index = 0;
            List<List<byte>> indexs = t.indexs;

            List<Vector2> points = null;
            List<Vector2> points_gap = null;

            for (int iend = start_dir_right; iend <= end_dir_right; iend++)
            {
                List<byte> rand_H = null;
                // Without a seed, the template's indexs table picks the pattern. The column
                // selects a row list, and negative columns use their absolute value. With three
                // lists, columns 4 and -4 both use list 1.
                if (!b_have_seed && indexs != null && indexs.Count != 0)
                {
                    if (iend >= 0)
                    {
                        rand_H = indexs[iend % indexs.Count];
                    }
                    else
                    {
                        rand_H = indexs[-iend % indexs.Count];
                    }
                }

                int? min_y = null, max_y = null;
                // Rows for this column are the union of its own range and both neighbours' ranges.
                // A column with no range nearby is skipped.
                GetMinMaxByIndex3(dict_range, iend, ref min_y, ref max_y);
                if (!min_y.HasValue || !max_y.HasValue)
                {
                    continue;
                }
                int start_dir_up = min_y.Value;
                int end_dir_up = max_y.Value;
                for (int j = start_dir_up; j <= end_dir_up; j++)
                {
                    // Within the chosen list, the row picks the pattern index the same way, with
                    // negative rows using their absolute value. With a seed this is skipped, and
                    // the seeded pass reassigns the index later.
                    if (!b_have_seed && rand_H != null && rand_H.Count != 0)
                    {
                        if (j >= 0)
                        {
                            huawen_index = rand_H[j % rand_H.Count];
                        }
                        else
                        {
                            huawen_index = rand_H[-j % rand_H.Count];
                        }
                    }
                    // Offset of this cell from uv_zero: column times the right step plus row times
                    // the up step.
                    Vector2 new_p = dir_right * iend * dir_right_len + dir_up * j * dir_up_len;
                    Vector2 uv = uv_zero + new_p;

                    // The brick's UV anchor is its rotated template anchor moved to this cell.
                    Vector2 tempuv = puv_zero + uv;
                    List<Vector2> new_list = new List<Vector2>();
                    for (int k = 0; k < old_list.Count; k++)
                    {
                        Vector2 item = old_list[k];
                        // Each vertex is rotated by angel about the template origin and then moved
                        // to the cell.
                        item = GeometryHelper.Rotate(item, angel);
                        new_list.Add(item + uv);
                    }
                    List<List<Vector2>> nouts = new List<List<Vector2>> { new_list };
                    // The tile counts as wholly usable when the even-odd difference of the ring
                    // and the tile returns nothing and the tile meets no hole.
                    if (Cli.DifferenceEvenOdd(list, nouts).Count == 0 && Cli.IntersectionEvenOdd(holes, nouts).Count == 0)
                    {
                        //直接使用原始list
                        if (points == null)
                        {
                            // Triangulated once per template brick from the unrotated polygon and
                            // reused for every copy; the callback stores the resulting points.
                            p2t.GetTrianglesNew(old_list, null, (ps, index) =>
                            {
                                points = ps;
                            });
                        }

                        List<Vector2> add_points = new List<Vector2>();
                        if (points != null)
                        {
                            for (int k = 0; k < points.Count; k++)
                            {
                                Vector2 item = points[k];
                                item = GeometryHelper.Rotate(item, angel);
                                add_points.Add(item + uv);
                            }
                        }

                        // The stored angle is the placement angle plus the template brick's own
                        // angle offset.
                        Brick brick = new Brick(product_index, huawen_index, new_list, add_points, angel + singe_angle, tempuv);
                        bs.Add(brick);
                    }
                    else
                    {
                        // The tile lies partly outside. Only what falls in the ring is kept, holes
                        // are removed, and the result is split into outer rings and holes. A piece
                        // whose first outer ring has fewer than three points is dropped.
                        nouts = Cli.IntersectionEvenOdd(list, nouts);
                        nouts = Cli.DifferenceEvenOdd(holes, nouts);

                        List<List<Vector2>> use_outs_list = new List<List<Vector2>>(), use_holes_list = new List<List<Vector2>>();

                        GeometryHelper.GetOutAndHole(nouts, ref use_outs_list, ref use_holes_list);
                        if (use_outs_list.Count != 0 && use_outs_list[0] != null && use_outs_list[0].Count >= 3)
                        {
                            Brick brick = new Brick(product_index, huawen_index, new_list, use_outs_list, use_holes_list, angel + singe_angle, tempuv);
                            bs.Add(brick);
                        }
                    }

                    // The seam outline for the same cell goes through its own inside test,
                    // separate from the tile's result, so a whole tile can still have a clipped
                    // seam.
                    List<Vector2> new_list_gap = new List<Vector2>();
                    for (int k = 0; k < old_list_gap.Count; k++)
                    {
                        Vector2 item = old_list_gap[k];
                        item = GeometryHelper.Rotate(item, angel);
                        new_list_gap.Add(item + uv);
                    }
                    nouts = new List<List<Vector2>> { new_list_gap };
                    if (Cli.DifferenceEvenOdd(list, nouts).Count == 0 && Cli.IntersectionEvenOdd(holes, nouts).Count == 0)
                    {
                        // The seam ring is triangulated with the tile polygon as a hole, once per
                        // template brick. With gap 0 it is never triangulated, so seams that lie
                        // wholly inside add nothing.
                        if (points_gap == null && gap != 0)
                        {
                            p2t.GetTrianglesNew(old_list_gap, new List<List<Vector2>> { old_list }, (ps, index) =>
                            {
                                points_gap = ps;
                            });
                        }

                        if (points_gap != null)
                        {
                            List<Vector2> add_points = new List<Vector2>();
                            for (int k = 0; k < points_gap.Count; k++)
                            {
                                Vector2 item = points_gap[k];
                                item = GeometryHelper.Rotate(item, angel);
                                add_points.Add(item + uv);
                            }
                            BrickGap brickGap = new BrickGap(add_points);
                            gaps.Add(brickGap);
                        }
                    }
                    else
                    {
                        // Clipped seam: keep only what falls in the ring, remove the holes, then
                        // subtract this cell's tile polygon so only the seam band remains.
                        nouts = Cli.IntersectionEvenOdd(list, nouts);
                        nouts = Cli.DifferenceEvenOdd(holes, nouts);
                        nouts = Cli.DifferenceEvenOdd(new List<List<Vector2>> { new_list }, nouts);


                        List<List<Vector2>> use_outs_list_gap = new List<List<Vector2>>(), use_holes_list_gap = new List<List<Vector2>>();

                        GeometryHelper.GetOutAndHole(nouts, ref use_outs_list_gap, ref use_holes_list_gap);

                        if (use_outs_list_gap.Count != 0 && use_outs_list_gap[0] != null && use_outs_list_gap[0].Count >= 3)
                        {
                            BrickGap brickGap = new BrickGap(use_outs_list_gap, use_holes_list_gap);
                            gaps.Add(brickGap);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// 返回边界的UV信息
    /// </summary>
    protected virtual JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
    {
        // The base returns null, which makes GetJigsawBricks return empty lists.
        return null;
    }

    public virtual bool SetJigsawSizeParmeter(string key, int v)
    {
        // The base accepts no size change by key and reports false.
        return false;
    }
    public virtual bool SetJigsawLength(byte product_index, int v)
    {
        // The base pattern has no per-product length to change, so it reports false.
        return false;
    }

    public virtual bool SetJigsawWidth(byte product_index, int v)
    {
        // The base pattern has no per-product width to change, so it reports false.
        return false;
    }

    /// <summary>
    /// Clamps into min_gap..max_gap, 0 to 10. -3 gives 0 and 14 gives 10.
    /// </summary>
    private int CheckGap(int gap)
    {
        if (gap < min_gap)
        {
            gap = min_gap;
        }
        if (gap > max_gap)
        {
            gap = max_gap;
        }
        return gap;
    }

    /// <summary>
    /// Returns false when the clamped value equals the current gap, so AddGap at 10 and SubGap at 0
    /// report no change. Otherwise the gap is stored and par is rebuilt so the text carries the new
    /// gap.
    /// </summary>
    public bool SetGap(int g)
    {
        g = CheckGap(g);
        if (gap == g)
        {
            return false;
        }
        gap = g;
        par = UnParsing();
        return true;
    }
    /// <summary>
    /// 增加缝隙宽度
    /// </summary>
    public bool AddGap()
    {
        // Steps up by one; SetGap applies the clamp and the no-change check.
        int temp = gap;
        temp++;
        return SetGap(temp);
    }

    /// <summary>
    /// 减少缝隙宽度
    /// </summary>
    public bool SubGap()
    {
        // Steps down by one; at 0 the clamp keeps it at 0, and SetGap returns false.
        int temp = gap;
        temp--;
        return SetGap(temp);
    }

    /// <summary>
    /// Turning randomness off clears the seed to -1, or returns false if no seed was set. Turning
    /// it on starts at 0 or steps the seed modulo 1000, so 999 becomes 0. The on branch always
    /// returns true, and par is rebuilt whenever something changed.
    /// </summary>
    public bool ChangeRandomSeed(bool b_random)
    {
        if (!b_random)
        {
            if (!CheckHaveRandomSeed())
            {
                return false;
            }
            seed = -1;
        }
        else
        {
            if (CheckHaveRandomSeed())
            {
                seed++;
                seed = seed % 1000;
            }
            else
            {
                seed = 0;
            }
        }

        par = UnParsing();

        return true;
    }

    /// <summary>
    /// Sets the gap as given, without the min_gap/max_gap clamp that SetGap applies. Returns false
    /// only when the value is unchanged.
    /// </summary>
    public bool ChangeGrp(int g)
    {
        if (gap == g)
        {
            return false;
        }
        gap = g;
        par = UnParsing();

        return true;
    }

    /// <summary>
    /// Builds one template brick. pol, old_list_gap and the anchor are all moved by dpos plus half
    /// the gap, scaled by zoom, on both axes. With gap 2 that adds (100,100) at template scale,
    /// which is 1 unit after the 0.01 zoom. A polygon with fewer than three points yields null,
    /// which GetJigsawBricks skips.
    /// </summary>
    protected JigsawSingeBrickTemplate CreateJigsawSingeBrickTemplate(byte product_index, List<List<byte>> indexs, List<Vector2> pol, List<Vector2> old_list_gap, int angle, Vector2 dpos, Vector2 uv_zero)
    {
        if (pol == null || pol.Count < 3)
        {
            return null;
        }
        float plusNum = gap * 0.5f * zoom;
        dpos += new Vector2(plusNum, plusNum);

        List<Vector2> new_pol = new List<Vector2>();
        for (int i = 0; i < pol.Count; i++)
        {
            new_pol.Add(pol[i] + dpos);
        }
        List<Vector2> new_old_list_gap = new List<Vector2>();
        for (int i = 0; i < old_list_gap.Count; i++)
        {
            new_old_list_gap.Add(old_list_gap[i] + dpos);
        }

        return new JigsawSingeBrickTemplate(product_index, indexs, new_pol, new_old_list_gap, angle, uv_zero + dpos);
    }

    /// <summary>
    /// Lattice description returned by GetJigsawTemplate: the right and up step vectors, the extra
    /// counts, and the brick polygons stamped at each cell.
    /// </summary>
    protected class JigsawBricksTemplate
    {
        /// <summary>
        /// 左偏移x轴额外起始次数
        /// </summary>
        public float additional_left { get; private set; }

        /// <summary>
        /// 右偏移x轴额外起始次数
        /// </summary>
        public float additional_right { get; private set; }

        /// <summary>
        /// 上偏移y轴额外起始次数
        /// </summary>
        public float additional_up { get; private set; }

        /// <summary>
        /// 下偏移y轴额外起始次数
        /// </summary>
        public float additional_down { get; private set; }


        /// <summary>
        /// 右偏移向量
        /// </summary>
        public Vector2 right { get; private set; }

        /// <summary>
        /// 上偏移向量
        /// </summary>
        public Vector2 up { get; private set; }

        /// <summary>
        /// 所有的轮廓线集合
        /// </summary>
        public List<JigsawSingeBrickTemplate> bricks { get; private set; }

        public JigsawBricksTemplate(float additional_left, float additional_right, float additional_up, float additional_down,
            Vector2 right, Vector2 up, List<JigsawSingeBrickTemplate> bricks)
        {
            this.additional_left = additional_left;
            this.additional_right = additional_right;
            this.additional_up = additional_up;
            this.additional_down = additional_down;
            this.right = right;
            this.up = up;
            this.bricks = bricks;
        }

        /// <summary>
        /// Scales every distance in the template through PlaneHelper.Zoom. GetJigsawBricks applies
        /// it once, with 0.01. Null brick entries are skipped.
        /// </summary>
        public void Zoom(float zoom)
        {
            this.additional_left *= zoom;
            this.additional_right *= zoom;
            this.additional_up *= zoom;
            this.additional_down *= zoom;
            right = PlaneHelper.Zoom(right, zoom);
            up = PlaneHelper.Zoom(up, zoom);
            if (bricks != null)
            {
                for (int i = 0; i < bricks.Count; i++)
                {
                    if (bricks[i] == null)
                    {
                        continue;
                    }
                    bricks[i].Zoom(zoom);
                }
            }

        }
    }

    /// <summary>
    /// One brick of the repeating unit: its polygon, its polygon with the seam around it, its
    /// product, its angle offset, its UV anchor and its pattern index table.
    /// </summary>
    protected class JigsawSingeBrickTemplate
    {
        /// <summary>
        /// 子产品编号
        /// </summary>
        public byte product_index { get; private set; }

        /// <summary>
        /// 砖块轮廓
        /// </summary>
        public List<Vector2> old_list { get; private set; }


        /// <summary>
        /// 砖块轮廓 有缝隙
        /// </summary>
        public List<Vector2> old_list_gap { get; private set; }

        /// <summary>
        /// 砖块轮廓相对水平方向角度偏移
        /// </summary>
        public int angel { get; private set; }

        /// <summary>
        /// UV，一般在中点位置
        /// </summary>
        public Vector2 uv_zero { get; private set; }

        /// <summary>
        /// 花纹索引。
        /// </summary>
        public List<List<byte>> indexs { get; private set; }

        /// <summary>
        /// Keeps the given lists as they are. CreateJigsawSingeBrickTemplate passes freshly shifted
        /// copies.
        /// </summary>
        public JigsawSingeBrickTemplate(byte product_index, List<List<byte>> indexs, List<Vector2> old_list, List<Vector2> old_list_gap, int angel, Vector2 uv_zero)
        {
            this.product_index = product_index;
            this.indexs = indexs;
            this.old_list = old_list;
            this.old_list_gap = old_list_gap;
            this.angel = angel;
            this.uv_zero = uv_zero;
        }

        /// <summary>
        /// Scales both polygons and the anchor. The integer angle and the index table are not
        /// affected.
        /// </summary>
        public void Zoom(float zoom)
        {
            old_list = PlaneHelper.Zoom(old_list, zoom);
            old_list_gap = PlaneHelper.Zoom(old_list_gap, zoom);
            uv_zero = PlaneHelper.Zoom(uv_zero, zoom);
        }
    }
}
