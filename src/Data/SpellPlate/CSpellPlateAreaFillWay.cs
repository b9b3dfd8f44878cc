/*
 * Holds the newer fill-way choice of an area: a long type id, a free parameter string and an
 * integer rotation. The type id takes part in component-ID collection and in replacement, but 0
 * and -1 are never replaced. Changing the type clears the parameter string, and RotateFill steps
 * the rotation by quarter turns.
 */
using System;
using System.Collections.Generic;
using Data;
using Data.Common;
using Data.SpellPlate;
using UnityEngine;
using ModelClass;
using CommFun;
using Tool;

namespace Data.SpellPlate
{
    // 定义区域 (填充区域， 开口区域通用)
    // 从属于 花台图CSpellPlate
    [Serializable]
    public class CSpellPlateAreaFillWay : DBase
    {
        public long type;
        // 旋转角度（每次旋转增加90度）
        public int rotate;
        public string par_string = "";

        public CSpellPlateAreaFillWay()
        {
        }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            DBase.AddIDs(type, ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            // 0 and -1 are skipped even when oldid equals them, so the texture-filling value set
            // by SetFillWayUsePingBan survives any ID remap.
            if (type != 0L && type != -1L && type == oldid)
            {
                this.type = newid;
            }
        }
        // 获取材质填充方式
        public long GetFillWayType()
        {
            return this.type;
        }
        public string GetFillWayParString()
        {
            return this.par_string;
        }
        public int GetFillWayRotate()
        {
            return this.rotate;
        }

        // 设置材质填充方式
        public bool SetFillWayType(long id)
        {
            if (this.type == id)
            {
                return false;
            }
            this.type = id;
            // The parameter string belongs to the previous type, so it is reset whenever the type
            // actually changes.
            this.par_string = "";
            return true;
        }
        public bool SetFillWayParString(string str)
        {
            if (this.par_string == str)
            {
                return false;
            }
            this.par_string = str;
            return true;
        }
        public bool SetFillWayRotate(int r)
        {
            if (this.rotate == r)
            {
                return false;
            }
            this.rotate = r;
            return true;
        }
        // 使用贴图 设置区域填充方式
        public bool SetFillWayUsePingBan()
        {
            return SetFillWayType(0L);
        }


        // 旋转填充方式
        public void RotateFill()
        {
            // The sum goes through GeometryHelper.TakeAngle and is rounded back to an int, so
            // rotate stays a whole number of degrees; starting from 0, the value before that step
            // is 90.
            this.rotate += 90;
            this.rotate = Mathf.RoundToInt(GeometryHelper.TakeAngle(this.rotate));
        }
    }
}
