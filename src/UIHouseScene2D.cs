/*
 * Relays input from the 2D house-editing side panel to outside listeners. Init must be called
 * first: it binds the child groups' callbacks to private handlers, and each handler forwards to a
 * public Action only when one is assigned. Right tab clicks show one of four sub-groups.
 * Wall-drawing clicks toggle a draw type, map it through ToDrawState and raise ActionChangeState.
 * The door and window groups share one set of handlers feeding the DW actions, while the furniture
 * group feeds the JG/DWJG actions.
 */
using Data.House.Client;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using CommFun;
using UnityEngine.UI;

public class UIHouseScene2D : MonoBehaviour
{
    //右侧tab按钮
    [SerializeField] UIHouseSceneRightTabGroup self_right_tab_subs;
    //墙体tab按钮
    [SerializeField] UIHouseScene2DDrawWallGroup self_qt_subs;
    //家具tab按钮
    [SerializeField] UIHouseScene2DDWJGGroup self_jg_subs;
    //门tab按钮
    [SerializeField] UIHouseScene2DDWJGGroup self_door_subs;
    //窗tab按钮
    [SerializeField] UIHouseScene2DDWJGGroup self_window_subs;

    //状态切换事件
    public System.Action<Scene2DState> ActionChangeState;

    //拖拽门窗事件
    public System.Action<DWGJType, bool> ActionBeginDragIconDW;//拖拽开始事件  bool :参数弧形门的半径柱子的根部角度
    public System.Action<DWGJType, bool> ActionDragIconDW;//正在拖拽事件
    public System.Action<DWGJType, bool> ActionEndDragIconDW;//拖拽门窗结束事件
    public System.Action<DWGJType, bool> ActionClickIconDW;//点击门窗事件

    //拖拽家具事件（其他一般家具s）
    public System.Action<DWGJType, bool> ActionBeginDragIconJG;//拖拽开始事件  bool :参数弧形门的半径柱子的根部角度
    public System.Action<DWGJType, bool> ActionDragIconDWJG;//正在拖拽事件
    public System.Action<DWGJType, bool> ActionEndDragIconDWJG;//拖拽门窗结束事件
    public System.Action<DWGJType, bool> ActionClickIconDWJG;//点击门窗事件

    //拖拽素材（家具s）
    public System.Action<CustomCombination.CustomCombinationBase> ActionBeginDragIconCombinationDD;//拖拽开始事件 
    public System.Action<CustomCombination.CustomCombinationBase> ActionDragIconCombinationDD;//正在拖拽事件
    public System.Action<CustomCombination.CustomCombinationBase> ActionEndDragIconCombinationDD;//拖拽门窗结束事件

    //内部私有变量
    //右侧功能组类型
    HouseSceneRightTabGroupType right_tab_type = HouseSceneRightTabGroupType.qt_2d;
    /// <summary>
    /// Last wall-drawing type chosen in this panel; OnDrawWallItemClick compares against it to
    /// detect a repeat click.
    /// </summary>
    HouseScene2DDrawWallGroupType draw_state;

    /// <summary>
    /// Drops the state, door/window and furniture listeners so outside code stops receiving events
    /// from a destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        ActionChangeState = null;
        ActionBeginDragIconDW = null;
        ActionDragIconDW = null;
        ActionEndDragIconDW = null;
        ActionClickIconDW = null;

