/*
 * Runs the 2D orthographic plan editor. Pointer, touch and wheel events arrive through the Action*
 * overrides, are split by finger count and by drawstate, and go to a Down, Drag or Up handler for
 * that state. Handlers turn screen points into plan coordinates, snap them with CheckRayPos and
 * edit the selected DrawObj2D. On release they write results into info and call OnChangeHouseData,
 * OnChangeModel or OnChangeStraightPrism. A free-state press only records hits, and the first drag
 * picks the editing state. SetState and SetCurentChoose own all state and selection changes and
 * raise the public callbacks.
 */
using Data;
using Data.Common;
using Data.House;
using Data.House.Client;
using DG.Tweening;
using Scheme;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneController2D : SceneControllerBase
{
  /// <summary>
  /// Marker that follows the pointer while editing. SetComponents detaches it from its parent,
  /// ShowObserve toggles it and SetObservePosition places it in world space.
  /// </summary>
  private SceneController2DObserve observe;
  /// <summary>
  /// UI object shown and hidden together with observe. ShowObserve only touches either one when
  /// observe and observe_image are both set.
  /// </summary>
  private GameObject observe_ui;
  private UnityEngine.UI.RawImage observe_image;

  /// <summary>
  /// Label manager whose house-data and model change callbacks InitEvent points at this controller.
  /// </summary>
  private SceneLabelsMng2D label_mng;

  /// <summary>
  /// Raised at the end of every SetState call, after that state's cleanup, even when the state did
  /// not change. UnRegisteredEvent clears it.
  /// </summary>
  public Action<Scene2DState> OnActionChangeState;     // 绘制或则编辑状态发生变化
  /// <summary>
  /// Raised with curent_choose, which may be null. SetCurentChoose raises it, and so does
  /// OnRefreshChooseObjInfo when only the selection's settings changed.
  /// </summary>
  public Action<DrawObjs.DrawObj2D> OnActionChooseObj; // 选择对象发生变化

  /// <summary>
  /// Raised through CallOnActionCameraView2DChange after camera drags, and after every scroll event
  /// whether or not the wheel moved.
  /// </summary>
  public Action OnActionCameraView2DChange;            // 回调  2d相机发生变化

  
  // 变量
  public Scene2DState drawstate { get; private set; }
  /// <summary>
  /// Thickness passed to AddCenterLinesData for new walls and to WallLine2D.Move. InitVariable sets
  /// it to 200, and only SetThickness changes it afterwards, with no range check.
  /// </summary>
  public int thickness { get; private set; }

  /// <summary>
  /// True when CheckRayPos took the x coordinate from a snap target instead of the pointer. It is
  /// cleared at the start of each CheckRayPos and by ClearCurDrawTemp.
  /// </summary>
  public bool b_adsorption_x { get; private set; } // 吸附状态
  /// <summary>
  /// Same as b_adsorption_x for the y coordinate. Vertex, crossing and line snaps set both flags,
  /// while axis alignment may set only one.
  /// </summary>
  public bool b_adsorption_y { get; private set; } // 吸附状态

  /// <summary>
  /// Snapped point in screen coordinates from the last CheckRayPos. It equals the input point when
  /// nothing lay within max_adsorption_dis.
  /// </summary>
  public Vector2 adsorption_sp { get; private set; } // 吸附位置
  /// <summary>
  /// adsorption_sp converted to plan coordinates. This is the value handed to wall moves,
  /// bound-handle drags, rotations and line-node moves.
  /// </summary>
  public Vector2 adsorption_mm { get; private set; } // 吸附位置
  /// <summary>
  /// Unsnapped input of the last CheckRayPos, in plan coordinates. Placement code projects this
  /// point onto walls, so icons follow the pointer rather than snap targets.
  /// </summary>
  public Vector2 raypos_mm { get; private set; }
  /// <summary>
  /// Snapped screen point recorded by _OnDown at press. OnMoveWallLineUpOne converts it back to
  /// plan coordinates as the starting reference of the wall move.
  /// </summary>
  public Vector2 dragdown_sp { get; private set; } // 按下屏幕位置

  /// <summary>
  /// Snap radius, compared against distances between screen points, so it stays the same size on
  /// screen at any zoom. Every snap kind in CheckRayPos starts its search from this bound.
  /// </summary>
  const int max_adsorption_dis = 30;

  /// <summary>
  /// Points collected while drawing, in plan coordinates. A press adds one and a release adds
  /// another, and a shape is only built when the list holds exactly two points at release.
  /// </summary>
  public List<Vector2> temp_draw_points_mm { get; private set; }                     // 当前绘制区域2d线条中

  /// <summary>
  /// Icon being dropped in or moved. It is assigned after SetState, because entering add_dw,
  /// move_dw, free and the other clearing states nulls it through ClearAddTempObj.
  /// </summary>
  public DrawObjs.IconDW2D add_temp_dw { get; private set; }
  /// <summary>
  /// Counterpart of add_temp_dw for IconPC2D. ClearAddTempObj also nulls it whenever SetState
  /// enters a clearing state.
  /// </summary>
  public DrawObjs.IconPC2D add_temp_pc { get; private set; }

  /// <summary>
  /// Selection shared by all handlers. Assign it only through SetCurentChoose, so OnActionChooseObj
  /// listeners stay in step.
  /// </summary>
  public DrawObjs.DrawObj2D curent_choose { get; private set; }                      // 当前选择的对象
  /// <summary>
  /// Object under the pointer at press. _OnDrag compares it with curent_choose to choose a move
  /// state, _OnUp compares it with up_obj to decide a click, and every release nulls it.
  /// </summary>
  private DrawObjs.DrawObj2D down_obj = null; // 鼠标按下时候，记录数据
  /// <summary>
  /// Object under the pointer at release, used only by the click test in _OnUp and nulled after
  /// each release.
  /// </summary>
  private DrawObjs.DrawObj2D up_obj = null;



  /// <summary>
  /// Control point of the selection hit at press by CheckMousePosRayObjCtrlPoint. It takes priority
  /// over ctrlsub_new in _OnDrag and _OnUp and is nulled after each release.
  /// </summary>
  private DrawObjs.CtlObjOrthographic ctlsub;
  /// <summary>
  /// Start and end of every center line in info.data, rebuilt by InitAdsorption. CheckRayPos
  /// converts them to screen space on each call and uses them as vertex targets.
  /// </summary>
  private List<Vector2> adsorption_w_points_mm = new List<Vector2>();


  /// <summary>
  /// Base start logic runs first. InitVariable then sets the free state, the default thickness and
  /// the draw-point list, which later handlers read without null checks.
  /// </summary>
  protected override void OnStartDo()
  {
    base.OnStartDo();
    InitVariable();
  }

  /// <summary>
  /// Rechecks on every tick whether the observe marker should be visible, so it appears and hides
  /// with state changes without each handler managing it.
  /// </summary>
  protected override void OnTickDo()
  {
    base.OnTickDo();

    // 当拖拽显示观测图标
    CheckOnDragObserve();
  }


  /// <summary>
  /// Drops the public callbacks after base teardown, so listeners are not invoked on a destroyed
  /// controller.
  /// </summary>
  protected override void OnDestroyDo()
  {
    base.OnDestroyDo();
    UnRegisteredEvent();
  }

  protected override void UnRegisteredEvent()
  {
    base.UnRegisteredEvent();
    OnActionChooseObj = null;
    OnActionChangeState = null;
    OnActionCameraView2DChange = null;
  }

  /// <summary>
  /// Allocates temp_draw_points_mm. CheckRayPos, GetHVInterLine and the drawing handlers read or
  /// add to it without a null check, so OnStartDo must have run before input arrives.
  /// </summary>
  private void InitVariable()
  {
    temp_draw_points_mm = new List<Vector2>();
    drawstate = Scene2DState.free;
    b_adsorption_x = false;
    b_adsorption_y = false;

    thickness = 200;
  }

  /// <summary>
  /// Rebuilds the snap vertices from every center line, adding start then end and skipping null
  /// lines. Shared endpoints are added once per line. With info or its data missing the list stays
  /// empty, leaving only drawn points as vertex targets.
  /// </summary>
  private void InitAdsorption()
  {
    adsorption_w_points_mm.Clear();

    if (info == null)
      return;
    if (info.data == null)
      return;

    for (int i = 0; i < info.data.lines.Count; i++)
    {
      CCenterLine line = info.data.lines[i];
      if (line == null)
        continue;
      if (line.line == null)
        continue;
      adsorption_w_points_mm.Add(line.line.start.ToVector2());
      adsorption_w_points_mm.Add(line.line.end.ToVector2());
    }
  }

  /// <summary>
  /// Assigns rather than adds the label manager's callbacks, so calling it again replaces earlier
  /// handlers. It does nothing until SetComponents has supplied a label manager.
  /// </summary>
  private void InitEvent()
  {
    if (label_mng != null)
    {
      label_mng.OnActionChangeHouseData = OnChangeHouseData;
      label_mng.OnActionChangeModel = OnChangeModel;
    }
  }

  /// <summary>
  /// Stores the camera, label manager and draw-object controller used by every handler. gl2 is not
  /// kept; it only reaches observe.SetComponents.
  /// </summary>
  public void SetComponents(Camera cam, SceneLabelsMng2D label2, DrawObjCtrl doctrl, SceneGL2D gl2, SceneController2DObserve observe, GameObject observe_ui, UnityEngine.UI.RawImage observe_image)
  {
    this.camera23D = cam;
    this.label_mng = label2;
    this.doctrl = doctrl;

    this.observe = observe;
    this.observe_ui = observe_ui;
    this.observe_image = observe_image;

    // Unparenting and resetting the scale keep the marker's world position and size independent of
    // its former parent, since SetObservePosition writes world positions directly. The check
    // relies on Unity's object-to-bool conversion.
    if (this.observe != null && this.observe.transform)
    {
      this.observe.transform.parent = null;
      this.observe.transform.localScale = Vector3.one;
      this.observe.SetComponents(gl2, observe_image);
    }
    // The marker starts hidden. CheckOnDragObserve shows it on the next tick if the state calls
    // for it.
    ShowObserve(false);
  }

  /// <summary>
  /// Snap vertices are refreshed whenever house data is reinitialised, so added or removed wall
  /// endpoints take effect at the next CheckRayPos.
  /// </summary>
  public override void OnChangeDataInit()
  {
    InitAdsorption();
  }


  public void CallOnActionCameraView2DChange()
  {
    if (OnActionCameraView2DChange != null)
    {
      OnActionCameraView2DChange();
    }
  }


  // 区域吸附点
  private void CheckRayPos(bool b_check_pos)
  {
    // Snaps the current base mousePosition with all snap kinds enabled. b_check_pos decides
    // whether the point first goes through CheckOrthographicScreenPoint.
    Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);
    CheckRayPos(mp, b_check_pos);
  }

  /// <summary>
  /// Builds screen-space guide segments for the crossing snap: from each anchor, one segment 100
  /// units to the right and one 100 units up. Example: an anchor at screen (400, 300) yields
  /// (400,300)-(500,300) and (400,300)-(400,400). Only drawline_2d and movewall_point produce
  /// anchors, so any other state returns an empty list and the crossing snap finds nothing.
  /// </summary>
  private List<List<Vector2>> GetHVInterLine()
  {
    List<List<Vector2>> lists = new List<List<Vector2>>();
    switch (drawstate)
    {
      // The anchor is the first point of the line being drawn. While the second point is dragged,
      // it can snap to where the horizontal or vertical through the first point meets a wall.
      case Scene2DState.drawline_2d:
        if (temp_draw_points_mm.Count > 0)
        {
          Vector2 sPosH = WorldToScreenPoint_Orthographic(temp_draw_points_mm[0]);
          Vector2 ePosH = sPosH + new Vector2(100, 0);

          Vector2 sPosV = sPosH;
          Vector2 ePosV = sPosV + new Vector2(0, 100);

          lists.Add(new List<Vector2>() { sPosH, ePosH });
          lists.Add(new List<Vector2>() { sPosV, ePosV });
        }
        break;

      // Every wall attached to the chosen point contributes both of its endpoints, giving four
      // guide segments per wall. A point joining three walls gives twelve.
      case Scene2DState.movewall_point:
        if (curent_choose != null)
        {
          DrawObjs.WallSegmentPoint2D wallpoint = curent_choose as DrawObjs.WallSegmentPoint2D;
          if(wallpoint != null)
          {
            for(int i=0; i < wallpoint.walls.Count; i++)
            {
              WallInfo item = wallpoint.walls[i];
              if(item != null)
              {
                if(item.data != null)
                {
                  if(item.data.line != null)
                  {
                    Vector2 sPosH = WorldToScreenPoint_Orthographic(item.data.line.start.ToVector2());
                    Vector2 ePosH = sPosH + new Vector2(100, 0);
                    Vector2 sPosV = sPosH;
                    Vector2 ePosV = sPosV + new Vector2(0, 100);

                    lists.Add(new List<Vector2>() { sPosH, ePosH });
                    lists.Add(new List<Vector2>() { sPosV, ePosV });


                    sPosH = WorldToScreenPoint_Orthographic(item.data.line.end.ToVector2());
                    ePosH = sPosH + new Vector2(100, 0);
                    sPosV = sPosH;
                    ePosV = sPosV + new Vector2(0, 100);

                    lists.Add(new List<Vector2>() { sPosH, ePosH });
                    lists.Add(new List<Vector2>() { sPosV, ePosV });
                  }
                }
              }
            }
          }
        }

        break;
    }
    return lists;
  }


  /// <summary>
  /// Snaps a screen point in strict priority: wall and drawn vertices, then guide crossings on
  /// walls, then the nearest wall line, then independent x and y alignment with vertices. The first
  /// kind that finds anything within max_adsorption_dis wins, and later kinds are skipped. Results
  /// land in adsorption_sp, adsorption_mm and raypos_mm. With info null nothing is computed and the
  /// previous values remain. The optional flags switch individual kinds off.
  /// </summary>
  private void CheckRayPos(Vector2 mp, bool b_check_pos, bool b_point = true, bool b_hv_inter = true, bool b_line = true, bool b_xy = true)
  {
    if (info == null)
      return;

    if (b_check_pos)
    {
      // The adjusted point feeds both the snap search and raypos_mm, so callers passing false get
      // the raw pointer in raypos_mm.
      mp = CheckOrthographicScreenPoint(mp);
    }

    // Candidates for vertex and axis snapping, all in screen space so distances compare directly
    // with the radius. Wall endpoints come first, then points of the shape being drawn.
    List<Vector2> mp_vs = new List<Vector2>();
    b_adsorption_x = false;
    b_adsorption_y = false;

    // Both minima start at the radius, so a candidate must be strictly closer than 30 to count.
    // Each accepted candidate tightens the bound, so the closest one wins.
    float min_xdis = max_adsorption_dis;
    float min_ydis = max_adsorption_dis;
    float x = mp.x;
    float y = mp.y;

    // 判断需要吸附的点
    List<Vector2> temps = WorldToScreenPoint_Orthographic(adsorption_w_points_mm);

    // 判断已经绘制点
    List<Vector2> drawtemps = WorldToScreenPoint_Orthographic(temp_draw_points_mm);

    mp_vs.AddRange(temps);
    mp_vs.AddRange(drawtemps);

    bool b_suc = false;

    // 判断点
    if (!b_suc && b_point)
    {
      // A vertex snap moves both coordinates at once. Example: pointer (105, 210) and vertex (100,
      // 200) are about 11.2 apart, so the point becomes (100, 200), and a later vertex 20 away no
      // longer qualifies.
      for (int i = 0; i < mp_vs.Count; i++)
      {
        float dis = Vector2.Distance(mp_vs[i], mp);
        if (dis < min_xdis && dis < min_ydis)
        {
          min_xdis = dis;
          min_ydis = dis;
          x = mp_vs[i].x;
          y = mp_vs[i].y;
          b_adsorption_x = true;
          b_adsorption_y = true;
          b_suc = true;
        }
      }
    }


    // 判断分割点横竖延长线
    if (!b_suc && b_hv_inter)
    {
      // Tests each guide from GetHVInterLine against each screen-space segment of every wall's
      // center path. A crossing counts when it lies within the radius of the pointer and on the
      // wall segment itself.
      List<List<Vector2>> hvs = GetHVInterLine();

      for (int i = 0; i < info.walls.Count; i++)
      {
        WallInfo wall = info.walls[i];
        if (wall == null)
          continue;

        LineOpen l = wall.l_center;
        if (l == null)
          continue;
        // Center paths can hold several points. Each consecutive pair is treated as one segment,
        // and paths with fewer than two points are skipped.
        List<Vector2> vs = l.GetPaths();
        if (vs.Count < 2)
          continue;

        for (int k = 0; k < vs.Count - 1; k++)
        {
          Vector2 s = WorldToScreenPoint_Orthographic(vs[k]);
          Vector2 e = WorldToScreenPoint_Orthographic(vs[k + 1]);

          for (int n = 0; n < hvs.Count; n++)
          {
            // 射线
            if (hvs[n].Count == 2)
            {
              Vector2 sray = hvs[n][0];
              Vector2 eray = hvs[n][1];
              Vector2 samp = Vector2.zero;
              if (GeometryHelper.CheckStraightIntersect(s, e, sray, eray, ref samp))
              {
                // The crossing's own distance to the pointer is what competes with the radius and
                // the previous best, not the pointer's distance to the wall.
                float ptd = Vector2.Distance(samp, mp);
                if (ptd < max_adsorption_dis)
                {
                  if (GeometryHelper.CheckAtSegment(s, e, samp))
                  {
                    if (ptd < min_xdis && ptd < min_ydis)
                    {
                      min_xdis = ptd;
                      min_ydis = ptd;
                      x = samp.x;
                      y = samp.y;
                      b_adsorption_x = true;
                      b_adsorption_y = true;
                      b_suc = true;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    // 判断吸附线
    if (!b_suc && b_line)
    {

      // Line snap. For segments within the radius of the pointer, the snapped point is the foot on
      // the segment. The foot is found by intersecting the segment's line with a line through the
      // base mousePosition, rotated 90 degrees from the segment direction.
      for (int i = 0; i < info.walls.Count; i++)
      {
        WallInfo wall = info.walls[i];
        if (wall == null)
          continue;

        LineOpen l = wall.l_center;
        if (l == null)
          continue;
        List<Vector2> vs = l.GetPaths();
        if (vs.Count < 2)
          continue;

        for (int k = 0; k < vs.Count - 1; k++)
        {

          Vector2 s = WorldToScreenPoint_Orthographic(vs[k]);
          Vector2 e = WorldToScreenPoint_Orthographic(vs[k + 1]);
          // GetDistance gives the pointer's distance to this screen segment. Segments farther than
          // the radius are skipped before the intersection is computed.
          float _dis = GeometryHelper.GetDistance(s, e, mp);
          if (_dis > max_adsorption_dis)
            continue;


          Vector2 se = (e - s);
          se.Normalize();
          Vector2 _dir = GeometryHelper.Rotate(se, 90);
          _dir.Normalize();

          Vector2 ray_s = (Vector2)mousePosition;
          Vector2 ray_e = ray_s + _dir;
          Vector2 samp = Vector2.zero;
          if (GeometryHelper.CheckStraightIntersect(s, e, ray_s, ray_e, ref samp))
          {
            // A foot beyond either end of the segment is rejected, so a pointer near a wall's
            // extension does not snap onto empty space.
            if (GeometryHelper.CheckAtSegment(s, e, samp))
            {
              if (_dis < max_adsorption_dis)
              {
                if (_dis < min_xdis && _dis < min_ydis)
                {
                  min_xdis = _dis;
                  min_ydis = _dis;
                  x = samp.x;
                  y = samp.y;
                  b_adsorption_x = true;
                  b_adsorption_y = true;
                  b_suc = true;
                }
              }
            }
          }
        }
      }
    }


    // Axis alignment runs only when no other kind matched, and x and y each take the nearest
    // candidate coordinate independently. Example: pointer (110, 205) and vertex (120, 400) give
    // xdis 10 and ydis 195, so x becomes 120, y stays 205, and only b_adsorption_x is set.
    if (!b_suc && b_xy)
    {

      for (int i = 0; i < mp_vs.Count; i++)
      {
        Vector2 mp_v = mp_vs[i];
        float xdis = Mathf.Abs(mp_v.x - mp.x);
        float ydis = Mathf.Abs(mp_v.y - mp.y);

        if (xdis < min_xdis)
        {
          min_xdis = xdis;
          x = mp_v.x;
          b_adsorption_x = true;
        }

        if (ydis < min_ydis)
        {
          min_ydis = ydis;
          y = mp_v.y;
          b_adsorption_y = true;
        }
      }
    }


    // When nothing matched, x and y are still the input coordinates, so adsorption_sp equals the
    // adjusted pointer and adsorption_mm is its plan position.
    adsorption_sp = new Vector2(x, y);
    adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
    raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);
  }


  /// <summary>
  /// Single-finger touch and the left mouse button share one Down, Drag and Up path. The touch_ids
  /// list carries how many fingers are down.
  /// </summary>
  public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerDownOne(touch_ids);
  }
  public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
  {
    OnDragOne(touch_ids);
  }
  public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerUpOne(touch_ids);
  }
  public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerDownOne(touch_ids);
  }
  public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
  {
    OnDragOne(touch_ids);
  }
  public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerUpOne(touch_ids);
  }

  /// <summary>
  /// Middle-button events are accepted but do nothing.
  /// </summary>
  public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
  {
  }
  public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
  {
  }
  public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
  {
  }

  /// <summary>
  /// The right button only drives the camera and never touches drawstate or the selection.
  /// </summary>
  public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerDownOneRight(touch_ids);
  }
  public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
  {
    OnDragOneRight(touch_ids);
  }
  public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
  {
    OnPointerUpOneRight(touch_ids);
  }

  /// <summary>
  /// OnScroll reads the wheel from the legacy Input axis; eventData is forwarded but not read
  /// there.
  /// </summary>
  public override void ActionScroll(PointerEventData eventData)
  {
    OnScroll(eventData);
  }

  /// <summary>
  /// Press entry point. Positions are refreshed first so hit tests and snapping use the new
  /// pointer, and when b_in_render is set only the camera path runs. Fewer than two touches
  /// dispatch on drawstate. Two or more only reach camera, drawing, map and fill-screen states, so
  /// a second finger never starts an edit. UpdateOldTouchPosition at the end makes the next drag
  /// measure from this press.
  /// </summary>
  private void OnPointerDownOne(List<int> touch_ids)
  {
    UpdateCurOldTouchPosition(touch_ids);

    if (b_in_render)
    {
      OnCtrlCameraDownOne();
      UpdateOldTouchPosition();
      return;
    }

    bool b2_ = touch_ids.Count >= 2;

    if (!b2_)
    {
      switch (drawstate)
      {
        // A free-state press only records hits in _OnDown. Whether it becomes a move, a handle
        // drag, a pan or a click is decided later, in _OnDrag or _OnUp.
        case Scene2DState.free: OnFreeDownOne(); break;
        case Scene2DState.drawline_2d: OnDrawLineDownOne(); break;
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnDrawPolygonDownOne();
          break;
        case Scene2DState.on_drag_dw_start: OnDragDWStartDownOne(); break;
        case Scene2DState.on_drag_dw_end: OnDragDWEndDownOne(); break;
        case Scene2DState.on_drag_pc_start: OnDragPCStartDownOne(); break;
        case Scene2DState.on_drag_pc_end: OnDragPCEndDownOne(); break;
        case Scene2DState.on_drag_pc_change_width1: OnDragPCChangeWidth1DownOne(); break;
        case Scene2DState.on_drag_pc_change_width2: OnDragPCChangeWidth2DownOne(); break;
        case Scene2DState.on_drag_pc_change_width3: OnDragPCChangeWidth3DownOne(); break;

        case Scene2DState.move_dw: OnMoveDWDownOne(); break;
        case Scene2DState.move_pc: OnMovePCDownOne(); break;
        case Scene2DState.movewall_point: OnMoveWallPointDownOne(); break;
        case Scene2DState.movewall_line: OnMoveWallLineDownOne(); break;
        case Scene2DState.ctrl_camera: OnCtrlCameraDownOne(); break;
        case Scene2DState.fill_screen: OnFillScreenDownOne(); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIDownOne(); break;
        case Scene2DState.move_model: OnMoveModelDownOne(); break;
        case Scene2DState.on_inditu: OnInDiTuDownOne(); break;
        // All six add_move states begin the same way, through OnTouchMoveDown, which only acts
        // when the selection is a StraightPrism2D.
        case Scene2DState.add_move_zhuzi:
        case Scene2DState.add_move_yandao:
        case Scene2DState.add_move_baoguan:
        case Scene2DState.add_move_ditai:
        case Scene2DState.add_move_hengliang:
        case Scene2DState.add_move_halfwall:
          OnTouchMoveDown();
          break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_down: OnMoveStraightPrismCtrlLeftDownDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_center: OnMoveStraightPrismCtrlLeftCenterDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_up: OnMoveStraightPrismCtrlLeftUpDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_up_center: OnMoveStraightPrismCtrlUpCenterDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_up: OnMoveStraightPrismCtrlRightUpDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_center: OnMoveStraightPrismCtrlRightCenterDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_down: OnMoveStraightPrismCtrlRightDownDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_down_center: OnMoveStraightPrismCtrlDownCenterDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_rotate: OnMoveStraightPrismCtrlRotateDownOne(); break;
        case Scene2DState.on_ctrl_model_rotate: OnMoveModelCtrlRotateDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_start: OnMoveStraightPrismLineStartCtrlDownOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_end: OnMoveStraightPrismLineEndCtrlDownOne(); break;
        case Scene2DState.ctrl_openline_arc_node: OnMoveStraightPrismLineArcNodeCtrlDownOne(); break;
        case Scene2DState.ctrl_openline_bse_node1: OnMoveStraightPrismLineBSENode1CtrlDownOne(); break;
        case Scene2DState.ctrl_openline_bse_node2: OnMoveStraightPrismLineBSENode2CtrlDownOne(); break;
        case Scene2DState.ctrl_openline_sin_node: OnMoveStraightPrismLineSinNodeCtrlDownOne(); break;

        case Scene2DState.on_ctrl_model_bound_left_down: OnMoveModelCtrlLeftDownDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_center: OnMoveModelCtrlLeftCenterDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_up: OnMoveModelCtrlLeftUpDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_up_center: OnMoveModelCtrlUpCenterDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_up: OnMoveModelCtrlRightUpDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_center: OnMoveModelCtrlRightCenterDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_down: OnMoveModelCtrlRightDownDownOne(); break;
        case Scene2DState.on_ctrl_model_bound_down_center:
          OnMoveModelCtrlDownCenterDownOne();
          break;
      }
    }

    // A second-finger press in a drawing state is treated as camera input. The points already
    // drawn remain until the first two-finger drag clears them.
    if (b2_)
    {
      switch (drawstate)
      {
        case Scene2DState.free:
        case Scene2DState.ctrl_camera:
          OnCtrlCameraDownOne();
          break;
        case Scene2DState.drawline_2d:
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnCtrlCameraDownOne();
          break;
        case Scene2DState.on_inditu: OnInDiTuDownOne(); break;
        case Scene2DState.fill_screen: OnFillScreenDownOne(); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIDownOne(); break;
      }
    }

    UpdateOldTouchPosition();
  }



  /// <summary>
  /// Drag entry point. When the finger count differs from the previous event, the baseline is reset
  /// and this event is skipped. Adding or lifting a finger therefore never produces a jump from
  /// comparing positions of different fingers.
  /// </summary>
  private void OnDragOne(List<int> touch_ids)
  {
    UpdateCurTouchPosition(touch_ids);
    if (old_touch_num != touch_ids.Count)
    {
      old_touch_num = touch_ids.Count;
      UpdateOldTouchPosition();
      return;
    }

    if (b_in_render)
    {
      OnCtrlCameraDragOne(touch_ids);
      UpdateOldTouchPosition();
      return;
    }

    // Single-pointer drags go to the current state's handler. In free state that is _OnDrag, which
    // usually switches state, so later drags of the same press land elsewhere.
    bool b2_ = touch_ids.Count >= 2;
    if (!b2_)
    {
      switch (drawstate)
      {
        case Scene2DState.free: OnFreeDragOne(); break;
        case Scene2DState.drawline_2d: OnDrawLineDragOne(); break;
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnDrawPolygonDragOne();
          break;
        case Scene2DState.on_drag_dw_start: OnDragDWStartDragOne(); break;
        case Scene2DState.on_drag_dw_end: OnDragDWEndDragOne(); break;
        case Scene2DState.on_drag_pc_start: OnDragPCStartDragOne(); break;
        case Scene2DState.on_drag_pc_end: OnDragPCEndDragOne(); break;
        case Scene2DState.on_drag_pc_change_width1: OnDragPCChangeWidth1DragOne(); break;
        case Scene2DState.on_drag_pc_change_width2: OnDragPCChangeWidth2DragOne(); break;
        case Scene2DState.on_drag_pc_change_width3: OnDragPCChangeWidth3DragOne(); break;

        case Scene2DState.move_dw: OnMoveDWDragOne(); break;
        case Scene2DState.move_pc: OnMovePCDragOne(); break;
        case Scene2DState.movewall_point: OnMoveWallPointDragOne(); break;
        case Scene2DState.movewall_line: OnMoveWallLineDragOne(); break;
        case Scene2DState.ctrl_camera: OnCtrlCameraDragOne(touch_ids); break;
        case Scene2DState.fill_screen: OnFillScreenDragOne(touch_ids); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIDragOne(touch_ids); break;
        case Scene2DState.move_model: OnMoveModelDragOne(); break;
        case Scene2DState.on_inditu: OnInDiTuDragOne(touch_ids); break;
        case Scene2DState.add_move_zhuzi: OnAddTouchDragZhuZi(); break;
        case Scene2DState.add_move_yandao: OnAddTouchDragYanDao(); break;
        case Scene2DState.add_move_baoguan: OnAddTouchDragBaoGuan(); break;
        case Scene2DState.add_move_ditai: OnAddTouchDragDiTai(); break;
        case Scene2DState.add_move_hengliang: OnAddTouchDragHengLiang(); break;
        case Scene2DState.add_move_halfwall: OnAddTouchDragHalfWall(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_down: OnMoveStraightPrismCtrlLeftDownDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_center: OnMoveStraightPrismCtrlLeftCenterDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_up: OnMoveStraightPrismCtrlLeftUpDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_up_center: OnMoveStraightPrismCtrlUpCenterDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_up: OnMoveStraightPrismCtrlRightUpDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_center: OnMoveStraightPrismCtrlRightCenterDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_down: OnMoveStraightPrismCtrlRightDownDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_down_center: OnMoveStraightPrismCtrlDownCenterDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_rotate: OnMoveStraightPrismCtrlRotateDragOne(); break;
        case Scene2DState.on_ctrl_model_rotate: OnMoveModelCtrlRotateDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_start: OnMoveStraightPrismLineStartCtrlDragOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_end: OnMoveStraightPrismLineEndCtrlDragOne(); break;
        case Scene2DState.ctrl_openline_arc_node: OnMoveStraightPrismLineArcNodeCtrlDragOne(); break;
        case Scene2DState.ctrl_openline_bse_node1: OnMoveStraightPrismLineBSENode1CtrlDragOne(); break;
        case Scene2DState.ctrl_openline_bse_node2: OnMoveStraightPrismLineBSENode2CtrlDragOne(); break;
        case Scene2DState.ctrl_openline_sin_node: OnMoveStraightPrismLineSinNodeCtrlDragOne(); break;

        case Scene2DState.on_ctrl_model_bound_left_down: OnMoveModelCtrlLeftDownDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_center: OnMoveModelCtrlLeftCenterDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_up: OnMoveModelCtrlLeftUpDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_up_center: OnMoveModelCtrlUpCenterDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_up: OnMoveModelCtrlRightUpDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_center: OnMoveModelCtrlRightCenterDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_down: OnMoveModelCtrlRightDownDragOne(); break;
        case Scene2DState.on_ctrl_model_bound_down_center:
          OnMoveModelCtrlDownCenterDragOne();
          break;
      }
    }

    // A second finger in free state switches to ctrl_camera without moving this frame, and the
    // next two-finger drag then pans or zooms through the ctrl_camera case. Drawing states keep
    // their state, and OnCtrlCameraDragOne clears the points drawn so far.
    if (b2_)
    {
      switch (drawstate)
      {
        case Scene2DState.free:
          SetState(Scene2DState.ctrl_camera);
          break;
        case Scene2DState.drawline_2d:
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnCtrlCameraDragOne(touch_ids);
          break;

        case Scene2DState.ctrl_camera: OnCtrlCameraDragOne(touch_ids); break;
        case Scene2DState.on_inditu: OnInDiTuDragOne(touch_ids); break;
        case Scene2DState.fill_screen: OnFillScreenDragOne(touch_ids); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIDragOne(touch_ids); break;
      }
    }

    UpdateOldTouchPosition();
  }

  /// <summary>
  /// Release entry point. Every path, including the b_in_render shortcut, ends by nulling ctlsub,
  /// ctrlsub_new, down_obj and up_obj, so the next press never sees hits from this one.
  /// </summary>
  private void OnPointerUpOne(List<int> touch_ids)
  {
    UpdateCurOldTouchPosition(touch_ids);

    if (b_in_render)
    {
      OnCtrlCameraUpOne(touch_ids);
      UpdateOldTouchPosition();
      ctlsub = null;
      ctrlsub_new = null;
      down_obj = null;
      up_obj = null;
      return;
    }

    bool b2_ = touch_ids.Count >= 2;
    if (!b2_)
    {
      switch (drawstate)
      {
        // _OnUp only runs when the press stayed in free state through any drags, so the release is
        // handled as a click or a control toggle.
        case Scene2DState.free: OnFreeUpOne(); break;
        // The drawing and camera release handlers return while touch_ids is non-empty, so lifting
        // one of two fingers neither finishes a shape nor ends camera control.
        case Scene2DState.drawline_2d: OnDrawLineUpOne(touch_ids); break;
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnDrawPolygonUpOne(touch_ids); break;
        case Scene2DState.on_drag_dw_start: OnDragDWStartUpOne(); break;
        case Scene2DState.on_drag_dw_end: OnDragDWEndUpOne(); break;
        case Scene2DState.on_drag_pc_start: OnDragPCStartUpOne(); break;
        case Scene2DState.on_drag_pc_end: OnDragPCEndUpOne(); break;
        case Scene2DState.on_drag_pc_change_width1: OnDragPCChangeWidth1UpOne(); break;
        case Scene2DState.on_drag_pc_change_width2: OnDragPCChangeWidth2UpOne(); break;
        case Scene2DState.on_drag_pc_change_width3: OnDragPCChangeWidth3UpOne(); break;

        case Scene2DState.move_dw: OnMoveDWUpOne(); break;
        case Scene2DState.move_pc: OnMovePCUpOne(); break;
        case Scene2DState.movewall_point: OnMoveWallPointUpOne(); break;
        case Scene2DState.movewall_line: OnMoveWallLineUpOne(); break;
        case Scene2DState.ctrl_camera: OnCtrlCameraUpOne(touch_ids); break;
        case Scene2DState.fill_screen: OnFillScreenUpOne(); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIUpOne(); break;
        case Scene2DState.move_model: OnMoveModelUpOne(); break;
        case Scene2DState.on_inditu: OnInDiTuUpOne(); break;
        case Scene2DState.add_move_zhuzi: OnAddTouchEndDragZhuZi(); break;
        case Scene2DState.add_move_yandao: OnAddTouchEndDragYanDao(); break;
        case Scene2DState.add_move_baoguan: OnAddTouchEndDragBaoGuan(); break;
        case Scene2DState.add_move_ditai: OnAddTouchEndDragDiTai(); break;
        case Scene2DState.add_move_hengliang: OnAddTouchEndDragHengLiang(); break;
        case Scene2DState.add_move_halfwall: OnAddTouchEndDragHalfWall(); break;

        case Scene2DState.on_ctrl_straight_prism_bound_left_down: OnMoveStraightPrismCtrlLeftDownUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_center: OnMoveStraightPrismCtrlLeftCenterUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_left_up: OnMoveStraightPrismCtrlLeftUpUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_up_center: OnMoveStraightPrismCtrlUpCenterUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_up: OnMoveStraightPrismCtrlRightUpUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_center: OnMoveStraightPrismCtrlRightCenterUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_right_down: OnMoveStraightPrismCtrlRightDownUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_bound_down_center: OnMoveStraightPrismCtrlDownCenterUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_rotate: OnMoveStraightPrismCtrlRotateUpOne(); break;
        case Scene2DState.on_ctrl_model_rotate: OnMoveModelCtrlRotateUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_start: OnMoveStraightPrismLineStartCtrlUpOne(); break;
        case Scene2DState.on_ctrl_straight_prism_line_end: OnMoveStraightPrismLineEndCtrlUpOne(); break;
        case Scene2DState.ctrl_openline_arc_node: OnMoveStraightPrismLineArcNodeCtrlUpOne(); break;
        case Scene2DState.ctrl_openline_bse_node1: OnMoveStraightPrismLineBSENode1CtrlUpOne(); break;
        case Scene2DState.ctrl_openline_bse_node2: OnMoveStraightPrismLineBSENode2CtrlUpOne(); break;

        case Scene2DState.ctrl_openline_sin_node: OnMoveStraightPrismLineSinNodeCtrlUpOne(); break;

        case Scene2DState.on_ctrl_model_bound_left_down: OnMoveModelCtrlLeftDownUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_center: OnMoveModelCtrlLeftCenterUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_left_up: OnMoveModelCtrlLeftUpUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_up_center: OnMoveModelCtrlUpCenterUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_up: OnMoveModelCtrlRightUpUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_center: OnMoveModelCtrlRightCenterUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_right_down: OnMoveModelCtrlRightDownUpOne(); break;
        case Scene2DState.on_ctrl_model_bound_down_center:
          OnMoveModelCtrlDownCenterUpOne();
          break;
      }
    }

    // With fingers still counted, drawing states stay active, and OnCtrlCameraUpOne returns early
    // while any finger remains.
    if (b2_)
    {
      switch (drawstate)
      {
        case Scene2DState.free:
        case Scene2DState.ctrl_camera:
          OnCtrlCameraUpOne(touch_ids);
          break;

        case Scene2DState.drawline_2d:
        case Scene2DState.drawrect_2d:
        case Scene2DState.draw_L_wall:
        case Scene2DState.draw_tu_wall:
        case Scene2DState.draw_ao_wall:
        case Scene2DState.draw_sjx_wall:
          OnCtrlCameraUpOne(touch_ids);
          break;

        case Scene2DState.on_inditu: OnInDiTuUpOne(); break;
        case Scene2DState.fill_screen: OnFillScreenUpOne(); break;
        case Scene2DState.fill_screen_ui: OnFillScreenUIUpOne(); break;
      }
    }

    UpdateOldTouchPosition();

    ctlsub = null;
    ctrlsub_new = null;
    down_obj = null;
    up_obj = null;
  }


  /// <summary>
  /// Both branches do the same thing: the press only starts camera control and records the
  /// baseline.
  /// </summary>
  private void OnPointerDownOneRight(List<int> touch_ids)
  {
    UpdateCurOldTouchPosition(touch_ids);

    if (b_in_render)
    {
      OnCtrlCameraDownOne();
      UpdateOldTouchPosition();
      return;
    }

    OnCtrlCameraDownOne();
    UpdateOldTouchPosition();
  }
  /// <summary>
  /// Same finger-count guard as OnDragOne. After it, every right drag pans or zooms regardless of
  /// drawstate.
  /// </summary>
  private void OnDragOneRight(List<int> touch_ids)
  {
    UpdateCurTouchPosition(touch_ids);
    if (old_touch_num != touch_ids.Count)
    {
      old_touch_num = touch_ids.Count;
      UpdateOldTouchPosition();
      return;
    }

    if (b_in_render)
    {
      OnCtrlCameraDragOne(touch_ids);
      UpdateOldTouchPosition();
      return;
    }

    OnCtrlCameraDragOne(touch_ids);
    UpdateOldTouchPosition();
  }
  /// <summary>
  /// Right drags never change drawstate, so release only refreshes the stored positions.
  /// </summary>
  private void OnPointerUpOneRight(List<int> touch_ids)
  {
    UpdateCurOldTouchPosition(touch_ids);
    UpdateOldTouchPosition();
  }

  /// <summary>
  /// Zoom is subtractive here. A wheel reading of 0.1 lowers orthographicSize by 0.3, a negative
  /// reading raises it, and the plan point under the pointer stays fixed. Listeners are notified on
  /// every call, including when the axis reads 0.
  /// </summary>
  private void OnScroll(PointerEventData eventData)
  {
    float scrollInput = Input.GetAxis("Mouse ScrollWheel");
    if (scrollInput != 0)
    {
      ChangeCameraSizeAndKeepPointWorldPos(scrollInput * 3, Input.mousePosition);
    }
    CallOnActionCameraView2DChange();
  }

  /// <summary>
  /// Hit on the selection's newer handles at press. Its b_drag decides between handle dragging and
  /// whole-object moving in _OnDrag, and b_click enables anchor toggling in _OnUp. It is nulled
  /// after every release.
  /// </summary>
  public DrawObjs.OrthographicCtrlObj ctrlsub_new { get; private set; }



  private void OnFreeDownOne()
  {
    if (b_in_render) return;

    _OnDown();
  }
  private void OnFreeDragOne()
  {
    if (b_in_render) return;

    _OnDrag();
  }
  private void OnFreeUpOne()
  {
    if (b_in_render) return;

    _OnUp();
  }



  /// <summary>
  /// Press in free state. The snapped point goes into dragdown_sp, but the hit tests use the raw
  /// plan position under the pointer. All three tests are given curent_choose, and nothing here
  /// changes drawstate.
  /// </summary>
  void _OnDown()
  {
    CheckRayPos(false);
    dragdown_sp = adsorption_sp;
    Vector2 mm = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);


    down_obj = doctrl.CheckMousePosRayObj(curent_choose, mm, this);
    ctlsub = doctrl.CheckMousePosRayObjCtrlPoint(curent_choose, mm, this);
    ctrlsub_new = doctrl.CheckMousePosRayObjCtrlPointNew(curent_choose, mm, this);
  }

  /// <summary>
  /// First drag after a free press. An old-style control point has priority, then a new-style
  /// handle, then the pressed object. Most branches switch drawstate, so later drags of this press
  /// go to the new state's handler. Branches that match nothing leave the state free and run here
  /// again on the next drag.
  /// </summary>
  void _OnDrag()
  {
    if (ctlsub != null)
    {
      DrawObjs.DrawObj2D tempobj = curent_choose;

      if (tempobj is DrawObjs.IconDW2D)
      {
        DrawObjs.IconDW2D tempdw = tempobj as DrawObjs.IconDW2D;
        if (tempdw == null)
          return;

        // Dragging an IconDW2D start or end control enters the state that moves that end; the
        // control itself was found at press.
        if (ctlsub.type == DrawObjs.ControlPointType.dw_start_move)
        {
          SetState(Scene2DState.on_drag_dw_start);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.dw_end_move)
        {
          SetState(Scene2DState.on_drag_dw_end);
        }
      }

      else if (tempobj is DrawObjs.IconPC2D)
      {
        DrawObjs.IconPC2D tempenc = tempobj as DrawObjs.IconPC2D;
        if (tempenc == null)
          return;

        if (ctlsub.type == DrawObjs.ControlPointType.pc_start_move)
        {
          SetState(Scene2DState.on_drag_pc_start);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.pc_end_move)
        {
          SetState(Scene2DState.on_drag_pc_end);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.pc_change_width1)
        {
          SetState(Scene2DState.on_drag_pc_change_width1);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.pc_change_width2)
        {
          SetState(Scene2DState.on_drag_pc_change_width2);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.pc_change_width3)
        {
          SetState(Scene2DState.on_drag_pc_change_width3);
        }
      }

      // This check is not chained to the icon checks. With a wall line selected and a control hit,
      // pressing on a wall point makes that point the selection and enters movewall_point.
      if (tempobj is DrawObjs.WallLine2D)
      {
        if (down_obj != null && down_obj is DrawObjs.WallSegmentPoint2D)
        {
          SetCurentChoose(down_obj);
          SetState(Scene2DState.movewall_point);
        }
      }  
    }
    else if(ctrlsub_new != null)
    {
      DrawObjs.DrawObj2D tempobj = curent_choose;

      if (tempobj is DrawObjs.ModelObj2D)
      {
        if (tempobj is DrawObjs.ModelObj2D)
        {
          // The press was already handled in free state, so the matching Down handler is called by
          // hand before switching. It runs the object's DragBound or Rotate Begin, which the later
          // drag and release rely on.
          if (ctrlsub_new.b_drag)
          {
            if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_down)
            {
              OnMoveModelCtrlLeftDownDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_left_down);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_center)
            {
              OnMoveModelCtrlLeftCenterDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_left_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_up)
            {
              OnMoveModelCtrlLeftUpDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_left_up);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_up_center)
            {
              OnMoveModelCtrlUpCenterDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_up_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_up)
            {
              OnMoveModelCtrlRightUpDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_right_up);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_center)
            {
              OnMoveModelCtrlRightCenterDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_right_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_down)
            {
              OnMoveModelCtrlRightDownDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_right_down);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_down_center)
            {
              OnMoveModelCtrlDownCenterDownOne();
              SetState(Scene2DState.on_ctrl_model_bound_down_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_close_rotate)
            {
              OnMoveModelCtrlRotateDownOne();
              SetState(Scene2DState.on_ctrl_model_rotate);
            }
          }
          else
          {
            // Handles without b_drag move the whole model instead of resizing it.
            // OnMoveModelDownOne stores the start transform and the press point first. The rotate
            // handle has no move fallback.
            if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_down)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_center)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_up)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_up_center)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_up)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_center)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_down)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_down_center)
            {
              OnMoveModelDownOne();
              SetState(Scene2DState.move_model);
            }
          }
        }
      }

      else if (tempobj is DrawObjs.StraightPrism2D)
      {
        if (tempobj is DrawObjs.StraightPrism2D)
        {
          // Prism handles only act when b_drag is set. A non-drag handle leaves the state free, so
          // the press still ends in _OnUp, where b_click may toggle an anchor.
          if (ctrlsub_new.b_drag)
          {
            if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_down)
            {
              OnMoveStraightPrismCtrlLeftDownDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_left_down);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_up)
            {
              OnMoveStraightPrismCtrlLeftUpDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_left_up);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_up)
            {
              OnMoveStraightPrismCtrlRightUpDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_right_up);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_down)
            {
              OnMoveStraightPrismCtrlRightDownDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_right_down);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_center)
            {
              OnMoveStraightPrismCtrlLeftCenterDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_left_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_up_center)
            {
              OnMoveStraightPrismCtrlUpCenterDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_up_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_center)
            {
              OnMoveStraightPrismCtrlRightCenterDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_right_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_down_center)
            {
              OnMoveStraightPrismCtrlDownCenterDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_bound_down_center);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_close_rotate)
            {
              OnMoveStraightPrismCtrlRotateDownOne();
              SetState(Scene2DState.on_ctrl_straight_prism_rotate);
            }
          }
        }
      }

      else if (tempobj is DrawObjs.StraightPrismLine2D)
      {
        if (tempobj is DrawObjs.StraightPrismLine2D)
        {
          // Line handles switch state without a Begin call. Their Down handlers are empty, and
          // each drag moves the node directly to the snapped point.
          if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_start)
          {
            SetState(Scene2DState.on_ctrl_straight_prism_line_start);
          }
          else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_end)
          {
            SetState(Scene2DState.on_ctrl_straight_prism_line_end);
          }
          else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_arc_node)
          {
            SetState(Scene2DState.ctrl_openline_arc_node);
          }
          else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_bse_node1)
          {
            SetState(Scene2DState.ctrl_openline_bse_node1);
          }
          else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_bse_node2)
          {
            SetState(Scene2DState.ctrl_openline_bse_node2);
          }
          else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_straight_prism_line_sin_node)
          {
            SetState(Scene2DState.ctrl_openline_sin_node);
          }
        }
      }
    }
    else
    {
      // No handle was hit. Dragging the selected object moves it, with the state chosen from its
      // type. Dragging anything that is not selected pans the camera instead, except a
      // StraightPrismLine2D, which is handled below.
      if (down_obj != null && curent_choose == down_obj)
      {
        if (down_obj is DrawObjs.WallSegmentPoint2D)
        {
          SetState(Scene2DState.movewall_point);
        }
        else if (down_obj is DrawObjs.WallLine2D)
        {
          SetState(Scene2DState.movewall_line);
        }
        else if (down_obj is DrawObjs.IconDW2D)
        {
          // SetState(move_dw) runs ClearAddTempObj, so add_temp_dw must be assigned after it. In
          // the reverse order it would be nulled, and OnMoveDWDragOne would return at once.
          SetState(Scene2DState.move_dw);
          add_temp_dw = down_obj as DrawObjs.IconDW2D;
        }
        else if (down_obj is DrawObjs.IconPC2D)
        {
          SetState(Scene2DState.move_pc);
          add_temp_pc = down_obj as DrawObjs.IconPC2D;
        }
        else if (down_obj is DrawObjs.ModelObj2D)
        {
          // Begin is called before switching, because move_model's Down handler will not run for
          // this press.
          OnMoveModelDownOne();
          SetState(Scene2DState.move_model);
        }

        else if (down_obj is DrawObjs.Zhuzi2D)
        {
          // Each prism kind records its start transform through OnTouchMoveDown and then uses the
          // shared add_move drag and release path.
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_zhuzi);
        }
        else if (down_obj is DrawObjs.BaoGuan2D)
        {
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_baoguan);
        }
        else if (down_obj is DrawObjs.YanDao2D)
        {
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_yandao);
        }
        else if (down_obj is DrawObjs.DiTai2D)
        {
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_ditai);
        }
        else if (down_obj is DrawObjs.HengLiang2D)
        {
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_hengliang);
        }
        else if (down_obj is DrawObjs.HalfWall2D)
        {
          OnTouchMoveDown();
          SetState(Scene2DState.add_move_halfwall);
        }

        else
        {
          // A selected object of any other type turns the drag into a camera pan.
          SetState(Scene2DState.ctrl_camera);
        }
      }

      else if (down_obj is DrawObjs.StraightPrismLine2D)
      {
        // A pressed line object moves its owning prism, and the type of mng.belong_ picks the
        // add_move state. OnTouchMoveDown only begins a move if the current selection is a
        // StraightPrism2D. Without an owner the drag pans.
        DrawObjs.StraightPrismLine2D line2d = down_obj as DrawObjs.StraightPrismLine2D;
        if (line2d != null)
        {
          if (line2d.mng != null && line2d.mng.belong_ != null)
          {
            if (line2d.mng.belong_ is ZhuziMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_zhuzi);
            }
            else if (line2d.mng.belong_ is BaoGuanMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_baoguan);
            }
            else if (line2d.mng.belong_ is YanDaoMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_yandao);
            }
            else if (line2d.mng.belong_ is DiTaiMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_ditai);
            }
            else if (line2d.mng.belong_ is HengLiangMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_hengliang);
            }
            else if (line2d.mng.belong_ is HalfWallMng)
            {
              OnTouchMoveDown();
              SetState(Scene2DState.add_move_halfwall);
            }

            else
            {
              SetState(Scene2DState.ctrl_camera);
            }
          }
          else
          {
            SetState(Scene2DState.ctrl_camera);
          }
        }
        else
        {
          SetState(Scene2DState.ctrl_camera);
        }
      }

      else
      {
        SetState(Scene2DState.ctrl_camera);
      }
    }
  }

  /// <summary>
  /// Release of a press that is still in free state: a click, or a drag that matched nothing.
  /// Control points toggle locks, new handles toggle anchors, and otherwise the click updates the
  /// selection.
  /// </summary>
  void _OnUp()
  {
    if (ctlsub != null)
    {
      DrawObjs.DrawObj2D tempobj = curent_choose;

      if (tempobj is DrawObjs.WallLine2D)
      {
        DrawObjs.WallLine2D wall = tempobj as DrawObjs.WallLine2D;
        if (wall == null)
          return;
        if (ctlsub.type == DrawObjs.ControlPointType.wall_start)
        {
          wall.ChangeLockStart();
          wall.InitInfo();
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.wall_end)
        {
          wall.ChangeLockStart();
          wall.InitInfo();
        }
      }
      else if (tempobj is DrawObjs.IconDW2D)
      {
        DrawObjs.IconDW2D tempdw = tempobj as DrawObjs.IconDW2D;
        if (tempdw == null)
          return;

        // Clicking an end control toggles the end lock: 2 becomes 0, and any other value becomes
        // 2. Example: with the start locked (1), clicking the end sets the lock to 2, so only one
        // side is locked at a time.
        if (ctlsub.type == DrawObjs.ControlPointType.dw_end_move)
        {
          if (tempdw.b_lock_start_end == 2)
          {
            tempdw.ChangeLockStartEnd(0);
          }
          else if (tempdw.b_lock_start_end != 2)
          {
            tempdw.ChangeLockStartEnd(2);
          }
          tempdw.InitInfo();
          // Reselecting the same icon makes OnActionChooseObj fire, so listeners see the new lock.
          SetCurentChoose(tempdw);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.dw_start_move)
        {
          // The start control works the same way with value 1: 1 becomes 0, and anything else
          // becomes 1.
          if (tempdw.b_lock_start_end == 1)
          {
            tempdw.ChangeLockStartEnd(0);
          }
          else if (tempdw.b_lock_start_end != 1)
          {
            tempdw.ChangeLockStartEnd(1);
          }
          tempdw.InitInfo();
          SetCurentChoose(tempdw);
        }
      }
      else if (tempobj is DrawObjs.IconPC2D)
      {
        DrawObjs.IconPC2D temppc = tempobj as DrawObjs.IconPC2D;
        if (temppc == null)
          return;

        // IconPC2D locks use the same values as IconDW2D: the end control toggles 2 and the start
        // control toggles 1.
        if (ctlsub.type == DrawObjs.ControlPointType.pc_end_move)
        {
          if (temppc.b_lock_start_end == 2)
          {
            temppc.ChangeLockStartEnd(0);
          }
          else if (temppc.b_lock_start_end != 2)
          {
            temppc.ChangeLockStartEnd(2);
          }
          temppc.InitInfo();
          SetCurentChoose(temppc);
        }
        else if (ctlsub.type == DrawObjs.ControlPointType.pc_start_move)
        {

          if (temppc.b_lock_start_end == 1)
          {
            temppc.ChangeLockStartEnd(0);
          }
          else if (temppc.b_lock_start_end != 1)
          {
            temppc.ChangeLockStartEnd(1);
          }
          temppc.InitInfo();
          SetCurentChoose(temppc);
        }
      }
    }
    else if(ctrlsub_new != null)
    {
      DrawObjs.DrawObj2D tempobj = curent_choose;

      if (tempobj is DrawObjs.DrawObj2DBoundDraw)
      {
        DrawObjs.DrawObj2DBoundDraw tempModel = tempobj as DrawObjs.DrawObj2DBoundDraw;
        if (tempModel != null)
        {
          // Only clickable handles toggle anchors. The horizontal anchor is 1 for left, 2 for
          // right and 0 for centre; the forward-back anchor is 1 for up, 2 for down and 0 for
          // centre. Example: the left_down handle requests (1, 2).
          if (ctrlsub_new.b_click)
          {
            if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_down)
            {
              ChangeObjAnthor(tempModel, 1, 2);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_center)
            {
              ChangeObjAnthor(tempModel, 1, 0);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_left_up)
            {
              ChangeObjAnthor(tempModel, 1, 1);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_up_center)
            {
              ChangeObjAnthor(tempModel, 0, 1);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_up)
            {
              ChangeObjAnthor(tempModel, 2, 1);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_center)
            {
              ChangeObjAnthor(tempModel, 2, 0);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_right_down)
            {
              ChangeObjAnthor(tempModel, 2, 2);
            }
            else if (ctrlsub_new.type == DrawObjs.ControlPointType.on_ctrl_bound_down_center)
            {
              ChangeObjAnthor(tempModel, 0, 2);
            }
          }
        }
      }
    }
    else
    {
      // Plain click. The object is hit-tested again at release, and the selection only changes if
      // press and release hit the same thing. Clicking the selected object deselects it, and
      // clicking another object selects it. Clicking empty space (null at both) leaves nothing
      // selected. Press and release on different objects leave the selection unchanged.
      Vector2 mm = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

      up_obj = doctrl.CheckMousePosRayObj(curent_choose, mm, this);
      if (down_obj == up_obj)
      {
        if (down_obj == curent_choose)
        {
          SetCurentChoose(null);
        }
        else
        {
          SetCurentChoose(down_obj);
        }
      }

      // Back to free, which also clears drawn points and temporary icons; the selection set above
      // is kept.
      SetState(Scene2DState.free);
    }
  }

  /// <summary>
  /// Sets both anchors of a bound object. Requesting the pair it already has resets it to (0, 0),
  /// so a second click on the same handle undoes the first. Listeners are then notified without the
  /// selection changing.
  /// </summary>
  void ChangeObjAnthor(DrawObjs.DrawObj2DBoundDraw cur, int anchor_left_right, int anchor_forward_back)
  {
    if (cur == null)
      return;

    if (cur.anchor_left_right == anchor_left_right && cur.anchor_forward_back == anchor_forward_back)
    {
      anchor_left_right = 0;
      anchor_forward_back = 0;
    }

    cur.SetAnchorLeftRight(anchor_left_right);
    cur.SetAnchorForwardBack(anchor_forward_back);
    OnRefreshChooseObjInfo();
  }


  #region 绘制线条

  /// <summary>
  /// The press adds the snapped point; converting adsorption_sp here gives the same plan point as
  /// adsorption_mm. The state is not changed, so a new line can start right after the release.
  /// </summary>
  private void OnDrawLineDownOne()
  {
    if (b_in_render)
      return;

    CheckRayPos(true);
    Vector2 temppos = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
    temp_draw_points_mm.Add(temppos);
  }

  /// <summary>
  /// A drag adds no point. Snapping is recomputed so the flags and adsorption_sp track the pointer,
  /// and the observe marker follows it.
  /// </summary>
  private void OnDrawLineDragOne()
  {
    if (b_in_render)
      return;

    CheckRayPos(true);
    LoopTakeObserve();
  }

  /// <summary>
  /// Completes only after the last finger lifts. Example: a press at (0,0) and release at (3000,0)
  /// leave exactly two points and add one center line. Any other count adds nothing. The list is
  /// cleared either way, and drawline_2d stays active.
  /// </summary>
  private void OnDrawLineUpOne(List<int> touch_ids)
  {
    if (b_in_render)
      return;
    if (touch_ids.Count > 0)
      return;

    CheckRayPos(true);
    Vector2 temppos = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
    temp_draw_points_mm.Add(temppos);

    if (temp_draw_points_mm.Count == 2)
    {
      ApplyAddCenterLine();
    }

    ClearCurDrawTemp();
  }
  #endregion


  #region 绘制矩形
  private void OnDrawPolygonDownOne()
  {
    if (b_in_render)
      return;

    CheckRayPos(true);
    Vector2 temppos = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
    temp_draw_points_mm.Add(temppos);
  }

  private void OnDrawPolygonDragOne()
  {
    if (b_in_render)
      return;

    CheckRayPos(true);
    LoopTakeObserve();
  }

  /// <summary>
  /// Like the line release, but the two points are opposite corners of a shape built from
  /// drawstate. Success returns to free. Any other point count just clears the list and keeps the
  /// drawing state.
  /// </summary>
  private void OnDrawPolygonUpOne(List<int> touch_ids)
  {
    if (b_in_render)
      return;
    if (touch_ids.Count > 0)
      return;

    CheckRayPos(true);
    Vector2 temppos = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
    temp_draw_points_mm.Add(temppos);

    if (temp_draw_points_mm.Count != 2)
    {
      ClearCurDrawTemp();
      return;
    }
    ApplyAddCenterLines();
    ClearCurDrawTemp();

    SetState(Scene2DState.free);
  }
  #endregion

  #region 识图

  /// <summary>
  /// Opens the identification view by name and waits for its callback. A null result returns to
  /// free; otherwise the returned house replaces the current data and the scene is refreshed. If
  /// the controller or its data is missing, the state returns to free at once.
  /// </summary>
  private void OpenImgDistinguish()
  {
    if (doctrl == null || doctrl.mng == null || doctrl.mng.info == null || doctrl.mng.info.data == null)
    {
      SetState(Scene2DState.free);
      return;
    }

    UIMgr.Instance.Open("HouseTypeIdentificationView", false, (GameObject obj) =>
    {
      obj.GetComponent<VelviTra.HouseTypeRecognition.HouseTypeIdentificationView>().Init((MediationHouse.MHouse mhouse) =>
      {
        if (mhouse == null)
        {
          SetState(Scene2DState.free);
          return;
        }

        MediationHouse.Help.HouseReplaceApply(doctrl.mng.info.data, mhouse);
        OnChangeHouseData();
        SetState(Scene2DState.free);
      });
    });
  }

  /// <summary>
  /// Applies an already recognised house directly. A null argument is ignored, missing data returns
  /// to free, and success refreshes the scene without changing state.
  /// </summary>
  public void OpenImgDistinguish(MediationHouse.MHouse mhouse)
  {
    if (mhouse == null)
      return;

    if (doctrl == null || doctrl.mng == null || doctrl.mng.info == null || doctrl.mng.info.data == null)
    {
      SetState(Scene2DState.free);
      return;
    }

    MediationHouse.Help.HouseReplaceApply(doctrl.mng.info.data, mhouse);
    OnChangeHouseData();
  }
  #endregion



  #region 拖动门窗
  /// <summary>
  /// These states are entered from a drag in _OnDrag, which already handled the press, so their
  /// Down handlers need no setup.
  /// </summary>
  private void OnDragDWStartDownOne()
  {
    if (b_in_render)
      return;
  }

  /// <summary>
  /// Moves the icon's start to the raw pointer, without snapping. When ChangeStart reports b, the
  /// drag continues in the end-handle state, so later drag events move the other end.
  /// </summary>
  private void OnDragDWStartDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconDW2D icon = curent_choose as DrawObjs.IconDW2D;
    if (icon == null)
      return;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    bool b = false;
    icon.ChangeStart(mp, ref b);
    if (b)
    {
      SetState(Scene2DState.on_drag_dw_end);
    }

    LoopTakeObserve();
  }

  /// <summary>
  /// Release writes the icon's dis and len, rounded to integers, into its applied data. ChangeDW
  /// then moves the data from the icon's old owner wall to its current one. This handler sets no
  /// state itself.
  /// </summary>
  private void OnDragDWStartUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconDW2D icon = curent_choose as DrawObjs.IconDW2D;
    if (icon == null)
      return;

    CDoorWindow dt = icon.GetApplyData();
    if (dt != null)
    {
      dt.dis = Mathf.RoundToInt(icon.dis);
      dt.length = Mathf.RoundToInt(icon.len);
    }
    info.ChangeDW(dt, icon.old_belong, icon.cur_belong);
    OnChangeHouseData();
  }

  private void OnDragDWEndDownOne()
  {
    if (b_in_render)
      return;
  }

  /// <summary>
  /// Mirror of the start drag: moving the end may hand the drag over to the start-handle state.
  /// </summary>
  private void OnDragDWEndDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconDW2D _icon = curent_choose as DrawObjs.IconDW2D;
    if (_icon == null)
      return;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    bool b = false;
    _icon.ChangeEnd(mp, ref b);
    if (b)
    {
      SetState(Scene2DState.on_drag_dw_start);
    }

    LoopTakeObserve();
  }
  private void OnDragDWEndUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;


    DrawObjs.IconDW2D _icon = curent_choose as DrawObjs.IconDW2D;
    if (_icon == null)
      return;

    CDoorWindow dt = _icon.GetApplyData();
    if (dt != null)
    {
      dt.dis = Mathf.RoundToInt(_icon.dis);
      dt.length = Mathf.RoundToInt(_icon.len);
    }
    info.ChangeDW(dt, _icon.old_belong, _icon.cur_belong);
    OnChangeHouseData();
  }
  #endregion



  #region 拖动排窗
  private void OnDragPCStartDownOne()
  {
    if (b_in_render)
      return;
  }
  /// <summary>
  /// Same as the IconDW2D start drag, for IconPC2D. When ChangeStart reports b, the drag continues
  /// on the end handle.
  /// </summary>
  private void OnDragPCStartDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconPC2D icon = curent_choose as DrawObjs.IconPC2D;
    if (icon == null)
      return;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    bool b = false;
    icon.ChangeStart(mp, ref b);
    if (b)
    {
      SetState(Scene2DState.on_drag_pc_end);
    }

    LoopTakeObserve();
  }
  /// <summary>
  /// Unlike the IconDW2D releases, nothing is rounded here; the applied data goes to ChangeDW as
  /// GetApplyData returns it.
  /// </summary>
  private void OnDragPCStartUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconPC2D icon = curent_choose as DrawObjs.IconPC2D;
    if (icon == null)
      return;

    CWindowPC dt = icon.GetApplyData();
    info.ChangeDW(dt, icon.old_belong, icon.cur_belong);
    OnChangeHouseData();
  }

  private void OnDragPCEndDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnDragPCEndDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconPC2D _icon = curent_choose as DrawObjs.IconPC2D;
    if (_icon == null)
      return;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    bool b = false;
    _icon.ChangeEnd(mp, ref b);
    if (b)
    {
      SetState(Scene2DState.on_drag_pc_start);
    }

    LoopTakeObserve();
  }
  private void OnDragPCEndUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;


    DrawObjs.IconPC2D _icon = curent_choose as DrawObjs.IconPC2D;
    if (_icon == null)
      return;

    CWindowPC dt = _icon.GetApplyData();
    info.ChangeDW(dt, _icon.old_belong, _icon.cur_belong);
    OnChangeHouseData();
  }

  /// <summary>
  /// Shared width drag. Index 0, 1 and 2 correspond to the width1, width2 and width3 states and are
  /// passed to ChangeWidth with the raw plan pointer.
  /// </summary>
  private void OnDragPCChangeWidthDragOne(int index)
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.IconPC2D _icon = curent_choose as DrawObjs.IconPC2D;
    if (_icon == null)
      return;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    _icon.ChangeWidth(index, mp);

    LoopTakeObserve();
  }
  /// <summary>
  /// Shared release for the three width states.
  /// </summary>
  private void OnDragPCChangeWidthUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;


    DrawObjs.IconPC2D _icon = curent_choose as DrawObjs.IconPC2D;
    if (_icon == null)
      return;

    CWindowPC dt = _icon.GetApplyData();
    info.ChangeDW(dt, _icon.old_belong, _icon.cur_belong);
    OnChangeHouseData();
  }
  private void OnDragPCChangeWidth1DownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnDragPCChangeWidth1DragOne()
  {
    OnDragPCChangeWidthDragOne(0);

  }
  private void OnDragPCChangeWidth1UpOne()
  {
    OnDragPCChangeWidthUpOne();
  }

  private void OnDragPCChangeWidth2DownOne() { }
  private void OnDragPCChangeWidth2DragOne()
  {
    OnDragPCChangeWidthDragOne(1);
  }
  private void OnDragPCChangeWidth2UpOne()
  {
    OnDragPCChangeWidthUpOne();
  }

  private void OnDragPCChangeWidth3DownOne() { }
  private void OnDragPCChangeWidth3DragOne()
  {
    OnDragPCChangeWidthDragOne(2);
  }
  private void OnDragPCChangeWidth3UpOne()
  {
    OnDragPCChangeWidthUpOne();
  }
  #endregion




  #region 切换摄像机



  /// <summary>
  /// Camera presses need no setup; the drag compares against the positions stored by
  /// UpdateOldTouchPosition.
  /// </summary>
  private void OnCtrlCameraDownOne()
  {
  }
  /// <summary>
  /// Any camera drag discards the shape being drawn. With Input.touchCount at 0, as with a mouse,
  /// the view pans by the pointer's movement. With two or more touches, the motion directions of
  /// the first two fingers decide. A positive dot product (moving the same way) pans, otherwise it
  /// pinch-zooms. Example: both fingers moving left give about 1 and pan, while fingers moving
  /// apart give -1 and zoom. A single touching finger moves nothing here.
  /// </summary>
  private void OnCtrlCameraDragOne(List<int> touch_ids)
  {
    ClearCurDrawTemp();

    if (Input.touchCount == 0)
    {
      ChangeCameraPosAndKeepPointWorldPos();
    }
    else
    {
      if (touch_ids.Count >= 2)
      {
        Vector2 av = oldTouchPos1.Value; Vector2 bv = oldTouchPos2.Value;
        Vector2 a = curTouchPos1.Value; Vector2 b = curTouchPos2.Value;

        Vector2 dira = (a - av);
        Vector2 dirb = (b - bv);
        // A finger that did not move has a zero normalized vector, which gives a dot product of 0
        // and therefore a zoom.
        float dis = Vector2.Dot(dira.normalized, dirb.normalized);
        if (dis > 0)
        {
          OnMoveCamreaDragTwo();
        }
        else
        {
          OnZoomCameraDragTwo();
        }
      }
    }

    CallOnActionCameraView2DChange();
  }
  /// <summary>
  /// Camera control only ends, returning to free, once no finger remains.
  /// </summary>
  private void OnCtrlCameraUpOne(List<int> touch_ids)
  {
    if (touch_ids.Count > 0)
      return;
    SetState(Scene2DState.free);
  }

  private void OnMoveCamreaDragTwo()
  {
    ChangeCameraPosAndKeepPointWorldPos();

    ExtractCameraInfoLocal();
  }

  /// <summary>
  /// Pinch zoom multiplies the size by the old over the new finger distance, around the midpoint of
  /// the current fingers. Example: fingers going from 100 to 200 apart give f = 0.5 and halve
  /// orthographicSize, which zooms in.
  /// </summary>
  private void OnZoomCameraDragTwo()
  {
    Vector2 av = oldTouchPos1.Value; Vector2 bv = oldTouchPos2.Value;
    Vector2 a = curTouchPos1.Value; Vector2 b = curTouchPos2.Value;
    float ab_old = Vector2.Distance(av, bv);
    float ab_cur = Vector2.Distance(a, b);
    float f = ab_old / ab_cur;

    Vector2 mpos = (a + b) * 0.5f;
    ChangeCameraSizeAndKeepPointWorldPos_Zoom(f, mpos);

    ExtractCameraInfoLocal();
  }

  /// <summary>
  /// Pans so the plan point under the pointer follows it. The plan-space pointer delta is divided
  /// by 1000 into world units, plan y maps to world z, and the result is subtracted from the camera
  /// position. Example: a plan delta of (500, 0) moves the camera by -0.5 on x.
  /// </summary>
  private void ChangeCameraPosAndKeepPointWorldPos()
  {
    Vector2 move = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0) - ScreenToWorldPoint_Orthographic(new Vector2(old_mousePosition.x, old_mousePosition.y), 0);
    Vector3 pos = new Vector3(move.x / 1000f, 0, move.y / 1000f);
    Vector3 cur_pos = camera23D.transform.position - pos;
    CheckSetOrthographicCameraPosition(cur_pos);
    ExtractCameraInfoLocal();
  }

  /// <summary>
  /// Multiplicative zoom that keeps the plan point under mpos fixed. The point is sampled before
  /// and after the size change, and the camera moves back by the difference, scaled by 1000 with
  /// plan y as world z.
  /// </summary>
  private void ChangeCameraSizeAndKeepPointWorldPos_Zoom(float f, Vector2 mpos)
  {
    Vector3 old_vp = ScreenToWorldPoint_Orthographic(mpos, 0);
    float size = camera23D.orthographicSize * f;
    CheckSetOrthographicCameraSize(size);
    Vector3 cur_vp = ScreenToWorldPoint_Orthographic(mpos, 0);
    Vector3 dir_add = (cur_vp - old_vp) / 1000f;
    Vector3 dir_add_pos = new Vector3(dir_add.x, 0, dir_add.y);
    Vector3 new_pos = camera23D.transform.position - dir_add_pos;
    CheckSetOrthographicCameraPosition(new_pos);
  }

  /// <summary>
  /// Same anchoring as the pinch version, but f is subtracted from the size instead of multiplying
  /// it.
  /// </summary>
  private void ChangeCameraSizeAndKeepPointWorldPos(float f, Vector2 mpos)
  {
    Vector3 old_vp = ScreenToWorldPoint_Orthographic(mpos, 0);
    float size = camera23D.orthographicSize - f;
    CheckSetOrthographicCameraSize(size);
    Vector3 cur_vp = ScreenToWorldPoint_Orthographic(mpos, 0);
    Vector3 dir_add = (cur_vp - old_vp) / 1000f;
    Vector3 dir_add_pos = new Vector3(dir_add.x, 0, dir_add.y);
    Vector3 new_pos = camera23D.transform.position - dir_add_pos;
    CheckSetOrthographicCameraPosition(new_pos);
  }
  #endregion


  #region 移动墙体

  private void OnMoveWallPointDownOne()
  {
    if (b_in_render)
      return;
  }

  /// <summary>
  /// Dragging a wall point only updates the snap; the wall data changes at release.
  /// </summary>
  private void OnMoveWallPointDragOne()
  {
    if (b_in_render)
      return;

    CheckRayPos(true);
    LoopTakeObserve();
  }

  /// <summary>
  /// Release moves the chosen point to adsorption_mm from the last drag event, since no snap is
  /// recomputed here. If Move reports failure, or nothing usable is selected, the state returns to
  /// free. On success the scene is refreshed.
  /// </summary>
  private void OnMoveWallPointUpOne()
  {
    if (b_in_render)
      return;


    if (curent_choose == null)
    {
      SetState(Scene2DState.free);
      return;
    }

    DrawObjs.WallSegmentPoint2D wallpoint = curent_choose as DrawObjs.WallSegmentPoint2D;
    if (wallpoint == null)
    {
      SetState(Scene2DState.free);
      return;
    }
    if (wallpoint.Move(this, info, adsorption_mm))
    {
      OnChangeHouseData();
    }
    else
    {
      SetState(Scene2DState.free);
    }
  }

  private void OnMoveWallLineDownOne()
  {
    if (b_in_render)
      return;
  }

  /// <summary>
  /// The wall's line data is required before snapping, so a broken selection leaves the adsorption
  /// values from the previous event.
  /// </summary>
  private void OnMoveWallLineDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    DrawObjs.WallLine2D wall = curent_choose as DrawObjs.WallLine2D;

    if (wall == null)
      return;
    if (wall.wall == null)
      return;
    if (wall.wall.data == null)
      return;
    if (wall.wall.data.line == null)
      return;

    CheckRayPos(true);
    LoopTakeObserve();
  }

  /// <summary>
  /// Release moves the wall using the current snap, the press point (dragdown_sp in plan
  /// coordinates) and the current thickness. On failure an alert text is shown and the state
  /// returns to free. On success the scene is refreshed.
  /// </summary>
  private void OnMoveWallLineUpOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.WallLine2D wall = curent_choose as DrawObjs.WallLine2D;
    if (wall == null || wall.wall == null || wall.wall.data == null || wall.wall.data.line == null)
    {
      SetState(Scene2DState.free);
      return;
    }

    Vector2 mp_down = ScreenToWorldPoint_Orthographic(dragdown_sp, 0);
    if (wall.Move(this, info, adsorption_mm, mp_down, thickness))
    {
      OnChangeHouseData();
    }
    else
    {
      SceneInterfaceFunHelper.UI.AlertText(129, 2);
      SetState(Scene2DState.free);
    }

  }
  #endregion


  #region 移动门窗

  private void OnMoveDWDownOne()
  {
    if (b_in_render)
      return;
  }
  /// <summary>
  /// Moves an existing icon along walls. The raw pointer finds the wall under it, but raypos_mm is
  /// what gets projected, so placement follows the pointer rather than snap targets.
  /// </summary>
  private void OnMoveDWDragOne()
  {
    if (b_in_render)
      return;
    if (add_temp_dw == null)
      return;


    CheckRayPos(false);
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);
    Vector2 raypos = raypos_mm;

    object obj = doctrl.CheckRayWallLine(mp, this);
    // Off any wall the icon is detached. It gets a horizontal line from 500 left to 500 right of
    // the pointer and dis 500, which puts it at the pointer, because dis is measured from the line
    // start as below.
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_dw.SetBelong(null);
      Vector2 l_start = raypos + new Vector2(-500, 0);
      Vector2 l_end = raypos + new Vector2(500, 0);

      add_temp_dw.SetWallLineStart(l_start);
      add_temp_dw.SetWallLineEnd(l_end);
      add_temp_dw.SetDis(500);
      add_temp_dw.InitInfo();
    }
    else
    {
      if (obj is DrawObjs.WallLine2D)
      {
        DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
        if (temp_w2d == null)
          return;
        if (temp_w2d.wall == null)
          return;
        if (temp_w2d.wall.data == null)
          return;
        if (temp_w2d.wall.data.line == null)
          return;

        float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
        Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
        tdir.Normalize();
        Vector2 tnor = GeometryHelper.Rotate(tdir, 90);

        Vector2 content = Vector2.zero;
        // Projects the pointer onto the wall's line along the wall normal. If the lines do not
        // meet, the icon keeps its last placement for this event.
        if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
        {
          return;
        }
        float dis_s = Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2());
        float dis_e = Vector2.Distance(content, temp_w2d.wall.data.line.end.ToVector2());
        int temp_dis = 0;
        // dis is the foot's distance from the wall start when the foot lies on the segment,
        // otherwise a fixed 100. Example: wall (0,0)-(4000,0) and pointer (1200, 350) give foot
        // (1200, 0) and dis 1200. Pointer (-300, 50) falls before the start and gives 100.
        if (GeometryHelper.CheckAtSegment(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), content))
        {
          temp_dis = (int)dis_s;
        }
        else
        {
          temp_dis = 100;
        }

        add_temp_dw.SetBelong(temp_w2d.wall);

        add_temp_dw.SetWallLineStart(temp_w2d.wall.data.line.start.ToVector2());
        add_temp_dw.SetWallLineEnd(temp_w2d.wall.data.line.end.ToVector2());

        add_temp_dw.SetThickness(temp_w2d.wall.data.thickness, temp_w2d.wall.data.thickness_down);

        add_temp_dw.SetDis(temp_dis);

        // Check runs after dis and thickness are set. GetDoorWindowForwardType may then replace
        // the forward type for this length and position on the wall, and InitInfo comes last so
        // the preview reflects every setting.
        add_temp_dw.Check();
        DWForwardType _ftype = (DWForwardType)add_temp_dw.ftype;
        if (GetDoorWindowForwardType(add_temp_dw.len, temp_dis, add_temp_dw.cur_belong, ref _ftype))
        {
          add_temp_dw.SetForwardType((int)_ftype);
        }

        add_temp_dw.InitInfo();
      }
    }
    LoopTakeObserve();
  }

  /// <summary>
  /// Release of a moved icon. Off any wall, no ChangeDW is made and only a scene refresh is
  /// requested, so the stored icon keeps its previous wall and position. On a wall, dis and len are
  /// rounded, the forward type is taken from the wall, and ChangeDW moves the data from old_belong
  /// to cur_belong.
  /// </summary>
  private void OnMoveDWUpOne()
  {
    if (b_in_render)
      return;

    if (add_temp_dw == null)
    {
      SetState(Scene2DState.free);
      return;
    }
    if (add_temp_dw.cur_belong == null)
    {
      OnChangeHouseData();
      return;
    }

    CDoorWindow dt = add_temp_dw.GetApplyData();
    if (dt == null)
    {
      return;
    }


    dt.dis = Mathf.RoundToInt(add_temp_dw.dis);
    dt.length = Mathf.RoundToInt(add_temp_dw.len);

    // The forward type is taken from the new wall before ChangeDW, so the stored value matches
    // where the icon now sits.
    TakeDoorWindowForwardType(dt, add_temp_dw.cur_belong);

    info.ChangeDW(dt, add_temp_dw.old_belong, add_temp_dw.cur_belong);
    OnChangeHouseData();
  }
  #endregion

  #region 排窗

  private void OnMovePCDownOne()
  {
    if (b_in_render)
      return;

  }
  /// <summary>
  /// Each IconPC2D type has its own wall rules; types other than the three listed do nothing while
  /// dragging.
  /// </summary>
  private void OnMovePCDragOne()
  {
    if (b_in_render)
      return;

    if (add_temp_pc == null)
      return;

    switch (add_temp_pc.type)
    {
      case DWGJType.e_win_pc_yz:
        OnMovePCDragOneYZ();
        break;
      case DWGJType.e_win_pc_L:
        OnMovePCDragOneL();
        break;
      case DWGJType.e_win_pc_U:
        OnMovePCDragOneU();
        break;
    }
  }
  /// <summary>
  /// Straight variant. The pointer is projected onto the wall, and the icon is shifted so its
  /// middle length, lens[1], is centred on the foot. Example: a foot 2000 from the start with
  /// lens[1] of 1200 gives a first length of 1400.
  /// </summary>
  private void OnMovePCDragOneYZ()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      int temp_dis = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2()));
      add_temp_pc.SetLens(temp_dis - add_temp_pc.data.lens[1] / 2, 0, false, true);
      add_temp_pc.SetBelong(temp_w2d.wall, true);
    }
    LoopTakeObserve();
  }
  /// <summary>
  /// L variant. The end of the wall nearer the foot is used, and that end must have a connected
  /// wall; otherwise the icon detaches and follows the pointer. The length from that end is at
  /// least 200. Example: on a 3000 wall with the foot at 2850, dis_e is 150, so the end side is
  /// used with length 200.
  /// </summary>
  private void OnMovePCDragOneL()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      int dis_s = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2()));
      int dis_e = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.end.ToVector2()));
      if (dis_s > dis_e)
      {
        List<WallInfo> tempWS = temp_w2d.wall.GetWallsConnectionEnd();
        if (tempWS == null || tempWS.Count == 0)
        {
          add_temp_pc.SetMouseWorldPos(raypos);
          add_temp_pc.SetBelong(null);
          return;
        }

        int tempdis = dis_e;
        if (tempdis < 200)
        {
          tempdis = 200;
        }
        add_temp_pc.SetBoolS2E(true, false);
        add_temp_pc.SetLens(tempdis, 0, false, true);
        add_temp_pc.SetBelong(temp_w2d.wall, true);
      }
      else
      {
        List<WallInfo> tempWE = temp_w2d.wall.GetWallsConnectionStart();
        if (tempWE == null || tempWE.Count == 0)
        {
          add_temp_pc.SetMouseWorldPos(raypos);
          add_temp_pc.SetBelong(null);
          return;
        }

        int tempdis = dis_s;
        if (tempdis < 200)
        {
          tempdis = 200;
        }
        add_temp_pc.SetBoolS2E(false, false);
        add_temp_pc.SetLens(tempdis, 0, false, true);
        add_temp_pc.SetBelong(temp_w2d.wall, true);
      }
    }
    LoopTakeObserve();
  }
  /// <summary>
  /// U variant. The wall needs connected walls at both ends; the icon is then attached without
  /// changing its lengths.
  /// </summary>
  private void OnMovePCDragOneU()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;

    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      List<WallInfo> tempWS = temp_w2d.wall.GetWallsConnectionEnd();
      List<WallInfo> tempWE = temp_w2d.wall.GetWallsConnectionStart();

      if (tempWS == null || tempWS.Count == 0 || tempWE == null || tempWE.Count == 0)
      {
        add_temp_pc.SetMouseWorldPos(raypos);
        add_temp_pc.SetBelong(null);
        return;
      }

      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      add_temp_pc.SetBelong(temp_w2d.wall, true);
    }
    LoopTakeObserve();
  }

  /// <summary>
  /// Release off any wall puts the icon back on old_belong and calls BackOld before refreshing.
  /// Otherwise ChangeDW moves its data to the new wall.
  /// </summary>
  private void OnMovePCUpOne()
  {
    if (b_in_render)
      return;

    if (add_temp_pc == null)
    {
      SetState(Scene2DState.free);
      return;
    }
    if (add_temp_pc.cur_belong == null)
    {
      add_temp_pc.SetBelong(add_temp_pc.old_belong, false);
      add_temp_pc.BackOld();
      OnChangeHouseData();
      return;
    }

    else
    {
      CWindowPC dt = add_temp_pc.GetApplyData();
      info.ChangeDW(dt, add_temp_pc.old_belong, add_temp_pc.cur_belong);
      OnChangeHouseData();
    }
  }

  #endregion


  #region 移动模型
  /// <summary>
  /// Starts a whole-model move. MoveTransformBegin keeps the start transform, and SetDownMousePos
  /// stores the press point that each drag measures from.
  /// </summary>
  private void OnMoveModelDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    if (!(curent_choose is DrawObjs.ModelObj2D))
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.MoveTransformBegin();
    SetDownMousePos();
  }

  /// <summary>
  /// Each drag hands MoveTransformDrag the room polygon under the pointer, the polygons of the
  /// other objects to snap against, the pointer and the press point.
  /// </summary>
  private void OnMoveModelDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;
    if (!(curent_choose is DrawObjs.ModelObj2D))
      return;
    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    SetMousePosition(Input.mousePosition, false);
    Vector2 sp = new Vector2(mousePosition.x, mousePosition.y);
    Vector2 mp = ScreenToWorldPoint_Orthographic(sp, 0);

    List<Vector2> roompol = null;
    List<List<Vector2>> adsorption_pols = GetAdsorptionPolygon(temp_model_2d, ref roompol);
    temp_model_2d.MoveTransformDrag(roompol, adsorption_pols, mp, move_down_pos_mm);
    LoopTakeObserve();
  }

  /// <summary>
  /// Switching to free first does not affect the selection, which free does not clear. The move is
  /// then committed and model listeners are refreshed.
  /// </summary>
  private void OnMoveModelUpOne()
  {
    if (b_in_render)
      return;

    SetState(Scene2DState.free);
    
    if (curent_choose == null)
      return;
    if (!(curent_choose is DrawObjs.ModelObj2D))
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.MoveTransformEnd();
    OnChangeModel();
  }


  /// <summary>
  /// Shared bound-handle drag for models, where b_x and by say which coordinates of the handle
  /// follow the snapped point. Corners pass both, the left and right centres pass only x, and the
  /// up and down centres pass only y.
  /// </summary>
  private void OnMoveModelCtrlDragOne(bool b_x, bool by)
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;



    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;


    CheckRayPos(false);
    temp_model_2d.InitInfoOnZoomPolygonDrag(adsorption_mm, b_x, by);
    LoopTakeObserve();
  }

  /// <summary>
  /// Shared release. It returns to free, then finishes the bound drag with adsorption_mm from the
  /// last drag event, since no snap is recomputed here, and refreshes models.
  /// </summary>
  private void OnMoveModelCtrlUpOne(bool b_x, bool by)
  {
    if (b_in_render)
      return;
    SetState(Scene2DState.free);
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundLeftDownEnd(adsorption_mm, b_x, by);
    OnChangeModel();
  }

  /// <summary>
  /// Each handle's Down calls its own DragBound Begin, so the object knows which edge or corner
  /// moves. Drag and release then share the code above.
  /// </summary>
  private void OnMoveModelCtrlLeftDownDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundLeftDownBegin();
  }
  private void OnMoveModelCtrlLeftDownDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, true);
  }
  private void OnMoveModelCtrlLeftDownUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, true);
  }

  private void OnMoveModelCtrlLeftUpDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundLeftUpBegin();
  }
  private void OnMoveModelCtrlLeftUpDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, true);
  }
  private void OnMoveModelCtrlLeftUpUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, true);
  }

  private void OnMoveModelCtrlRightDownDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundRightDownBegin();
  }
  private void OnMoveModelCtrlRightDownDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, true);
  }
  private void OnMoveModelCtrlRightDownUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, true);
  }

  private void OnMoveModelCtrlRightUpDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundRightUpBegin();
  }
  private void OnMoveModelCtrlRightUpDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, true);
  }
  private void OnMoveModelCtrlRightUpUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, true);
  }

  private void OnMoveModelCtrlLeftCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundLeftCenterBegin();
  }
  private void OnMoveModelCtrlLeftCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, false);
  }
  private void OnMoveModelCtrlLeftCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, false);
  }

  private void OnMoveModelCtrlRightCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundRightCenterBegin();
  }
  private void OnMoveModelCtrlRightCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(true, false);
  }
  private void OnMoveModelCtrlRightCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(true, false);
  }

  private void OnMoveModelCtrlUpCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundUpCenterBegin();
  }
  private void OnMoveModelCtrlUpCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(false, true);
  }
  private void OnMoveModelCtrlUpCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne( false, true);
  }

  private void OnMoveModelCtrlDownCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.DragBoundDownCenterBegin();
  }
  private void OnMoveModelCtrlDownCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveModelCtrlDragOne(false, true);
  }
  private void OnMoveModelCtrlDownCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveModelCtrlUpOne(false, true);
  }

  /// <summary>
  /// Rotation starts from the object's current state. Drags pass the snapped pointer, and release
  /// snaps again before RotateEnd.
  /// </summary>
  private void OnMoveModelCtrlRotateDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.RotateBegin();
  }

  private void OnMoveModelCtrlRotateDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    CheckRayPos(false);
    temp_model_2d.RotateDrag(adsorption_mm);
  }

  private void OnMoveModelCtrlRotateUpOne()
  {
    if (b_in_render)
      return;

    SetState(Scene2DState.free);
    if (curent_choose == null)
      return;

    DrawObjs.ModelObj2D temp_model_2d = curent_choose as DrawObjs.ModelObj2D;
    if (temp_model_2d == null)
      return;

    CheckRayPos(false);
    temp_model_2d.RotateEnd(adsorption_mm);
    OnChangeModel();
  }
  #endregion

  #region 移动棱柱
  /// <summary>
  /// Prism counterpart of the model bound drag, with the same meaning for b_x and by.
  /// </summary>
  private void OnMoveStraightPrismCtrlDragOne(bool b_x, bool by)
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.InitInfoOnZoomPolygonDrag(adsorption_mm, b_x, by);
    LoopTakeObserve();
  }
  /// <summary>
  /// Ends the bound drag with the last snapped point and refreshes prisms.
  /// </summary>
  private void OnMoveStraightPrismCtrlUpOne(bool b_x, bool by)
  {
    if (b_in_render)
      return;
    SetState(Scene2DState.free);
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundLeftDownEnd(adsorption_mm, b_x, by);
    OnChangeStraightPrism();
  }

  #region 矩形四个角里操作
  private void OnMoveStraightPrismCtrlLeftDownDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundLeftDownBegin();
  }
  private void OnMoveStraightPrismCtrlLeftDownDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, true);
  }
  private void OnMoveStraightPrismCtrlLeftDownUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, true);
  }

  private void OnMoveStraightPrismCtrlLeftUpDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundLeftUpBegin();
  }
  private void OnMoveStraightPrismCtrlLeftUpDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, true);
  }
  private void OnMoveStraightPrismCtrlLeftUpUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, true);
  }

  private void OnMoveStraightPrismCtrlRightUpDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundRightUpBegin();
  }
  private void OnMoveStraightPrismCtrlRightUpDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, true);
  }
  private void OnMoveStraightPrismCtrlRightUpUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, true);
  }

  private void OnMoveStraightPrismCtrlRightDownDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundRightDownBegin();
  }
  private void OnMoveStraightPrismCtrlRightDownDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, true);
  }
  private void OnMoveStraightPrismCtrlRightDownUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, true);
  }
  #endregion

  #region 矩形4条边范围
  private void OnMoveStraightPrismCtrlLeftCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundLeftCenterBegin();
  }
  private void OnMoveStraightPrismCtrlLeftCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, false);
  }
  private void OnMoveStraightPrismCtrlLeftCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, false);
  }

  private void OnMoveStraightPrismCtrlRightCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundRightCenterBegin();
  }
  private void OnMoveStraightPrismCtrlRightCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(true, false);
  }
  private void OnMoveStraightPrismCtrlRightCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(true, false);
  }

  private void OnMoveStraightPrismCtrlUpCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundUpCenterBegin();
  }
  private void OnMoveStraightPrismCtrlUpCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(false, true);
  }
  private void OnMoveStraightPrismCtrlUpCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(false, true);
  }
  private void OnMoveStraightPrismCtrlDownCenterDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.DragBoundDownCenterBegin();
  }
  private void OnMoveStraightPrismCtrlDownCenterDragOne()
  {
    if (b_in_render)
      return;

    OnMoveStraightPrismCtrlDragOne(false, true);
  }
  private void OnMoveStraightPrismCtrlDownCenterUpOne()
  {
    if (b_in_render)
      return;
    OnMoveStraightPrismCtrlUpOne(false, true);
  }
  #endregion

  #region 旋转
  private void OnMoveStraightPrismCtrlRotateDownOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;
    if (target == null)
      return;

    target.RotateBegin();
  }

  /// <summary>
  /// Rotation needs the prism's manager and info. The room containing the prism's centre c, if any,
  /// is passed to RotateDrag together with the snapped pointer.
  /// </summary>
  private void OnMoveStraightPrismCtrlRotateDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;

    if (target == null)
      return;

    if (target.mngbase == null || target.mngbase.infobase == null)
      return;

    CheckRayPos(false);

    List<Vector2> roompol = null;
    if (doctrl != null && doctrl.mng != null && doctrl.mng.info != null)
    {
      RoomInfo roominfo = doctrl.mng.info.FindInRoomByPoint(target.c);
      if (roominfo != null)
      {
        roompol = roominfo.pol_in_vs;
      }
    }
    target.RotateDrag(adsorption_mm, roompol);
  }

  /// <summary>
  /// Returns to free before the checks, so even an invalid selection ends rotation. The room is
  /// looked up again at the current centre.
  /// </summary>
  private void OnMoveStraightPrismCtrlRotateUpOne()
  {
    if (b_in_render)
      return;

    SetState(Scene2DState.free);
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrism2D target = curent_choose as DrawObjs.StraightPrism2D;

    if (target == null)
      return;

    if (target.mngbase == null || target.mngbase.infobase == null)
      return;

    CheckRayPos(false);


    List<Vector2> roompol = null;
    if (doctrl != null && doctrl.mng != null && doctrl.mng.info != null)
    {
      RoomInfo roominfo = doctrl.mng.info.FindInRoomByPoint(target.c);
      if (roominfo != null)
      {
        roompol = roominfo.pol_in_vs;
      }
    }
    target.RotateEnd(adsorption_mm, roompol);
    OnChangeStraightPrism();
  }

  #endregion
  #endregion

  #region 移动棱柱 线形对象

  /// <summary>
  /// Shared release for line handles. It returns to free, marks the owning parent for
  /// re-initialisation when the whole owner chain exists, then refreshes prisms.
  /// </summary>
  private void OnChangeStraightPrismLineUp()
  {
    if (b_in_render)
      return;

    SetState(Scene2DState.free);

    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target != null && target.mng != null && target.mng.belong_ != null && target.mng.info != null && target.mng.info.parent != null)
    {
      target.mng.info.parent.NotiInitTrue();
    }

    OnChangeStraightPrism();
  }

  private void OnMoveStraightPrismLineStartCtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  /// <summary>
  /// A line-start drag moves the node straight to the snapped point on every event.
  /// </summary>
  private void OnMoveStraightPrismLineStartCtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveStart(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineStartCtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }
  private void OnMoveStraightPrismLineEndCtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnMoveStraightPrismLineEndCtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveEnd(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineEndCtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }

  private void OnMoveStraightPrismLineArcNodeCtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnMoveStraightPrismLineArcNodeCtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveArcNode(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineArcNodeCtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }
  private void OnMoveStraightPrismLineBSENode1CtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnMoveStraightPrismLineBSENode1CtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveBSENode1(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineBSENode1CtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }
  private void OnMoveStraightPrismLineBSENode2CtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnMoveStraightPrismLineBSENode2CtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveBSENode2(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineBSENode2CtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }
  private void OnMoveStraightPrismLineSinNodeCtrlDownOne()
  {
    if (b_in_render)
      return;
  }
  private void OnMoveStraightPrismLineSinNodeCtrlDragOne()
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.StraightPrismLine2D target = curent_choose as DrawObjs.StraightPrismLine2D;
    if (target == null)
      return;

    CheckRayPos(false);
    target.MoveSinNode(adsorption_mm);
    LoopTakeObserve();
  }
  private void OnMoveStraightPrismLineSinNodeCtrlUpOne()
  {
    if (b_in_render)
      return;
    OnChangeStraightPrismLineUp();
  }
  #endregion


  #region 拖入墙体，门窗，排窗
  /// <summary>
  /// Entry points for dragging a new item into the scene from outside the pointer handlers. Begin,
  /// drag and end must be called with the same type, which routes each call to its handler family.
  /// b_arc_zhuzi only matters when beginning e_zhuzi.
  /// </summary>
  public void OnAddDWTouchBeginDrag(DWGJType type, bool b_arc_zhuzi)
  {
    if (b_in_render)
      return;

    switch (type)
    {
      case DWGJType.e_door_dk:
      case DWGJType.e_door_sk:
      case DWGJType.e_door_zm:
      case DWGJType.e_door_tl:
      case DWGJType.e_door_yk:
      case DWGJType.e_door_hole_fx:
      case DWGJType.e_door_hole_gx:
      case DWGJType.e_win_yz:
      case DWGJType.e_win_ld:
        OnAddTouchBeginDragDW(type);
        break;
      case DWGJType.e_win_pc_yz:
      case DWGJType.e_win_pc_L:
      case DWGJType.e_win_pc_U:
        OnAddTouchBeginDragPC(type);
        break;
      case DWGJType.e_zhuzi:
        OnAddTouchBeginDragZhuZi(type, b_arc_zhuzi);
        break;
      case DWGJType.e_yandao:
        OnAddTouchBeginDragYanDao(type);
        break;
      case DWGJType.e_baoguan:
        OnAddTouchBeginDragBaoGuan(type);
        break;
      case DWGJType.e_ditai:
        OnAddTouchBeginDragDiTai(type);
        break;
      case DWGJType.e_hengliang:
        OnAddTouchBeginDragHengLiang(type);
        break;
      case DWGJType.e_halfwall:
        OnAddTouchBeginDragHalfWall(type);
        break;
      case DWGJType.e_kongtiaokong:
        OnAddTouchBeginDragKongTiaoKong(type);
        break;
    }
  }
  /// <summary>
  /// The IconPC2D types share begin and end, but each has its own drag rules.
  /// </summary>
  public void OnAddDWTouchDrag(DWGJType type, bool b_arc_zhuzi)
  {
    if (b_in_render)
      return;

    switch (type)
    {
      case DWGJType.e_door_dk:
      case DWGJType.e_door_sk:
      case DWGJType.e_door_zm:
      case DWGJType.e_door_tl:
      case DWGJType.e_door_yk:
      case DWGJType.e_door_hole_fx:
      case DWGJType.e_door_hole_gx:
      case DWGJType.e_win_yz:
      case DWGJType.e_win_ld:
        OnAddTouchDragDW();
        break;
      case DWGJType.e_win_pc_yz:
        OnAddTouchDragPC_YZ(); 
        break;
      case DWGJType.e_win_pc_L:
        OnAddTouchDragPC_L(); 
        break;
      case DWGJType.e_win_pc_U:
        OnAddTouchDragPC_U(); 
        break;
      case DWGJType.e_zhuzi:
        OnAddTouchDragZhuZi();
        break;
      case DWGJType.e_yandao:
        OnAddTouchDragYanDao();
        break;
      case DWGJType.e_baoguan:
        OnAddTouchDragBaoGuan();
        break;
      case DWGJType.e_ditai:
        OnAddTouchDragDiTai();
        break;
      case DWGJType.e_hengliang:
        OnAddTouchDragHengLiang();
        break;
      case DWGJType.e_halfwall:
        OnAddTouchDragHalfWall();
        break;
      case DWGJType.e_kongtiaokong:
        OnAddTouchDragKongTiaoKong();
        break;
    }
  }
  public void OnAddDwTouchEndDrag(DWGJType type, bool b_arc_zhuzi)
  {
    if (b_in_render)
      return;

    switch (type)
    {
      case DWGJType.e_door_dk:
      case DWGJType.e_door_sk:
      case DWGJType.e_door_zm:
      case DWGJType.e_door_tl:
      case DWGJType.e_door_yk:
      case DWGJType.e_door_hole_fx:
      case DWGJType.e_door_hole_gx:
      case DWGJType.e_win_yz:
      case DWGJType.e_win_ld:
        OnAddTouchEndDragDW();
        break;
      case DWGJType.e_win_pc_yz:
      case DWGJType.e_win_pc_L:
      case DWGJType.e_win_pc_U:
        OnAddTouchEndDragPC();
        break;
      case DWGJType.e_zhuzi:
        OnAddTouchEndDragZhuZi();
        break;
      case DWGJType.e_yandao:
        OnAddTouchEndDragYanDao();
        break;
      case DWGJType.e_baoguan:
        OnAddTouchEndDragBaoGuan();
        break;
      case DWGJType.e_ditai:
        OnAddTouchEndDragDiTai();
        break;
      case DWGJType.e_hengliang:
        OnAddTouchEndDragHengLiang();
        break;
      case DWGJType.e_halfwall:
        OnAddTouchEndDragHalfWall();
        break;
      case DWGJType.e_kongtiaokong:
        OnAddTouchEndDragKongTiaoKong();
        break;
    }
  }

  /// <summary>
  /// Switches the selected icon's data to another type in place. The matching Reset is applied to
  /// the data, coms is cleared, and ChangeDW reapplies it on the same walls. Choosing the current
  /// type or an unsupported type does nothing.
  /// </summary>
  public void OnClickDWDrag(DWGJType type, bool b_arc_zhuzi)
  {
    if (b_in_render)
      return;
    if (curent_choose == null)
      return;

    DrawObjs.IconDW2D temp_dw2d = curent_choose as DrawObjs.IconDW2D;
    if (temp_dw2d == null)
      return;
    if (temp_dw2d.data == null)
      return;
    if (temp_dw2d.data.type == (int)type)
      return;

    switch (type)
    {
      case DWGJType.e_door_dk:
        DrawObjs.IconDoorDK2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_sk:
        DrawObjs.IconDoorSK2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_zm:
        DrawObjs.IconDoorZM2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_tl:
        DrawObjs.IconDoorTL2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_yk:
        DrawObjs.IconDoorYK2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_hole_fx:
        DrawObjs.IconDoorHoleFX2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_door_hole_gx:
        DrawObjs.IconDoorHoleGX2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_win_yz:
        DrawObjs.IconWindowYZ2D.Reset(temp_dw2d.data);
        break;
      case DWGJType.e_win_ld:
        DrawObjs.IconWindowLD2D.Reset(temp_dw2d.data);
        break;
      default:
        return;
    }
    temp_dw2d.data.coms = null;
    info.ChangeDW(temp_dw2d.data, temp_dw2d.old_belong, temp_dw2d.cur_belong);
    OnChangeHouseData();
  }

  private void OnAddTouchBeginDragDW(DWGJType type)
  {
    if (b_in_render)
      return;

    SetMousePosition(Input.mousePosition, false);
    // The state is set first, because entering add_dw clears add_temp_dw; the new icon is created
    // and selected afterwards.
    SetState(Scene2DState.add_dw);
    add_temp_dw = DrawObjs.IconDW2D.Create(type);
    SetCurentChoose(add_temp_dw);
  }

  /// <summary>
  /// Same wall projection as OnMoveDWDragOne, applied to a newly created icon. The pointer is
  /// refreshed from Input before snapping.
  /// </summary>
  private void OnAddTouchDragDW()
  {
    if (b_in_render)
      return;


    if (add_temp_dw == null)
      return;

    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_dw.SetBelong(null);
      Vector2 l_start = raypos + new Vector2(-500, 0);
      Vector2 l_end = raypos + new Vector2(500, 0);

      add_temp_dw.SetWallLineStart(l_start);
      add_temp_dw.SetWallLineEnd(l_end);
      add_temp_dw.SetDis(500);
      add_temp_dw.InitInfo();
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);

      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }
      float dis_s = Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2());
      float dis_e = Vector2.Distance(content, temp_w2d.wall.data.line.end.ToVector2());
      int temp_dis = 0;
      if (GeometryHelper.CheckAtSegment(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), content))
      {
        temp_dis = (int)dis_s;
      }
      else
      {
        temp_dis = 100;
      }

      add_temp_dw.SetBelong(temp_w2d.wall);

      add_temp_dw.SetWallLineStart(temp_w2d.wall.data.line.start.ToVector2());
      add_temp_dw.SetWallLineEnd(temp_w2d.wall.data.line.end.ToVector2());

      add_temp_dw.SetThickness(temp_w2d.wall.data.thickness, temp_w2d.wall.data.thickness_down);

      add_temp_dw.SetDis(temp_dis);

      add_temp_dw.Check();
      DWForwardType _ftype = (DWForwardType)add_temp_dw.ftype;
      if (GetDoorWindowForwardType(add_temp_dw.len, temp_dis, add_temp_dw.cur_belong, ref _ftype))
      {
        add_temp_dw.SetForwardType((int)_ftype);
      }

      add_temp_dw.InitInfo();
    }
    LoopTakeObserve();
  }
  /// <summary>
  /// Drop of a new icon. Off any wall it is deselected and the state goes free, and no data is
  /// written here. On a wall, existing applied data gets the rounded dis and len. Without applied
  /// data, new data is created with rounded sizes and a leftup forward type, added to the wall and
  /// bound to the icon. The forward type is then taken from the wall, and ChangeDW stores the
  /// result.
  /// </summary>
  private void OnAddTouchEndDragDW()
  {
    if (b_in_render)
      return;

    if (add_temp_dw == null)
    {
      SetCurentChoose(null);
      SetState(Scene2DState.free);
      return;
    }
    if (add_temp_dw.cur_belong == null)
    {
      SetCurentChoose(null);
      SetState(Scene2DState.free);
      return;
    }

    CDoorWindow dt = add_temp_dw.GetApplyData();
    if (dt != null)
    {
      dt.dis = Mathf.RoundToInt(add_temp_dw.dis);
      dt.length = Mathf.RoundToInt(add_temp_dw.len);
    }
    else
    {
      dt = DAL.Create.CreateSDoorWindow((DWGJType)add_temp_dw.type, Mathf.RoundToInt(add_temp_dw.dis), Mathf.RoundToInt(add_temp_dw.len),
        Mathf.RoundToInt(add_temp_dw.high), Mathf.RoundToInt(add_temp_dw.start_high), false, DWForwardType.leftup);
      DAL.House.Add(add_temp_dw.cur_belong.data, dt);
      add_temp_dw.SetApplyData(dt, add_temp_dw.cur_belong); 
    }

    TakeDoorWindowForwardType(dt, add_temp_dw.cur_belong);

    info.ChangeDW(dt, add_temp_dw.old_belong, add_temp_dw.cur_belong);
    OnChangeHouseData();
  }

  private void OnAddTouchBeginDragPC(DWGJType type)
  {
    if (b_in_render)
      return;

    SetMousePosition(Input.mousePosition, false);
    SetState(Scene2DState.add_pc);
    add_temp_pc = DrawObjs.IconPC2D.Create(type);
    SetCurentChoose(add_temp_pc);
  }
  private void OnAddTouchDragPC_YZ()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      int temp_dis = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2()));
      add_temp_pc.SetLens(temp_dis - add_temp_pc.data.lens[1] / 2, 0, false, true);
      add_temp_pc.SetBelong(temp_w2d.wall, true);
    }
    LoopTakeObserve();
  }
  private void OnAddTouchDragPC_L()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      int dis_s = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.start.ToVector2()));
      int dis_e = Mathf.RoundToInt(Vector2.Distance(content, temp_w2d.wall.data.line.end.ToVector2()));
      if (dis_s > dis_e)
      {
        List<WallInfo> tempWS = temp_w2d.wall.GetWallsConnectionEnd();
        if (tempWS == null || tempWS.Count == 0)
        {
          add_temp_pc.SetMouseWorldPos(raypos);
          add_temp_pc.SetBelong(null);
          return;
        }

        int tempdis = dis_e;
        if (tempdis < 200)
          tempdis = 200;
        add_temp_pc.SetBoolS2E(true, false);
        add_temp_pc.SetLens(tempdis, 0, false, true);
        add_temp_pc.SetBelong(temp_w2d.wall, true);
      }
      else
      {
        List<WallInfo> tempWE = temp_w2d.wall.GetWallsConnectionStart();
        if (tempWE == null || tempWE.Count == 0)
        {
          add_temp_pc.SetMouseWorldPos(raypos);
          add_temp_pc.SetBelong(null);
          return;
        }

        int tempdis = dis_s;
        if (tempdis < 200)
          tempdis = 200;
        add_temp_pc.SetBoolS2E(false, false);
        add_temp_pc.SetLens(tempdis, 0, false, true);
        add_temp_pc.SetBelong(temp_w2d.wall, true);
      }
    }
    LoopTakeObserve();
  }
  private void OnAddTouchDragPC_U()
  {
    if (b_in_render)
      return;
    if (add_temp_pc == null)
      return;

    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayWallLine(mp, this);
    if (obj == null || !(obj is DrawObjs.WallLine2D))
    {
      add_temp_pc.SetMouseWorldPos(raypos);
      add_temp_pc.SetBelong(null);
    }
    else
    {
      DrawObjs.WallLine2D temp_w2d = obj as DrawObjs.WallLine2D;
      if (temp_w2d == null)
      {
        return;
      }
      List<WallInfo> tempWS = temp_w2d.wall.GetWallsConnectionEnd();
      List<WallInfo> tempWE = temp_w2d.wall.GetWallsConnectionStart();

      if (tempWS == null || tempWS.Count == 0 || tempWE == null || tempWE.Count == 0)
      {
        add_temp_pc.SetMouseWorldPos(raypos);
        add_temp_pc.SetBelong(null);
        return;
      }

      if (temp_w2d.wall == null)
      {
        return;
      }
      if (temp_w2d.wall.data == null)
      {
        return;
      }
      if (temp_w2d.wall.data.line == null)
      {
        return;
      }

      float tempwlen = Vector2.Distance(temp_w2d.wall.data.line.start.ToVector2(), temp_w2d.wall.data.line.end.ToVector2());
      Vector2 tdir = (temp_w2d.wall.data.line.end.ToVector2() - temp_w2d.wall.data.line.start.ToVector2());
      tdir.Normalize();
      Vector2 tnor = GeometryHelper.Rotate(tdir, 90);
      Vector2 content = Vector2.zero;
      if (!GeometryHelper.CheckStraightIntersect(temp_w2d.wall.data.line.end.ToVector2(), temp_w2d.wall.data.line.start.ToVector2(), raypos, raypos + (tnor * 100), ref content))
      {
        return;
      }

      add_temp_pc.SetBelong(temp_w2d.wall, true);
    }
    LoopTakeObserve();
  }
  public void OnAddTouchEndDragPC()
  {
    if (b_in_render)
      return;

    if (add_temp_pc == null)
    {
      SetCurentChoose(null);
      SetState(Scene2DState.free);
      return;
    }

    if (add_temp_pc.cur_belong == null)
    {
      SetCurentChoose(null);
      SetState(Scene2DState.free);
      return;
    }

    CWindowPC dt = add_temp_pc.GetApplyData();
    // A new CWindowPC is always created from the preview's values and added to the wall. ChangeDW
    // gets the current wall as both the old and the new owner.
    dt = DAL.Create.CreateSWindowPC((DWGJType)dt.type, dt.forward_type, dt.b_s_to_e, dt.lens, dt.ws, dt.high, dt.start_high);

    DAL.House.Add(add_temp_pc.cur_belong.data, dt);
    add_temp_pc.SetApplyData(dt);

    info.ChangeDW(dt, add_temp_pc.cur_belong, add_temp_pc.cur_belong);
    OnChangeHouseData();
  }
  #endregion

    
  #region 操作地图
  /// <summary>
  /// In the map state a press or release does nothing; only drags move the camera.
  /// </summary>
  private void OnInDiTuDownOne()
  {

  }
  private void OnInDiTuDragOne(List<int> touch_ids)
  {
    OnCtrlCameraDragOne(touch_ids);
  }
  private void OnInDiTuUpOne()
  {
  }
  
  #endregion


  // 计算范围多边形
  private List<List<Vector2>> GetAdsorptionPolygon(DrawObjs.DrawObj2DBoundDraw target, ref List<Vector2> room_pol)
  {
    // Builds the polygons a moving object snaps against. The room under the pointer comes first,
    // copied and reversed when CheckWiwse reports its winding, so room polygons share one
    // orientation. The polygon of every other model and prism follows. room_pol is only set when a
    // room is found; otherwise it keeps the caller's null.
    List<List<Vector2>> adsorption_pols = new List<List<Vector2>>();
    if (target == null)
      return adsorption_pols;

    // 房间点
    RoomInfo temproom = FindInRoom();
    if (temproom != null)
    {
      List<Vector2> temproom_pol = new List<Vector2>();
      temproom_pol.AddRange(temproom.pol_in_vs);
      if (GeometryHelper.CheckWiwse(temproom_pol))
      {
        temproom_pol.Reverse();
      }
      adsorption_pols.Add(temproom_pol);
      room_pol = temproom_pol;
    }

    // 检测模型
    if (doctrl.modelobjs2d != null)
    {
      for (int i = 0; i < doctrl.modelobjs2d.Count; i++)
      {
        if (doctrl.modelobjs2d[i] != null && doctrl.modelobjs2d[i] != target && doctrl.modelobjs2d[i].pol != null)
        {
          adsorption_pols.Add(doctrl.modelobjs2d[i].pol);
        }
      }
    }

    // 检测棱柱形
    if (doctrl.straight_prisms != null)
    {
      for (int i = 0; i < doctrl.straight_prisms.Count; i++)
      {
        if (doctrl.straight_prisms[i] != null && doctrl.straight_prisms[i] != target && doctrl.straight_prisms[i].pol != null)
        {
          adsorption_pols.Add(doctrl.straight_prisms[i].pol);
        }
      }
    }

    return adsorption_pols;
  }


  /// <summary>
  /// Finds the room under the current Input pointer, refreshing mousePosition first. Returns null
  /// when info is missing or no room contains the point.
  /// </summary>
  private RoomInfo FindInRoom()
  {
    if (info == null)
      return null;

    SetMousePosition(Input.mousePosition, false);
    Vector2 sp = new Vector2(mousePosition.x, mousePosition.y);
    Vector2 mp = ScreenToWorldPoint_Orthographic(sp, 0);

    return info.FindInRoomByPoint(mp);
  }


  /// <summary>
  /// Stores the press point in screen and plan form; moves measure from move_down_pos_mm.
  /// </summary>
  private void SetDownMousePos()
  {
    SetMousePosition(Input.mousePosition, false);
    move_down_pos_sp = new Vector2(mousePosition.x, mousePosition.y);
    move_down_pos_mm = ScreenToWorldPoint_Orthographic(move_down_pos_sp, 0);
  }

  private Vector2 move_down_pos_sp = Vector2.zero;
  private Vector2 move_down_pos_mm = Vector2.zero;

  /// <summary>
  /// Gives new prism data a default outline centred at w_point_mm, with w and h as half-extents.
  /// The straight case is a rectangle of four lines: w = h = 250 at (1000, 1000) gives corners
  /// (750, 750) to (1250, 1250). An arc-based CZhuZi gets two arcs from the left point to the right
  /// point, one through the top point and one through the bottom point.
  /// </summary>
  public void InitStraightPrismDefault(CStraightPrism target, int start_high, int high, int w, int h, Vector2 w_point_mm, bool b_arc_zhuzi = false)
  {
    if (target == null)
      return;

    if (target is CZhuZi && b_arc_zhuzi)
    {
      Vector2 left_p = new Vector2(-w, 0) + w_point_mm;
      Vector2 right_p = new Vector2(w, 0) + w_point_mm;
      Vector2 top_p = new Vector2(0, h) + w_point_mm;
      Vector2 bottom_p = new Vector2(0, -h) + w_point_mm;

      string param_top = CLineArc.ToParameterString(Mathf.RoundToInt(top_p.x), Mathf.RoundToInt(top_p.y));
      string param_bottom = CLineArc.ToParameterString(Mathf.RoundToInt(bottom_p.x), Mathf.RoundToInt(bottom_p.y));


      target.InitDefault(start_high, high, new List<DOpenLine>(){
        new DOpenLine((int)EnumLineType.arc, left_p, right_p, param_top ),
        new DOpenLine((int)EnumLineType.arc, left_p, right_p, param_bottom ),
      });
    }
    else
    {
      target.InitDefault(start_high, high, new List<DOpenLine>(){
        new DOpenLine((int)EnumLineType.straight, w_point_mm + new Vector2(-w, -h), w_point_mm + new Vector2(-w, h) ),
        new DOpenLine((int)EnumLineType.straight, w_point_mm + new Vector2(-w, h), w_point_mm + new Vector2(w, h) ),
        new DOpenLine((int)EnumLineType.straight, w_point_mm + new Vector2(w, h), w_point_mm + new Vector2(w, -h) ),
        new DOpenLine((int)EnumLineType.straight, w_point_mm + new Vector2(w, -h), w_point_mm + new Vector2(-w, -h) ),
      });
    }
    // Every line of the new outline starts with b_tjx and b_yjx turned off.
    if (target.lines != null)
    {

      for (int i = 0; i < target.lines.Count; i++)
      {
        if (target.lines[i] != null)
        {
          target.lines[i].b_tjx = false;
          target.lines[i].b_yjx = false;
        }
      }
    }
  }
  /// <summary>
  /// Begins a prism move by storing its start transform and the press point. Does nothing when the
  /// selection is not a StraightPrism2D.
  /// </summary>
  private void OnTouchMoveDown()
  {
    if (curent_choose == null)
      return;
    if (!(curent_choose is DrawObjs.StraightPrism2D))
      return;

    DrawObjs.StraightPrism2D temp_model_2d = curent_choose as DrawObjs.StraightPrism2D;
    if (temp_model_2d == null)
      return;

    temp_model_2d.MoveTransformBegin();
    SetDownMousePos();
  }
  /// <summary>
  /// Shared add and move drag for prisms of type T. It uses the current base mousePosition as is,
  /// the room and other polygons for snapping, and the press point stored at begin.
  /// </summary>
  private void OnAddTouchDragStraightPrism<T>() where T : DrawObjs.StraightPrism2D
  {
    if (curent_choose == null)
      return;


    T temp_model_2d = curent_choose as T;
    if (temp_model_2d == null || temp_model_2d.mngbase == null)
      return;

    Vector2 sp = new Vector2(mousePosition.x, mousePosition.y);
    Vector2 mp = ScreenToWorldPoint_Orthographic(sp, 0);

    List<Vector2> roompol = null;
    List<List<Vector2>> adsorption_pols = GetAdsorptionPolygon(temp_model_2d, ref roompol);
    temp_model_2d.MoveTransformDrag(roompol, adsorption_pols, mp, move_down_pos_mm);
    LoopTakeObserve();
  }

  /// <summary>
  /// Returns to free first, then commits the move only when the manager chain exists.
  /// </summary>
  private void OnAddTouchEndDragStraightPrism<T>() where T : DrawObjs.StraightPrism2D
  {
    SetState(Scene2DState.free);
    T temp_model_2d = curent_choose as T;
    if (temp_model_2d == null || temp_model_2d.mngbase == null || temp_model_2d.mngbase.infobase == null)
      return;

    temp_model_2d.MoveTransformEnd();
    OnChangeStraightPrism();
  }



  /// <summary>
  /// Layer height from the house data, or 2800 when info or its data is missing. Several new prisms
  /// take their height from it.
  /// </summary>
  private int GetLayerHeight()
  {
    if (info == null)
      return 2800;
    if (info.data == null)
      return 2800;
    return info.data.height;
  }
  /// <summary>
  /// Creates default data at the press point, registers it through the manager and selects a new 2D
  /// object for it. When AddNew returns null, nothing is selected and the state is unchanged.
  /// </summary>
  private void OnAddTouchBeginDragZhuZi(DWGJType type, bool b_arc_zhuzi)
  {
    SetDownMousePos();
    CZhuZi new_add_data = new CZhuZi();
    // Full layer height from the floor with 250 half-extents, giving a 500 by 500 footprint.
    InitStraightPrismDefault(new_add_data, 0, GetLayerHeight(), 250, 250, move_down_pos_mm, b_arc_zhuzi);
    ZhuziMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.Zhuzi2D new_obj = new DrawObjs.Zhuzi2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragZhuZi()
  {
    OnAddTouchDragStraightPrism<DrawObjs.Zhuzi2D>();
  }
  private void OnAddTouchEndDragZhuZi()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.Zhuzi2D>();
  }


  private void OnAddTouchBeginDragYanDao(DWGJType type)
  {
    SetDownMousePos();
    CYanDao new_add_data = new CYanDao();
    // Full layer height with 200 half-extents, giving a 400 by 400 footprint.
    InitStraightPrismDefault(new_add_data, 0, GetLayerHeight(), 200, 200, move_down_pos_mm);
    YanDaoMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.YanDao2D new_obj = new DrawObjs.YanDao2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragYanDao()
  {
    OnAddTouchDragStraightPrism<DrawObjs.YanDao2D>();
  }
  private void OnAddTouchEndDragYanDao()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.YanDao2D>();
  }



  private void OnAddTouchBeginDragBaoGuan(DWGJType type)
  {
    SetDownMousePos();
    CBaoGuan new_add_data = new CBaoGuan();
    InitStraightPrismDefault(new_add_data, 0, GetLayerHeight(), 200, 200, move_down_pos_mm);
    BaoGuanMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.BaoGuan2D new_obj = new DrawObjs.BaoGuan2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragBaoGuan()
  {
    OnAddTouchDragStraightPrism<DrawObjs.BaoGuan2D>();
  }
  private void OnAddTouchEndDragBaoGuan()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.BaoGuan2D>();
  }



  private void OnAddTouchBeginDragDiTai(DWGJType type)
  {
    SetDownMousePos();
    CDiTai new_add_data = new CDiTai();
    // A fixed height of 200 from the floor and 1000 half-extents, giving a 2000 by 2000 footprint,
    // regardless of the layer height.
    InitStraightPrismDefault(new_add_data, 0, 200, 1000, 1000, move_down_pos_mm);
    DiTaiMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.DiTai2D new_obj = new DrawObjs.DiTai2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragDiTai()
  {
    OnAddTouchDragStraightPrism<DrawObjs.DiTai2D>();
  }
  private void OnAddTouchEndDragDiTai()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.DiTai2D>();
  }




  private void OnAddTouchBeginDragHengLiang(DWGJType type)
  {
    SetDownMousePos();
    CHengLiang new_add_data = new CHengLiang();
    // Starts 300 below the layer height and is 300 high, so its top meets the layer height.
    // Example: a layer of 2800 gives 2500 to 2800, with a 4000 by 300 footprint.
    InitStraightPrismDefault(new_add_data, GetLayerHeight() - 300, 300, 2000, 150, move_down_pos_mm);
    HengLiangMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.HengLiang2D new_obj = new DrawObjs.HengLiang2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragHengLiang()
  {
    OnAddTouchDragStraightPrism<DrawObjs.HengLiang2D>();
  }
  private void OnAddTouchEndDragHengLiang()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.HengLiang2D>();
  }


  private void OnAddTouchBeginDragHalfWall(DWGJType type)
  {
    SetDownMousePos();
    CHalfWall new_add_data = new CHalfWall();
    // A fixed 1200 high from the floor, with a 4000 by 200 footprint.
    InitStraightPrismDefault(new_add_data, 0, 1200, 2000, 100, move_down_pos_mm);
    HalfWallMng temp_mng = doctrl.mng.AddNew(new_add_data);
    if (temp_mng == null)
      return;

    DrawObjs.HalfWall2D new_obj = new DrawObjs.HalfWall2D(temp_mng);
    SetState(Scene2DState.add_move_zhuzi);
    SetCurentChoose(new_obj);
    OnTouchMoveDown();
  }
  private void OnAddTouchDragHalfWall()
  {
    OnAddTouchDragStraightPrism<DrawObjs.HalfWall2D>();
  }
  private void OnAddTouchEndDragHalfWall()
  {
    OnAddTouchEndDragStraightPrism<DrawObjs.HalfWall2D>();
  }
  private void OnAddTouchBeginDragKongTiaoKong(DWGJType type)
  {


  }
  private void OnAddTouchDragKongTiaoKong()
  {

  }
  private void OnAddTouchEndDragKongTiaoKong()
  {

  }

  /// <summary>
  /// Combination being dragged in, kept only for the offset kind and cleared at drop.
  /// </summary>
  public CustomCombination.Rules.CustomCombinationDataOffset temp_combination_data { get; private set; }
  /// <summary>
  /// Room under the pointer during the combination drag, or null when there is none.
  /// </summary>
  public DrawObjs.RoomObj2D temp_combination_ray_room { get; private set; }
  public void OnTouchBeginDragCustomCombination(CustomCombination.CustomCombinationBase type)
  {
    SetMousePosition(Input.mousePosition, false);
    SetState(Scene2DState.add_custom_combination);
    if (type is CustomCombination.Rules.CustomCombinationDataOffset)
    {
      temp_combination_data = type as CustomCombination.Rules.CustomCombinationDataOffset;
    }
  }
  /// <summary>
  /// Updates which room is under the raw pointer on each drag.
  /// </summary>
  public void OnTouchDragCustomCombination(CustomCombination.CustomCombinationBase type)
  {
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayRoom(mp, this);
    if (obj == null || !(obj is DrawObjs.RoomObj2D))
    {
      temp_combination_ray_room = null;
    }
    else
    {
      DrawObjs.RoomObj2D temp_rd2d = obj as DrawObjs.RoomObj2D;
      temp_combination_ray_room = temp_rd2d;
    }
  }
  /// <summary>
  /// Drop. The preview fields are cleared first, then the room under the pointer receives the
  /// offset combination on its ceiling. When Rules.Apply succeeds, yjx and ceiling are
  /// re-initialised and the scene is refreshed. The state ends in free unless the hit room object
  /// has no room info.
  /// </summary>
  public void OnTouchEndDragCustomCombination(CustomCombination.CustomCombinationBase type)
  {
    temp_combination_data = null;
    temp_combination_ray_room = null;
    SetMousePosition(Input.mousePosition, false);
    CheckRayPos(false);
    Vector2 raypos = raypos_mm;
    Vector2 mp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);

    object obj = doctrl.CheckRayRoom(mp, this);
    if (obj != null && obj is DrawObjs.RoomObj2D)
    {
      DrawObjs.RoomObj2D temp_rd2d = obj as DrawObjs.RoomObj2D;
      if (temp_rd2d == null)
      {
        return;
      }
      if (temp_rd2d.room == null)
      {
        return;
      }

      if (type is CustomCombination.Rules.CustomCombinationDataOffset)
      {
        CustomCombination.Rules.CustomCombinationDataOffset temp_offset = type as CustomCombination.Rules.CustomCombinationDataOffset;
        if (temp_offset != null)
        {
          if (CustomCombination.Rules.Apply(temp_rd2d.room.data.ceiling, temp_offset, temp_rd2d.room.pol_in_vs))
          {
            if (temp_rd2d.room.yjx != null)
            {
              temp_rd2d.room.yjx.NotiInitTrue();
              temp_rd2d.room.yjx.Init();
            }
            if (temp_rd2d.room.ceiling != null)
            {
              temp_rd2d.room.ceiling.NotiInitTrue();
              temp_rd2d.room.ceiling.Init();
            }
            OnChangeHouseData();
          }
        }
      }
    }

    SetState(Scene2DState.free);
  }

  /// <summary>
  /// Tells a tap from a drag in the fill-screen states: a press sets it, and any drag clears it.
  /// </summary>
  bool b_on_fill_screen_click = false;
  private void OnFillScreenUIDownOne()
  {
    b_on_fill_screen_click = true;
  }
  private void OnFillScreenUIDragOne(List<int> touch_ids)
  {
    b_on_fill_screen_click = false;
    OnCtrlCameraDragOne(touch_ids);
  }
  /// <summary>
  /// A tap without a drag switches fill_screen_ui to fill_screen, and the other pair switches back,
  /// so taps alternate between the two.
  /// </summary>
  private void OnFillScreenUIUpOne()
  {
    if (b_on_fill_screen_click)
      SetState(Scene2DState.fill_screen);
  }



  private void OnFillScreenDownOne()
  {
    b_on_fill_screen_click = true;
  }
  private void OnFillScreenDragOne(List<int> touch_ids)
  {
    b_on_fill_screen_click = false;
    OnCtrlCameraDragOne(touch_ids);
  }
  private void OnFillScreenUpOne()
  {
    if (b_on_fill_screen_click)
      SetState(Scene2DState.fill_screen_ui);
  }
  #region 观测

  /// <summary>
  /// Moves the observe marker to the pointer. Drawing and wall states pass the point through
  /// CheckOrthographicScreenPoint, while placement, move and handle states use the raw pointer. The
  /// map state, or a missing camera or marker, skips it.
  /// </summary>
  private void LoopTakeObserve()
  {
    if (drawstate == Scene2DState.on_inditu)
    {
      return;
    }

    if ((camera23D == null | observe == null))
      return;

    Vector2 sp = new Vector2(mousePosition.x, mousePosition.y);

    if (drawstate != Scene2DState.add_dw && drawstate != Scene2DState.move_dw
      && drawstate != Scene2DState.add_pc && drawstate != Scene2DState.move_pc

      && drawstate != Scene2DState.move_model
      && drawstate != Scene2DState.add_move_baoguan
      && drawstate != Scene2DState.add_move_ditai
      && drawstate != Scene2DState.add_move_halfwall
      && drawstate != Scene2DState.add_move_hengliang
      && drawstate != Scene2DState.add_move_yandao
      && drawstate != Scene2DState.add_move_zhuzi
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_left_down
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_left_center
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_left_up
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_up_center
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_right_up
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_right_center
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_right_down
      && drawstate != Scene2DState.on_ctrl_straight_prism_bound_down_center
      && drawstate != Scene2DState.on_ctrl_straight_prism_line_start
      && drawstate != Scene2DState.on_ctrl_straight_prism_line_end
      && drawstate != Scene2DState.ctrl_openline_arc_node
      && drawstate != Scene2DState.ctrl_openline_bse_node1
      && drawstate != Scene2DState.ctrl_openline_bse_node2
      && drawstate != Scene2DState.ctrl_openline_sin_node
      && drawstate != Scene2DState.on_ctrl_model_bound_left_down
      && drawstate != Scene2DState.on_ctrl_model_bound_left_center
      && drawstate != Scene2DState.on_ctrl_model_bound_left_up
      && drawstate != Scene2DState.on_ctrl_model_bound_up_center
      && drawstate != Scene2DState.on_ctrl_model_bound_right_up
      && drawstate != Scene2DState.on_ctrl_model_bound_right_center
      && drawstate != Scene2DState.on_ctrl_model_bound_right_down
      && drawstate != Scene2DState.on_ctrl_model_bound_down_center
      )
    {
      sp = CheckOrthographicScreenPoint(sp);
    }

    SetObservePosition(sp);
  }

  /// <summary>
  /// Lets the map view show or hide the marker and optionally place it at a given screen point.
  /// </summary>
  public void SetDituObserveShowHide(bool b, Vector2? sp)
  {
    ShowObserve(b);
    if (sp != null)
      SetObservePosition(sp.Value);
  }

  /// <summary>
  /// Plan coordinates are divided by 1000 into world units and plan y becomes world z, while the
  /// camera's height is kept as y.
  /// </summary>
  void SetObservePosition(Vector2 sp)
  {
    Vector2 wp = ScreenToWorldPoint_Orthographic(sp, 0);
    observe.transform.position = new Vector3(wp.x / 1000.0f, camera23D.transform.position.y, wp.y / 1000.0f);
  }
  /// <summary>
  /// Both observe and observe_image must be set for any change; observe_ui is then toggled
  /// alongside the marker.
  /// </summary>
  void ShowObserve(bool b)
  {
    if (observe == null || observe_image == null)
      return;

    observe.gameObject.SetActive(b);
    observe_ui.gameObject.SetActive(b);
  }

  /// <summary>
  /// Per-tick marker visibility. The marker shows in edit, placement and handle states, and in
  /// drawing states only once a first point exists. It is hidden elsewhere and left as it is in the
  /// map state.
  /// </summary>
  void CheckOnDragObserve()
  {
    if (drawstate == Scene2DState.on_inditu)
    {
      return;
    }

    if (drawstate == Scene2DState.add_dw || drawstate == Scene2DState.move_dw
      || drawstate == Scene2DState.movewall_line || drawstate == Scene2DState.movewall_point
      || drawstate == Scene2DState.on_drag_dw_end || drawstate == Scene2DState.on_drag_dw_start

      || drawstate == Scene2DState.add_pc || drawstate == Scene2DState.move_pc
      || drawstate == Scene2DState.on_drag_pc_end || drawstate == Scene2DState.on_drag_pc_start
      || drawstate == Scene2DState.on_drag_pc_change_width1 || drawstate == Scene2DState.on_drag_pc_change_width2 || drawstate == Scene2DState.on_drag_pc_change_width3
      || drawstate == Scene2DState.move_model

      || drawstate == Scene2DState.add_move_baoguan
      || drawstate == Scene2DState.add_move_ditai
      || drawstate == Scene2DState.add_move_halfwall
      || drawstate == Scene2DState.add_move_hengliang
      || drawstate == Scene2DState.add_move_yandao
      || drawstate == Scene2DState.add_move_zhuzi
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_down
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_center
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_up
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_up_center
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_up
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_center
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_down
      || drawstate == Scene2DState.on_ctrl_straight_prism_bound_down_center
      || drawstate == Scene2DState.on_ctrl_straight_prism_line_start
      || drawstate == Scene2DState.on_ctrl_straight_prism_line_end
      || drawstate == Scene2DState.ctrl_openline_arc_node
      || drawstate == Scene2DState.ctrl_openline_bse_node1
      || drawstate == Scene2DState.ctrl_openline_bse_node2
      || drawstate == Scene2DState.ctrl_openline_sin_node
      || drawstate == Scene2DState.on_ctrl_model_bound_left_down
      || drawstate == Scene2DState.on_ctrl_model_bound_left_center
      || drawstate == Scene2DState.on_ctrl_model_bound_left_up
      || drawstate == Scene2DState.on_ctrl_model_bound_up_center
      || drawstate == Scene2DState.on_ctrl_model_bound_right_up
      || drawstate == Scene2DState.on_ctrl_model_bound_right_center
      || drawstate == Scene2DState.on_ctrl_model_bound_right_down
      || drawstate == Scene2DState.on_ctrl_model_bound_down_center
      )
    {
      ShowObserve(true);
    }
    else if (drawstate == Scene2DState.drawline_2d
      || drawstate == Scene2DState.drawrect_2d
      || drawstate == Scene2DState.draw_ao_wall
      || drawstate == Scene2DState.draw_L_wall
      || drawstate == Scene2DState.draw_tu_wall
      || drawstate == Scene2DState.draw_sjx_wall)
    {
      // While drawing, the marker only appears after the first press has added a point.
      if (temp_draw_points_mm.Count > 0)
      {
        ShowObserve(true);
      }
      else
      {
        ShowObserve(false);
      }
    }
    else
    {
      ShowObserve(false);
    }
  }
  #endregion

  /// <summary>
  /// Clears the drawn points and both snap flags, and tolerates a list that was never allocated.
  /// </summary>
  private void ClearCurDrawTemp()
  {
    if (temp_draw_points_mm != null)
      temp_draw_points_mm.Clear();
    b_adsorption_x = false;
    b_adsorption_y = false;
  }
  /// <summary>
  /// Drops the references to the temporary icons without touching any stored data.
  /// </summary>
  private void ClearAddTempObj()
  {
    add_temp_dw = null;
    add_temp_pc = null;
  }

  /// <summary>
  /// Reconnects the selection after the 2D objects were rebuilt. It finds the new object whose
  /// GetPrtObjs match the old one's according to CheckContains, carries over lock or anchor
  /// settings, and selects it. If nothing matches, the selection is cleared. With a selection
  /// present, every path ends in free.
  /// </summary>
  public override void CheckChooseState()
  {
    if (curent_choose == null)
      return;

    if (curent_choose is DrawObjs.WallSegmentPoint2D)
    {
      DrawObjs.WallSegmentPoint2D wallpoint = curent_choose as DrawObjs.WallSegmentPoint2D;
      if (wallpoint != null)
      {
        List<object> oldpos = wallpoint.GetPrtObjs();
        for (int i = 0; i < doctrl.wallpoints2D.Count; i++)
        {
          DrawObjs.WallSegmentPoint2D tartemp = doctrl.wallpoints2D[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.WallLine2D)
    {
      DrawObjs.WallLine2D wallline = curent_choose as DrawObjs.WallLine2D;
      if (wallline != null)
      {
        List<object> oldpos = wallline.GetPrtObjs();
        for (int i = 0; i < doctrl.walllines2D.Count; i++)
        {
          DrawObjs.WallLine2D tartemp = doctrl.walllines2D[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              // ChangeLockStart toggles, so it only runs when the new wall's lock differs from the
              // old one's.
              if (tartemp.b_lock_start != wallline.b_lock_start)
              {
                tartemp.ChangeLockStart();
                tartemp.InitInfo();
              }
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.IconDW2D)
    {
      DrawObjs.IconDW2D icondw = curent_choose as DrawObjs.IconDW2D;
      if (icondw != null)
      {
        List<object> oldpos = icondw.GetPrtObjs();
        for (int i = 0; i < doctrl.dws2D.Count; i++)
        {
          DrawObjs.IconDW2D tartemp = doctrl.dws2D[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              // Both lock settings are copied, so the rebuilt icon keeps the locks set by clicks.
              tartemp.ChangeLockStartEnd(icondw.b_lock_start_end);
              tartemp.ChangeLockUpDown(icondw.b_lock_up_down);

              tartemp.InitInfo();
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.IconPC2D)
    {
      DrawObjs.IconPC2D iconpc = curent_choose as DrawObjs.IconPC2D;
      if (iconpc != null)
      {
        List<object> oldpos = iconpc.GetPrtObjs();
        for (int i = 0; i < doctrl.pcs2D.Count; i++)
        {
          DrawObjs.IconPC2D tartemp = doctrl.pcs2D[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              tartemp.ChangeLockStartEnd(iconpc.b_lock_start_end);
              tartemp.ChangeLockUpDown(iconpc.b_lock_up_down);
              tartemp.InitInfo();

              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.RoomObj2D)
    {
      DrawObjs.RoomObj2D roomobj = curent_choose as DrawObjs.RoomObj2D;
      if (roomobj != null)
      {
        List<object> oldpos = roomobj.GetPrtObjs();
        for (int i = 0; i < doctrl.rooms2D.Count; i++)
        {
          DrawObjs.RoomObj2D tartemp = doctrl.rooms2D[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.ModelObj2D)
    {
      DrawObjs.ModelObj2D modelobj = curent_choose as DrawObjs.ModelObj2D;
      if (modelobj != null)
      {
        List<object> oldpos = modelobj.GetPrtObjs();
        for (int i = 0; i < doctrl.modelobjs2d.Count; i++)
        {
          DrawObjs.ModelObj2D tartemp = doctrl.modelobjs2d[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }


    else if (curent_choose is DrawObjs.StraightPrism2D)
    {
      DrawObjs.StraightPrism2D modelobj = curent_choose as DrawObjs.StraightPrism2D;
      if (modelobj != null)
      {
        List<object> oldpos = modelobj.GetPrtObjs();
        for (int i = 0; i < doctrl.straight_prisms.Count; i++)
        {
          DrawObjs.StraightPrism2D tartemp = doctrl.straight_prisms[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              // Anchors are copied so an anchor chosen in _OnUp survives the rebuild.
              tartemp.SetAnchorLeftRight(modelobj.anchor_left_right);
              tartemp.SetAnchorForwardBack(modelobj.anchor_forward_back);
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.StraightPrismLine2D)
    {
      DrawObjs.StraightPrismLine2D modelobj = curent_choose as DrawObjs.StraightPrismLine2D;
      if (modelobj != null)
      {
        List<object> oldpos = modelobj.GetPrtObjs();
        for (int i = 0; i < doctrl.straight_prisms_line.Count; i++)
        {
          DrawObjs.StraightPrismLine2D tartemp = doctrl.straight_prisms_line[i];
          if (tartemp != null)
          {
            List<object> tarals = tartemp.GetPrtObjs();
            if (GeometryHelper.CheckContains(oldpos, tarals, true, true))
            {
              SetCurentChoose(tartemp);
              SetState(Scene2DState.free);
              return;
            }
          }
        }
      }
    }

    SetCurentChoose(null);
    SetState(Scene2DState.free);
  }

  public override void ClearChooseObj()
  {
    SetCurentChoose(null);
  }
  /// <summary>
  /// Notifies even when obj is already selected, which the lock toggles in _OnUp use to refresh
  /// listeners.
  /// </summary>
  void SetCurentChoose(DrawObjs.DrawObj2D obj)
  {
    curent_choose = obj;
    OnChooseObj();
  }
  void OnChooseObj()
  {
    if (OnActionChooseObj != null)
    {
      OnActionChooseObj(curent_choose);
    }
  }

  /// <summary>
  /// Same notification as OnChooseObj, used when only the selected object's settings changed.
  /// </summary>
  void OnRefreshChooseObjInfo()
  {
    if (OnActionChooseObj != null)
    {
      OnActionChooseObj(curent_choose);
    }
  }

  /// <summary>
  /// Builds one straight center line from the two drawn points, rounded to integers, using the
  /// current thickness. Points within 1.0 of each other count as equal, and then nothing is added.
  /// </summary>
  void ApplyAddCenterLine()
  {
    if (info == null)
      return;

    Vector2 p1_mm = temp_draw_points_mm[0];
    Vector2 p2_mm = temp_draw_points_mm[1];
    if (GeometryHelper.CheckEqual(p1_mm, p2_mm, 1.0f))
      return;

    LineOpen line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(p1_mm), GeometryHelper.ToInt(p2_mm), "");
    List<LineOpen> _lines = new List<LineOpen>() { line };
    info.AddCenterLinesData(_lines, thickness);
    OnChangeHouseData();
  }

  /// <summary>
  /// Builds the shape for drawstate and closes it: n corners give n lines, and the last line joins
  /// corner n-1 back to corner 0. A rectangle gives four walls.
  /// </summary>
  void ApplyAddCenterLines()
  {
    if (info == null)
      return;

    Vector2 p1_mm = temp_draw_points_mm[0];
    Vector2 p2_mm = temp_draw_points_mm[1];
    if (GeometryHelper.CheckEqual(p1_mm, p2_mm, 1.0f))
      return;


    List<Vector2> points = GetPolygonByDrawWallType(p1_mm, p2_mm);
    points = GeometryHelper.ToInt(points);

    List<LineOpen> lines = new List<LineOpen>();
    for (int i = 0; i < points.Count; i++)
    {
      lines.Add(LineOpen.Get(EnumLineType.straight, points[i], points[(i + 1) % points.Count]));
    }

    info.AddCenterLinesData(lines, thickness);
    OnChangeHouseData();
  }

  #region 相关方法

  public void Init()
  {
    InitEvent();
  }

  public void SetThickness(int _thickness)
  {
    thickness = _thickness;
  }


  /// <summary>
  /// Toggles fill screen. free and ctrl_camera enter fill_screen, either fill state returns to
  /// free, and other states are ignored.
  /// </summary>
  public override void ChangeFillScreen()
  {
    if (drawstate == Scene2DState.free || drawstate == Scene2DState.ctrl_camera || drawstate == Scene2DState.fill_screen || drawstate == Scene2DState.fill_screen_ui)
    {
      if (drawstate == Scene2DState.free || drawstate == Scene2DState.ctrl_camera)
      {
        SetState(Scene2DState.fill_screen);
      }
      else
      {
        SetState(Scene2DState.free);
      }
    }
  }

  /// <summary>
  /// Central state change. The new state is stored and its cleanup runs; drawing states and the map
  /// state also clear the selection, which fires OnActionChooseObj first. OnActionChangeState fires
  /// next. States not listed, such as move_model or the add_move states, do no cleanup.
  /// </summary>
  public void SetState(Scene2DState state)
  {
    drawstate = state;

    switch (drawstate)
    {
      case Scene2DState.free:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.drawline_2d:
      case Scene2DState.drawrect_2d:
      case Scene2DState.draw_L_wall:
      case Scene2DState.draw_tu_wall:
      case Scene2DState.draw_ao_wall:
      case Scene2DState.draw_sjx_wall:
        ClearCurDrawTemp();
        ClearAddTempObj();
        ClearChooseObj();
        break;
      case Scene2DState.movewall_point:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.movewall_line:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.ctrl_camera:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.move_dw:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.add_dw:
        ClearCurDrawTemp();
        ClearAddTempObj();
        break;
      case Scene2DState.on_inditu:
        ClearCurDrawTemp();
        ClearAddTempObj();
        ClearChooseObj();
        break;
      case Scene2DState.graphics_identify: // 外部识图的操作
        break;
      case Scene2DState.on_drag_dw_start:
        break;
      case Scene2DState.on_drag_dw_end:
        break;
      case Scene2DState.on_drag_pc_start:
        break;
      case Scene2DState.on_drag_pc_end:
        break;
      case Scene2DState.on_drag_pc_change_width1:
        break;
      case Scene2DState.on_drag_pc_change_width2:
        break;
      case Scene2DState.on_drag_pc_change_width3:
        break;
      case Scene2DState.move_pc:
        break;
    }
    if (OnActionChangeState != null)
    {
      OnActionChangeState(drawstate);
    }

    // graphics_identify clears everything and opens the identification view only after listeners
    // have seen the new state.
    if(drawstate == Scene2DState.graphics_identify) // 外部识图的操作
    {
      ClearCurDrawTemp();
      ClearAddTempObj();
      ClearChooseObj();
      OpenImgDistinguish();
    }
  }


  /// <summary>
  /// Outline of the wall shape for the current drawing state, built from two corner points.
  /// Example: p1 (0,0) and p2 (3000,2000) give the rectangle (0,0),(0,2000),(3000,2000),(3000,0).
  /// Points within 1.0 of each other give an empty list, and so does any non-shape state.
  /// </summary>
  public List<Vector2> GetPolygonByDrawWallType(Vector2 p1, Vector2 p2)
  {
    List<Vector2> resort = new List<Vector2>(); // 结果需要逆时针
    if (GeometryHelper.CheckEqual(p1, p2, 1.0f))
      return resort;

    switch (drawstate)
    {
      case Scene2DState.drawrect_2d:
        resort.Add(p1);
        resort.Add(new Vector2(p1.x, p2.y));
        resort.Add(p2);
        resort.Add(new Vector2(p2.x, p1.y));
        break;
      // The rectangle with the quarter at (p2.x, p1.y) cut away. Example:
      // (0,0),(0,2000),(3000,2000),(3000,1000),(1500,1000),(1500,0).
      case Scene2DState.draw_L_wall:
        resort.Add(p1);
        resort.Add(new Vector2(p1.x, p2.y));
        resort.Add(p2);
        resort.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));
        resort.Add(new Vector2((p1.x + p2.x) * 0.5f, (p1.y + p2.y) * 0.5f));
        resort.Add(new Vector2((p1.x + p2.x) * 0.5f, p1.y));
        break;
      // Uses thirds of the width and half the height. The example gives
      // (0,1000),(1000,1000),(1000,0),(2000,0),(2000,1000),(3000,1000),(3000,2000),(0,2000).
      case Scene2DState.draw_tu_wall:
        {
          resort.Add(new Vector2(p1.x, (p1.y + p2.y) * 0.5f));
          resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3, (p1.y + p2.y) * 0.5f));
          resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3, p1.y));
          resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3 * 2, p1.y));
          resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3 * 2, (p1.y + p2.y) * 0.5f));
          resort.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));
          resort.Add(p2);
          resort.Add(new Vector2(p1.x, p2.y));
        }
        break;
      // The middle third is notched in to half height:
      // (0,0),(1000,0),(1000,1000),(2000,1000),(2000,0),(3000,0),(3000,2000),(0,2000).
      case Scene2DState.draw_ao_wall:
        resort.Add(p1);
        resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3, p1.y));
        resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3, (p1.y + p2.y) * 0.5f));
        resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3 * 2, (p1.y + p2.y) * 0.5f));
        resort.Add(new Vector2(p1.x + (p2.x - p1.x) / 3 * 2, p1.y));
        resort.Add(new Vector2(p2.x, p1.y));
        resort.Add(p2);
        resort.Add(new Vector2(p1.x, p2.y));
        break;
      // Triangle of p1, p2 and the corner (p2.x, p1.y): (0,0),(3000,2000),(3000,0).
      case Scene2DState.draw_sjx_wall:
        resort.Add(p1);
        resort.Add(p2);
        resort.Add(new Vector2(p2.x, p1.y));
        break;
    }

    return resort;
  }

  /// <summary>
  /// Splits the selected wall at its midpoint through InterruptLine. Example: the wall
  /// (0,0)-(4000,0) is split at (2000,0). Other selections are ignored.
  /// </summary>
  public void CtrlDaDuan()
  {
    if (curent_choose == null)
      return;
    if (info == null)
      return;
    DrawObjs.WallLine2D temp_w2d = curent_choose as DrawObjs.WallLine2D;
    if (temp_w2d != null)
    {
      WallInfo tempwall = temp_w2d.wall;
      if (tempwall == null)
        return;
      if (tempwall.data == null)
        return;
      if (tempwall.data.line == null)
        return;

      Vector2 m_v = (tempwall.data.line.start.ToVector2() + tempwall.data.line.end.ToVector2()) * 0.5f;

      Dictionary<CCenterLine, List<Vector2>> ds = new Dictionary<CCenterLine, List<Vector2>>();
      ds.Add(tempwall.data, new List<Vector2>() { m_v });

      info.InterruptLine(ds);
      OnChangeHouseData();
    }
  }

  /// <summary>
  /// Sets the selected icon's dis to half its wall's length, rounded. Example: a 3000 wall gives
  /// dis 1500.
  /// </summary>
  public override void CtrlJuZhong()
  {
    if (curent_choose == null)
      return;
    if (info == null)
      return;
    DrawObjs.IconDW2D temp_dw2d = curent_choose as DrawObjs.IconDW2D;
    if (temp_dw2d != null)
    {
      WallInfo tempwall = temp_dw2d.cur_belong;
      if (tempwall == null)
        return;
      if (tempwall.data == null)
        return;
      if (tempwall.data.line == null)
        return;

      int dis_m = Mathf.RoundToInt(Vector2.Distance(tempwall.data.line.start.ToVector2(), tempwall.data.line.end.ToVector2()) * 0.5f);

      CDoorWindow dt = temp_dw2d.GetApplyData();
      if (dt != null)
      {
        dt.dis = dis_m;
      }

      info.ChangeDW(dt, temp_dw2d.old_belong, temp_dw2d.cur_belong);
      OnChangeHouseData();
    }
  }

  /// <summary>
  /// Cycles an IconDW2D forward_type through 1, 2, 3, 4 and back to 1, and any value outside 1 to 4
  /// becomes 1. For IconPC2D the object's ChangeForward makes the change before ChangeDW stores it.
  /// </summary>
  public override void CtrlChaoXiang()
  {
    if (curent_choose == null)
      return;
    if (info == null)
      return;
    DrawObjs.IconDW2D temp_dw2d = curent_choose as DrawObjs.IconDW2D;
    DrawObjs.IconPC2D temp_pc2d = curent_choose as DrawObjs.IconPC2D;

    if (temp_dw2d != null)
    {
      CDoorWindow dt = temp_dw2d.GetApplyData();
      if (dt != null)
      {
        if (dt.forward_type < 1 || dt.forward_type > 4)
        {
          dt.forward_type = 1;
        }
        else
        {
          if (dt.forward_type < 4)
            dt.forward_type += 1;
          else
            dt.forward_type = 1;
        }
        info.ChangeDW(dt, temp_dw2d.old_belong, temp_dw2d.cur_belong);
        OnChangeHouseData();
      }
    }
    else if (temp_pc2d != null)
    {
      CWindowPC dt = temp_pc2d.GetApplyData();
      if (dt == null)
        return;

      temp_pc2d.ChangeForward();


      info.ChangeDW(dt, temp_pc2d.old_belong, temp_pc2d.cur_belong);
      OnChangeHouseData();
    }
  }

  /// <summary>
  /// Deletes the selection by type, and the first matching cast wins. Prisms and models clear the
  /// selection themselves; the other branches only refresh the scene.
  /// </summary>
  public override void CtrlShanChu()
  {
    if (curent_choose == null)
    {
      return;
    }
    if (info == null)
    {
      return;
    }

    DrawObjs.IconDW2D temp_dw2d = curent_choose as DrawObjs.IconDW2D;
    DrawObjs.IconPC2D temp_pc2d = curent_choose as DrawObjs.IconPC2D;
    DrawObjs.WallLine2D temp_w2d = curent_choose as DrawObjs.WallLine2D;
    DrawObjs.RoomObj2D temp_r2d = curent_choose as DrawObjs.RoomObj2D;
    DrawObjs.WallSegmentPoint2D temp_s2d = curent_choose as DrawObjs.WallSegmentPoint2D;
    DrawObjs.StraightPrism2D temp_BaseSp = curent_choose as DrawObjs.StraightPrism2D;
    DrawObjs.ModelObj2D temp_model2d = curent_choose as DrawObjs.ModelObj2D;

    if (temp_dw2d != null)
    {
      CDoorWindow dt = temp_dw2d.GetApplyData();
      if (dt == null)
        return;

      info.DeleteDW(dt, temp_dw2d.cur_belong);
      OnChangeHouseData();
    }
    else if (temp_pc2d != null)
    {
      CWindowPC dt = temp_pc2d.GetApplyData();
      if (dt == null)
        return;

      info.DeleteDW(dt, temp_pc2d.cur_belong);
      OnChangeHouseData();
    }
    else if (temp_w2d != null)
    {
      WallInfo wall = temp_w2d.wall;
      if (wall == null)
        return;
      info.DeleteCenterLinesData(new List<LineOpen>() { wall.l_center });
      OnChangeHouseData();
    }
    else if (temp_r2d != null)
    {
      RoomInfo roomInfo = temp_r2d.room;
      if (roomInfo == null)
        return;
      // A room that cannot be deleted shows an alert text instead of refreshing the scene.
      if (info.DeleteRoomData(roomInfo))
      {
        OnChangeHouseData();
      }
      else
      {
        SceneInterfaceFunHelper.UI.AlertText(130, 2);
      }
    }
    else if (temp_s2d != null)
    {
      // A wall point is first removed by merging its walls. If that fails, all walls attached to
      // it are deleted.
      if (info.DeletePointMergeWall(temp_s2d.point, temp_s2d.walls))
      {
        OnChangeHouseData();
      }
      else
      {
        List<LineOpen> ds = new List<LineOpen>();
        for (int i = 0; i < temp_s2d.walls.Count; i++)
        {
          WallInfo item = temp_s2d.walls[i];
          if (item != null)
          {
            ds.Add(item.l_center);
          }
        }

        info.DeleteCenterLinesData(ds);

        OnChangeHouseData();
      }
    }

    else if (temp_BaseSp != null)
    {
      temp_BaseSp.Delete();
      SetCurentChoose(null);

      OnChangeStraightPrism();
    }

    else if (temp_model2d != null)
    {
      temp_model2d.Delete();
      SetCurentChoose(null);

      OnChangeModel();
    }
  }

  public override void CtrlRotate()
  {
    return;
  }

  /// <summary>
  /// Returns the camera to its default view. The defaults are recomputed and the controller is
  /// disabled during the DoCamera2D move. The callback stores the new camera values and re-enables
  /// the controller. Ignored while the controller is inactive.
  /// </summary>
  public override void CtrlFuWei()
  {
    if (!b_active)
      return;

    InitDefaultCameraInfo();
    SetControllerActive(false);
    Action temp_action = () =>
    {
      ExtractCameraInfoLocal();
      SetControllerActive(true);
    };
    DoCamera2D(orthographicSize, camera_pos, camera_dir, temp_action, false);
  }


  public override void CtrlCopy()
  {

    if (curent_choose == null)
      return;

    if (info == null)
      return;

    if (curent_choose is DrawObjs.StraightPrism2D)
    {
      DrawObjs.StraightPrism2D modelobj = curent_choose as DrawObjs.StraightPrism2D;
      if (modelobj != null && modelobj.mngbase != null)
      {
        // The copy is offset by twice max_h along right2. Example: right2 (1, 0) and max_h 250
        // place the copy 500 to the right.
        Vector2 add_pos = modelobj.right2.normalized * modelobj.max_h * 2.0f;

        if (modelobj.mngbase is ZhuziMng)
        {
          ZhuziMng temp_obj = modelobj.mngbase as ZhuziMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              // The data goes through the manager's Copy with the offset, and the copy becomes the
              // selection in add_move_zhuzi.
              ZhuziMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.Zhuzi2D new_obj = new DrawObjs.Zhuzi2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }
        else if (modelobj.mngbase is YanDaoMng)
        {
          YanDaoMng temp_obj = modelobj.mngbase as YanDaoMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              YanDaoMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.YanDao2D new_obj = new DrawObjs.YanDao2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }

        else if (modelobj.mngbase is BaoGuanMng)
        {
          BaoGuanMng temp_obj = modelobj.mngbase as BaoGuanMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              BaoGuanMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.BaoGuan2D new_obj = new DrawObjs.BaoGuan2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }

        else if (modelobj.mngbase is DiTaiMng)
        {
          DiTaiMng temp_obj = modelobj.mngbase as DiTaiMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              DiTaiMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.DiTai2D new_obj = new DrawObjs.DiTai2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }
        else if (modelobj.mngbase is HengLiangMng)
        {
          HengLiangMng temp_obj = modelobj.mngbase as HengLiangMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              HengLiangMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.HengLiang2D new_obj = new DrawObjs.HengLiang2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }
        else if (modelobj.mngbase is HalfWallMng)
        {
          HalfWallMng temp_obj = modelobj.mngbase as HalfWallMng;
          if (temp_obj != null)
          {
            if (temp_obj.info != null && temp_obj.info.data != null)
            {
              HalfWallMng temp_copy_mng = doctrl.mng.Copy(temp_obj.info.data, add_pos);
              if (temp_copy_mng == null)
                return;

              DrawObjs.HalfWall2D new_obj = new DrawObjs.HalfWall2D(temp_copy_mng);
              SetState(Scene2DState.add_move_zhuzi);
              SetCurentChoose(new_obj);
              OnChangeStraightPrism();
            }
          }
        }
      }
    }
    else if (curent_choose is DrawObjs.ModelObj2D)
    {
      DrawObjs.ModelObj2D temp_obj = curent_choose as DrawObjs.ModelObj2D;
      if (temp_obj != null)
      {
        // Target position in world units: the bounds centre divided by 1000, plus right times
        // zoomWidth over 1000, which is one width to the side.
        Vector3 _pos = temp_obj.GetBoundsCenterMM() / 1000 + temp_obj.right * temp_obj.zoomWidth / 1000;
        Vector3 _rot = Quaternion.LookRotation(temp_obj.forward, Vector3.up).eulerAngles;

        ModelClass.FCL fcl = temp_obj.GetFCLOnEditorDZG();
        var taskTime = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

       
        // AddFCL calls back with the created groups. The callback builds the 2D object, moves it
        // from its own bounds centre to the target with the original rotation, refreshes models
        // and reselects through CheckChooseState. An empty group list does nothing.
        JsonConvertModel.Instance.AddFCL(fcl, null, _pos, true, (oldRoot, root, groups) =>
        {
          if (groups.Count == 0)
            return;

          FCLComm.SetComponentName(groups);

          DrawObjs.ModelObj2D modeobj = new DrawObjs.ModelObj2D(groups);
          Vector3 old_ = modeobj.GetBoundsCenterMM() / 1000;

          modeobj.Adsorption(old_, _pos - old_, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
          OnChangeModel();
          SetCurentChoose(modeobj);
          this.CheckChooseState();
        }, false, taskTime);
      }
    }
  }
  #region 历史记录
  /// <summary>
  /// History changes drop the drawn points, temporary icons and selection, since they may refer to
  /// data that changed.
  /// </summary>
  public override void OnHistory()
  {
    ClearCurDrawTemp();
    ClearAddTempObj();
    ClearChooseObj();
  }
  #endregion


  #region 位置记录
  /// <summary>
  /// Stores the live camera into the house data's camerainfo, creating it if missing. view_type 2
  /// is the value InitCameraInfo looks for when restoring this view.
  /// </summary>
  public override void ExtractCameraInfo()
  {
    if (camera23D == null)
      return;
    if (doctrl == null)
      return;
    if (doctrl.data == null)
      return;

    if (doctrl.data.camerainfo == null)
    {
      doctrl.data.camerainfo = new ModelClass.CameraInfo();
    }

    doctrl.data.camerainfo.view_type = 2;
    doctrl.data.camerainfo.orthographicSize = camera23D.orthographicSize;
    doctrl.data.camerainfo.camera_pos = new FPoint3(camera23D.transform.position);
    doctrl.data.camerainfo.camera_dir = new FPoint3(camera23D.transform.forward);
  }

  /// <summary>
  /// Keeps the local target values in step with the live camera, so a later IntoView or DoCamera2D
  /// starts from the current view.
  /// </summary>
  protected void ExtractCameraInfoLocal()
  {
    orthographicSize = camera23D.orthographicSize;
    camera_pos = camera23D.transform.position;
    camera_dir = camera23D.transform.forward;
  }

  /// <summary>
  /// true stores the current camera into the data, and false resets the local target to defaults.
  /// </summary>
  public override void OnSceneDataModelChange(bool b)
  {
    if (b)
    {
      ExtractCameraInfo();
    }
    else
    {
      InitDefaultCameraInfo();
    }
  }



  /// <summary>
  /// Target size for DoCamera2D, kept separate from the camera's live size until the animation
  /// applies it.
  /// </summary>
  private float orthographicSize;
  /// <summary>
  /// Chooses the view to enter. Saved camerainfo with view_type 2 is restored. Missing info or any
  /// other type falls back to defaults, but only on the first entry, so later entries reuse the
  /// last local values.
  /// </summary>
  protected override void InitCameraInfo()
  {
    base.InitCameraInfo();
    
    if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
    {
      if (b_first)
      {
        InitDefaultCameraInfo();
      }
    }
    else
    {
      if (doctrl.data.camerainfo.view_type == 2)
      {
        camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
        camera_dir = doctrl.data.camerainfo.camera_dir.ToVector3();
        orthographicSize = doctrl.data.camerainfo.orthographicSize;
      }
      else
      {
        if (b_first)
        {
          InitDefaultCameraInfo();
        }
      }
    }
  }

  /// <summary>
  /// The default view looks straight down, using the target position and size from the base
  /// helpers, both passed through the orthographic range checks.
  /// </summary>
  protected override void InitDefaultCameraInfo()
  {
    base.InitDefaultCameraInfo();

    camera_pos = CheckOrthographicCameraPosition(GetCameraTargetPosChange());
    camera_dir = Vector3.down;
    orthographicSize = CheckOrthographicCameraSize(GetOrthographicSize());
  }

  /// <summary>
  /// Enters the view. With no camera the action runs at once. Otherwise the camera is unparented
  /// while keeping its world position, and DoCamera2D moves it to the target. Afterwards the view
  /// is stored in the data and the action runs.
  /// </summary>
  public override void IntoView(System.Action action, bool b_immediately = false)
  {
    if (camera23D == null)
    {
      if (action != null)
        action();
      return;
    }

    InitCameraInfo();

    // 解除父级，避免父级影响自身摄影机的位置
    Vector3 temppos = camera23D.transform.position;
    // Without a parent, later position writes and DoCamera2D act in world space only.
    camera23D.transform.parent = null;
    camera23D.transform.position = temppos;

    Action temp_action = () =>
    {
      // 备份信息
      ExtractCameraInfo();

      if (action != null)
        action();
    };
    DoCamera2D(orthographicSize, camera_pos, camera_dir, temp_action, b_immediately);
    b_first = false;
  }
  /// <summary>
  /// For saving, temporarily frames the default view at 1.6 times the default size, remembering the
  /// live position and size. Example: a default size of 10 becomes 16.
  /// </summary>
  public override void TakeCameraOnSaveBefore()
  {
    base.TakeCameraOnSaveBefore();
    old_pos = camera23D.transform.position;
    old_orthographicSize = camera23D.orthographicSize;
    camera23D.transform.position = CheckOrthographicCameraPosition(GetCameraTargetPosChange());
    camera23D.orthographicSize = CheckOrthographicCameraSize(GetOrthographicSize()) * 1.6f;
  }

  /// <summary>
  /// Live camera values remembered by TakeCameraOnSaveBefore and restored by TakeCameraOnSaveAfter;
  /// they are only meaningful between those two calls.
  /// </summary>
  private Vector3 old_pos = Vector3.zero;
  private float old_orthographicSize = 5;
  public override void TakeCameraOnSaveAfter()
  {
    base.TakeCameraOnSaveAfter();
    camera23D.transform.position = old_pos;
    camera23D.orthographicSize = old_orthographicSize;
  }

  #endregion

  #endregion

}
