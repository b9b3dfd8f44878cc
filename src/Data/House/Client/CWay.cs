/*
 * Holds texture placement: a UV start point, a rotation, separate U and V zoom factors, and an
 * optional jigsaw pattern with its gap material. Setters return true only when the stored value
 * actually changes, so callers can skip needless updates. Any jigsaw setter creates the jigsaw on
 * first use through GetCreateJigsaw, and ClearJigsaw drops it again; while it is absent, the
 * jigsaw getters give 0, an empty string or null. The mirror, rotate and template-refit methods
 * move the start point, and the refit can also recompute the zoom factors from a product's size.
 */
using Data.Common;
using BelraDor;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CWay : DBase
    {
        public CJigsaw jigsaw;
        public float rotate;
        public float u_start;
        public float v_start;
        /// <summary>
        /// A zoom of 1 on both axes means no scaling; any other value makes CheckIsZoom return
        /// true.
        /// </summary>
        public float u_zoom = 1;
        public float v_zoom = 1;

        public CWay() { }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (jigsaw != null) jigsaw.GetTextureIDs(ref ids);
        }

        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);

            if (jigsaw != null) jigsaw.GetComponentIDs(ref ids);
        }

        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);

            if (jigsaw != null) jigsaw.ReplaceID(oldid, newid);
        }

        /// <summary>
        /// Creates the jigsaw lazily and always returns a non-null instance, so calling any jigsaw
        /// setter, even with an unchanged value, leaves a jigsaw in place.
        /// </summary>
        public CJigsaw GetCreateJigsaw()
        {
            if (jigsaw == null)
                jigsaw = new CJigsaw();

            return jigsaw;
        }

        public int GetJigsawType()
        {
            if (jigsaw == null) return 0;

            return jigsaw.GetJigsawType();
        }
        public string GetJigsawPar()
        {
            if (jigsaw == null) return "";

            return jigsaw.GetJigsawPar();
        }

        public long? GetGapProductTextureID()
        {
            if (jigsaw == null) return null;

            return jigsaw.GetGapProductTextureID();
        }
        public string GetGapProductMaterialName()
        {
            if (jigsaw == null) return string.Empty;

            return jigsaw.GetGapProductMaterialName();
        }

        public float GetRoatate()
        {
            return rotate;
        }
        public float GetStartU()
        {
            return u_start;
        }
        public float GetStartV()
        {
            return v_start;
        }
        public float GetZoomU()
        {
            return u_zoom;
        }
        public float GetZoomV()
        {
            return v_zoom;
        }

        public Vector2 GetStartUV()
        {
            return new Vector2(GetStartU(), GetStartV());
        }



        public bool CheckIsJigsaw()
        {
            if (jigsaw == null) return false;
            return jigsaw.CheckIsJigsaw();
        }

        /// <summary>
        /// Uses exact float comparison, so a zoom computed as 0.9999 counts as zoomed.
        /// </summary>
        public bool CheckIsZoom()
        {
            if (u_zoom != 1 || v_zoom != 1) return true;
            return false;
        }

        public bool SetJigsawType(int v)
        {
            var jg = GetCreateJigsaw();
            if (jg == null) return false;
            return jg.SetJigsawType(v);
        }

        public bool SetJigsawPar(string s)
        {
            var jg = GetCreateJigsaw();
            if (jg == null) return false;
            return jg.SetJigsawPar(s);
        }

        public bool SetGapProduct(long p_id, string mat_name)
        {
            var jg = GetCreateJigsaw();
            if (jg == null) return false;
            return jg.SetGapProduct(p_id, mat_name);
        }

        public bool SetGapTextureID(long tid)
        {
            var jg = GetCreateJigsaw();
            if (jg == null) return false;
            return jg.SetGapTextureID(tid);
        }
        public bool SetGapMaterialName(string mat_name)
        {
            var jg = GetCreateJigsaw();
            if (jg == null) return false;
            return jg.SetGapMaterialName(mat_name);
        }

        /// <summary>
        /// Returns false without writing when the value is equal, so true means something changed.
        /// </summary>
        public bool SetRoatate(float v)
        {
            if (rotate == v) return false;
            rotate = v;
            return true;
        }
        public bool SetStartU(float v)
        {
            if (u_start == v) return false;
            u_start = v;
            return true;
        }
        public bool SetStartV(float v)
        {
            if (v_start == v) return false;
            v_start = v;
            return true;
        }

        /// <summary>
        /// Both setters run before the OR, so U and V are each updated. The result is true if
        /// either changed; for example, going from (5,7) to (5,9) gives false then true, so the
        /// result is true.
        /// </summary>
        public bool SetStartUV(Vector2 v)
        {
            var v1 = SetStartU(v.x);
            var v2 = SetStartV(v.y);
            return v1 || v2;
        }

        public bool SetZoomU(float v)
        {
            if (u_zoom == v) return false;
            u_zoom = v;
            return true;
        }
        public bool SetZoomV(float v)
        {
            if (v_zoom == v) return false;
            v_zoom = v;
            return true;
        }

        /// <summary>
        /// Adds the angle and then normalizes the sum with GeometryHelper.TakeAngle, whereas
        /// SetRoatate stores its value exactly as given.
        /// </summary>
        public void AddValueRotate(int angle)
        {
            rotate += angle;
            rotate = GeometryHelper.TakeAngle(rotate);
        }

        /// <summary>
        /// Returns false when there was no jigsaw, so true means one was removed.
        /// </summary>
        public bool ClearJigsaw()
        {
            if (jigsaw == null) return false;
            jigsaw = null;             // 清空
            return true;
        }

        //计算镜像U
        public void MirrorXUV(int center)
        {
            // Mirrors only the start point; rotate and the zoom factors stay as they were.
            var uv1 = GetStartUV();
            var uv11 = P2.MirrorX(uv1, center);
            SetStartUV(uv11);
        }

        //计算镜像V
        public void MirrorYUV(int center)
        {
            var uv1 = GetStartUV();
            var uv11 = P2.MirrorY(uv1, center);
            SetStartUV(uv11);
        }
        //计算旋转
        public void RotateUV(DProduct mainp, Vector2 c, int angle)
        {
            // Rotates the start point about c, while the rotate field itself is left unchanged.
            var uv1 = GetStartUV();
            var uv11 = P2.Rotate(uv1, c, angle);
            SetStartUV(uv11);
        }
        //归属调整
        public void DoTransformDataUV(DJGG jgg, DProduct mainp,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {

            // Keeps the start point from before the mapping, because the tile edges for the zoom
            // refit are built from it.
            var uv_old = GetStartUV();
            var uv1 = DJGG.DoTransformData(jgg, uv_old, template_minx, template_maxx, template_miny, template_maxy,
                                                 new_minx, new_maxx, new_miny, new_maxy);

            SetStartUV(uv1);

            // Without a product the start point is still mapped, but the zoom factors are left as
            // they were.
            if (mainp == null) return;

            // Only a zoomed (filled) texture is refitted, by mapping one tile edge through the same
            // transform; at zoom 1 the texture keeps its own tile size. Example: tile width 600 at
            // zoom 2 along rotate 0 gives an edge 1200 long; if the refit stretches x by 1.5 the
            // mapped edge is 1800 long, so u_zoom becomes 1800 / 600 = 3.
            if (CheckIsZoom())
            {//计算缩放比
                // Takes the tile size from the config entry for the product's p_id; a missing
                // entry or a zero width or height stops here, which also avoids dividing by zero
                // below.
                var p_info = ConfigDataManger.Instance.GetLocalComponentDicForID(mainp.p_id);
                if (p_info == null) return;
                var width = p_info.width;
                var height = p_info.height;
                if (width == 0 || height == 0) return;

                // Points nr_u along the texture's U direction at angle rotate and makes nr_v that
                // direction turned by 90, so each edge follows one texture axis.
                Vector2 Nright = Vector2.right;
                var nr_u = GeometryHelper.Rotate(Nright, this.rotate);
                var nr_v = GeometryHelper.Rotate(Nright, this.rotate + 90f);
                var nv_u2 = uv_old + nr_u.normalized * width * GetZoomU();
                var nv_v2 = uv_old + nr_v.normalized * height * GetZoomV();
                var nv_u22 = DJGG.DoTransformData(jgg, nv_u2, template_minx, template_maxx, template_miny, template_maxy,
                                                 new_minx, new_maxx, new_miny, new_maxy);

                var nv_v22 = DJGG.DoTransformData(jgg, nv_v2, template_minx, template_maxx, template_miny, template_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy);

                // Measures from the mapped start uv1, not from uv_old, so the new zoom is the
                // mapped edge length divided by the raw tile size.
                var u_zoom = Vector2.Distance(uv1, nv_u22) / width;
                var v_zoom = Vector2.Distance(uv1, nv_v22) / height;

                SetZoomU(u_zoom);
                SetZoomV(v_zoom);
            }



        }

    }
}
