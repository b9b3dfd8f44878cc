/*
 * Represents an opening area of a plate: a fill inherited from CSpellPlateArea plus the list of
 * boundary line ids it covers. New instances come from Create, which takes the fill from
 * Tool.Copy.CopyData applied to a template area, or builds a fresh default fill when no template
 * is given.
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
    // 定义区域 (开口区域)
    // 从属于 花台图CSpellPlate
    [Serializable]
    public class CSpellPlateAreaOpen : CSpellPlateArea
    {
        // 区域线ID组
        public List<int> ids;


        public CSpellPlateAreaOpen()
        {

        }

        // 创建开口区域需要传入模版
        private CSpellPlateAreaOpen(CSpellPlateArea m, List<int> id)
        {
            // The list is stored by reference, so later changes made by the caller or by
            // RemoveLineID are seen on both sides.
            this.ids = id;
            // 复制填充属性
            if (m != null)
            {
                // The fill is taken from the result of CopyData rather than from the template
                // itself, and the rest of that result is discarded.
                CSpellPlateArea m2 = Tool.Copy.CopyData<CSpellPlateArea>(m);
                this.fill = m2.fill;
            }
            else
            {
                this.fill = new CSpellPlateAreaFill();
            }
        }

        public static CSpellPlateAreaOpen Create(CSpellPlateArea m, List<int> id)
        {
            return new CSpellPlateAreaOpen(m, id);
        }


        public bool CheckContainsLineID(int id)
        {
            if (this.ids == null)
            {
                return false;
            }
            return this.ids.Contains(id);
        }

        // 确认是否为格栅门
        public bool CheckIsDoorArea()
        {
            if (this.fill == null)
            {
                return false;
            }
            return this.fill.CheckIsDoorArea();
        }

        // 废弃资源（改变开口区域分配的线ID组）
        public void ChangeLinesIDs(List<int> lines_id)
        {
            if (lines_id == null)
            {
                return;
            }
            // The new list replaces the old one by reference; a null argument leaves the current
            // ids in place.
            ids = lines_id;
        }

        // 废弃资源（释放线ID）
        public void RemoveLineID(int id)
        {
            if (ids == null)
            {
                return;
            }
            if (!ids.Contains(id))
            {
                return;
            }
            // List.Remove deletes only the first occurrence, so a duplicated id needs one call per
            // copy.
            ids.Remove(id);
        }
    }
}
