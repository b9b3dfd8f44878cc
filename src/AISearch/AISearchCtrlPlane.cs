/*
 * Configures tool suggestions for the plane editor and its three variants. The constructor
 * registers three tool tabs (cut, polygon, px) in preset_dic_items_tab and indexes every one of
 * those tools with AddDicKeyPresets. FindItemsAI only checks that the manager is a
 * PlaneEditorControlMng whose curent_control is a PlaneEditorControl2D, and returns the cleared
 * shared list in every case. FindAISearchKey returns null. The ceiling, ground and wall subclasses
 * add nothing beyond calling this constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AISearch
{
    public class AISearchCtrlPlane : AISearchCtrlBase
    {
        public AISearchCtrlPlane()
        {
            InitPreset();
        }
        private void InitPreset()
        {
            // Cleared before adding so Dictionary.Add does not throw if the dictionary already
            // holds these tab keys.
            preset_dic_items_tab.Clear();
            preset_dic_items_tab.Add(EditorTabType.e_plane_cut, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_plane_cut_line,
                AISearchCtrlType.e_plane_cut_rect,
                AISearchCtrlType.e_plane_cut_zdbx,
                AISearchCtrlType.e_plane_cut_offset,
                AISearchCtrlType.e_plane_cut_pianyi,
                AISearchCtrlType.e_plane_cut_h,
                AISearchCtrlType.e_plane_cut_v,
            });

            preset_dic_items_tab.Add(EditorTabType.e_plane_polygon, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_plane_polygon_rect,
                AISearchCtrlType.e_plane_polygon_ellipse,
                AISearchCtrlType.e_plane_polygon_wjx,
            });

            // The px tab mixes e_plane_px_line with the _px forms of the three polygon shapes.
            preset_dic_items_tab.Add(EditorTabType.e_plane_px, new List<AISearchCtrlType>()
            {
               AISearchCtrlType.e_plane_px_line,
               AISearchCtrlType.e_plane_polygon_rect_px,
               AISearchCtrlType.e_plane_polygon_ellipse_px,
               AISearchCtrlType.e_plane_polygon_wjx_px,
            });

            //增加索引
            dic_keys_preset.Clear();
            // One index call for each of the fourteen types in the three tabs above, in tab order.
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_line);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_rect);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_zdbx);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_offset);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_pianyi);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_h);
            AddDicKeyPresets(AISearchCtrlType.e_plane_cut_v);

            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_rect);
            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_ellipse);
            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_wjx);

            AddDicKeyPresets(AISearchCtrlType.e_plane_px_line);
            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_rect_px);
            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_ellipse_px);
            AddDicKeyPresets(AISearchCtrlType.e_plane_polygon_wjx_px);
        }

        /// <summary>
        /// Whichever branch runs, the result is the cleared temp_last_out_list. It is therefore
        /// always empty, and no priority step is applied.
        /// </summary>
        protected override List<AISearchCtrlType> FindItemsAI(EditorControlMng c)
        {
            PlaneEditorControlMng m = c as PlaneEditorControlMng;
            temp_last_out_list.Clear();
            if (m == null)
                return temp_last_out_list;
            var control = m.curent_control as PlaneEditorControl2D;
            if (control == null)
            {
                return temp_last_out_list;
            }
            return temp_last_out_list;
        }
        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }
    }
    /// <summary>
    /// 平面图-天花板
    /// </summary>
    public class AISearchCtrlPlaneCeiling : AISearchCtrlPlane
    {
        /// <summary>
        /// base() runs the plane constructor, so this variant gets the same presets and the same
        /// empty results.
        /// </summary>
        public AISearchCtrlPlaneCeiling() : base()
        {
        }
    }
    /// <summary>
    /// 平面图-地板
    /// </summary>
    public class AISearchCtrlPlaneGround : AISearchCtrlPlane
    {
        /// <summary>
        /// Inherits the plane presets and lookups unchanged through base().
        /// </summary>
        public AISearchCtrlPlaneGround() : base()
        {
        }
    }
    /// <summary>
    /// 平面图-墙板
    /// </summary>
    public class AISearchCtrlPlaneWall : AISearchCtrlPlane
    {
        /// <summary>
        /// Inherits the plane presets and lookups unchanged through base().
        /// </summary>
        public AISearchCtrlPlaneWall() : base()
        {
        }
    }
}
