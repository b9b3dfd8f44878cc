/*
 * Fills a list of conversation tabs, one per task list, and forwards each tab's click and delete
 * to its own actions. A tab whose list appears in temp_task_list gets a fixed label and is marked
 * chosen. The other tabs get a fixed label followed by numbers that count up from start_num plus
 * one, counting only those tabs.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIAITab : UIList
{
    public System.Action<List<TempResultAIImageResultC>> ActionDelete;
    public System.Action<List<TempResultAIImageResultC>> ActionClick;
    /// <summary>
    /// One task list per tab; data_choose is passed unchanged to every tab item.
    /// </summary>
    private List<List<TempResultAIImageResultC>> data;
    private List<TempResultAIImageResultC> data_choose;
    private List<List<TempResultAIImageResultC>> temp_task_list;
    private int start_num;

    void Awake()
    {
        InitEvent();
    }
    void OnDestroy()
    {
        ActionClick = null;
        ActionDelete = null;
    }

    public void Init(int start_num, List<List<TempResultAIImageResultC>> data, List<TempResultAIImageResultC> data_choose, List<List<TempResultAIImageResultC>> temp_task_list)
    {
        this.start_num = start_num;
        this.data = data;
        this.data_choose = data_choose;
        this.temp_task_list = temp_task_list;

        InitUI();
    }
    void InitUI()
    {
        InitUIList();
    }
    void InitUIList()
    {
        if (data != null && data.Count > 0)
        {
            // With start_num 2 and rows [temporary, A, B], A and B get 3 and 4, because the
            // temporary row uses no number.
            var num = start_num + 1;
            InitUIList(data.Count, (index, ui)=> {
                if (ui != null)
                {
                    var one = ui.GetComponent<UIAITabItem>();
                    if (one != null)
                    {
                        one.ActionClick = FunClick;
                        one.ActionDelete = FunClickDelete;

                        string name = "";
                        var is_choose = false;
                        // Contains compares the lists by reference, so only the same list instance
                        // counts as temporary.
                        if (temp_task_list != null && temp_task_list.Contains(data[index]))
                        {
                            name = "新对话";
                            is_choose = true;
                        }
                        else
                        {
                            name = "对话" + num;
                            num++;
                            is_choose = false;
                        }
                        one.Init(is_choose, name, data[index], data_choose);
                    }
                }
            }, 1);
        }
        else
        {
            // With no data the list is emptied.
            InitUIList(0, null, 0);
        }
    }

    void InitEvent()
    {

    }

    void FunClick(List<TempResultAIImageResultC> c)
    {
        ActionClick?.Invoke(c);
    }
    void FunClickDelete(List<TempResultAIImageResultC> c)
    {
        ActionDelete?.Invoke(c);
    }
}
