/*
 * Turns a list of tasks into one row per task through the base list component, wiring each row's
 * callbacks before initialising it. Row events are re-raised unchanged to the owner. The texture
 * getters go back to the created rows: sending uses only the row that holds the newest task, while
 * preview collection walks all rows still backed by the current list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//预览的dic   key = string or unity2d  value = title
public class UIAIContentTaskSubmitResultList : UIList
{
    public Action<List<string>> ActionNewBy;
    public Action<TempResultAIImageResultC> ActionFinish;
    public Action<TempResultAIImageResultC> ActionDeleted;
    public Action<object> ActionClickTexture;

    /// <summary>
    /// The same list object the owner holds, so removals done by the owner are visible here without
    /// a new Init.
    /// </summary>
    private List<TempResultAIImageResultC> data;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionNewBy = null;
        ActionFinish = null;
        ActionDeleted = null;
        ActionClickTexture = null;
    }

    public void Init(List<TempResultAIImageResultC> data)
    {
        this.data = data;
        InitUI();
    }
    #endregion

    #region ui
    private void InitUI()
    {
        InitUIList();
    }

    private void InitUIList()
    {
        if (data != null && data.Count > 0)
        {
            // Callbacks are assigned before comp.Init, so any event raised while a row initialises
            // already reaches this list. The index maps directly to data, so row i shows data[i].
            InitUIList(data.Count, (index, ui) =>
            {
                if (ui != null)
                {
                    UIAIContentTaskSubmitResultItem comp = ui.GetComponent<UIAIContentTaskSubmitResultItem>();
                    if (comp != null)
                    {
                        comp.ActionFinish = FunActionFinish;
                        comp.ActionClickTexture = FunActionClickTexture;
                        comp.ActionDeleted = FunActionDeleted;
                        comp.ActionNewBy = FunActionClickNewBy;
                        comp.Init(data[index]);
                    }
                }
            }, 1);
        }
        else
        {
            // An empty or null list still goes through the base call with a count of zero.
            InitUIList(0, null, 0);
        }
    }
    #endregion

    #region event
    private void InitEvent()
    {
    }

    private void FunActionClickNewBy(List<string> c)
    {
        ActionNewBy?.Invoke(c);
    }

    private void FunActionFinish(TempResultAIImageResultC r)
    {
        ActionFinish?.Invoke(r);
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunActionDeleted(TempResultAIImageResultC s)
    {
        ActionDeleted?.Invoke(s);
    }
    #endregion

    /// <summary>
    /// Finds the row whose task equals, by ==, the last element of data. It returns null when the
    /// list is empty, the last task is null or no row matches.
    /// </summary>
    private UIAIContentTaskSubmitResultItem GetLastUI()
    {
        if (data == null || data.Count == 0)
        {
            return null;
        }
        TempResultAIImageResultC d = data[data.Count - 1];
        if (d == null)
        {
            return null;
        }
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var one = list[i]?.GetComponent<UIAIContentTaskSubmitResultItem>();
                if (one != null)
                {
                    if (one.GetData() == d)
                    {
                        return one;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only the newest task contributes textures to send. If its row is not found, texs is left
    /// untouched.
    /// </summary>
    public void GetSendTexture(ref List<object> texs)
    {
        GetLastUI()?.GetSendTexture(ref texs);
    }

    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        if (data == null)
        {
            return;
        }
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var one = list[i]?.GetComponent<UIAIContentTaskSubmitResultItem>();
                if (one != null)
                {
                    // Rows whose task is no longer in data are skipped, so leftover rows from an
                    // earlier, longer list add nothing.
                    if (data.Contains(one.GetData()))
                    {
                        one.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
                    }
                }
            }
        }
    }
}
