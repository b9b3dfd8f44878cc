/*
 * Draws a custom board in the 2D editor view from a NewPlaneMeshKit manager, and forwards
 * selection, mirroring, rotation and deletion requests to it. The constructor stores the camera
 * and manager, takes the manager's CPlaneSub data, then InitInfo clears and draws the outline with
 * a triangulated fill. Every outline comes from the manager's 3D template outline, converted to 2D
 * by the kit the manager belongs to. Every GetPolygon overload ends in the List<Vector3> one, so a
 * board with no owning kit has no polygon and draws nothing. The multi-selection centre and size
 * gather the outlines of every board in a list and scale them to metres.
 */
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

namespace GLDraw
{

    /// <summary>
    /// 自定义板子
    /// </summary>
    public class GLDrawObj2DPlaneSub : GLDrawObj2D, IGLMirrorRoate
    {
        /// <summary>
        /// May be null; every method that uses it checks first and returns null or does nothing.
        /// </summary>
        public NewPlaneMeshKit mng {get; protected set; }
        /// <summary>
        /// Set only in the constructor and stays null when no manager is given.
        /// </summary>
        public CPlaneSub data { get; protected set; }
        public GLDrawObj2DPlaneSub(EditorControl2D cam, NewPlaneMeshKit mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                this.data = this.mng.GetDataRef<CPlaneSub>();
            }
            // Runs after mng is assigned because drawing reads the manager's outline; with a null
            // manager the object is only cleared.
            InitInfo();
        }

