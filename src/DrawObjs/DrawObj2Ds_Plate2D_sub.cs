/*
 * Draws a whole plate as one filled polygon with holes, and provides a base for drawing hole
 * polygons as triangulated fills with an outline. Plate2D reads the outline and hole polygons from
 * its manager's info on each InitInfo, and forwards size, thickness and UV edits to the manager.
 * PlateHoleBase.DrawPolygon passes a polygon through ClipperHelper and triangulates each result
 * with P2tHelper. If triangulation yields no points, it retries once with the offset step, then
 * adds an outline drawn from the unmodified input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    // 一个整体的绘制件 
    public class Plate2D : DrawObj2Dnew
    {
        /// <summary>
        /// info is cached from mng at construction and used by GetPrtObjs, while InitInfo reads
        /// mng.info afresh each time.
        /// </summary>
        public PlateMng mng { get; protected set; }

        public PlateInfo info { get; protected set; }
        public Plate2D(PlateMng mng)
        {
            this.mng = mng;
            if(this.mng != null)
            {
                info = this.mng.info;
            }
            InitInfo();
        }

        // 测试
        public override List<object> GetPrtObjs()
        {
            if (info == null)
            {
                return null;
            }

            return new List<object> { info.data };
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();

            if (mng == null || mng.info == null)
            {
                return;
            }

            // 由对应的外框  绘制out板材
            
            List<List<Vector2>> holes = new List<List<Vector2>>();

            // Each non-null hole adds all the polygons in its polygon list; null holes are
            // skipped.
            for (int i = 0; i < mng.info.holes.Count; ++i)
            {
                if (mng.info.holes[i] != null)
                {
                    holes.AddRange(mng.info.holes[i].polygon);
                }
            }

            // The outline old_pol and all hole polygons form a single shape, used both for
            // hit-testing and for the chosen colour.
            var chooseFill = new OrthographicPolygon(mng.info.old_pol, holes, 10000);
            rayobj.AddRay(chooseFill);
            rayobj.AddChoose(DrawColorType.color_white_change_a, chooseFill);
        }

        /// <summary>
        /// The size edits return the manager's result and do not redraw this object.
        /// </summary>
        public bool SetLenth(int v)
        {
            if(mng == null)
            {
                return false;
            }

            return mng.SetLenth(v);
        }

        public bool SetWidth(int v)
        {
            if(mng == null)
            {
                return false;
            }

            return mng.SetWidth(v);
        }

        public bool SetThickness(int v)
        {
            if(mng == null)
            {
                return false;
            }

            return mng.SetThickness(v);
        }

        public void RoateUV()
        {
            if(mng == null)
            {
                return;
            }

            mng.RoateUV();
        }
    }

    // 一个孔  是 Hole2D 的一个子组件   Hole2D 是一个完整功能的孔 附加了 线段 包围
    // 即 两条线段 绘制 两个面积的polygon 即两个板材  Hole2D 自带板材的功能
    // 而这个 PlateHoleBase 是板材的功能
    public class PlateHoleBase : DrawObj2Dnew
    {
        public float area { get; protected set; } // 这个属性暂时没使用


        protected void SetInfo(float area)
        {
            this.area = area;
        }


        // 绘制一个多边形 polygon 即一个孔
        // 根据情况 判断是否需要 缩进一点点
        // 如果需要缩进 就直接缩进
        protected void DrawPolygon(List<Vector2> pol, bool b_offset = false)
        {
            // Fewer than three points cannot enclose an area, so nothing is drawn, not even the
            // outline.
            if(pol == null || pol.Count < 3)
            {
                return;
            }

            // The single polygon is united with itself through ClipperHelper. The result is a
            // list, and each entry is triangulated separately below.
            List<List<Vector2>> solution = new List<List<Vector2>>() { pol };
            solution = ClipperHelper.Union(solution, solution);

            if (b_offset)
            {
                solution = ClipperHelper.Offset(solution, -1, 1f);
            }

            // 需绘制三种孔  A  正常 B  零件重合 C  内孔 border

            // 下面的内容有不断调试 直接堆出来的东西

            // 绘制 孔内部
            List<OrthographicFill> pols = new List<OrthographicFill>();
            for (int i = 0; i < solution.Count; i++)
            {
                List<Vector2> pol_i = solution[i];

                if (pol_i == null || pol_i.Count < 3)
                {
                    continue;
                }

                // 利用 三角剖分 获得 三角形
                TriangleInfo info = P2tHelper.GetTriangles(pol_i, null);
                if(info == null)
                {
                    continue;
                }

                // 不可预料的bug 竟然点的数量是0 ???
                // 强行把范围扩大一点点
                if(info.points.Count == 0 && !b_offset)
                {
                    DrawPolygon(pol, true);
                    return;
                }   

                OrthographicFill p11 = new OrthographicFill(info.points, info.triangles, 10000);
                pols.Add(p11);
            }

            for(int i = 0; i < pols.Count; ++i)
            {
                rayobj.AddRay(pols[i]);
                rayobj.AddChoose(DrawColorType.color_white_change_a, pols[i]);
            }

            //  绘制内外线
            // 障眼法部分
            List<List<Vector2>> pols_line = new List<List<Vector2>>();
            // The outline uses the original pol, not the clipped or offset result, and is closed
            // by repeating its first point; a triangle a,b,c becomes a,b,c,a.
            var pol1 = new List<Vector2>();
            pol1.AddRange(pol);
            pol1.Add(pol1[0]);
            
            pols_line.Add(pol1);
            

            // The outline is not a ray, so only the fills take hits.
            OrthographicFillLine p1 = new OrthographicFillLine(pols_line, 10000);

            rayobj.AddChoose(DrawColorType.color_yellow222, p1);
            rayobj.AddDefault(DrawColorType.color_blue222, p1);
        }

        // 绘制多个多边形
        protected void DrawPolygon(List<List<Vector2>> pol)
        {
            // Each polygon is drawn separately without the offset; null or too-short entries are
            // skipped by the single-polygon overload.
            if (pol == null)
            {
                return;
            }

            for (int i = 0; i < pol.Count; ++i)
            {
                DrawPolygon(pol[i], false);
            }
        }


        public PlateHoleBase()
        {
        }
    }
}
