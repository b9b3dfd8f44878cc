/*
 * Wraps one item of an array layout, the ZhenLieItemInfo held in data, as a selectable 2D drawing.
 * InitInfo turns each of the item's polygons into a triangulated fill plus an outline, and the
 * box-select shape comes from the same polygon list. Every getter and setter checks data for null
 * and then forwards to it, so offsets, hiding, angle and zoom are held by data rather than by this
 * object. GetKit reaches the NewPlaneMeshKit through target, and GetPrtObjs pairs the shared
 * DZhenLie with the item index.
 */
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.Info;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 单个 2D 对象 阵列项
    /// </summary>
    public class GLDrawObj2DPlaneAreaZhenLieItem : GLDrawObj2D, IGLDrawObj2DZhenLieItem
    {
        public NewCustomCloseLineAreaMesh target { get; protected set; }

        public DZhenLie zl { get; protected set; }
        public ZhenLieItemInfo data { get; protected set; }

        public GLDrawObj2DPlaneAreaZhenLieItem(EditorControl2D cam,
                                               DZhenLie zl,
                                               ZhenLieItemInfo data,
                                               NewCustomCloseLineAreaMesh target)
        {
            this.cam = cam;
            this.zl = zl;
            this.data = data;
            this.target = target;
            // The constructor draws at once, so cam, zl, data and target are all assigned before
            // InitInfo reads data.
            InitInfo();
        }

        public override List<List<Vector2>> GetKuangXuanBoundPolygons()
        {
            if (data == null) return null;
            return data.polygon;
        }

        public NewPlaneMeshKit GetKit()
        {
            if (target == null) return null;
            // The kit is found through target's FindMngByParents, so an item built without a
            // target has no kit and returns null here.
            return target.FindMngByParents<NewPlaneMeshKit>();
        }

        public override List<object> GetPrtObjs()
        {
            if (data == null) return null;
            // The identity of an item is the shared array settings plus its own index, so two
            // items of the same array differ only by index.
            return new List<object>()
            {
                zl,
                // 此时也要记录索引位置，尤其是多个阵列项的情况下
                data.index
            };
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            // Clear runs before the null checks, so an item whose data or polygon list is missing
            // ends up with nothing added after it.
            Clear();
            if (data == null) return;
            if (data.polygon == null) return;

            // 1-1.线条
            for (int i = 0; i < data.polygon.Count; i++)
            {
                List<Vector2> polygon = data.polygon[i];
                if (polygon == null) continue;
                // A ring with fewer than three points cannot enclose an area, so it is skipped
                // rather than triangulated.
                if (polygon.Count < 3) continue;
                //p2t包中的区域分配函数
                //参数一：多边形路径
                //参数二：需要挖除的洞
                TriangleInfo trangles = P2tHelper.GetTriangles(polygon, new List<List<Vector2>>(), 1f);

                if (trangles == null) continue;
                if (trangles.triangles == null) continue;
                // Fewer than three triangle entries cannot form one triangle, so such a polygon
                // gets neither a fill nor an outline.
                if (trangles.triangles.Count < 3) continue;
                if (trangles.points == null) continue;
                if (trangles.points.Count <= 0) continue;
                //面上实心的绘制
                AddFill2D(trangles.points, 
                trangles.triangles,
                null,//默认的颜色
                GLDrawObjColorType.e_color_white_change);
                //线路绘制
                AddPolygonLine2D(polygon, 
                GLDrawObjColorType.e_color_black100, 
                GLDrawObjColorType.e_color_yellow255, 15, 8);
            }
        }
        public void Move(Vector2 dpos)
        {
            if (data == null) return;
            //移动阵列的偏移量
            data.Move(dpos);
        }

        public void SetHide(bool b_hide)
        {
            if (data == null) return;
            data.SetHide(b_hide);
        }

        public void SetDposX(int i)
        {
            if (data == null) return;
            data.SetDposX(i);
        }

        public void SetDposY(int i)
        {
            if (data == null) return;
            data.SetDposY(i);
        }

        public void Rotate()
        {
            if (data == null) return;
            data.Rotate();
        }

        public void SetAngel(int a)
        {
            if (data == null) return;
            data.Angel(a);
        }

        public void SetZoom(int z)
        {
            if (data == null) return;
            data.Zoom(z);
        }

        public bool GetHide()
        {
            if (data == null) return false;
            return data.GetHide();
        }

        public int GetDposX()
        {
            if (data == null) return 0;
            return data.GetDposX();
        }

        public int GetDposY()
        {
            if (data == null) return 0;
            return data.GetDposY();
        }

        public int GetAngel()
        {
            if (data == null) return 0;
            return data.GetAngel();
        }

        public int GetZoom()
        {
            // Zoom falls back to 100 while the other getters fall back to 0 or false, so a missing
            // item reads as unscaled.
            if (data == null) return 100;
            return data.GetZoom();
        }
    }
}