        /// <summary>
        /// Works on the whole list, not on this instance. Items that are not boards, or have no
        /// manager, outline or owning kit, add no points, and null is returned when no points
        /// remain.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<Vector2> pts = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var x = list[i] as GLDrawObj2DPlaneSub;
                if (x == null || x.mng == null)
                    continue;
                var tmp = x.mng.GetTemplateOuts3();
                if (tmp == null || tmp.Count == 0)
                    continue;
                var temp = x.GetBelongKit();
                if (temp == null)
                    continue;
                var v = temp.Vector3ToVector2(tmp);
                if (v != null)
                {
                    pts.AddRange(v);
                }
            }
            if (pts.Count == 0)
                return null;
            // Each item's outline is converted with the item's own owning kit.
            // Coordinates are divided by 1000 for metres, so a centre at 2500 becomes 2.5.
            var pt = GeometryHelper.GetCenter(pts) / 1000f; // m
            pts.Clear();
            pts = null;
            return pt;
        }

        /// <summary>
        /// Same gathering as GetObjCenterM2, but returns the width and height of the bounds of all
        /// points.
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<Vector2> pts = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var x = list[i] as GLDrawObj2DPlaneSub;
                if (x == null || x.mng == null)
                    continue;
                var tmp = x.mng.GetTemplateOuts3();
                if (tmp == null || tmp.Count == 0)
                    continue;
                // Conversion uses each item's own owning kit, as in the centre
                // calculation.
                var temp = x.GetBelongKit();
                if (temp == null)
                    continue;
                var v = temp.Vector3ToVector2(tmp);
                if (v != null)
                {
                    pts.AddRange(v);
                }
            }
            if (pts.Count == 0)
                return null;
            // For example, bounds of 3000 by 1200 give (3, 1.2).
            var pt = GeometryHelper.GetBoundsSize(pts) / 1000f; // m
            pts.Clear();
            pts = null;
            return pt;
        }

        /// <summary>
        /// The kit the manager belongs to, which does the 3D to 2D conversion for all GetPolygon
        /// overloads.
        /// </summary>
        public NewPlaneMeshKit GetBelongKit()
        {
            if (this.mng == null)
                return null;
            return this.mng.GetBelong<NewPlaneMeshKit>();
        }

        /// <summary>
        /// Area of the converted 2D outline.
        /// </summary>
        public float GetBoundsArea()
        {
            return GeometryHelper.GetArea(this.GetPolygon());
        }

        public NewPlaneMeshKit IGetKit()
        {
            return GetBelongKit();
        }

        public bool ICheckCanMirrorRotate()
        {
            return true;
        }

        /// <summary>
        /// Creates the list when the caller passes null, so the caller always gets a list back; a
        /// board with no outline adds nothing.
        /// </summary>
        public void IAddPoints(ref List<Vector2> points)
        {
            if (points == null)
                points = new List<Vector2>();
            var list = GetPolygon();
            if (list != null)
                points.AddRange(list);
        }

        /// <summary>
        /// The argument c is not used; the manager mirrors itself.
        /// </summary>
        public void IMirrorX(int c)
        {
            if (this.mng == null)
                return;
            this.mng.MirrorX();
        }

        public void IMirrorY(int c)
        {
            if (this.mng == null)
                return;
            this.mng.MirrorY();
        }

        /// <summary>
        /// The centre c is not used; the manager rotates itself with true as its argument.
        /// </summary>
        public void IRotate(Vector2 c)
        {
            if (this.mng == null)
                return;
            this.mng.Rotate(true);
        }

        /// <summary>
        /// Box selection tests against the same outline that is drawn.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            return GetPolygon();
        }

        public override bool CheckCanMove()
        {
            return true;
        }

        // 获得关联data
        public override List<object> GetPrtObjs()
        {
            // A single-element list holding the data reference, which is null when there is no
            // manager.
            return new List<object>(){
                this.data
            };
        }

        /// <summary>
        /// 获取模板的外部轮廓
        /// </summary>
        /// <returns></returns>
        public List<Vector2> GetPolygon()
        {
            if (this.mng == null)
                return null;
            var wp = this.mng.GetTemplateOuts3();
            if (wp == null)
                return null;
            return GetPolygon(wp);
        }

        public List<Vector2> GetPolygon(NewPlaneMeshKit kit)
        {
            if (kit == null)
                return null;
            var wp = kit.GetTemplateOuts3();
            if (wp == null)
                return null;
            return GetPolygon(wp);
        }

        public List<Vector2> GetPolygon(NewCustomPlaneMesh target)
        {
            if (target == null)
                return null;
            var wp = target.GetTemplateOuts3();
            if (wp == null)
                return null;
            return GetPolygon(wp);
        }

        /// <summary>
        /// Shared end point of the other overloads; returns null when the outline or the owning kit
        /// is missing.
        /// </summary>
        public List<Vector2> GetPolygon(List<Vector3> pol3)
        {
            if (pol3 == null)
                return null;
            var kit = this.GetBelongKit();
            if (kit == null)
                return null;
            return kit.Vector3ToVector2(pol3);
        }

        public override void InitInfo()
        {
            // Clearing first means a second call redraws the board instead of adding a second copy
            // of its shapes.
            Clear();
            // Always requests the fill for picking and passes 6 as w_draw_sp.
            DarwKit(this.mng, true, 6);
        }

        /// <summary>
        /// 画板子
        /// </summary>
        /// <param name="kit"></param>
        /// <param name="b_ray">是否需要射线拾取面</param>
        private void DarwKit(NewPlaneMeshKit kit, bool b_ray, int w_draw_sp)
        {
            if (kit == null)
                return;
            DarwKit(GetPolygon(kit), b_ray, w_draw_sp);
        }

        private void DarwKit(List<Vector2> pol, bool b_ray, int w_draw_sp)
        {
            if (pol == null)
                return;
            // The outline is drawn before and whether or not the fill is added.
            AddPolygonLine2D(
              pol,
              GLDrawObjColorType.e_color_black200,
              GLDrawObjColorType.e_color_white_255_128_64_change,
              null,
              w_draw_sp,
              null
            );
            if (b_ray)
            {
                // Triangulates the outline so the interior can be filled and picked; if
                // triangulation gives null, only the outline is drawn.
                var tri = P2tHelper.GetTriangles(pol, null, 1f);
                if (tri != null)
                {
                    AddFill2D(
                      tri.points,
                      tri.triangles,
                      null,
                      null,
                      true,
                      null
                    );
                }
            }
        }

        /// <summary>
        /// Virtual so derived boards can change deletion; here it only forwards to the manager and
        /// does nothing without one.
        /// </summary>
        public virtual void Delete()
        {
            if (this.mng == null)
                return;
            this.mng.Delete();
        }
    }
}
