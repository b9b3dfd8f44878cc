/*
 * Board editor variant of the command finder. Its constructor fills the per-tab presets for the
 * free-draw and polygon tabs and registers the same commands in the keyword table that search
 * uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace AISearch
{
    public class AISearchCtrlBoard: AISearchCtrlBase
    {
        public AISearchCtrlBoard()
        {
            // Presets must exist before any FindItems call, so they are built here.
            InitPreset();
        }

        void InitPreset()
        {
            // Dictionary.Add throws on an existing key, so each table is cleared before it is
            // filled.
            preset_dic_items_tab.Clear();

            //draw
            preset_dic_items_tab.Add(EditorTabType.e_board_draw_free,
                new List<AISearchCtrlType>
                {
                    AISearchCtrlType.e_board_draw_line,
                    AISearchCtrlType.e_board_draw_rect,
                    AISearchCtrlType.e_board_draw_zdbx,
                    AISearchCtrlType.e_board_auto_tex,
                }
                );

            preset_dic_items_tab.Add(EditorTabType.e_board_draw_polygon,
                new List<AISearchCtrlType>
                {
                    AISearchCtrlType.e_board_polygon_rect,
                    AISearchCtrlType.e_board_polygon_ellipse,
                    AISearchCtrlType.e_board_polygon_wjx,
                }
                );

            dic_keys_preset.Clear();
            AddDicKeyPresets(AISearchCtrlType.e_board_draw_line);
            AddDicKeyPresets(AISearchCtrlType.e_board_draw_rect);
            AddDicKeyPresets(AISearchCtrlType.e_board_draw_zdbx);
            // e_board_auto_tex has no keyword table entry, so this call adds nothing, and the
            // command is reached only through the free-draw tab preset.
            AddDicKeyPresets(AISearchCtrlType.e_board_auto_tex);
            AddDicKeyPresets(AISearchCtrlType.e_board_polygon_rect);
            AddDicKeyPresets(AISearchCtrlType.e_board_polygon_ellipse);
            AddDicKeyPresets(AISearchCtrlType.e_board_polygon_wjx);
        }

        /// <summary>
        /// Returns the shared scratch list, emptied, whether or not the manager is a
        /// PlaneEditorControlMng.
        /// </summary>
        protected override List<AISearchCtrlType> FindItemsAI(EditorControlMng c)
        {
            PlaneEditorControlMng m = c as PlaneEditorControlMng;

            temp_last_out_list.Clear();

            if (m == null)
            {
                return temp_last_out_list;
            }

            return temp_last_out_list;
        }


        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }
    }
}
