/*
 * Describes an oriented box around a set of scene objects, using three axis vectors and six signed
 * extents, one per side. The corners, centre, sizes and top outline are all computed as sums of
 * the normalized axes scaled by those extents. Subclasses call Init, which stores the axes and
 * extents and then snapshots the colliders that are enabled under the targets at that moment.
 * SetColliderEnable later switches only those captured colliders. The remaining methods answer
 * questions about the targets: whether any carries a ModelGroupCtl of a given component type, and
 * whether a given object sits anywhere in their hierarchies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord.OneKey.ObjStruct
{
    /// <summary>
    /// Adds no members of its own and behaves exactly as ObjBase.
    /// </summary>
    public class ObjJigsaw : ObjBase
    {

    }

    /// <summary>
    /// 强调所有方向上的最大距离，生成标准长方体
    /// 
    /// </summary>
    public class ObjBase
    {
        /// <summary>
        /// 最后的目标对象
        /// </summary>
        public List<GameObject> targets { get; protected set; }

        /// <summary>
        /// 方位：前
        /// </summary>
        protected float dis_qian;
        /// <summary>
        /// 方位：后
        /// </summary>
        protected float dis_hou;
        /// <summary>
        /// 方位：左
        /// </summary>
        protected float dis_left;
        /// <summary>
        /// 方位：右
        /// </summary>
        protected float dis_right;
        /// <summary>
        /// 方位：上
        /// </summary>
        protected float dis_up;
        /// <summary>
        /// 方位：下
        /// </summary>
        protected float dis_down;

        /// <summary>
        /// 前方向
        /// </summary>
        public Vector3 forward { get; protected set; }
        /// <summary>
        /// 右方向
        /// </summary>
        public Vector3 right { get; protected set; }
        /// <summary>
        /// 上方向
        /// </summary>
        public Vector3 up { get; protected set; }

        /// <summary>
        /// 2023-8-22 10:21:57 碰撞组件
        /// </summary>
        private List<Collider> collider_enable_list = new List<Collider>();

        /// <summary>
        /// Sets targets before delegating, because the overload below ends in InitData, which reads
        /// targets to collect colliders.
        /// </summary>
        protected void Init(Vector3 forward, Vector3 right, Vector3 up,
            List<GameObject> targets, float dis_qian, float dis_hou, float dis_left, float dis_right, float dis_up, float dis_down)
        {
            this.targets = targets;
            Init(forward, right, up, dis_qian, dis_hou, dis_left, dis_right, dis_up, dis_down);
        }
        /// <summary>
        /// Subclasses that assign targets themselves call this directly; the collider snapshot is
        /// taken from whatever targets holds when this runs.
        /// </summary>
        protected void Init(Vector3 forward, Vector3 right, Vector3 up, float dis_qian, float dis_hou, float dis_left, float dis_right, float dis_up, float dis_down)
        {
            this.forward = forward;
            this.right = right;
            this.up = up;
            this.dis_qian = dis_qian;
            this.dis_hou = dis_hou;
            this.dis_left = dis_left;
            this.dis_right = dis_right;
            this.dis_up = dis_up;
            this.dis_down = dis_down;
            InitData();
        }

        /// <summary>
        /// 2023-8-22 10:55:05 用来初始化一些操作数据的
        /// </summary>
        private void InitData()
        {
            // With no targets the method returns before Clear, so colliders gathered by an earlier
            // Init stay in the list.
            if (targets == null) return;
            collider_enable_list.Clear();
            for (int i = 0; i < targets.Count; i++)
            {
                GameObject g = targets[i];
                if (g == null) continue;
                // Collects colliders on the target and on all its active descendants, which is the
                // default behaviour of GetComponentsInChildren.
                Collider[] cols = g.GetComponentsInChildren<Collider>();
                if (cols != null)
                {
                    for (int j = 0; j < cols.Length; j++)
                    {
                        Collider col = cols[j];
                        // Only colliders enabled now are kept, so SetColliderEnable(true) never
                        // turns on a collider that was off at Init time; a collider reached from
                        // two nested targets is added twice.
                        if (col == null || (!col.enabled)) continue;
                        collider_enable_list.Add(col);
                    }
                }
            }
        }

        public Vector3 GetForward()
        {
            return forward;
        }

        public Vector3 GetUp()
        {
            return up;
        }

        public Vector3 GetRight()
        {
            return right;
        }

        /// <summary>
        /// Midpoint of two opposite corners, which works out to half the sum of each pair of
        /// extents along its axis; with dis_left -500 and dis_right 1500 the right-axis part is
        /// (1500 - 500) / 2 / 1000 = 0.5.
        /// </summary>
        public Vector3 GetCenterM()
        {
            return (GetLeftBackDownM() + GetRightForwardUpM()) * 0.5f;
        }
        /// <summary>
        /// No position is added to the scaled axes, so the extents must already be measured from
        /// the world origin along these axes, as ObjModel computes them; qian/hou choose front or
        /// back, and the other two pairs choose the side and height.
        /// </summary>
        public Vector3 GetLeftBackDownM() { return (right.normalized * dis_left + forward.normalized * dis_hou + up.normalized * dis_down) / 1000; }
        public Vector3 GetLeftForwardDownM() { return (right.normalized * dis_left + forward.normalized * dis_qian + up.normalized * dis_down) / 1000; }
        public Vector3 GetRightForwardDownM() { return (right.normalized * dis_right + forward.normalized * dis_qian + up.normalized * dis_down) / 1000; }
        public Vector3 GetRightBackDownM() { return (right.normalized * dis_right + forward.normalized * dis_hou + up.normalized * dis_down) / 1000; }

        public Vector3 GetLeftBackUpM() { return (right.normalized * dis_left + forward.normalized * dis_hou + up.normalized * dis_up) / 1000; }
        public Vector3 GetLeftForwardUpM() { return (right.normalized * dis_left + forward.normalized * dis_qian + up.normalized * dis_up) / 1000; }
        public Vector3 GetRightForwardUpM() { return (right.normalized * dis_right + forward.normalized * dis_qian + up.normalized * dis_up) / 1000; }
        public Vector3 GetRightBackUpM() { return (right.normalized * dis_right + forward.normalized * dis_hou + up.normalized * dis_up) / 1000; }

        /// <summary>
        /// Width along right: dis_left -500 and dis_right 1500 give (1500 - (-500)) / 1000 = 2; the
        /// result is negative if the two extents are swapped.
        /// </summary>
        public float GetLeftRightDisM()
        {
            return (dis_right - dis_left) / 1000;
        }
        public float GetUpDownDisM()
        {
            return (dis_up - dis_down) / 1000;
        }
        public float GetForwardBackDisM()
        {
            return (dis_qian - dis_hou) / 1000;
        }



        /// <summary>
        /// Built once from the four top corners, scaled back up by 1000 and flattened by
        /// V32Helper.Vector3ToVector2UpDown; every later call returns the same cached list, which
        /// is not rebuilt if Init runs again.
        /// </summary>
        public List<Vector2> GetTopPolygon2MM()
        {

            if (m_pol2_mm == null)
            {
                List<Vector3> points = new List<Vector3>() { GetLeftBackUpM() * 1000, GetLeftForwardUpM() * 1000, GetRightForwardUpM() * 1000, GetRightBackUpM() * 1000 };
                m_pol2_mm = V32Helper.Vector3ToVector2UpDown(points);
            }
            return m_pol2_mm;
        }
        private List<Vector2> m_pol2_mm;

        /// <summary>
        /// Cached the same way as the top outline: four bottom corners, then four top corners, each
        /// set in back-left, front-left, front-right, back-right order.
        /// </summary>
        public List<Vector3> GetPoints3M()
        {
            if (points_m == null)
            {
                points_m = new List<Vector3>() { GetLeftBackDownM(), GetLeftForwardDownM(), GetRightForwardDownM(), GetRightBackDownM(), GetLeftBackUpM(), GetLeftForwardUpM(), GetRightForwardUpM(), GetRightBackUpM() };
            }
            return points_m;
        }
        private List<Vector3> points_m;

        //点到自身八个点的最大最小距离
        public void GetMinMaxDisM(Vector3 point_m, ref float min, ref float max)
        {
            // Builds the corners afresh on each call instead of reading the cached list; min and
            // max both start at the first corner's distance, so the loop needs no sentinel values.
            List<Vector3> points = new List<Vector3>() { GetLeftBackUpM(), GetLeftForwardUpM(), GetRightForwardUpM(), GetRightBackUpM(), GetLeftBackDownM(), GetLeftForwardDownM(), GetRightForwardDownM(), GetRightBackDownM() };
            min = Vector3.Distance(point_m, points[0]);
            max = min;
            for (int i = 1; i < points.Count; i++)
            {
                float distance = Vector3.Distance(point_m, points[i]);
                if (distance < min)
                {
                    min = distance;
                }
                if (distance > max)
                {
                    max = distance;
                }
            }
        }

        /// <summary>
        /// 2023-8-22 9:57:15 设置组件的碰撞 只是对物体
        /// </summary>
        /// <param name="b"></param>
        public void SetColliderEnable(bool b)
        {
            // Touches only the colliders captured by InitData; destroyed colliders compare equal
            // to null in Unity and are skipped.
            if (collider_enable_list == null) return;
            for (int i = 0; i < collider_enable_list.Count; i++)
            {
                Collider col = collider_enable_list[i];
                if (col == null) continue;
                col.enabled = b;
            }
        }


        /// <summary>
        /// 2023-8-24 9:42:10 判断是否是顶柜
        /// </summary>
        public bool CheckIsDZG()
        {
            // Looks only at the ModelGroupCtl on each target itself, not on its children, and
            // returns true at the first whose componentType is 外框; null targets and targets
            // without the component are skipped. The three checks below follow the same pattern
            // for other types.
            if (targets == null || targets.Count == 0) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                ModelGroupCtl m = targets[i]?.GetComponent<ModelGroupCtl>();
                if (m == null || m.transform == null) continue;
                if (m.componentType == ModelClass.ComponentType.外框)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 2023-8-24 9:42:10 判断是否是落地柜
        /// </summary>
        public bool CheckIsLuoDi()
        {
            if (targets == null || targets.Count == 0) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                ModelGroupCtl m = targets[i]?.GetComponent<ModelGroupCtl>();
                if (m == null || m.transform == null) continue;
                if (m.componentType == ModelClass.ComponentType.落地组件)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 2023-8-24 9:42:10 判断是否是窗帘
        /// </summary>
        public bool CheckIsChuangLian()
        {
            if (targets == null || targets.Count == 0) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                ModelGroupCtl m = targets[i]?.GetComponent<ModelGroupCtl>();
                if (m == null || m.transform == null) continue;
                if (m.componentType == ModelClass.ComponentType.窗帘)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 2023-8-24 9:42:10 判断是否是饰品
        /// </summary>
        public bool CheckIsShiPin()
        {
            if (targets == null || targets.Count == 0) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                ModelGroupCtl m = targets[i]?.GetComponent<ModelGroupCtl>();
                if (m == null || m.transform == null) continue;
                if (m.componentType == ModelClass.ComponentType.饰品)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 2023-12-4 10:21:23 判断，传入的物体是否属于包的
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public bool CheckBelong(GameObject g)
        {
            // Depth-first search through every target's transform hierarchy; returns true when g
            // is a target itself or any descendant of one, so the cost grows with the total number
            // of descendants.
            if (g == null) return false;
            if (targets == null) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                if (CheckBelong(g, targets[i]))
                    return true;
            }
            return false;
        }

        private bool CheckBelong(GameObject g, GameObject other)
        {
            if (g == null) return false;
            if (other == null) return false;
            // A match on the object itself ends the search before its children are walked;
            // otherwise each child is searched in turn and the first hit returns.
            if (g == other) return true;
            for (int i = 0; i < other.transform.childCount; i++)
            {
                if (CheckBelong(g, other.transform.GetChild(i).gameObject))
                    return true;
            }
            return false;
        }
    }
}
