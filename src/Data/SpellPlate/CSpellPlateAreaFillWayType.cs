using System;

namespace Data.SpellPlate
{
    /// <summary>
    /// 填充方式
    /// </summary>
    [Serializable]
    public enum CSpellPlateAreaFillWayType
    {
        /// <summary>
        /// 按照平面模型
        /// </summary>
        e_plane,
        plane = e_plane,
    }
}
