using System;

namespace Data.SpellPlate
{
    /// <summary>
    /// 填充类型
    /// </summary>
    [Serializable]
    public enum CSpellPlateAreaFillType
    {
        /// <summary>
        /// 填满
        /// </summary>
        e_fill_all, //按照交集和剩余填充

        /// <summary>
        /// 填满剩余
        /// </summary>
        e_fill_remaining, // 按照剩余填充

        /// <summary>
        /// 按照交集填充
        /// </summary>
        e_fill_inter,

        /// <summary>
        /// 不填充
        /// </summary>
        e_fill_not
    }
}
