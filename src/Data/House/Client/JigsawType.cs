/*
 * Numbers the tiling patterns for laying one or more products, with 0 meaning none. Values are
 * grouped into bands by how many products a pattern uses. Inside the multi-product bands, each
 * pattern family keeps its own run of tens, and its letter variants count up one at a time.
 */
namespace Data.House.Client
{
    /// <summary>
    /// 拼花模式
    /// </summary>
    public enum JigsawType
    {
        none = 0,
        /// <summary>
        /// Single-product patterns take values 1 to 8 with no gaps.
        /// </summary>
        one_product_tiled = 1,//平铺
        /// <summary>
        /// Values 2, 3 and 4 share the same Chinese note; only the name suffixes 1_2, 4_5 and 1_3
        /// tell them apart.
        /// </summary>
        one_product_gongzi_1_2 = 2,//公字
        one_product_gongzi_4_5 = 3,//公字
        one_product_gongzi_1_3 = 4,//公字
        one_product_369 = 5,//369
        one_product_yu_gu = 6,//鱼骨
        one_product_ren_zi = 7,//人字
        one_product_zlbx = 8,//阵列并排
        /// <summary>
        /// Two-product patterns start at 201, and each family keeps one decade: for example,
        /// big_in_small A–D takes 210–213 and fengche A–E takes 220–224.
        /// </summary>
        two_product_gongzi_1_2 = 201,//公字
        two_product_bianzhi = 202,
        two_product_jiange = 203,
        two_product_jiaocuo = 204,
        two_product_cuowei = 205,
        two_product_big_in_small_A = 210,
        two_product_big_in_small_B = 211,
        two_product_big_in_small_C = 212,
        two_product_big_in_small_D = 213,
        two_product_fengche_A = 220,
        two_product_fengche_B = 221,
        two_product_fengche_C = 222,
        two_product_fengche_D = 223,
        two_product_fengche_E = 224,
        two_product_triangle_A = 230,
        two_product_triangle_B = 231,
        two_product_triangle_C = 232,
        two_product_HengShu_A = 241,
        two_product_HengShu_B = 242,
        two_product_HengShu_C = 243,
        /// <summary>
        /// These jiaocuo variants sit at 252–256, apart from plain two_product_jiaocuo at 204, so a
        /// check on 204 alone does not catch them.
        /// </summary>
        two_product_jiaocuo_B = 252,
        two_product_jiaocuo_C = 253,
        two_product_jiaocuo_D = 254,
        two_product_jiaocuo_E = 255,
        two_product_jiaocuo_F = 256,
        two_product_JingZi_A = 271,
        two_product_JJXY_A = 281,
        two_product_MoFang_A = 291,
        two_product_MoFang_B = 292,
        two_product_MoFang_C = 293,
        two_product_MoFang_D = 294,
        two_product_PingXing_A = 311,
        two_product_PingXing_B = 312,
        two_product_PingXing_C = 313,
        two_product_PingXing_CuoWei_A = 321,
        two_product_RenZi_A = 331,
        two_product_RenZi_B = 332,
        two_product_TiZi_A = 341,
        two_product_TiZi_B = 342,
        /// <summary>
        /// The hundreds digit is not the product count: three-product patterns begin at 401, and
        /// 401 / 100 gives 4. Go by the names or bands instead.
        /// </summary>
        three_product_big_in_small_A = 401,
        three_product_big_in_small_B = 402,
        three_product_big_in_small_C = 403,
        three_product_big_in_small_D = 404,
        three_product_big_in_small_E = 405,
        three_product_big_in_small_F = 406,
        three_product_big_in_small_G = 407,
        three_product_big_in_small_H = 408,
        three_product_fengche_in_small_A = 421,
        three_product_jiaocuo_A = 431,
        three_product_jingzi_A = 441,
        three_product_LiTi_A = 451,
        three_product_MoFang_A = 461,
        three_product_MoFang_B = 462,
        three_product_MoFang_C = 463,
        three_product_MoFang_D = 464,
        three_product_MoFang_E = 465,
        three_product_MoFang_F = 466,
        three_product_MoFang_G = 467,
        three_product_PingXing_A = 481,
        three_product_RenZi_A = 491,
        three_product_SWYT_A = 501,
        three_product_SWYT_B = 502,
        three_product_TiZi_B = 512,
        three_product_TiZi_C = 513,
        three_product_TiZi_D = 514,
        three_product_XGCC_A = 521,
        three_product_XGCC_B = 522,
        three_product_YuGu_A = 531,
        /// <summary>
        /// Four-product patterns use 601–671, five use 801, six use 901–911 and seven use
        /// 1001–1011; the gaps between these bands hold no values.
        /// </summary>
        Four_product_FengChe_A = 601,
        Four_product_HengShu_A = 611,
        Four_product_JJXY_A = 621,
        Four_product_MoFang_A = 631,
        Four_product_MoFang_B = 632,
        Four_product_PingXing_A = 641,
        Four_product_TiZi_A = 651,
        Four_product_TiZi_B = 652,
        Four_product_RenZi_A = 671,
        Five_product_FengChe_A = 801,
        Six_product_FengChe_A = 901,
        Six_product_JJXY_A = 911,
        Seven_product_PingXing_A = 1001,
        Seven_product_FengChe_A = 1011,
    }
}
