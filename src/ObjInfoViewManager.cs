/*
 * Opens selected-object info panels through a UISubMng created at awake: Open shows the plane JGG
 * item view, and CloseAll closes panels through the same manager.
 */
using System;
using UnityEngine;
using uisub;

/// <summary>
/// 类说明：选中状态显示物体信息面板管理器
/// </summary>
public class ObjInfoViewManager : MonoBehaviour
{
    public Action<int, byte> ActionChangeSizeJgg;

    private UISubMng uimng;

    // ------------------------------------------------------- 初始化

    private void Awake()
    {
        uimng = UISubMng.Create();
    }
    
    // ------------------------------------------------------- 初始化 内部

    public void CloseAll()
    {
        uimng.CloseAll();
    }

    public void Open(DrawObjs.PlaneJGG data)
    {
        uimng.Show<ObjInfoPlaneJGGItemView>(transform, SubUIName.ObjInfoPlaneJGGItemView, t =>
        {
            ObjInfoPlaneJGGItemView view = t;
            if (view != null)
            {
                // Handed over before Show(data), so the view already holds the callback when it
                // builds.
                view.ActionChangeSizeJgg = ActionChangeSizeJgg;
                view.Show(data);
            }
        });
    }
}
