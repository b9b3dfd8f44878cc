using System;

namespace Data.SpellPlate
{
    /// <summary>
    /// 门锁位置
    /// </summary>
    [Serializable]
    public enum DoorLockAnchor
    {
        /// <summary>
        /// Implicit values 0–2; an unset field holds up.
        /// </summary>
        up,
        center,
        down
    }
}