        ActionBeginDragIconJG = null;
        ActionDragIconDWJG = null;
        ActionEndDragIconDWJG = null;
        ActionClickIconDWJG = null;
    }

    //初始化
    public void Init()
    {
        // Has to run before the groups are used, since until then their callbacks are not routed
        // to the handlers below.
        InitEvent();
    }

    //绑定事件
    void InitEvent()
    {
        //右侧功能切换
        self_right_tab_subs.OnClick = OnRightTabSubsClick;

        //绘制墙体功能切换
        self_qt_subs.OnClick = OnDrawWallItemClick;

        //拖拽家具事件
        self_jg_subs.OnBeginDragIcon = OnBeginDragIconJG;
        self_jg_subs.OnDragIcon = OnDragIconJG;
        self_jg_subs.OnEndDragIcon = OnEndDragIconJG;
        self_jg_subs.OnClickIcon = OnClickIconJG;

        self_door_subs.OnBeginDragIcon = OnBeginDragIconDW;
        self_door_subs.OnDragIcon = OnDragIconDW;
        self_door_subs.OnEndDragIcon = OnEndDragIconDW;
        self_door_subs.OnClickIcon = OnClickIconDW;

        self_window_subs.OnBeginDragIcon = OnBeginDragIconDW;
        self_window_subs.OnDragIcon = OnDragIconDW;
        self_window_subs.OnEndDragIcon = OnEndDragIconDW;
        self_window_subs.OnClickIcon = OnClickIconDW;
    }

    //右侧tab类型切换事件
    void OnRightTabSubsClick(HouseSceneRightTabGroupType t)
    {
        // Because right_tab_type starts as qt_2d, a first click on the wall tab returns here
        // without changing visibility.
        if (right_tab_type == t)//同一个tab不做重复处理
            return;

        right_tab_type = t;
        // All four groups are hidden first and then only the one for the new tab is shown; an
        // unknown tab type leaves all of them hidden.
        self_qt_subs.gameObject.SetActive(false);
        self_jg_subs.gameObject.SetActive(false);
        self_door_subs.gameObject.SetActive(false);
        self_window_subs.gameObject.SetActive(false);
        switch (right_tab_type)
        {
            case HouseSceneRightTabGroupType.qt_2d: self_qt_subs.gameObject.SetActive(true); break;
            case HouseSceneRightTabGroupType.jg_2d: self_jg_subs.gameObject.SetActive(true); break;
            case HouseSceneRightTabGroupType.door_2d: self_door_subs.gameObject.SetActive(true); break;
            case HouseSceneRightTabGroupType.window_2d: self_window_subs.gameObject.SetActive(true); break;
            default: break;
        }
    }

    //绘制按钮点击
    void OnDrawWallItemClick(HouseScene2DDrawWallGroupType t)
    {
        if (draw_state == t)//再次点击的是已经选中的按钮，做退出草图模式处理
        {
            draw_state = HouseScene2DDrawWallGroupType.none;
        }
        else//选择新的绘制按钮
        {
            draw_state = t;
        }
        // For example, clicking jxhq sends drawrect_2d; clicking jxhq again sets none, and
        // listeners get free.
        var state = ToDrawState(draw_state);
        if(ActionChangeState!=null)
            ActionChangeState(state);
    }

    //拖拽门窗
    void OnBeginDragIconDW(DWGJType t, bool b_arc_zhuzi)//拖拽门窗开始
    {
        // Door and window icons both arrive here, so listeners can tell them apart only by the
        // DWGJType value.
        DWGJType tt = t;
        if (ActionBeginDragIconDW != null)
            ActionBeginDragIconDW(tt, b_arc_zhuzi);
    }
    void OnDragIconDW(DWGJType t, bool b_arc_zhuzi)//正在拖拽门窗
    {
        DWGJType tt = t;
        if (ActionDragIconDW != null)
            ActionDragIconDW(tt, b_arc_zhuzi);
    }
    void OnEndDragIconDW(DWGJType t, bool b_arc_zhuzi)//拖拽门窗完成
    {
        DWGJType tt = t;
        if (ActionEndDragIconDW != null)
            ActionEndDragIconDW(tt, b_arc_zhuzi);
    }
    void OnClickIconDW(DWGJType t, bool b_arc_zhuzi)//点击门窗
    {
        DWGJType tt = t;
        if (ActionClickIconDW != null)
            ActionClickIconDW(tt, b_arc_zhuzi);
    }

    //拖拽家具
    void OnBeginDragIconJG(DWGJType t, bool b_arc_zhuzi)//拖拽门窗开始
    {
        // Furniture drag events go to the JG/DWJG actions, kept separate from the door and window
        // ones.
        DWGJType tt = t;
        if (ActionBeginDragIconJG != null)
            ActionBeginDragIconJG(tt, b_arc_zhuzi);
    }
    void OnDragIconJG(DWGJType t, bool b_arc_zhuzi)//正在拖拽门窗
    {
        DWGJType tt = t;
        if (ActionDragIconDWJG != null)
            ActionDragIconDWJG(tt, b_arc_zhuzi);
    }
    void OnEndDragIconJG(DWGJType t, bool b_arc_zhuzi)//拖拽门窗完成
    {
        DWGJType tt = t;
        if (ActionEndDragIconDWJG != null)
            ActionEndDragIconDWJG(tt, b_arc_zhuzi);
    }
    void OnClickIconJG(DWGJType t, bool b_arc_zhuzi)//点击门窗
    {
        DWGJType tt = t;
        if (ActionClickIconDWJG != null)
            ActionClickIconDWJG(tt, b_arc_zhuzi);
    }

    //拖拽家具s
    void OnBeginDragIconCombinationDD(CustomCombination.CustomCombinationBase t)
    {
        if (ActionBeginDragIconCombinationDD != null)
            ActionBeginDragIconCombinationDD(t);
    }
    void OnDragIconCombinationDD(CustomCombination.CustomCombinationBase t)
    {
        if (ActionDragIconCombinationDD != null)
            ActionDragIconCombinationDD(t);
    }
    void OnEndDragIconCombinationDD( CustomCombination.CustomCombinationBase t)
    {
        if (ActionEndDragIconCombinationDD != null)
            ActionEndDragIconCombinationDD(t);
    }

    /// <summary>
    /// Maps each wall-drawing button type to an editor state; any type not listed falls back to
    /// free.
    /// </summary>
    Scene2DState ToDrawState(HouseScene2DDrawWallGroupType t)
    {
        Scene2DState re = Scene2DState.free;
        switch (t)
        {
            case HouseScene2DDrawWallGroupType.none:
                re = Scene2DState.free;
                break;
            case HouseScene2DDrawWallGroupType.zyhz:
                re = Scene2DState.drawline_2d;
                break;
            case HouseScene2DDrawWallGroupType.jxhq:
                re = Scene2DState.drawrect_2d;
                break;
            case HouseScene2DDrawWallGroupType.Lxhq:
                re = Scene2DState.draw_L_wall;
                break;
            case HouseScene2DDrawWallGroupType.txhq:
                re = Scene2DState.draw_tu_wall;
                break;
            case HouseScene2DDrawWallGroupType.axhq:
                re = Scene2DState.draw_ao_wall;
                break;
            case HouseScene2DDrawWallGroupType.sjxhq:
                re = Scene2DState.draw_sjx_wall;
                break;
            case HouseScene2DDrawWallGroupType.graphics_identify:
                re = Scene2DState.graphics_identify;
                break;
            default:
                break;
        }
        return re;
    }

    //绘制状态改变后，更新更新选中状态
    public void NotifiedDrawStateChange(HouseScene2DDrawWallGroupType t)
    {
        // Only the group's highlighted button changes; draw_state here stays as it was and no
        // event is raised.
        if (self_qt_subs != null)
            self_qt_subs.NotifiedCurentType(t);
    }

    /// <summary>
    /// Returns the editor to free without resetting draw_state, so the next click on the last-used
    /// button toggles it to none and reports free again instead of restarting drawing.
    /// </summary>
    public void NotifiedDrawOK()//绘制完成
    {
        if(ActionChangeState!=null)
            ActionChangeState (Scene2DState.free);
    }
}
