/*
 * Draws one item of a DZhenLie array from its ZhenLieItemInfo and forwards per-item edits to that
 * info: move, hide, offsets, rotate, angle and zoom. InitInfo clears the shared lists, then draws
 * the item's polygons either through DrawPolygon or as path lines, as chosen by b_polygon in the
 * constructor. The edit methods do not call InitInfo, and the getters return fixed fallbacks when
 * there is no data.
 */
using Data.Common;
using Data.Info;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    /// <summary>
    /// 活具-阵列单项绘图
    /// </summary>
    public class PlateHoleZhenLieItem2D : PlateHoleBase
    {
        public DZhenLie zl { get; protected set; }

        public ZhenLieItemInfo data { get; protected set; }

        /// <summary>
        /// Set only in the constructor. True sends the polygons to DrawPolygon; false draws each
        /// one as a yellow and black path line.
        /// </summary>
        public bool b_polygon { get; protected set; }

        /// <summary>
        /// Unlike the hole drawings, no SetInfo call is made; InitInfo runs straight away.
        /// </summary>
        public PlateHoleZhenLieItem2D(DZhenLie zl, ZhenLieItemInfo data, bool b_polygon = true)
        {
            this.zl = zl;
            this.data = data;
            this.b_polygon = b_polygon;

            InitInfo();
        }

        /// <summary>
        /// Identifies the item by its parent array and index instead of by a single data object.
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
                data.index
            };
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

            Clear();

            if (data == null || data.polygon == null)
            {
                return;
            }

            if (b_polygon)
            {
                DrawPolygon(data.polygon);
            }
            else
            {
                // Path mode skips null entries. Polygon mode passes the whole list to DrawPolygon
                // unchanged.
                for (int i = 0; i < data.polygon.Count; i++)
                {
                    if (data.polygon[i] != null)
                    {
                        AddPathLine(data.polygon[i], DrawColorType.color_yellow222, DrawColorType.color_black100, 15, 8);
                    }
                }
            }
        }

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

        public void Angel(int a)
        {
            if (data == null)
            {
                return;
            }
            data.Angel(a);
        }

        public void Zoom(int z)
        {
            if (data == null)
            {
                return;
            }
            data.Zoom(z);
        }

        /// <summary>
        /// Without data, the getters fall back to not hidden, zero offsets, zero angle and a zoom
        /// of 100.
        /// </summary>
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
