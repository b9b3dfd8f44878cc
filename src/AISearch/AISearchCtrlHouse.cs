/*
 * Suggests tools for the 2D house editor from what is selected and from the state of the house,
 * and supplies matching search keywords. The constructor fills preset_dic_items_tab with five tool
 * groups and registers every tool with AddDicKeyPresets. FindItemsAI and FindAISearchKey then walk
 * the same ordered chain of checks: first the current control's selection (wall, room, DW, PC),
 * then the manager's house state. The first check that passes picks a helper. The item helpers
 * build their answer in the shared temp_last_out_list field and return that field itself, so a
 * list handed out is emptied by the next lookup on this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AISearch
{
    public class AISearchCtrlHouse : AISearchCtrlBase
    {
        public AISearchCtrlHouse()
        {
            // The presets are built once per instance, when the object is created; nothing else in
            // this class refills them.
            InitPreset();
        }

        /// <summary>
        /// Fills two registries that must stay in step: the tab-to-tools map that the item helpers
        /// query by EditorTabType, and the per-type index filled through AddDicKeyPresets.
        /// </summary>
        private void InitPreset()
        {
            // Clearing first means Dictionary.Add cannot throw on a duplicate tab key if the
            // dictionary already holds entries for these tabs.
            preset_dic_items_tab.Clear();
            // Each tab maps to an ordered list of tool types. The helpers below ask for these tabs
            // by key, so a tool appears in suggestions only if it is listed under one of them.
            preset_dic_items_tab.Add(EditorTabType.e_house_2d_wall, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_house_2d_draw_wall_rect,
                AISearchCtrlType.e_house_2d_draw_wall_L,
                AISearchCtrlType.e_house_2d_draw_wall_line,
                AISearchCtrlType.e_house_2d_draw_wall_TU,
                AISearchCtrlType.e_house_2d_draw_wall_AO,
                AISearchCtrlType.e_house_2d_draw_wall_SJX,
                AISearchCtrlType.e_house_2d_draw_wall_Scanning,
            });

            preset_dic_items_tab.Add(EditorTabType.e_house_2d_door, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_house_2d__door_dk,
                AISearchCtrlType.e_house_2d__door_sk,
                AISearchCtrlType.e_house_2d__door_zm,
                AISearchCtrlType.e_house_2d__door_tl,
                AISearchCtrlType.e_house_2d__door_yk,
            });

            preset_dic_items_tab.Add(EditorTabType.e_house_2d_window, new List<AISearchCtrlType>()
            {
                 AISearchCtrlType.e_house_2d__win_yz,
                 AISearchCtrlType.e_house_2d__win_ld,
                 AISearchCtrlType.e_house_2d__win_pc_yz,
                 AISearchCtrlType.e_house_2d__win_pc_L,
                 AISearchCtrlType.e_house_2d__win_pc_U,
            });

            // The goujian group mixes door openings, columns and other wall fixtures;
            // FindItemsAIRoom suggests this group alone.
            preset_dic_items_tab.Add(EditorTabType.e_house_2d_goujian, new List<AISearchCtrlType>()
            {
                 AISearchCtrlType.e_house_2d__door_hole_fx,
                 AISearchCtrlType.e_house_2d__door_hole_gx,
                 AISearchCtrlType.e_house_2d__fangzhu,
                 AISearchCtrlType.e_house_2d__yuanzhu,
                 AISearchCtrlType.e_house_2d__baoguan,
                 AISearchCtrlType.e_house_2d__yandao,
                 AISearchCtrlType.e_house_2d__ditai,
                 AISearchCtrlType.e_house_2d__hengliang,
                 AISearchCtrlType.e_house_2d__halfwall,
            });

            preset_dic_items_tab.Add(EditorTabType.e_house_2d_light, new List<AISearchCtrlType>()
            {
                AISearchCtrlType.e_house_2d_light_man,
                AISearchCtrlType.e_house_2d_light_tong,
            });

            //增加索引
            dic_keys_preset.Clear();
            // One call for each type listed in the tabs above, in the same grouping. When a type
            // is added to a tab list, adding it here too keeps the two registries matching.
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_rect);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_L);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_line);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_TU);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_AO);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_SJX);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_draw_wall_Scanning);

            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_dk);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_sk);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_zm);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_tl);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_yk);

            AddDicKeyPresets(AISearchCtrlType.e_house_2d__win_yz);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__win_ld);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__win_pc_yz);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__win_pc_L);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__win_pc_U);

            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_hole_fx);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__door_hole_gx);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__fangzhu);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__yuanzhu);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__baoguan);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__yandao);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__ditai);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__hengliang);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d__halfwall);

            AddDicKeyPresets(AISearchCtrlType.e_house_2d_light_man);
            AddDicKeyPresets(AISearchCtrlType.e_house_2d_light_tong);
        }

        /// <summary>
        /// Returns an empty list when c is not a HouseEditorControlMng or its curent_control is not
        /// a HouseEditorControl2D. Those early returns skip PriorityHistory.
        /// </summary>
        protected override List<AISearchCtrlType> FindItemsAI(EditorControlMng c)
        {
            HouseEditorControlMng m = c as HouseEditorControlMng;
            // Cleared up front so the early returns hand back an empty list, not the previous
            // result.
            temp_last_out_list.Clear();
            if (m == null)
                return temp_last_out_list;
            // The selection checks are called on the 2D control, while the house-state checks
            // further down are called on the manager.
            var control = m.curent_control as HouseEditorControl2D;
            if (control == null)
            {
                return temp_last_out_list;
            }
            // The first check that is true decides. For example, with a wall selected and no doors
            // in the house, the wall branch runs and none of the house-state checks is ever
            // called.
            if (control.AI_CheckChooseWall())
            {
                // The helper returns temp_last_out_list itself, so this assignment leaves the
                // field holding whatever list the helper filled or replaced through AddList's ref
                // parameter.
                temp_last_out_list = FindItemsAIWall();
            }
            else if (control.AI_CheckChooseRoom())
            {
                temp_last_out_list = FindItemsAIRoom();
            }
            else if (control.AI_CheckChooseDW())
            {
                temp_last_out_list = FindItemsAIDW();
            }
            else if (control.AI_CheckChoosePC())
            {
                temp_last_out_list = FindItemsAIPC();
            }
            else if (m.AI_CheckHouseIsClear())
            {
                temp_last_out_list = FindItemsAINoHouseIsClear();
            }
            else if (m.AI_CheckHouseIsNoDoor())
            {
                temp_last_out_list = FindItemsAINoHouseNoDoor();
            }
            else if (m.AI_CheckHouseIsNoWin())
            {
                temp_last_out_list = FindItemsAINoHouseNoWin();
            }
            else if (m.AI_CheckHouseIsNoGouJian())
            {
                temp_last_out_list = FindItemsAINoHouseNoGouJian();
            }
            else if (m.AI_CheckHouseIsNoPC())
            {
                temp_last_out_list = FindItemsAINoHouseNoPC();
            }
            else
            {
                // The final fallback uses the same helper as the NoPC branch, so when every check
                // fails the suggestions are wall, door, window and goujian tools.
                temp_last_out_list = FindItemsAINoHouseNoPC();
            }
            // Runs only on this path, after a helper has filled the list. It takes the list by
            // ref, so it can change or replace temp_last_out_list before the return.
            PriorityHistory(ref temp_last_out_list, 3);
            return temp_last_out_list;
        }

        /// <summary>
        /// Wall selected: door tools, then window tools, in the argument order given to AddList.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAIWall()
        {
            temp_last_out_list.Clear();
            //门\窗
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_2);
            return temp_last_out_list;
        }

        /// <summary>
        /// Room selected: only the goujian group.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAIRoom()
        {
            temp_last_out_list.Clear();
            //构件
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_goujian);
            AddList(ref temp_last_out_list, item_1);
            return temp_last_out_list;
        }

        /// <summary>
        /// Gives the same door-then-window result as FindItemsAIWall.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAIDW()
        {
            //门窗
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_2);

            return temp_last_out_list;
        }
        /// <summary>
        /// Only the window group, which holds the win_pc_* types as well as the plain window types.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAIPC()
        {
            //窗户
            temp_last_out_list.Clear();
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_2);
            return temp_last_out_list;
        }

        /// <summary>
        /// Clear house: only the wall-drawing tools.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAINoHouseIsClear()
        {
            //墙体
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_wall);
            AddList(ref temp_last_out_list, item_1);
            return temp_last_out_list;
        }
        /// <summary>
        /// item_2 holds goujian but is passed last, so the order is wall, door, window, goujian.
        /// The NoWin, NoGouJian and NoPC helpers below build the identical list.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAINoHouseNoDoor()
        {
            //墙体、门窗、构件
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_wall);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_goujian);
            var item_3 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_4 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_3, item_4, item_2);
            return temp_last_out_list;
        }
        private List<AISearchCtrlType> FindItemsAINoHouseNoWin()
        {
            //墙体、门窗、构件
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_wall);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_goujian);
            var item_3 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_4 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_3, item_4, item_2);
            return temp_last_out_list;
        }
        private List<AISearchCtrlType> FindItemsAINoHouseNoGouJian()
        {
            //墙体、门窗、构件
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_wall);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_goujian);
            var item_3 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_4 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_3, item_4, item_2);
            return temp_last_out_list;
        }
        /// <summary>
        /// Also serves as the fallback for the final else in FindItemsAI.
        /// </summary>
        private List<AISearchCtrlType> FindItemsAINoHouseNoPC()
        {
            //墙体、门窗、构件
            temp_last_out_list.Clear();
            var item_1 = FindItemsByEditorTabType(EditorTabType.e_house_2d_wall);
            var item_2 = FindItemsByEditorTabType(EditorTabType.e_house_2d_goujian);
            var item_3 = FindItemsByEditorTabType(EditorTabType.e_house_2d_door);
            var item_4 = FindItemsByEditorTabType(EditorTabType.e_house_2d_window);
            AddList(ref temp_last_out_list, item_1, item_3, item_4, item_2);
            return temp_last_out_list;
        }

        /// <summary>
        /// Mirrors FindItemsAI's check order but returns keyword strings. It returns null, not an
        /// empty list, when c or its current control has the wrong type, so callers must check for
        /// null.
        /// </summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            List<string> result = null;
            HouseEditorControlMng m = c as HouseEditorControlMng;
            // This method builds no items, but the clear still empties any list previously
            // returned by FindItemsAI.
            temp_last_out_list.Clear();
            if (m == null)
                return result;

            var control = m.curent_control as HouseEditorControl2D;
            if (control == null)
            {
                return result;
            }

            // The chain here is the same as in FindItemsAI, so a given editor state selects the
            // matching key helper.
            if (control.AI_CheckChooseWall())
            {
                result = FindAISearchKeyWall();
            }
            else if (control.AI_CheckChooseRoom())
            {
                result = FindAISearchKeyRoom();
            }
            else if (control.AI_CheckChooseDW())
            {
                result = FindAISearchKeyDW();
            }
            else if (control.AI_CheckChoosePC())
            {
                result = FindAISearchKeyPC();
            }
            else if (m.AI_CheckHouseIsClear())
            {
                result = FindAISearchKeyNoHouseIsClear();
            }
            else if (m.AI_CheckHouseIsNoDoor())
            {
                result = FindAISearchKeyNoHouseNoDoor();
            }
            else if (m.AI_CheckHouseIsNoWin())
            {
                result = FindAISearchKeyNoHouseNoWin();
            }
            else if (m.AI_CheckHouseIsNoGouJian())
            {
                result = FindAISearchKeyNoHouseNoGouJian();
            }
            else if (m.AI_CheckHouseIsNoPC())
            {
                result = FindAISearchKeyNoHouseNoPC();
            }
            else
            {
                // Same fallback as FindItemsAI: the keys of the NoPC case.
                result = FindAISearchKeyNoHouseNoPC();
            }

            return result;
        }
        /// <summary>
        /// Each key helper builds a new list on every call, unlike the item helpers, so callers may
        /// keep or modify it.
        /// </summary>
        private List<string> FindAISearchKeyWall()
        {
            return new List<string>() {"门", "窗" };
        }
        private List<string> FindAISearchKeyRoom()
        {
            // Unlike FindItemsAIRoom, which suggests only goujian tools, the room keys also
            // include the literal "门" and "窗" keys after Key_GouJian.
            return new List<string>() { Key_GouJian, "门", "窗" };
        }
        private List<string> FindAISearchKeyDW()
        {
            return new List<string>() { "门", "窗" };
        }
        private List<string> FindAISearchKeyPC()
        {
            // Only the "窗" key, matching the window-only group of FindItemsAIPC.
            return new List<string>() { "窗" };
        }
        private List<string> FindAISearchKeyNoHouseIsClear()
        {
            // Key_HuaQiang alone, paired with the wall-only tools of FindItemsAINoHouseIsClear.
            return new List<string>() { Key_HuaQiang };
        }
        private List<string> FindAISearchKeyNoHouseNoDoor()
        {
            // This helper and the three house-state helpers below all return the same four keys in
            // the same order.
            return new List<string>() { Key_HuaQiang, Key_GouJian, "门", "窗" };
        }
        private List<string> FindAISearchKeyNoHouseNoWin()
        {
            return new List<string>() { Key_HuaQiang, Key_GouJian, "门", "窗" };
        }
        private List<string> FindAISearchKeyNoHouseNoGouJian()
        {
            return new List<string>() { Key_HuaQiang, Key_GouJian, "门", "窗" };
        }
        private List<string> FindAISearchKeyNoHouseNoPC()
        {
            return new List<string>() { Key_HuaQiang, Key_GouJian, "门", "窗" };
        }
    }
}
