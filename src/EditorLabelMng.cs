/*
 * Holds the 2D, 3D and e_my label drawers and decides which one runs. ApplyCurentView picks the
 * current drawer from the view type. On each update, every drawer is cleared when the control
 * manager is in e_render mode, is inactive, or no drawer is chosen. Otherwise only the drawers
 * that are not current are cleared, and the current one rebuilds through CheckLabels. After
 * rendering, the current drawer's Draw runs under the same conditions. Nothing here assigns the
 * drawers, and their setters are protected, so a subclass must set them.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// EditorLabelMng管理器,用来管理Editor的所有目錄,包括渲染
/// 这里是用来绘制箭头/文本/和对应的组件应用的
/// </summary>
public class EditorLabelMng : EditorBase
{
    public Action OnActionChangeCustomData;
    public Action OnActionChangeModel;

    public EditorControlMng con
    {
        get;
        protected set;
    }
    /// <summary>
    /// EditorView_2DNew更描绘
    /// </summary>
    public EditorLabel2D lable2d
    {
        get;
        protected set;
    }
    /// <summary>
    /// 三位绘制
    /// </summary>
    public EditorLabel3D lable3d
    {
        get;
        protected set;
    }
    public EditorLabelMY lablemy
    {
        get;
        protected set;
    }
    /// <summary>
    /// 目录下的当前绘制
    /// </summary>
    public EditorLabel curent_lable
    {
        get;
        protected set;
    }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        ClearEvent();
        if (lable2d != null)
        {
            // Destroy here removes the drawer component itself; the property is then nulled so
            // later updates skip it.
            Destroy(lable2d);
            lable2d = null;
        }
        if (lable3d != null)
        {
            Destroy(lable3d);
            lable3d = null;
        }
        if (lablemy != null)
        {
            Destroy(lablemy);
            lablemy = null;
        }
        curent_lable = null;
        OnActionChangeCustomData = null;
        OnActionChangeModel = null;
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
        if (con == null)
        {
            return;
        }
        if (con.editor_editor_type == EditorEditorType.e_render)
        {
            // In render mode no labels should remain, so all three drawers are emptied every
            // frame.
            lable2d?.Clear();
            lable3d?.Clear();
            lablemy?.Clear();
        }
        else
        {
            if (curent_lable == null || con == null || !con.b_active)
            {
                lable2d?.Clear();
                lable3d?.Clear();
                lablemy?.Clear();
                return;
            }
            // Drawers other than the current one are cleared so labels left from a previous view
            // disappear after switching.
            if (lable2d != curent_lable)
            {
                lable2d?.Clear();
            }
            if (lable3d != curent_lable)
            {
                lable3d?.Clear();
            }
            if (lablemy != curent_lable)
            {
                lablemy?.Clear();
            }
            curent_lable.CheckLabels();
        }
    }
    protected override void OnLateUpdateDo()
    {
        base.OnLateUpdateDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
        // Post-render drawing repeats the update's checks, so nothing is drawn in render mode or
        // while the control is inactive.
        if (con == null)
        {
            return;
        }
        if (con.editor_editor_type == EditorEditorType.e_render)
        {
            return;
        }
        if (curent_lable == null)
        {
            return;
        }
        if (con == null)
        {
            return;
        }
        if (!con.b_active)
        {
            return;
        }
        curent_lable.Draw();
    }
    public void ClearCurentLabel()
    {
        curent_lable?.Clear();
    }
    public T GetEditorControlMng<T>() where T : EditorControlMng
    {
        return con as T;
    }
    protected virtual void InitEvent()
    {

    }
    protected virtual void ClearEvent()
    {

    }
    public void Init(EditorControlMng con, Transform label_parent)
    {
        // The control manager must be stored before InitControls, because drawers reach it through
        // GetEditorControlMng during their own Init.
        this.con = con;
        InitControls(label_parent);
    }
    protected virtual void InitControls(Transform label_parent)
    {
    }

    public void ApplyCurentView(EditorViewType viewtype)
    {
        // An unknown view type leaves the current drawer unchanged; a known type can still select
        // null if that drawer was never created.
        switch (viewtype)
        {
            case EditorViewType.e_2d:
                curent_lable = lable2d;
                break;
            case EditorViewType.e_3d:
                curent_lable = lable3d;
                break;
            case EditorViewType.e_my:
                curent_lable = lablemy;
                break;
            default:
                break;
        }
    }

}
