using System;

namespace Data.SpellPlate
{
    /// <summary>
    /// 区域属性
    /// </summary>
    [Serializable]
    public enum SpellPlateAreaAttributeType
    {
        /// <summary>
        /// e_none is 0, the unset default; e_door is 1.
        /// </summary>
        e_none,
        e_door
    }
}
