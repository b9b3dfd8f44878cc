/*
 * Describes a cut region as a type code plus a list of CCustomLine entries, each built from a line
 * id. Create turns a list of ids into those entries, one per id and keeping duplicates. The lookup
 * and removal methods work on the entries' line_id values. The ID walks only defer to the base,
 * and the line entries are not visited by them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    /// <summary>
    /// 切片的区域
    /// </summary>
    public class CPlaneCustomCutArea : CPlaneArea
    {
        public int type;// EnumCutAreaType
        public List<CCustomLine> lines;// 多个闭合线组成的面

        public CPlaneCustomCutArea()
        {
            this.lines = new List<CCustomLine>();
        }
        /// <summary>
        /// ids must not be null. An empty list gives an area with no lines.
        /// </summary>
        public static CPlaneCustomCutArea Create(List<int> ids, int type = 0, int offset = 0)
        {
            CPlaneCustomCutArea cut = new CPlaneCustomCutArea();
            cut.type = type;
            cut.offset = offset;
            cut.lines = new List<CCustomLine>();
            for (int i = 0; i < ids.Count; i++)
            {
                cut.lines.Add(CCustomLine.Create(ids[i]));
            }
            return cut;
        }
        #region 获取
        /// <summary>
        /// 获取集合对象里面的所有贴图ID 用于加载共享贴图
        /// </summary>
        /// <returns></returns>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }
        /// <summary>
        /// 获取集合对象里面的所有构建ID 用于加载共享构建资源
        /// </summary>
        /// <returns></returns>
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
        }
        /// <summary>
        /// 对象对比值 如果存在oldid则替换 用于替换
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
        }
        #endregion
        /// <summary>
        /// 寻获切割的线ID编号
        /// </summary>
        public List<int> FindLineIDs()
        {
            // Skips null entries and keeps the first occurrence of each id, in order. For example,
            // line_ids 3, 5, 3 give [3, 5].
            List<int> ids = new List<int>();
            if (this.lines == null)
            {
                return ids;
            }
            for (int i = 0; i < this.lines.Count; i++)
            {
                if (this.lines[i] == null)
                {
                    continue;
                }
                if (!ids.Contains(this.lines[i].line_id))
                {
                    ids.Add(this.lines[i].line_id);
                }
            }
            return ids;
        }
        /// <summary>
        /// 判断切割区域有没有和参数线一样的线切割区域线
        /// </summary>
        public bool CheckContainsLineID(int id)
        {
            // A null list or no match returns false.
            if (this.lines == null)
            {
                return false;
            }
            for (int i = 0; i < this.lines.Count; i++)
            {
                if (this.lines[i] == null)
                {
                    continue;
                }
                if (this.lines[i].line_id == id)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Removes only the first entry with a matching id: from 3, 5, 3, removing 3 leaves 5, 3.
        /// The method returns right after the removal, so the shifted indices are never walked.
        /// </summary>
        public void RemoveCutAreaLineByID(int id)
        {
            if (this.lines == null)
            {
                return;
            }
            for (int i = 0; i < this.lines.Count; i++)
            {
                if (this.lines[i] == null)
                {
                    continue;
                }
                if (this.lines[i].line_id == id)
                {
                    this.lines.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
