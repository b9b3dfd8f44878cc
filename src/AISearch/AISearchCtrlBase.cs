/*
 * Builds lists of editor commands (AISearchCtrlType values) to offer for the editor's current tab.
 * FindItems picks a source by the active tab type: a fixed per-tab preset list, a text search over
 * keyword presets, or an AI hook that subclasses override. Subclasses fill preset_dic_items_tab
 * and dic_keys_preset when they are built, the latter through AddDicKeyPresets and the keyword
 * table in GetKeyByType. Search results are built in the shared temp_last_out_list, ranked by
 * match strength and then by recent use, so each call overwrites the list an earlier call
 * returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Operation;

namespace AISearch
{
    public class AISearchCtrlBase
    {
        /// <summary>
        /// Fixed command list per editor tab. FindItemsByEditorTabType returns it as-is for tabs
        /// that are neither search nor AI; subclasses fill it.
        /// </summary>
        protected Dictionary<EditorTabType, List<AISearchCtrlType>> preset_dic_items_tab = new Dictionary<EditorTabType, List<AISearchCtrlType>>();
        /// <summary>
        /// Maps each keyword to every command registered under it. One keyword can hold several
        /// commands, and one command appears under each of its keywords.
        /// </summary>
        protected Dictionary<string, List<AISearchCtrlType>> dic_keys_preset = new Dictionary<string, List<AISearchCtrlType>>();
        /// <summary>
        /// Scratch list reused by every search and by subclass AI lookups. It is cleared at the
        /// start of each call, so a list returned earlier changes on the next call; callers must
        /// copy it to keep it.
        /// </summary>
        protected List<AISearchCtrlType> temp_last_out_list = new List<AISearchCtrlType>();

        //预置关键词
        protected const string Key_HuaQiang = "画墙";
        protected const string Key_Door = "门";
        protected const string Key_Window = "窗";
        protected const string Key_GouJian = "构件";
        protected const string Key_Light = "灯具";
        protected const string Key_Cut = "切割";
        protected const string Key_Polygon = "图形";
        protected const string Key_PX = "平线";
        protected const string Key_Draw = "绘制";
        /// <summary>
        /// Returns null when there is no manager or current control; otherwise it dispatches on the
        /// current control's tab type. The search path always returns a list, while the preset and
        /// AI paths may return null.
        /// </summary>
        public List<AISearchCtrlType> FindItems(EditorControlMng con)
        {
            if (con == null ||
                con.curent_control == null)
                return null;

            EditorTabType t = con.curent_control.tab_type;
            if (t == EditorTabType.e_search)
            {
                return FindItemsSearch(con);
            }
            else if (t == EditorTabType.e_AI)
            {
                return FindItemsAI(con);
            }
            else
            {
                return FindItemsByEditorTabType(t);
            }
        }

        /// <summary>
        /// Looks only at the secondary tab type. It yields AI results when that type is e_AI and
        /// null for every other value, whatever the primary tab is.
        /// </summary>
        public List<AISearchCtrlType> FindItemsOther(EditorControlMng con)
        {
            if (con == null ||
                con.curent_control == null)
                return null;

            EditorTabType t2 = con.curent_control.tab_type_other;
            
            if (t2 == EditorTabType.e_AI)
            {
                return FindItemsAI(con);
            }

            return null;
        }


        /// <summary>
        /// Ranks presets against the current search text in four passes: exact keyword, keyword
        /// containing the text, text containing the keyword, then any single shared character. Each
        /// pass adds only commands not yet in the list, so a command keeps the position of the
        /// first, strongest pass that found it. Recently used commands are then moved to the top.
        /// </summary>
        protected List<AISearchCtrlType> FindItemsSearch(EditorControlMng con)
        {
            // Clearing first means results never carry over from a previous call; for a null
            // manager an empty list, not null, is returned.
            temp_last_out_list.Clear();

            if (con == null)
            {
                return temp_last_out_list;
            }

            // The text is fetched for the manager's search type; a null text is treated as no
            // search entered.
            string key = SearchDataManage.Instance.GetCurrSearch(con.GetSearchType());

            if (key == null)
            {
                // With no search text, every preset command is offered once, in dictionary
                // enumeration order.
                AddList(ref temp_last_out_list, dic_keys_preset);
            }
            else
            {
                //优先添加全等的关键词匹配项

                //自动优先搜索匹配
                if (dic_keys_preset.ContainsKey(key))
                {
                    // An exact keyword hit goes in first, so it heads the results ahead of partial
                    // matches.
                    List<AISearchCtrlType> item = dic_keys_preset[key];
                    if (item != null)
                    {
                        temp_last_out_list.AddRange(item);
                        AddList(ref temp_last_out_list, item);
                    }
                }

                //查找包含搜索项的
                foreach (var v in dic_keys_preset)
                {
                    if (v.Key != null &&
                        v.Value != null)
                    {
                        // Keyword contains the search text, e.g. text 矩形 matches keyword 绘制矩形.
                        if (v.Key.Contains(key))
                        {
                            AddList(ref temp_last_out_list, v.Value);
                        }
                    }
                }

                //查找包含预置项的
                foreach (var v in dic_keys_preset)
                {
                    if (v.Key != null &&
                        v.Value != null)
                    {
                        // Search text contains the keyword, e.g. text 绘制矩形 matches the shorter
                        // keywords 绘制 and 矩形.
                        if (key.Contains(v.Key))
                        {
                            AddList(ref temp_last_out_list, v.Value);
                        }
                    }
                }

                //查找模糊匹配
                bool tag = false;
                foreach (var v in dic_keys_preset)
                {
                    if (v.Key != null &&
                        v.Value != null)
                    {
                        // tag is reset for each keyword so that one entry's match does not carry
                        // over to the next.
                        tag = false;
                        for (int i = 0; 
                            i < v.Key.Length;
                            i++)
                        {
                            // A keyword matches when any one of its characters occurs in the text.
                            // For example, text 椭形 matches keyword 矩形 through 形, even though
                            // neither word contains the other.
                            if (key.Contains(v.Key[i].ToString()))
                            {
                                tag = true;
                                break;
                            }
                        }

                        if (tag)
                        {
                            AddList(ref temp_last_out_list, v.Value);
                        }
                    }
                }
            } 

            // Runs after all passes, so recent use outranks match strength for the commands it
            // moves.
            PriorityHistory(ref temp_last_out_list);

            return temp_last_out_list;
        }


        //优先级置顶
        protected void PriorityHistory(ref List<AISearchCtrlType> temp_last_out_list, int num = 3)
        {
            // Moves up to num recently used commands to the head of the list, keeping them in the
            // order the history returns them. Walking i from num-1 down to 0 and inserting at
            // index 0 each time means ids[0] is inserted last and ends first. Example with num 3,
            // ids [A,B,C] and list [X,C,A,Y,B]: C gives [C,X,A,Y,B], B gives [B,C,X,A,Y], A gives
            // [A,B,C,X,Y]. History ids not in the list are skipped, and a history shorter than num
            // moves fewer.
            List<int> ids = OperationDataManage.Instance.GetLatestUsedOperation();

            if (ids == null)
                return;

            if (num <= 0)
                return;

            for (int i = num - 1; i >= 0; i --)
            {
                if (i < ids.Count)
                {
                    // History stores plain ints; each is compared as an AISearchCtrlType value.
                    AISearchCtrlType id = (AISearchCtrlType)ids[i];
                    for (int index = 0; index < temp_last_out_list.Count; index ++)
                    {
                        AISearchCtrlType target = temp_last_out_list[index];
                        if (id == target)
                        {
                            // Removing before inserting keeps the command from appearing twice;
                            // the break is there because the list holds each command once.
                            temp_last_out_list.RemoveAt(index);
                            temp_last_out_list.Insert(0, id);
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Hook for the AI tab. The base has no AI source and returns null; subclasses override it.
        /// </summary>
        protected virtual List<AISearchCtrlType> FindItemsAI(EditorControlMng con)
        {
            return null;
        }

        /// <summary>
        /// Returns the stored preset list itself, not a copy, so a caller that changes it changes
        /// the preset. Returns null for a tab with no entry.
        /// </summary>
        protected List<AISearchCtrlType> FindItemsByEditorTabType(EditorTabType t)
        {
            if (preset_dic_items_tab == null)
                return null;

            if (!preset_dic_items_tab.ContainsKey(t))
                return null;

            return preset_dic_items_tab[t];
        }

        /// <summary>
        /// Hook for AI keyword lookup; the base returns null.
        /// </summary>
        public virtual List<string> FindAISearchKey(EditorControlMng c) { return null; }

        #region Operation
        /// <summary>
        /// Appends each item from list that is not already in out_target, keeping first-occurrence
        /// order; this stops the search passes from adding a command twice. Either argument being
        /// null makes it a no-op. Contains is a linear scan, so the cost grows with both list
        /// lengths.
        /// </summary>
        protected void AddList(ref List<AISearchCtrlType> out_target,
            List<AISearchCtrlType> list)
        {
            if (out_target == null)
                return;

            if (list == null)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                AISearchCtrlType t = list[i];
                if (!out_target.Contains(t))
                {
                    out_target.Add(t);
                }
            }
        }

        /// <summary>
        /// The overloads merge lists in argument order, so items from earlier lists take the
        /// earlier positions.
        /// </summary>
        protected void AddList(ref List<AISearchCtrlType> out_target,
            List<AISearchCtrlType> list1,
            List<AISearchCtrlType> list2)
        {
            AddList(ref out_target, list1);
            AddList(ref out_target, list2);
        }

        protected void AddList(ref List<AISearchCtrlType> out_target,
            List<AISearchCtrlType> list1,
            List<AISearchCtrlType> list2,
            List<AISearchCtrlType> list3)
        {
            AddList(ref out_target, list1);
            AddList(ref out_target, list2);
            AddList(ref out_target, list3);
        }

        protected void AddList(ref List<AISearchCtrlType> out_target,
            List<AISearchCtrlType> list1,
            List<AISearchCtrlType> list2,
            List<AISearchCtrlType> list3,
            List<AISearchCtrlType> list4)
        {
            AddList(ref out_target, list1);
            AddList(ref out_target, list2);
            AddList(ref out_target, list3);
            AddList(ref out_target, list4);
        }

        /// <summary>
        /// Merges every keyword's list in dictionary enumeration order. A command filed under
        /// several keywords appears once, at its first position.
        /// </summary>
        protected void AddList(ref List<AISearchCtrlType> out_target, Dictionary<string, List<AISearchCtrlType>> dic)
        {
            if (out_target == null)
                return;

            if (dic == null)
                return;

            foreach (var v in dic)
            {
                List<AISearchCtrlType> list = v.Value;
                if (list != null)
                {
                    AddList(ref out_target, list);
                }
            }
        }

        /// <summary>
        /// Registers a command under each keyword from GetKeyByType, creating a keyword's list on
        /// first use. A type with no keyword table entry gets null keys and cannot be found by
        /// search. Calling this twice for one type adds it twice to the same lists; AddList drops
        /// such repeats from results.
        /// </summary>
        protected void AddDicKeyPresets(AISearchCtrlType t)
        {
            List<string> keys = GetKeyByType(t);
            if (keys == null)
                return;

            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                if (key != null)
                {
                    if (dic_keys_preset.ContainsKey(key))
                    {
                        dic_keys_preset[key].Add(t);
                    }
                    else
                    {
                        dic_keys_preset.Add(key, new List<AISearchCtrlType> { t });
                    }
                }
            }
        }

        /// <summary>
        /// For each command, the first keyword is its shared category term, followed by specific
        /// terms. Several types list identical keywords, e.g. the spell plate and plane cut types,
        /// so a term maps to every registered command that lists it.
        /// </summary>
        protected List<string> GetKeyByType(AISearchCtrlType t)
        {
            List<string> t_keys = null;
            switch (t)
            {
                case AISearchCtrlType.none:
                    break;
                //house
                case AISearchCtrlType.e_house_2d_draw_wall_rect:
                    t_keys = new List<string> { Key_HuaQiang, "矩形", "矩形画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_L:
                    t_keys = new List<string> { Key_HuaQiang, "L形", "L型画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_line:
                    t_keys = new List<string> { Key_HuaQiang, "自由", "直线", "自由画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_TU:
                    t_keys = new List<string> { Key_HuaQiang, "凸型", "凸型画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_AO:
                    t_keys = new List<string> { Key_HuaQiang, "凹型", "凹型画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_SJX:
                    t_keys = new List<string> { Key_HuaQiang, "三角形", "三角形画墙" }; break;
                case AISearchCtrlType.e_house_2d_draw_wall_Scanning:
                    t_keys = new List<string> { Key_HuaQiang, "扫描", "扫描画墙" }; break;
                //door
                case AISearchCtrlType.e_house_2d__door_dk:
                    t_keys = new List<string> { Key_Door, "单开", "单开门" }; break;
                case AISearchCtrlType.e_house_2d__door_sk:
                    t_keys = new List<string> { Key_Door, "双开", "双开门" }; break;
                case AISearchCtrlType.e_house_2d__door_zm:
                    t_keys = new List<string> { Key_Door, "子母", "子母门" }; break;
                case AISearchCtrlType.e_house_2d__door_tl:
                    t_keys = new List<string> { Key_Door, "推拉", "推拉门" }; break;
                case AISearchCtrlType.e_house_2d__door_yk:
                    t_keys = new List<string> { Key_Door, "垭口" }; break;
                case AISearchCtrlType.e_house_2d__door_hole_fx:
                    t_keys = new List<string> { Key_Door, "门洞", "方型", "方形门洞" }; break;
                case AISearchCtrlType.e_house_2d__door_hole_gx:
                    t_keys = new List<string> { Key_Door, "门洞", "拱形", "拱形门洞" }; break;
                //window
                case AISearchCtrlType.e_house_2d__win_yz:
                    t_keys = new List<string> { Key_Window, "一字", "一字窗" }; break;
                case AISearchCtrlType.e_house_2d__win_ld:
                    t_keys = new List<string> { Key_Window, "落地", "落地窗" }; break;
                case AISearchCtrlType.e_house_2d__win_pc_yz:
                    t_keys = new List<string> { Key_Window, "飘窗", "一字", "一字飘窗" }; break;
                case AISearchCtrlType.e_house_2d__win_pc_L:
                    t_keys = new List<string> { Key_Window, "飘窗", "转角", "转角飘窗" }; break;
                case AISearchCtrlType.e_house_2d__win_pc_U:
                    t_keys = new List<string> { Key_Window, "飘窗", "U型", "U型飘窗" }; break;
                //wall
                case AISearchCtrlType.e_house_2d__fangzhu:
                    t_keys = new List<string> { Key_GouJian, "柱子", "方柱" }; break;
                case AISearchCtrlType.e_house_2d__yuanzhu:
                    t_keys = new List<string> { Key_GouJian, "柱子", "圆柱" }; break;
                case AISearchCtrlType.e_house_2d__baoguan:
                    t_keys = new List<string> { Key_GouJian, "包管" }; break;
                case AISearchCtrlType.e_house_2d__yandao:
                    t_keys = new List<string> { Key_GouJian, "烟道" }; break;
                case AISearchCtrlType.e_house_2d__ditai:
                    t_keys = new List<string> { Key_GouJian, "地台" }; break;
                case AISearchCtrlType.e_house_2d__hengliang:
                    t_keys = new List<string> { Key_GouJian, "横梁" }; break;
                case AISearchCtrlType.e_house_2d__halfwall:
                    t_keys = new List<string> { Key_GouJian, "半墙" }; break;
                case AISearchCtrlType.e_house_2d__kongtiaokong:
                    t_keys = new List<string> { Key_GouJian, "空调洞" }; break;
                //light
                case AISearchCtrlType.e_house_2d_light_man:
                    t_keys = new List<string> { Key_Light, "主灯", "吊灯" }; break;
                case AISearchCtrlType.e_house_2d_light_tong:
                    t_keys = new List<string> { Key_Light, "筒灯", "射灯" }; break;
                //spell plate
                case AISearchCtrlType.e_spell_plate_cut_line:
                    t_keys = new List<string> { Key_Cut, "直线", "直线切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_rect:
                    t_keys = new List<string> { Key_Cut, "矩形", "矩形切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_zdbx:
                    t_keys = new List<string> { Key_Cut, "正多边形", "正多边形切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_offset:
                    t_keys = new List<string> { Key_Cut, "缩进", "缩进切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_pianyi:
                    t_keys = new List<string> { Key_Cut, "偏移", "偏移切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_h:
                    t_keys = new List<string> { Key_Cut, "横向", "横向切割" }; break;
                case AISearchCtrlType.e_spell_plate_cut_v:
                    t_keys = new List<string> { Key_Cut, "纵向", "纵向切割" }; break;
                case AISearchCtrlType.e_spell_plate_polygon_rect:
                    t_keys = new List<string> { Key_Polygon, "矩形", "矩形图形" }; break;
                case AISearchCtrlType.e_spell_plate_polygon_ellipse:
                    t_keys = new List<string> { Key_Polygon, "椭圆", "椭圆图形" }; break;
                case AISearchCtrlType.e_spell_plate_polygon_wjx:
                    t_keys = new List<string> { Key_Polygon, "角星", "角星图形" }; break;
                //plane
                case AISearchCtrlType.e_plane_cut_line:
                    t_keys = new List<string> { Key_Cut, "直线", "直线切割" }; break;
                case AISearchCtrlType.e_plane_cut_rect:
                    t_keys = new List<string> { Key_Cut, "矩形", "矩形切割" }; break;
                case AISearchCtrlType.e_plane_cut_zdbx:
                    t_keys = new List<string> { Key_Cut, "正多边形", "正多边形切割" }; break;
                case AISearchCtrlType.e_plane_cut_offset:
                    t_keys = new List<string> { Key_Cut, "缩进", "缩进切割" }; break;
                case AISearchCtrlType.e_plane_cut_pianyi:
                    t_keys = new List<string> { Key_Cut, "偏移", "偏移切割" }; break;
                case AISearchCtrlType.e_plane_cut_h:
                    t_keys = new List<string> { Key_Cut, "横向", "横向切割" }; break;
                case AISearchCtrlType.e_plane_cut_v:
                    t_keys = new List<string> { Key_Cut, "纵向", "纵向切割" }; break;
                case AISearchCtrlType.e_plane_polygon_rect:
                    t_keys = new List<string> { Key_Polygon, "矩形", "矩形图形" }; break;
                case AISearchCtrlType.e_plane_polygon_ellipse:
                    t_keys = new List<string> { Key_Polygon, "椭圆", "椭圆图形" }; break;
                case AISearchCtrlType.e_plane_polygon_wjx:
                    t_keys = new List<string> { Key_Polygon, "角星", "角星图形" }; break;
                case AISearchCtrlType.e_plane_px_line:
                    t_keys = new List<string> { Key_PX, "直线", "直线平线" }; break;
                case AISearchCtrlType.e_plane_polygon_rect_px:
                    t_keys = new List<string> { Key_PX, "矩形", "矩形平线" }; break;
                case AISearchCtrlType.e_plane_polygon_ellipse_px:
                    t_keys = new List<string> { Key_PX, "椭圆", "椭圆平线" }; break;
                case AISearchCtrlType.e_plane_polygon_wjx_px:
                    t_keys = new List<string> { Key_PX, "角星", "角星平线" }; break;
                //board
                case AISearchCtrlType.e_board_draw_line:
                    t_keys = new List<string> { Key_Draw, "直线", "绘制直线" }; break;
                case AISearchCtrlType.e_board_draw_rect:
                    t_keys = new List<string> { Key_Cut, "矩形", "绘制矩形" }; break;
                case AISearchCtrlType.e_board_draw_zdbx:
                    t_keys = new List<string> { Key_Cut, "正多边形", "绘制正多边形" }; break;
                case AISearchCtrlType.e_board_polygon_rect:
                    t_keys = new List<string> { Key_Polygon, "矩形", "矩形图形" }; break;
                case AISearchCtrlType.e_board_polygon_ellipse:
                    t_keys = new List<string> { Key_Polygon, "椭圆", "椭圆图形" }; break;
                case AISearchCtrlType.e_board_polygon_wjx:
                    t_keys = new List<string> { Key_Polygon, "角星", "角星图形" }; break;
                // Unlisted types, such as e_board_auto_tex, and none fall through and get null.
                default:
                    break;
            }

            return t_keys;
        }
        #endregion

    }
}
