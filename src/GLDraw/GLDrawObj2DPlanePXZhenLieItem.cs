/*
 * Draws one arranged item of a PX mesh's arrangement as a set of paths and forwards edits to that
 * item (offset, hide, rotate, angle, zoom) to its ZhenLieItemInfo. InitInfo is the only step that
 * rebuilds the drawing, and it runs once in the constructor. The setters change the item data
 * without redrawing, so InitInfo must be called afterwards to show the change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 根据数据画的2D图形，
    /// </summary>
    public class GLDrawObj2DPlanePXZhenLieItem : GLDrawObj2D, IGLDrawObj2DZhenLieItem
    {
        public NewPlaneCustomPXMesh target { get; protected set; }
        public Data.Common.DZhenLie zl { get; protected set; }
        public Data.Info.ZhenLieItemInfo data { get; protected set; }


        public GLDrawObj2DPlanePXZhenLieItem(EditorControl2D cam,
            Data.Common.DZhenLie zl,
            Data.Info.ZhenLieItemInfo data,NewPlaneCustomPXMesh target)
        {
            this.cam = cam;
            this.zl = zl;
            this.data = data;
            this.target = target;
            InitInfo();
        }

        /// <summary>
        /// Box selection uses every polygon of the item; null without data.
        /// </summary>
        public override List<List<Vector2>> GetKuangXuanBoundPaths()
        {
            if (data == null)
            {
                return null;
            }
            return data.polygon;
        }

        /// <summary>
        /// Identifies the item by its arrangement record and its index; null without data.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            if (data == null)
            {
                return null;
            }
            return new List<object>()
            {
                zl,
                data.index,
            };
        }

        public override void InitInfo()
        {
            Clear();
            if (data == null)
            {
                return;
            }
            if (data.polygon == null)
            {
                return;
            }

            // Polygons that are null or have fewer than two points are skipped, since a path needs
            // at least two points.
            for (int i = 0; i < data.polygon.Count; i++)
            {
                var poly = data.polygon[i];
                if (poly == null) continue;
                if (poly.Count < 2) continue;
                AddPathLine2D(poly, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_yellow255, 15, 8, null);
            }
        }

        /// <summary>
        /// Moves the item data only; the drawn paths stay where they are until InitInfo runs again.
        /// </summary>
        public void Move(Vector2 dpos)
        {
            if (data == null)
            {
                return;
            }
            data.Move(dpos);
        }

        public void SetHide(bool b_hide)
        {
            if (data == null)
            {
                return;
            }
            data.SetHide(b_hide);
        }

        public void SetDposX(int i)
        {
            if (data == null)
            {
                return;
            }
            data.SetDposX(i);
        }

        public void SetDposY(int i)
        {
            if (data == null)
            {
                return;
            }
            data.SetDposY(i);
        }

        public void Rotate()
        {
            if (data == null)
            {
                return;
            }
            data.Rotate();
        }

        public void SetAngel(int a)
        {
            if (data == null)
            {
                return;
            }
            data.Angel(a);
        }

        public void SetZoom(int z)
        {
            if (data == null)
            {
                return;
            }
            data.Zoom(z);
        }

        public bool GetHide()
        {
            if (data == null)
            {
                return false;
            }
            return data.GetHide();
        }

        public int GetDposX()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetDposX();
        }

        public int GetDposY()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetDposY();
        }

        public int GetAngel()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetAngel();
        }

        /// <summary>
        /// Without data the zoom reads as 100, while the other getters fall back to 0 or false.
        /// </summary>
        public int GetZoom()
        {
            if (data == null)
            {
                return 100;
            }
            return data.GetZoom();
        }
    }
}
