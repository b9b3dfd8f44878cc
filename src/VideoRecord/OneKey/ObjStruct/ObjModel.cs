/*
 * Builds ObjModel boxes for cabinet frames by turning each ModelGroupCtl of component type 外框 into
 * six signed extents. Those extents are measured from the world origin along the frame's own
 * forward, right and up axes. ToObjModels sorts frames with nearly the same axes into orientation
 * groups, splits each group into clusters of boxes that overlap or nearly touch, and merges each
 * cluster into one ObjModel spanning the union of its members' extents. ToObjModel does the same
 * extent calculation for a single object, with no grouping or type check. The constructor fills
 * targets from the frames before Init, so the collider snapshot covers them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord.OneKey.ObjStruct
{
    public class ObjModel : ObjBase
    {

        /// <summary>
        /// 外框信息
        /// </summary>
        public List<ModelGroupCtl> out_mgc { get; private set; }

        /// <summary>
        /// Null frames are left out of targets but stay in out_mgc; targets must be filled before
        /// Init, because Init ends by collecting colliders from it.
        /// </summary>
        public ObjModel(Vector3 forward, Vector3 right, Vector3 up, List<ModelGroupCtl> out_mgc, float dis_qian, float dis_hou, float dis_left, float dis_right, float dis_up, float dis_down)
        {
            this.out_mgc = out_mgc;
            targets = new List<GameObject>();
            if (this.out_mgc != null)
            {
                for (int i = 0; i < this.out_mgc.Count; i++)
                {
                    ModelGroupCtl m = this.out_mgc[i];
                    if (m == null) continue;
                    targets.Add(m.gameObject);
                }
            }
            Init(forward, right, up, dis_qian, dis_hou, dis_left, dis_right, dis_up, dis_down);
        }

        /// <summary>
        /// 2023-8-30 16:13:49 直接处理 批量创造
        /// 返回的对象里面肯定是有 外框的。
        /// 处理方法是针对方向的。
        /// </summary>
        /// <param name="targets">柜子的模型,带子节点</param>
        /// <returns>强调方向的处理</returns>
        public static List<ObjModel> ToObjModels(List<GameObject> targets)
        {
            // Returns null for missing input but an empty list when the targets contain no frames.
            if (targets == null || targets.Count == 0) return null;
            //初始化返回值
            var res = new List<ObjModel>();

            //获取所有外框
            var ms = new List<ModelGroupCtl>();
            //获取对应局部坐标系
            var dic_zuobiao = new Dictionary<ModelGroupCtl, List<Vector3>>();
            // Holds forward, right and up for each frame, in that order; the orientation grouping
            // below reads only this dictionary.
            var dic_zuobiao2 = new Dictionary<ModelGroupCtl, List<Vector3>>();
            //模块对应的边界坐标
            var dic_dis = new Dictionary<ModelGroupCtl, List<float>>();

            //遍历子结点所有的外部ModelGroupCtl
            for (int i = 0; i < targets.Count; i++)
            {
                GameObject target = targets[i];
                if (target == null) continue;

                // Searches each target and all of its descendants, so frames nested deeper in the
                // hierarchy are found too.
                ModelGroupCtl[] mgcs = target.GetComponentsInChildren<ModelGroupCtl>();
                if (mgcs == null || mgcs.Length == 0) continue;

                for (int j = 0; j < mgcs.Length; j++)
                {
                    ModelGroupCtl m = mgcs[j];
                    if (m == null) continue;
                    if (m.component == null) continue;
                    //处理模块
                    if (ms.Contains(m)) continue;
                    if (m.component.GetComponentType() != ModelClass.ComponentType.外框) continue;

                    ms.Add(m);

                    //处理距离
                    #region JuLi
                    //获取它的bounds，将立方体的8个点用不同的方向表示出来
                    Vector3 center = m.GetCenterPositon(true) * 1000;
                    // The centre is scaled by 1000 while the Zoom sizes are used as they are;
                    // GetModelBoundsPoints then writes the eight corners along the frame's own
                    // axes.
                    Vector3 zoomsize = new Vector3(m.ZoomWidth, m.ZoomHigh, m.ZoomThick);

                    Vector3 v1 = Vector3.zero;
                    Vector3 v2 = Vector3.zero;
                    Vector3 v3 = Vector3.zero;
                    Vector3 v4 = Vector3.zero;
                    Vector3 v5 = Vector3.zero;
                    Vector3 v6 = Vector3.zero;
                    Vector3 v7 = Vector3.zero;
                    Vector3 v8 = Vector3.zero;
                    SceneInterfaceFunHelper.GetModelBoundsPoints(center, zoomsize, m.transform.right, m.transform.up, m.transform.forward, ref v1, ref v2, ref v3, ref v4, ref v5, ref v6, ref v7, ref v8);


                    //一定能看到四个维度的坐标位置，但可能看不到x,y,z轴的数值
                    //由8个点向六面方向投影距离
                    List<Vector3> vs = new List<Vector3>() { v1, v2, v3, v4, v5, v6, v7, v8 };
                    dic_zuobiao.Add(m, vs);
                    dic_zuobiao2.Add(m, new List<Vector3>() { m.transform.forward, m.transform.right, m.transform.up });


                    //最大距离向量和forward作余弦，返回最大距离
                    float qian = GeometryHelper.GetPlaneToPointDestance(m.transform.forward, Vector3.zero, vs[3]);
                    //确保向量意义，可能两个向量反向
                    if (GeometryHelper.Angle(vs[3], m.transform.forward) > 90) qian *= -1;
                    //最小
                    float hou = GeometryHelper.GetPlaneToPointDestance(m.transform.forward, Vector3.zero, vs[0]);
                    if (GeometryHelper.Angle(vs[0], m.transform.forward) > 90) hou *= -1;
                    //右面最远点
                    float left = GeometryHelper.GetPlaneToPointDestance(m.transform.right, Vector3.zero, vs[0]);
                    if (GeometryHelper.Angle(vs[0], m.transform.right) > 90) left *= -1;
                    //左面最近点
                    float right = GeometryHelper.GetPlaneToPointDestance(m.transform.right, Vector3.zero, vs[1]);
                    if (GeometryHelper.Angle(vs[1], m.transform.right) > 90) right *= -1;
                    //上面最远
                    float up = GeometryHelper.GetPlaneToPointDestance(m.transform.up, Vector3.zero, vs[5]);
                    if (GeometryHelper.Angle(vs[5], m.transform.up) > 90) up *= -1;
                    //下面最近
                    float down = GeometryHelper.GetPlaneToPointDestance(m.transform.up, Vector3.zero, vs[0]);
                    if (GeometryHelper.Angle(vs[0], m.transform.up) > 90) down *= -1;

                    // Stored as front, back, left, right, up, down; every later lookup indexes
                    // this order, 0 to 5.
                    dic_dis.Add(m, new List<float>() { qian, hou, left, right, up, down });
                    #endregion
                }
            }

            //分组外框
            var dic_zuobiao_zu = new Dictionary<List<Vector3>, List<ModelGroupCtl>>();
            // A frame joins the first orientation group whose three axes each lie within 5 degrees
            // of its own; otherwise its own axis list becomes a new key, so every group keeps the
            // axes of its first member.
            foreach (var dic in dic_zuobiao2)
            {
                ModelGroupCtl m = dic.Key;
                List<Vector3> vs = dic.Value;
                if (m == null) continue;
                if (vs == null || vs.Count != 3) continue;
                //3个方向
                Vector3 fos = vs[0];
                Vector3 lef = vs[1];
                Vector3 up = vs[2];
                List<Vector3> res2 = null;
                foreach (var dic2 in dic_zuobiao_zu)
                {
                    List<Vector3> ves = dic2.Key;
                    if (ves == null || ves.Count != 3) continue;

                    Vector3 fos2 = ves[0];
                    Vector3 lef2 = ves[1];
                    Vector3 up2 = ves[2];
                    if (GeometryHelper.Angle(fos, fos2) < 5f && GeometryHelper.Angle(lef, lef2) < 5f && GeometryHelper.Angle(up, up2) < 5f)
                    {
                        //很像，可以作为一组坐标系
                        //作为一组外框
                        res2 = ves;
                        break;
                    }
                }
                if (res2 == null)
                {
                    res2 = vs;
                    // The dictionary key is the list instance itself, so lookups rely on reference
                    // equality; they work because res2 is always a list already used as a key.
                    dic_zuobiao_zu.Add(res2, new List<ModelGroupCtl>());
                }
                dic_zuobiao_zu[res2].Add(m);
            }

            //遍历外框，继续分类
            foreach (var dic in dic_zuobiao_zu)
            {
                List<Vector3> key = dic.Key;
                List<ModelGroupCtl> values = dic.Value;
                if (key == null || key.Count != 3 || values == null) continue;

                //3个方向
                Vector3 fos = key[0];
                Vector3 lef = key[1];
                // zu is a new sorted copy, so AddGroup can remove items from it without touching
                // the dictionary's lists; sorting by front extent only fixes the order in which
                // frames are tried.
                Vector3 up = key[2];
                //开始
                List<ModelGroupCtl> zu = values
                    .OrderBy(m => dic_dis[m][0])
                    .ToList();

                //最后的结果
                List<List<ModelGroupCtl>> group = null;

                //执行方法
                AddGroup(dic_dis, zu, ref group);

                // group stays null when zu is empty, because AddGroup then returns before creating
                // any list.
                if (group == null) continue;


                //至此可以得到组，但还没有得到实在的ObjModel，所以需要得到实体

                for (int i = 0; i < group.Count; i++)
                {
                    List<ModelGroupCtl> gs = group[i];
                    if (gs == null || gs.Count == 0) continue;

                    //各方向的边界距离
                    float qian = gs.Max(m => dic_dis[m][0]);
                    float hou = gs.Min(m => dic_dis[m][1]);
                    float left = gs.Min(m => dic_dis[m][2]);
                    float right = gs.Max(m => dic_dis[m][3]);
                    float top = gs.Max(m => dic_dis[m][4]);
                    float down = gs.Min(m => dic_dis[m][5]);

                    res.Add(new ObjModel(fos, lef, up, gs, qian, hou, left, right, top, down));
                }
            }


            return res;
        }
        /// <summary>
        /// 2023-8-30 17:12:34 将外框分布到组里
        /// </summary>
        /// <param name="dic_dis">外框记录的长宽高距离数据</param>
        /// <param name="ms">需要分组的外框列表</param>
        /// <param name="groups">分完组的数据</param>
        private static void AddGroup(Dictionary<ModelGroupCtl, List<float>> dic_dis, List<ModelGroupCtl> ms, ref List<List<ModelGroupCtl>> groups)
        {
            // Recursive clustering: the first remaining frame that fits an existing group is
            // removed, and the scan restarts on the shorter list. The very first frame tried
            // always succeeds, because it opens the first group. When no frame fits, the first
            // remaining one opens a new group. That only happens when no remaining frame overlaps
            // any grouped one, so earlier groups never grow again and each group is a set of boxes
            // linked by chains of overlaps. Recursion goes one level deeper for every frame
            // placed.
            if (ms == null || ms.Count == 0) return;

            //遍历
            for (int i = 0; i < ms.Count; i++)
            {
                ModelGroupCtl m = ms[i];
                if (m == null)
                {
                    // RemoveAt with i-- keeps the index on the element that slid into this slot.
                    ms.RemoveAt(i--);
                    continue;
                }
                if (AddGroup(dic_dis, m, ref groups))
                {
                    ms.RemoveAt(i);
                    // Restarting the scan lets frames rejected earlier be retried against the
                    // group that has just grown.
                    AddGroup(dic_dis, ms, ref groups);
                    return;
                }
            }
            //到这里证明一定有无法分组的元素了
            ModelGroupCtl first = ms[0];
            ms.RemoveAt(0);
            //生成新组
            if (groups == null) groups = new List<List<ModelGroupCtl>>();
            groups.Add(new List<ModelGroupCtl> { first });

            //继续遍历
            AddGroup(dic_dis, ms, ref groups);
        }
        /// <summary>
        /// Creates the group list when needed and puts m into a new first group if there are none,
        /// so the first frame tried always succeeds.
        /// </summary>
        private static bool AddGroup(Dictionary<ModelGroupCtl, List<float>> dic_dis, ModelGroupCtl m, ref List<List<ModelGroupCtl>> groups)
        {
            if (dic_dis == null) return false;
            if (m == null) return false;
            if (groups == null) groups = new List<List<ModelGroupCtl>>();
            if (groups.Count == 0)
            {
                groups.Add(new List<ModelGroupCtl> { m });
                return true;
            }

            //当前m 的长宽高
            float qian = dic_dis[m][0] + 50;
            float hou = dic_dis[m][1] - 50;
            float left = dic_dis[m][2] - 50;
            float right = dic_dis[m][3] + 50;
            float up = dic_dis[m][4] + 50;
            float down = dic_dis[m][5] - 50;

            // m joins the first group that holds any member it overlaps on all three axes; it is
            // compared against individual members, not against the group's combined bounds.
            for (int i = 0; i < groups.Count; i++)
            {
                List<ModelGroupCtl> group = groups[i];
                if (group == null) continue;
                for (int j = 0; j < group.Count; j++)
                {
                    ModelGroupCtl m2 = group[j];
                    if (m2 == null) continue;

                    //至此作为一坨外框存在的，外框结构
                    float qian2 = dic_dis[m2][0] + 50;
                    float hou2 = dic_dis[m2][1] - 50;
                    float left2 = dic_dis[m2][2] - 50;
                    float right2 = dic_dis[m2][3] + 50;
                    float up2 = dic_dis[m2][4] + 50;
                    float down2 = dic_dis[m2][5] - 50;

                    //三个方向都有重合的，归为同组
                    bool b1 = CheckCD(hou, qian, hou2, qian2);
                    bool b2 = CheckCD(left, right, left2, right2);
                    bool b3 = CheckCD(down, up, down2, up2);
                    if (b1 && b2 && b3)
                    {
                        //同组
                        group.Add(m);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Closed-interval overlap test: the four checks cover partial overlap from either side and
        /// one range lying inside the other, and shared endpoints count. For example, 0..10 and
        /// 10..20 give true, while 0..10 and 11..20 give false.
        /// </summary>
        private static bool CheckCD(float min1, float max1, float min2, float max2)
        {
            if (min1 >= min2 && min1 <= max2)
            {
                return true;
            }
            if (max1 >= min2 && max1 <= max2)
            {
                return true;
            }


            if (min2 >= min1 && min2 <= max1)
            {
                return true;
            }
            if (max2 >= min1 && max2 <= max1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same extent calculation as ToObjModels to the ModelGroupCtl on g itself,
        /// with no component type check and no grouping; returns null when g or the component is
        /// missing.
        /// </summary>
        public static ObjModel ToObjModel(GameObject g)
        {
            if (g == null) return null;
            ModelGroupCtl mgc = g.GetComponent<ModelGroupCtl>();
            if (mgc == null) return null;

            Vector3 center = mgc.GetCenterPositon(true) * 1000;
            Vector3 zoomsize = new Vector3(mgc.ZoomWidth, mgc.ZoomHigh, mgc.ZoomThick);

            Vector3 v1 = Vector3.zero;
            Vector3 v2 = Vector3.zero;
            Vector3 v3 = Vector3.zero;
            Vector3 v4 = Vector3.zero;
            Vector3 v5 = Vector3.zero;
            Vector3 v6 = Vector3.zero;
            Vector3 v7 = Vector3.zero;
            Vector3 v8 = Vector3.zero;
            SceneInterfaceFunHelper.GetModelBoundsPoints(center, zoomsize, mgc.transform.right, mgc.transform.up, mgc.transform.forward, ref v1, ref v2, ref v3, ref v4, ref v5, ref v6, ref v7, ref v8);


            //一定能看到四个维度的坐标位置，但可能看不到x,y,z轴的数值
            //由8个点向六面方向投影距离
            List<Vector3> vs = new List<Vector3>() { v1, v2, v3, v4, v5, v6, v7, v8 };
            Vector3 forward = mgc.transform.forward;
            Vector3 right = mgc.transform.right;
            Vector3 up = mgc.transform.up;

            // pp is reassigned before each side so that the same corners as in ToObjModels are
            // used: 3 for front; 0 for back, left and down; 1 for right; 5 for up.
            Vector3 pp = vs[3];
            //最大距离向量和forward作余弦，返回最大距离
            float qian = GeometryHelper.GetPlaneToPointDestance(forward, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, forward) > 90) qian *= -1;
            //最小
            pp = vs[0];
            float hou = GeometryHelper.GetPlaneToPointDestance(forward, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, forward) > 90) hou *= -1;
            //右面最远点
            pp = vs[0];
            float left = GeometryHelper.GetPlaneToPointDestance(right, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, right) > 90) left *= -1;
            //左面最近点
            pp = vs[1];
            float _right = GeometryHelper.GetPlaneToPointDestance(right, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, right) > 90) _right *= -1;
            //上面最远
            pp = vs[5];
            float _up = GeometryHelper.GetPlaneToPointDestance(up, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, up) > 90) _up *= -1;
            //下面最近
            pp = vs[0];
            float down = GeometryHelper.GetPlaneToPointDestance(up, Vector3.zero, pp);
            if (GeometryHelper.Angle(pp, up) > 90) down *= -1;

            return new ObjModel(forward, right, up, new List<ModelGroupCtl> { mgc }, qian, hou, left, _right, _up, down);
        }
    }
}
