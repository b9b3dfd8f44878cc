/*
 * Sets up tool suggestions for the spell-plate editor. The constructor registers a cut tab and a
 * polygon tab in preset_dic_items_tab and indexes each of their ten tools with AddDicKeyPresets.
 * FindItemsAI only type-checks the manager and its curent_control, then returns the cleared shared
 * list on every path. FindAISearchKey returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AISearch
{
    public class AISearchCtrlSpellPlate : AISearchCtrlBase
    {
        public AISearchCtrlSpellPlate()
        {
            InitPreset();
        }
        private void InitPreset()
        {
            // Cleared first so the Add calls below cannot hit an existing key.
            preset_dic_items_tab.Clear();
            preset_dic_items_tab.Add(EditorTabType.e_spell_plate_cut, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_spell_plate_cut_h,
                AISearchCtrlType.e_spell_plate_cut_v,
                AISearchCtrlType.e_spell_plate_cut_rect,
                AISearchCtrlType.e_spell_plate_cut_line,
                AISearchCtrlType.e_spell_plate_cut_zdbx,
                AISearchCtrlType.e_spell_plate_cut_offset,
                AISearchCtrlType.e_spell_plate_cut_pianyi
            });

            preset_dic_items_tab.Add(EditorTabType.e_spell_plate_polygon, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_spell_plate_polygon_rect,
                AISearchCtrlType.e_spell_plate_polygon_ellipse,
                AISearchCtrlType.e_spell_plate_polygon_wjx
            });

            //增加索引
            dic_keys_preset.Clear();
            // The index is filled in a different order from the cut tab list: line, rect, zdbx,
            // offset, pianyi, h, v here, against h, v, rect, line, zdbx, offset, pianyi in the
            // tab.
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_line);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_rect);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_zdbx);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_offset);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_pianyi);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_h);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_cut_v);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_polygon_rect);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_polygon_ellipse);
            AddDicKeyPresets(AISearchCtrlType.e_spell_plate_polygon_wjx);
        }
        /// <summary>
        /// Always returns the empty temp_last_out_list, whether or not the casts succeed.
        /// </summary>
        protected override List<AISearchCtrlType> FindItemsAI(EditorControlMng c)
        {
            SpellPlateEditorControlMng m = c as SpellPlateEditorControlMng;
            temp_last_out_list.Clear();
            if (m == null)
                return temp_last_out_list;
            var control = m.curent_control as SpellPlateEditorControl2D;
            if (control == null)
            {
                return temp_last_out_list;
            }
            return temp_last_out_list;
        }

        /// <summary>
        /// Returns null, not an empty list.
        /// </summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }
    }
}
