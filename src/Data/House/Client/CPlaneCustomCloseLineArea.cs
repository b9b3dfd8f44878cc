/*
 * Describes an area shaped by one closed line plus optional array data, on top of the offset and
 * mesh data from CPlaneArea. Create and ChangeLine build the line through
 * CPlaneCustomCloseLine.Create from a type number and a parameter string; once a line exists,
 * ChangeLine edits it in place. The array object zl stays null until SetZhenLieAndParString
 * creates it through CheckGetDZhenLie. Moves, zooms and template transforms go to line and, where
 * present, zl, while the ID walks add the line's ids after the base ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;
using Tool;

namespace Data.House.Client
{
    public class CPlaneCustomCloseLineArea : CPlaneArea
    {
        public CPlaneCustomCloseLine line;// 闭合线
        public DZhenLie zl;//阵列数据

        public CPlaneCustomCloseLineArea()
        {
        }
        public CPlaneCustomCloseLineArea(int offset)
        {
            this.offset = offset;
        }
        /// <summary>
        /// The offset is set through the constructor, and zl is left null.
        /// </summary>
        public static CPlaneCustomCloseLineArea Create(int type, string par_string, int offset)
        {
            CPlaneCustomCloseLineArea c = new CPlaneCustomCloseLineArea(offset);
            c.line = CPlaneCustomCloseLine.Create(type, par_string);
            return c;
        }
        /// <summary>
        /// Returns false when there is no line; otherwise the line decides.
        /// </summary>
        public bool CheckEdgebar()
        {
            if (line == null)
            {
                return false;
            }
            return line.CheckEdgebar();
        }
        /// <summary>
        /// 如果为null先赋值默认
        /// </summary>
        /// <returns></returns>
        private DZhenLie CheckGetDZhenLie()
        {
            if (this.zl == null)
            {
                this.zl = new DZhenLie();
            }
            return this.zl;
        }
        #region 获取
        public CPlaneCustomCloseLine GetLineData()
        {
            return this.line;
        }
        /// <summary>
        /// Without a line these report none and an empty string.
        /// </summary>
        public EdgeBarProfileType GetEdgeBarProfileType()
        {
            if (line == null)
            {
                return EdgeBarProfileType.none;
            }
            return line.GetEdgeBarProfileType();
        }
        public string GetEdgeBarProfileParString()
        {
            if (line == null)
            {
                return string.Empty;
            }
            return line.GetEdgeBarProfileParString();
        }
        #endregion
        #region ID
        /// <summary>
        /// 获取集合对象里面的所有贴图ID 用于加载共享贴图
        /// </summary>
        /// <returns></returns>
        public override void GetTextureIDs(ref List<long> ids)
        {
            // Base first, which adds the mesh business ids, then the closed line's ids. zl is not
            // visited by any of the three walks.
            base.GetTextureIDs(ref ids);
            if (this.line != null)
            {
                this.line.GetTextureIDs(ref ids);
            }
        }
        /// <summary>
        /// 获取集合对象里面的所有构建ID 用于加载共享构建资源
        /// </summary>
        /// <returns></returns>
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (this.line != null)
            {
                this.line.GetComponentIDs(ref ids);
            }
        }
        /// <summary>
        /// 对象对比值 如果存在oldid则替换 用于替换
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (this.line != null)
            {
                this.line.ReplaceID(oldid, newid);
            }
        }
        #endregion
        #region 线
        /// <summary>
        /// 修改线类型 每种类型保存一个版本的数据 如果已经当前类型后继续更改参数不会更改数据 只会在父类上记录参数 这样数据会留下之前操作的痕迹,如果以后更改了之前类型的算法可能会有问题
        /// </summary>
        public void ChangeLine(EnumLineType t, string par)
        {
            // When a line exists, the type is changed before the parameter string, so the string
            // is applied under the new type and the line object itself is kept.
            if (this.line == null)
            {
                this.line = CPlaneCustomCloseLine.Create((int)t, par);
            }
            else
            {
                this.line.ChangeLineType(t);
                this.line.ChangeParString(par);
            }
        }
        public void Move(Vector2 dpos)
        {
            if (this.line == null)
            {
                return;
            }
            this.line.Move(dpos);
        }
        /// <summary>
        /// The line gets the old and new minimum corners plus the ratios, while zl gets only the
        /// ratios blx and bly.
        /// </summary>
        public void AdaptZoom(float old_minx, float old_miny,
            float new_minx, float new_miny, float blx, float bly)
        {
            if (this.line != null)
            {
                this.line.AdaptZoom(old_minx, old_miny,
                new_minx, new_miny, blx, bly);
            }
            if (this.zl != null)
            {
                this.zl.AdaptZoom(blx, bly);
            }
        }
        #endregion
        #region 阵列
        /// <summary>
        /// 设置阵列和阵列参数 自动处理是否保留数据并记录操作
        /// </summary>
        public bool SetZhenLieAndParString(ZhenLieType t, string par)
        {
            // Creates zl on first use, so zl is non-null after this call.
            DZhenLie target = CheckGetDZhenLie();
            return target.SetZhenLieAndParString(t, par);
        }
        #endregion
        /// <summary>
        /// 执行转换函数
        /// </summary>
        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny,
            float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // Transforms only line and zl. mb's UVs are remapped separately through
            // DoTransformDataUV.
            if (line != null)
            {
                line.DoTransformData(jgg, template_minx, template_maxx,
                    template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            if (this.zl != null)
            {
                this.zl.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
    }
}
