/*
 * Draws one sub-plate of a spell plate in the 2D editor as a filled quad, and passes bounds,
 * delete, mirror, copy and replace requests on to its SpellPlateSubMng. The data object is taken
 * once in the constructor from mng.info_sub.data_sub. InitInfo draws at zero offset, while
 * MoveDraw redraws the same quad shifted by two summed offsets. Every wrapper returns false, 0,
 * null or nothing when mng is null.
 */
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DSpellPlateSub : GLDrawObj2D
    {
        public SpellPlateSubMng mng { get; protected set; }
        public CSpellPlateSub data { get; protected set; }
        public GLDrawObj2DSpellPlateSub(EditorControl2D cam, SpellPlateSubMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null && this.mng.info_sub != null)
            {
                // data stays null when mng or info_sub is missing; GetPrtObjs then returns a
                // one-element list holding null.
                data = this.mng.info_sub.data_sub;
            }

            InitInfo();
        }

        /// <summary>
        /// Box selection tests against the same zoomed quad that InitInfo fills.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            return GetZoomJGGList2AtParent();
        }

        public override bool CheckCanMove()
        {
            // Sub-plates are always movable, with no check on mng or data.
            return true;
        }
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }
        public override Data.Common.DBase GetCDataObjsByData()
        {
            return data;
        }
        public List<Vector2> GetZoomJGGList2AtParent()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetZoomJGGList2AtParent();
        }
        public override void InitInfo()
        {
            InitInfo(Vector2.zero, Vector2.zero);
        }
        private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
        {
            Clear();
            // Drawing needs info and belong besides mng, so a manager without them yields an empty
            // drawing even if its polygon exists.
            if (mng == null || mng.info == null || mng.belong == null)
                return;
            var vs = mng.GetZoomJGGList2AtParent();
            if (vs == null)
                return;
            // Indices 0,1,2 and 0,2,3 split the first four polygon points into two triangles, so
            // vs needs at least four points. The two offsets are added, so (5,0) and (0,3) draw
            // the quad shifted by (5,3) mm.
            AddFill2D(vs, new List<int>() { 0, 1, 2, 0, 2, 3 },
                default_color: null,
                choose_color: GLDrawObjColorType.e_color_white_change,
                dpos_mm: new Vector2(dpos.x + dpos_xf.x, dpos.y + dpos_xf.y));
        }

        /// <summary>
        /// Only the drawing is offset. The manager is not changed, so calling InitInfo afterwards
        /// draws the quad back at its stored position.
        /// </summary>
        public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
        {
            InitInfo(dpos, dpos_xf);
        }

        /// <summary>
        /// The bounds return 0 when mng is null, which cannot be told apart from a real bound at 0.
        /// </summary>
        public float GetRectBLMinX()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetRectBLMinX();
        }
        public float GetRectBLMaxX()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetRectBLMaxX();
        }

        public float GetRectBLMinY()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetRectBLMinY();
        }
        public float GetRectBLMaxY()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetRectBLMaxY();
        }

        public bool Delete()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.Delete();
        }
        public void MirrorX()
        {
            if (mng == null)
            {
                return;
            }
            mng.MirrorX();
        }
        public void MirrorY()
        {
            if (mng == null)
            {
                return;
            }
            mng.MirrorY();
        }
        public void MirrorX(int center)
        {
            if (mng == null)
            {
                return;
            }
            mng.MirrorX(center);
        }
        public void MirrorY(int center)
        {
            if (mng == null)
            {
                return;
            }
            mng.MirrorY(center);
        }
        /// <summary>
        /// The offsets are passed to the manager as they are; the copy is created there and
        /// returned, or null without a manager.
        /// </summary>
        public CSpellPlateSub Copy(float d_bl_x, float d_bl_y)
        {
            if (mng == null)
            {
                return null;
            }
            return mng.Copy(d_bl_x, d_bl_y);
        }

        public void Replace(Data.SpellPlate.CSpellPlate data)
        {
            if (mng == null)
            {
                return;
            }
            mng.Replace(data);
        }
    }
}
