/*
 * Base for board mesh managers, giving them two groups of hooks. The material hooks return false,
 * -1, null or 0, so a subclass that does not override them reports no change and no material; the
 * area plane subclasses route these hooks to the board. The conversion methods map points between
 * data space and final space through the nearest MngBoard ancestor and return the input unchanged
 * when there is none. The reverse helpers leave the caller's list untouched when there is no
 * board.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    /// <summary>
    /// 板材网格数据
    /// </summary>
    public class MngMeshDataBoard : MngMeshData
    {

        #region 材质
        /// <summary>
        /// 控制修改材质内容
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="mat_name"></param>
        public virtual bool CtrlSetMat(long tid, string mat_name)
        {
            // False tells the caller nothing was changed; the area planes override this to
            // delegate to the board.
            return false;
        }

        /// <summary>
        /// 控制修改纹理ID
        /// </summary>
        /// <param name="tid"></param>
        public virtual bool CtrlSetTextureID(long tid)
        {
            return false;
        }

        /// <summary>
        /// 控制修改材质名称
        /// </summary>
        /// <param name="mat_name"></param>
        public virtual bool CtrlSetMaterialName(string mat_name)
        {
            return false;
        }


        /// <summary>
        /// 控制修改UV旋转
        /// </summary>
        /// <param name="v"></param>
        public virtual bool CtrlSetUVRotate(int v)
        {
            return false;
        }

        /// <summary>
        /// 控制增加UV旋转90度
        /// </summary>
        public virtual void CtrlAddUVRotate90()
        {
        }





        public virtual long GetTextureID()
        {
            // Default -1, the same value the area planes return when no board ancestor exists.
            return -1;
        }

        public virtual string GetMaterialName()
        {
            return null;
        }

        public virtual int GetRoatate()
        {
            return 0;
        }





        #endregion















        #region 转化方法

        /// <summary>
        /// Each overload returns the same instance it was given when there is no board, so callers
        /// cannot tell a missing board from an unchanged result.
        /// </summary>
        public List<List<Vector2>> DataPoint2ToLastPoint2MM(List<List<Vector2>> target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.DataPoint2ToLastPoint2MM(target_mm);
        }

        public List<Vector2> DataPoint2ToLastPoint2MM(List<Vector2> target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.DataPoint2ToLastPoint2MM(target_mm);
        }

        public Vector2 DataPoint2ToLastPoint2MM(Vector2 target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.DataPoint2ToLastPoint2MM(target_mm);
        }




        /// <summary>
        /// The inverse of DataPoint2ToLastPoint2MM, with the same fallback of returning the input.
        /// </summary>
        public List<List<Vector2>> LastPoint2ToDataPoint2MM(List<List<Vector2>> target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.LastPoint2ToDataPoint2MM(target_mm);
        }

        public List<Vector2> LastPoint2ToDataPoint2MM(List<Vector2> target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.LastPoint2ToDataPoint2MM(target_mm);
        }

        public Vector2 LastPoint2ToDataPoint2MM(Vector2 target_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return target_mm;
            }

            return mng.LastPoint2ToDataPoint2MM(target_mm);
        }

        #endregion





        /// <summary>
        /// 求调转后的点集合
        /// </summary>
        /// <param name="target_mm"></param>
        public void TakeDataPolToLastPolReverse(ref List<Vector2> target_mm)
        {

            // Works through the ref parameter, so the board may replace or rewrite the list; with
            // no board the caller's list is left as it was.
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return;
            }

            mng.TakeDataPolToLastPolReverse(ref target_mm);
        }

        public void TakeDataPolToLastPolReverse(ref List<List<Vector2>> target_mm)
        {

            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return;
            }

            mng.TakeDataPolToLastPolReverse(ref target_mm);
        }

    }
}
