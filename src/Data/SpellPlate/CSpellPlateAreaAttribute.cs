/*
 * Holds the optional special behaviour of a plate area: a one-byte type code, a free text
 * parameter and, for the door-lock kind, a door lock record that is created on demand. Getters
 * read the door lock without creating it and fall back to a centred anchor, a zero offset or a
 * null model when it is absent. The door-lock setters go through GetCreateCSpellPlateAreaDoorLock,
 * so the door lock is created on first use. The ID walks for textures, components and replacement
 * run the base step first and then forward to the door lock when one exists. The type and text
 * setters return true only when the stored value actually changes.
 */
using System;
using System.Collections.Generic;
using Data;
using Data.Common;
using Data.SpellPlate;
using UnityEngine;
using ModelClass;

namespace Data.SpellPlate
{
    // 定义区域 特性定义
    // 从属于 花台图CSpellPlate
    [Serializable]
    public class CSpellPlateAreaAttribute : DBase
    {
        // 特性类型
        public byte t;


        // 格栅门信息（如果设置了）
        public CSpellPlateAreaDoorLock door_lock;
        // 文本缓存
        public string par = "";


        public CSpellPlateAreaAttribute()
        {

        }
        /// <summary>
        /// Stores the enum as its byte value; the door lock stays null until a door-lock setter or
        /// CheckHaveLockModel runs.
        /// </summary>
        public CSpellPlateAreaAttribute(SpellPlateAreaAttributeType t, string par)
        {
            this.t = (byte)t;
            this.par = par;
        }


        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            // The door lock is optional, so its IDs are gathered only when it has been created;
            // the same guard is used for component IDs and ID replacement.
            if (door_lock != null)
            {
                door_lock.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (door_lock != null)
            {
                door_lock.GetComponentIDs(ref ids);
            }
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (door_lock != null)
            {
                door_lock.ReplaceID(oldid, newid);
            }
        }


        // 创建格栅门信息
        public CSpellPlateAreaDoorLock GetCreateCSpellPlateAreaDoorLock()
        {
            // The first call allocates an empty door lock, and later calls return that same
            // instance, so every caller edits one shared object.
            if (door_lock == null)
            {
                door_lock = new CSpellPlateAreaDoorLock();
            }
            return door_lock;
        }

        // 获取区域特性类型
        public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
        {
            return (SpellPlateAreaAttributeType)this.t;
        }
        // 获取区域特性描述
        public string GetSpellPlateAreaAttributeString()
        {
            return this.par;
        }
        // 获取类型文本
        public string GetSpellPlateAreaAttributeNameByType()
        {
            // Type code 1 is the only value with its own label, matching the test in
            // CheckIsDoorArea; every other code, including undefined ones, gets the default label.
            if (this.t == 1)
            {
                return "格栅门";
            }
            return "默认";
        }
        // 获取区域特性 格栅门的 格栅配置
        public ComponentModel GetSpellPlateAreaAttributeDoorLockModel()
        {
            if (door_lock == null)
            {
                return null;
            }
            return door_lock.com;
        }
        // 获取区域特性 格栅门的 格栅配置 的 锚点类型
        public DoorLockAnchor GetSpellPlateAreaAttributeDoorLockAnchorType()
        {
            if (door_lock == null)
            {
                return DoorLockAnchor.center;
            }
            return (DoorLockAnchor)door_lock.anchor_type;
        }
        // 获取区域特性 格栅门的 格栅配置 的 偏移
        public Vector2 GetSpellPlateAreaAttributeDoorLockDpos()
        {
            // A door lock whose dpos is null also yields Vector2.zero, so callers never receive a
            // missing offset.
            if (door_lock == null || door_lock.dpos == null)
            {
                return Vector2.zero;
            }
            return door_lock.dpos.ToVector2();
        }


        // 确认是否为格栅门
        public bool CheckIsDoorArea()
        {
            return this.t == 1;
        }
        // 检查是否存在 格栅组件
        public bool CheckHaveLockModel()
        {
            // This goes through the creating getter, so merely asking attaches an empty door lock
            // when none existed; after that the answer depends only on whether a model is set.
            CSpellPlateAreaDoorLock d = GetCreateCSpellPlateAreaDoorLock();
            if (d == null)
            {
                return false;
            }
            return d.CheckHaveLockModel();
        }


        // 设置区域特性类型
        public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
        {
            // Changing the type also clears par, since the text belongs to the previous type.
            // Setting the same type keeps par and returns false. Example: t=0 with par "a", then
            // setting type 1 gives t=1, par "" and true.
            if (this.t == (byte)t)
            {
                return false;
            }
            this.t = (byte)t;
            par = "";
            return true;
        }
        // 设置区域特性描述
        public bool SetSpellPlateAreaAttributeString(string par)
        {
            // Plain string equality, so an identical text leaves the object untouched and returns
            // false.
            if (this.par == par)
            {
                return false;
            }
            this.par = par;
            return true;
        }
        // 设置区域特性 格栅门的 格栅配置
        public bool SetSpellPlateAreaAttributeDoorLockModel(ComponentModel coms)
        {
            // The door lock is created on demand whatever the current type is, so a model can be
            // stored on an area that is not a door type.
            CSpellPlateAreaDoorLock d = GetCreateCSpellPlateAreaDoorLock();
            if (d == null)
            {
                return false;
            }
            return d.SetDoorLockModel(coms);
        }
        // 区域特性 格栅门的 格栅配置 的 锚点类型
        public bool SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor t)
        {
            CSpellPlateAreaDoorLock d = GetCreateCSpellPlateAreaDoorLock();
            if (d == null)
            {
                return false;
            }
            return d.SetDoorLockAnchorType(t);
        }
        // 区域特性 格栅门的 格栅配置 的 偏移
        public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
        {
            CSpellPlateAreaDoorLock d = GetCreateCSpellPlateAreaDoorLock();
            if (d == null)
            {
                return false;
            }
            return d.SetDoorLockDpos(dpos);
        }
    }
}
