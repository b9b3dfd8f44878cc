/*
 * Four classification enums with explicit or running integer values. None is -1 in AxisType and
 * BoardDirection but 0 in ClassifyType and ColumuArkType, so default(T) is None only in the latter
 * two. Unassigned members continue from the previous value.
 */
namespace ModelClass
{
    public enum AxisType
    {
        None = -1,
        中心 = 0,
        前下 = 1,
        /// <summary>
        /// Continues from 前下 = 1, so 前中 is 2 and 主体 ends at 11.
        /// </summary>
        前中,
        前上,
        上中,

        后上,
        后中,
        后下,
        下中,
        上下,
        上后,
        主体,
    }

    public enum BoardDirection
    {
        None = -1,
        顶板, //标准名称
        底板, //标准名称
        左侧板, //标准名称
        右侧板, //标准名称
        封板, //标准名称
        背板, //标准名称
        底脚板, //标准名称 
        前拉条, //标准名称
        后拉条1, //标准名称
        后拉条2, //标准名称
        后底脚板, //标准名称
        General, //通用
        本体,
        /// <summary>
        /// An alias of None with value -1, so ToString on -1 may give either name, while parsing
        /// either name gives -1.
        /// </summary>
        未知 = None,
    }

    public enum ClassifyType
    {
        None = 0,
        纹理 = 1,
        模型 = 2,
        列柜 = 3,
        配色包 = 4,
        移门DIY = 5,
        整柜 = 6,
        材质 = 7,
        场景 = 8, //展厅
        规则 = 9, //主肋板
        风格包 = 10, //ALL
        造型 = 11, //ALL

        模型组 = 12,

        异形板件 = 13, //未插入的板件 

        线条_踢脚线 = 14,
        线条_阴角线 = 15,
        线条_平线 = 16,

        背景 = 17,

        结构 = 18,
        异形拼板 = 19,
        /// <summary>
        /// Implicit from here: 拼砖 is 20 and 补充项 ends at 42, so inserting a member shifts every
        /// later value.
        /// </summary>
        拼砖,
        拼砖模板,
        格栅模板,
        自定义模型,
        新异形板件 ,
        钣金件,
        噪音,
        温度,
        PM25,
        CO2,
        座席,
        定向天花,
        地物,
        特殊_立柱,
        特殊_一件移动,
        特殊_噪音LED,
        特殊_CO2LED,
        特殊_PM25LED,
        特殊_温度LED,
        特殊_分体线槽,
        特殊_线缆槽盒,
        饰品属性,
        补充项,
    }
    
    public enum ColumuArkType
    {
        None = 0,
        单列柜 = 1, //标准名称
        双列柜 = 2, //标准名称
        侧柜 = 3, //标准名称
        顶柜 = 4, //标准名称
        多列柜 = 5,
        转角柜 = 6,
        组合柜 = 7,
        /// <summary>
        /// Explicitly 118, not 8, so it does not follow 组合柜 = 7.
        /// </summary>
        榻榻米 = 118,
    }
}
