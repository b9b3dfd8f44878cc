/*
 * Draws one sub-plane of a PlaneMeshKit: the outline and quad fill of zoom_jgg_list2, then the
 * outlines of the kit's zdys_cut and zdys_close items, its pxs items and, recursively, every
 * nested kit in subs_kits. The constructor caches the area and the data record and draws once.
 * Replace forwards to the kit and leaves the drawing as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using Data.Common;

namespace DrawObjs
{
    public class CustomSubPlane2D : DrawObj2Dnew
    {
        public float area { get; protected set; }
        public PlaneMeshKit mng { get; protected set; }
        /// <summary>
        /// Read from mng.info.data in the constructor; this is the object GetPrtObjs returns.
        /// </summary>
        public CPlane data { get; protected set; }

        public CustomSubPlane2D(PlaneMeshKit mng)
        {
            this.mng = mng;
            if (this.mng != null)
            {
                // Area comes from the same list that InitInfo outlines and fills.
                area = GeometryHelper.GetArea(this.mng.zoom_jgg_list2);
                data = this.mng.info.data;
            }
            InitInfo();
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        /// <summary>
        /// Same checks as in CustomArea2D: false for a null group, transform or kit; otherwise the
        /// base overload compares the group's transform with the kit's.
        /// </summary>
        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            if (m == null)
            {
                return false;
            }

            if (m.transform == null)
            {
                return false;
            }

            if (mng == null)
            {
                return false;
            }

            if (CheckSelfOrChild(m.transform, mng.transform))
            {
                return true;
            }

            return false;
        }

        public override void InitInfo()
        {
            InitInfo(Vector2.zero, Vector2.zero);
        }

        /// <summary>
        /// dpos and dpos_xf are added together and used as a single offset for every shape drawn
        /// here.
        /// </summary>
        private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
        {
            Clear();

            if (mng == null)
            {
                return;
            }

            var list = mng.zoom_jgg_list2;
            if (list != null)
            {
                AddPolygonLine(list, DrawColorType.color_blue222, DrawColorType.color_black222, null, 4, 0, dpos + dpos_xf);
                // The fixed indices 0,1,2 and 0,2,3 split the first four points into two
                // triangles, so the fill covers only a four-point outline; points 0,1,2,3 give
                // triangles 0-1-2 and 0-2-3.
                AddFill(list, new List<int>() { 0, 1, 2, 0, 2, 3 }, DrawColorType.color_white_change_a, null, true, 0, dpos + dpos_xf);
                // Outlines of the parts inside the kit are drawn after the fill, with the same
                // width of 4 and the same offset.
                DrawKitOutLine(mng, 4, dpos + dpos_xf);
            }
        }

        /// <summary>
        /// Draws every part collection of the kit in the same colours and width, skipping null
        /// items and items with missing info, then recurses into subs_kits so nested kits are drawn
        /// at any depth.
        /// </summary>
        private void DrawKitOutLine(PlaneMeshKit kit, int w_draw_sp, Vector2 dpos)
        {
            if (kit == null)
            {
                return;
            }

            //柱
            if (kit.zdys_cut != null)
            {
                for (int i = 0; i < kit.zdys_cut.Count; i++)
                {
                    if (kit.zdys_cut[i] == null)
                    {
                        continue;
                    }

                    if (kit.zdys_cut[i].info == null)
                    {
                        continue;
                    }

                    if (kit.zdys_cut[i].info.zoom_jgg_outs == null)
                    {
                        continue;
                    }

                    AddPolygonLine(kit.zdys_cut[i].info.zoom_jgg_outs, DrawColorType.color_blue90, DrawColorType.color_black20, null, w_draw_sp, 0, dpos);
                }
            }

            //关门线
            if (kit.zdys_close != null)
            {
                for (int i = 0; i < kit.zdys_close.Count; i++)
                {
                    if (kit.zdys_close[i] == null)
                    {
                        continue;
                    }

                    if (kit.zdys_close[i].info == null)
                    {
                        continue;
                    }

                    if (kit.zdys_close[i].info.lineinfo == null || kit.zdys_close[i].info.lineinfo.zoom_jgg_outs_zl == null)
                    {
                        continue;
                    }

                    // Guards check lineinfo.zoom_jgg_outs_zl, which is the list read below.
                    for (int j = 0; j < kit.zdys_close[i].info.lineinfo.zoom_jgg_outs_zl.Count; j++)
                    {
                        AddPolygonLine(kit.zdys_close[i].info.lineinfo.zoom_jgg_outs_zl[j], DrawColorType.color_blue90, DrawColorType.color_black20, null, w_draw_sp, 0, dpos);
                    }
                }
            }

            //飘窗
            if (kit.pxs != null)
            {
                for (int i = 0; i < kit.pxs.Count; i++)
                {
                    if (kit.pxs[i] == null)
                    {
                        continue;
                    }

                    if (kit.pxs[i].info == null)
                    {
                        continue;
                    }

                    if (kit.pxs[i].info.lineinfo == null)
                    {
                        continue;
                    }

                    if (kit.pxs[i].info.lineinfo.zoom_jgg_dic_paths2_zl == null)
                    {
                        continue;
                    }

                    // Open-line bay window paths are drawn as open paths; all other kinds close
                    // each path into a polygon.
                    bool line_is_open = kit.pxs[i].info.lineinfo is PlaneCustomPXOpenLineInfo;
                    // Every path list in the dictionary is drawn; the keys are not used.
                    foreach (var kv in kit.pxs[i].info.lineinfo.zoom_jgg_dic_paths2_zl)
                    {
                        var paths = kv.Value;
                        if (paths != null)
                        {
                            for (int j = 0; j < paths.Count; j++)
                            {
                                if (line_is_open)
                                {
                                    AddPathLine(paths[j], DrawColorType.color_blue90, DrawColorType.color_black20, null, w_draw_sp, 0, dpos);
                                }
                                else
                                {
                                    AddPolygonLine(paths[j], DrawColorType.color_blue90, DrawColorType.color_black20, null, w_draw_sp, 0, dpos);
                                }
                            }
                        }

                    }
                }
            }

            //吊顶
            if (kit.subs_kits != null)
            {
                for (int i = 0; i < kit.subs_kits.Count; i++)
                {
                    if (kit.subs_kits[i] == null)
                    {
                        continue;
                    }

                    DrawKitOutLine(kit.subs_kits[i], w_draw_sp, dpos);
                }
            }
        }

        /// <summary>
        /// The kit handles the replacement; nothing is redrawn here, so InitInfo must be called for
        /// the drawing to change.
        /// </summary>
        public void Replace(CPlaneSub data)
        {
            if (mng == null)
            {
                return;
            }

            mng.Replace(data);
        }
    }
}
