/*
 * Base for panels that edit a list of described parameters through integer widgets. A subclass's
 * Init stores the list and the unit table, then calls the Show methods. These look up each key,
 * evaluate its value, and initialise and reveal the widget. Widget callbacks reach
 * FunActionChange, which shifts the matching value toward the new number and raises
 * ActionChangeData with the key, the value object and a final-or-in-progress flag. Awake wires the
 * callbacks through InitEvent, and OnDestroy drops the listeners.
 */
using Custom.Data.Board;
using Custom.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorDescribeParGroup : MonoBehaviour
{
    [SerializeField]
    protected RectTransform rect;
    /// <summary>
    /// 改变数据
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    /// <summary>
    /// Parameter list shared with the caller; FunActionChange edits its entries in place.
    /// </summary>
    protected List<DataBoardSingleParDescribe> ps;
    /// <summary>
    /// Unit table passed to the expression evaluator in GetDescribeValue.
    /// </summary>
    protected Dictionary<string, float> dic_pars_unit;
    /// <summary>
    /// Set false by subclasses while they rebuild widgets; change callbacks are ignored until it is
    /// true again.
    /// </summary>
    protected bool b_init_ok = false;


    /// <summary>
    /// 数据变更事件类型
    /// </summary>
    protected virtual EditorActionType ActionType { get; }
    private void Awake()
    {
        // Runs before any Init call, so InitEvent can only wire callbacks and cannot rely on ps.
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangeData = null;
    }
    /// <summary>
    /// 设置参数为毫米
    /// </summary>
    /// <param name="par"></param>
    /// <param name="title"></param>
    /// <param name="key"></param>
    /// <param name="min_value"></param>
    /// <param name="max_value"></param>
    public void ShowParMM(UIEditorGeneralParameterIntInput par, string title, string key, int min_value, int max_value)
    {
        if (par == null)
        {
            return;
        }
        // The evaluated value is rounded to an integer: 12.5 shows as 12, because Mathf.RoundToInt
        // rounds halves to even. A missing key shows 0 before the widget clamps it.
        int v = 0;
        DataBoardSingleParDescribe d = Find(key);
        if (d != null)
        {
            v = Mathf.RoundToInt(GetDescribeValue(d));
        }
        par.Init(title, key, v, min_value, max_value);
        par.gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置参数为无单位
    /// </summary>
    /// <param name="par"></param>
    /// <param name="title"></param>
    /// <param name="key"></param>
    /// <param name="min_value"></param>
    /// <param name="max_value"></param>
    public void ShowParNum(UIEditorGeneralParameterIntInput par, string title, string key, int min_value, int max_value)
    {
        if (par == null)
        {
            return;
        }
        int v = 0;
        DataBoardSingleParDescribe d = Find(key);
        if (d != null)
        {
            v = Mathf.RoundToInt(GetDescribeValue(d));
        }
        par.Init(title, key, v, min_value, max_value);
        par.gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置参数为角度
    /// </summary>
    /// <param name="par"></param>
    /// <param name="title"></param>
    /// <param name="key"></param>
    /// <param name="min_value"></param>
    /// <param name="max_value"></param>
    /// <param name="singe_value"></param>
    public void ShowParAngle(UIEditorGeneralParameterIntInputSlider par, string title, string key, int min_value, int max_value, int singe_value, bool b_have_addsub_btn = true)
    {
        if (par == null)
        {
            return;
        }
        int v = 0;
        DataBoardSingleParDescribe d = Find(key);
        if (d != null)
        {
            v = Mathf.RoundToInt(GetDescribeValue(d));
        }
        // The extra step sets how far the add and subtract buttons move the value.
        par.Init(title, key, v, min_value, max_value, singe_value, b_have_addsub_btn);
        par.gameObject.SetActive(true);
    }
    /// <summary>
    /// 获取显示参数
    /// </summary>
    /// <param name="key"></param>
    protected DataBoardSingleParDescribe Find(string key)
    {
        if (ps == null)
        {
            return null;
        }
        // Linear search returning the first entry whose key matches; null entries are skipped.
        for (int i = 0; i < ps.Count; i++)
        {
            DataBoardSingleParDescribe p = ps[i];
            if (p != null && p.k == key)
            {
                return p;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取参数值
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    protected float GetDescribeValue(DataBoardSingleParDescribe p)
    {
        if (p == null || p.v == null)
        {
            return 0;
        }
        return HelperBoardAnchorNode.GetDescribeValue(p.v, dic_pars_unit);
    }
    protected virtual void InitEvent()
    {

    }
    protected void FunActionChangeMMEnd(string a, int v_mm)
    {
        FunActionChange(a, v_mm, true);
    }
    protected void FunActionChangeMMIng(string a, int v_mm)
    {
        FunActionChange(a, v_mm, false);
    }
    /// <summary>
    /// 统一事件
    /// </summary>
    /// <param name="a"></param>
    /// <param name="v"></param>
    /// <param name="his"></param>
    void FunActionChange(string a, int v, bool his)
    {
        // Ignores callbacks fired while a subclass is refilling its widgets.
        if (!b_init_ok)
        {
            return;
        }

        int v_ex = v;

        DataBoardSingleParDescribe p = Find(a);
        //处理单位表达式
        if (p == null || p.v == null)
        {
            // A missing or empty entry becomes a new describe built from the plain number; it is
            // sent in the event but not added to ps.
            p = new DataBoardSingleParDescribe(a, new DataBoardValueFloatDescribeGroup(v_ex));
        }
        else
        {
            // Moves the constant part d by the gap between the wanted and the evaluated value. For
            // example, evaluated 120 with d 20 and a new value of 150 gives sub 30 and d 50.
            float old_v = GetDescribeValue(p);
            float sub = v_ex - old_v;
            p.v.SetD(p.v.d + sub);
        }

        // The third element is true for the End handlers and false for the in-progress ones.
        ActionChangeData?.Invoke(ActionType, new List<object>() { a, p.v, his });
    }
    protected void FunActionChangeNumEnd(string a, int v_num)
    {
        FunActionChange(a, v_num,true);
    }
    protected void FunActionChangeNumIng(string a, int v_num)
    {
        FunActionChange(a, v_num, false);
    }
    protected void FunActionChangeAngleEnd(string a, int v_angle)
    {
        FunActionChange(a, v_angle, true);
    }
    protected void FunActionChangeAngleIng(string a, int v_angle)
    {
        FunActionChange(a, v_angle, false);
    }
}
