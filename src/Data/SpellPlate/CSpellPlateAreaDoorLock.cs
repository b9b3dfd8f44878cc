/*
 * Stores the grille settings of a door-lock area: an optional component model, an integer offset
 * and an anchor byte used when the grille is smaller than the fillable area. The constructor
 * always creates the offset point, and SetDoorLockDpos rounds float input into it. The ID walks
 * forward to the model only when one is set.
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
    // 定义区域 特性定义 列表
    // 从属于 花台图CSpellPlateAreaAttribute
    [Serializable]
    public class CSpellPlateAreaDoorLock : DBase
    {
        // 模型配件（如果设置了， 则使用格栅）
        public ComponentModel com;


        // 纹理偏移 dpos
        public DPoint2 dpos;
        // 格栅 锚点类型， 如果格栅尺寸小于可填充区域时
        //  0 为顶部对齐
        //  1 为居中对齐
        //  2 为底部对齐
        public byte anchor_type = 1;


        public CSpellPlateAreaDoorLock()
        {
            // Creates dpos at construction, so the offset setter and the getters always have a
            // point to read or write.
            GetCreateDpos();
        }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (this.com != null)
            {
                this.com.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (this.com != null)
            {
                this.com.GetComponentIDs(ref ids);
            }
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (this.com != null)
            {
                this.com.ChangeTextureID(newid, oldid);
            }
        }


        public DPoint2 GetCreateDpos()
        {
            if (dpos == null)
            {
                dpos = new DPoint2(100, 0);
            }
            return dpos;
        }


        // 设置格栅锚点类型
        public bool SetDoorLockAnchorType(DoorLockAnchor t)
        {
            if (this.anchor_type == (byte)t)
            {
                return false;
            }
            this.anchor_type = (byte)t;
            return true;
        }

        // 设置 区域特性 格栅门的 格栅配置 的 偏移
        public bool SetDoorLockDpos(Vector2 dpos)
        {
            // Mathf.RoundToInt rounds to the nearest integer, so an input of (12.6, -3.2) is
            // stored as (13, -3); the return value is whatever DPoint2.Set reports.
            int x = Mathf.RoundToInt(dpos.x);
            int y = Mathf.RoundToInt(dpos.y);
            return GetCreateDpos().Set(x, y);
        }

        // 设置格栅配置
        public bool SetDoorLockModel(ComponentModel coms)
        {
            // This is a reference comparison: a different model object with identical content
            // still counts as a change. Passing null clears the model and returns true only if one
            // was set.
            if (ReferenceEquals(this.com, coms))
            {
                return false;
            }
            this.com = coms;
            return true;
        }

        // 检查是否存在格栅配置
        public bool CheckHaveLockModel()
        {
            return this.com != null;
        }
    }
}
