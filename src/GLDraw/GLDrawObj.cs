/*
 * Base class for drawable objects: each instance owns one GLRayObj and a list of GLRayCtrlObj
 * control objects, both created in the constructor. Subclasses override the virtual hooks for
 * parent lookup, data lookup, temp-state copying and selection tests. Clear and Curved act on the
 * ray object and the control list together.
 */
using System.Collections.Generic;

namespace GLDraw
{
    /// <summary>
    /// 绘制对象基类。
    /// </summary>
    public class GLDrawObj
    {
        /// <summary>
        /// Ray data for the whole object; Curved forwards to it and Clear empties it.
        /// </summary>
        public GLRayObj rayobj { get; protected set; }
        /// <summary>
        /// Control objects attached to this drawing; membership in this list is what CheckBelongMe
        /// tests.
        /// </summary>
        public List<GLRayCtrlObj> ctrl_objs { get; protected set; }

        public GLDrawObj()
        {
            rayobj = new GLRayObj();
            ctrl_objs = new List<GLRayCtrlObj>();
        }

        /// <summary>
        /// 检查是否为附属绘制对象。
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public bool CheckBelongMe(GLRayCtrlObj ctrl)
        {
            // A null control, or a missing list, counts as not belonging instead of throwing.
            if(ctrl == null)
            {
                return false;
            }
            if(ctrl_objs == null)
            {
                return false;
            }
            // Uses List.Contains, so the match follows GLRayCtrlObj's Equals.
            return ctrl_objs.Contains(ctrl);
        }

        /// <summary>
        /// 拷贝编辑绘制对象的临时状态。
        /// </summary>
        /// <param name="old"></param>
        public virtual void CopyTempState(GLDrawObj old)
        {

        }

        /// <summary>
        /// 检查当前源对象是否被选中。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="choose"></param>
        /// <returns></returns>
        public virtual bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            if (target == null || choose == null)
            {
                return false;
            }

            // Only the type fields are compared, so any control with the same type as choose
            // counts as chosen unless a subclass overrides this.
            return target.type == choose.type;
        }

        /// <summary>
        /// 清理绘制对象内的数据。
        /// </summary>
        protected void Clear()
        {
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        /// <summary>
        /// 获得绘制对象的父绘制对象。
        /// </summary>
        /// <returns></returns>
        public virtual List<object> GetPrtObjs()
        {
            // The base returns null, so callers must handle null for subclasses that do not
            // override.
            return null;
        }

        /// <summary>
        /// 获取构造该绘制对象的数据对象。
        /// </summary>
        /// <returns></returns>
        public virtual Data.Common.DBase GetCDataObjsByData()
        {
            return null;
        }

        /// <summary>
        /// 注意：该函数比较单义，仅供临时变量初始化使用。
        /// </summary>
        public virtual void InitInfo()
        {
            // Resets by emptying rayobj and ctrl_objs; both objects are kept, not replaced.
            Clear();
        }

        /// <summary>
        /// 坐标从世界拉回到局部圆柱坐标下数据。
        /// </summary>
        /// <param name="curved"></param>
        public void Curved(HelperClass.Curved.CurvedData curved)
        {
            if(rayobj != null)
            {
                rayobj.Curved(curved);
            }
            if(ctrl_objs != null)
            {
                // Null entries are skipped, and the rest are transformed in place in list order.
                for (int i = 0; i < ctrl_objs.Count; i++)
                {
                    if(ctrl_objs[i] != null)
                    {
                        ctrl_objs[i].Curved(curved);
                    }
                }
            }
        }
    }
}
