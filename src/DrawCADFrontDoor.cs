/*
 * Builds the drawing data for a front view of a cabinet page: it refills the inherited drawRects
 * list with rectangles for cabinet boards, inner parts, doors and handles, and refills rulerLines
 * with dimension rulers. Init runs the base setup, derives the view's width, height, aspect ratio
 * and scale, and then builds rectangles before rulers. Every position is moved into the local
 * space of drawCADPage.originPoint and multiplied by 1000 before use. GetMGCDrawRect turns one
 * component into rectangles according to its componentType, and GetArk does the same for a
 * cabinet's boards. Both read and advance the static DrawCADView.cPlateID counter whenever a plate
 * carries data, so the order of calls decides the plate labels.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;
using Data.Plate;
/// <summary>
/// Front-view drawer built on DrawCADBase. It declares no fields of its own and works only through
/// inherited state such as fclPage, drawCADPage, drawRects, rulerLines and the zoom values.
/// </summary>
public class DrawCADFrontDoor : DrawCADBase
{

    /// <summary>
    /// Call order matters here. The zoom values must exist before drawing, and drawRects and
    /// rulerLines must be refilled before the inherited DrawCAD and DrawRulerLine calls that follow
    /// read them.
    /// </summary>
    public override void Init(DrawCAD.FCLPage _fclPage)
    {
        // The base call comes first because minPointInverse, maxPointInverse, rectCAD and the
        // other inherited values used below are read right after it returns.
        base.Init(_fclPage);
        // Abs makes the span positive whichever corner is larger. For example, minPointInverse.x =
        // -500 and maxPointInverse.x = 1500 give zoomWidth = 2000.
        zoomWidth = Mathf.Abs(maxPointInverse.x - minPointInverse.x);
        zoomHight = Mathf.Abs(maxPointInverse.y - minPointInverse.y);
        aspectRatio.aspectRatio = zoomWidth / zoomHight;
        // Screen width per drawing unit. For example, a rect width of 800 over a zoomWidth of 2000
        // gives a zoomScale of 0.4.
        zoomScale = rectCAD.rect.width / zoomWidth;
        // The rectangles are collected before the inherited DrawCAD call so it sees the current
        // page and not the last one.
        DrawCADRect();
        DrawCAD();
        DrawRulerRect();
        DrawRulerLine();
    }

    //获取所有需要标记的矩形
    private void DrawRulerRect()
    {
        // Clearing first keeps a repeated Init from adding rulers twice. The three passes then
        // append in a fixed order: whole page, then the outer cabinets, then doors and slide
        // rails.
        rulerLines.Clear();
        DrawAllRulerRect();
        DrawArkRulerRect();
        DrawDoorRulerRect();
    }

    //画关外门的矩形标记
    private void DrawDoorRulerRect()
    {
        // For each cabinet, adds one horizontal and one vertical inner ruler over every rectangle
        // of its doors and slide rails. Door rulers come only from 平开门 and 抽面 doors that face the
        // same way as their cabinet.
        foreach (var mgc in fclPage.mgcs)
        {
            // The doors are copied into a fresh list, so the loop below walks the copy rather than
            // mgc.doors itself. DrawCADRect has already sorted mgc.doors by depth before this
            // runs.
            List<ModelGroupCtl> subCtls = new List<ModelGroupCtl>();
            if (mgc.doors.Count > 0)
            {
                subCtls.AddRange(mgc.doors);
            }
            //添加门相关的mgc
            foreach (var door in subCtls)
            {
                //添加平开门和抽面
                if (door.componentType == ModelClass.ComponentType.平开门 || door.componentType == ModelClass.ComponentType.抽面)
                {
                    // Doors that face another way than the cabinet would measure wrongly in this
                    // view, so they get no rulers.
                    if (mgc.ISSameDirection(door.thisTran))
                    {
                        // For door types GetMGCDrawRect takes its rectangle from the door's own
                        // min and max points. This point is used only on the bent-door path.
                        var point = drawCADPage.originPoint.InverseTransformPoint(door.GetPositon()) * 1000;
                        // The door is passed as both target and pointMGC, so any bounds are taken
                        // in the door's own space rather than the cabinet's.
                        List<DrawCAD.DrawRect> res = GetMGCDrawRect(door, door, point);
                        // The null check matches GetMGCDrawRect, which returns null only for a
                        // null target and an empty or filled list otherwise.
                        if (res != null && res.Count > 0)
                        {
                            foreach (var rect in res)
                            {
                                // Each rectangle yields two rulers with the same corners. The
                                // horizontal one carries door.zoomWidth and the vertical one
                                // carries door.zoomHigh, so the printed numbers come from the
                                // door's sizes and not from the rectangle's extent.
                                var ruler = new DrawCAD.RulerLine();
                                ruler.value = door.zoomWidth;
                                ruler.minPoint = rect.minPoint;
                                ruler.maxPoint = rect.maxPoint;
                                ruler.drawType = global::DrawCAD.DrawType.横标尺;
                                ruler.drawLineType = global::DrawCAD.DrawLineType.内部;
                                rulerLines.Add(ruler);
                                var ruler2 = new DrawCAD.RulerLine();
                                ruler2.value = door.zoomHigh;
                                ruler2.minPoint = rect.minPoint;
                                ruler2.maxPoint = rect.maxPoint;
                                ruler2.drawType = global::DrawCAD.DrawType.竖标尺;
                                ruler2.drawLineType = global::DrawCAD.DrawLineType.内部;
                                rulerLines.Add(ruler2);
                            }
                        }
                    }
                }
            }
            //添加滑轨
            List<ModelGroupCtl> slideRails = mgc.GetMGCsForChildOnType(ModelClass.ComponentType.滑轨, true);
            foreach (var slideRail in slideRails)
            {
                // The rail is passed as its own pointMGC, and its rectangle comes from its min and
                // max points in GetMGCDrawRect.
                var point = drawCADPage.originPoint.InverseTransformPoint(slideRail.GetPositon()) * 1000;
                List<DrawCAD.DrawRect> res = GetMGCDrawRect(slideRail, slideRail, point);
                if (res != null && res.Count > 0)
                {
                    foreach (var rect in res)
                    {
                        // The same pair of inner rulers as for doors, here sized by the rail's
                        // zoomWidth and zoomHigh.
                        var ruler = new DrawCAD.RulerLine();
                        ruler.value = slideRail.zoomWidth;
                        ruler.minPoint = rect.minPoint;
                        ruler.maxPoint = rect.maxPoint;
                        ruler.drawType = global::DrawCAD.DrawType.横标尺;
                        ruler.drawLineType = global::DrawCAD.DrawLineType.内部;
                        rulerLines.Add(ruler);

                        var ruler2 = new DrawCAD.RulerLine();
                        ruler2.value = slideRail.zoomHigh;
                        ruler2.minPoint = rect.minPoint;
                        ruler2.maxPoint = rect.maxPoint;
                        ruler2.drawType = global::DrawCAD.DrawType.竖标尺;
                        ruler2.drawLineType = global::DrawCAD.DrawLineType.内部;
                        rulerLines.Add(ruler2);
                    }
                }
            }
        }

    }

    //画柜体的矩形标记
    private void DrawArkRulerRect()
    {
        // A cabinet gets a ruler on each side where FCLComm reports it as outermost. One cabinet
        // can get all four, for example when it is alone on the page.
        foreach (var mgc in fclPage.mgcs)
        {
            //上
            if (FCLComm.IsFarTop(mgc, fclPage.mgcs))
            {
                // The rectangle below treats this point as the bottom centre of the cabinet. The x
                // span is centred on it, and the y span rises by zoomHigh from it.
                var point = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
                var ruler = new DrawCAD.RulerLine();
                ruler.value = mgc.zoomWidth;
                // Example: point (1000, 0), zoomWidth 600 and zoomHigh 2000 give min (700, 0) and
                // max (1300, 2000).
                ruler.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y);
                ruler.maxPoint = new Vector2(point.x + mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                ruler.drawType = global::DrawCAD.DrawType.横标尺;
                ruler.drawLineType = global::DrawCAD.DrawLineType.上内;
                rulerLines.Add(ruler);

                //角柜 - 横标尺
                if (mgc.IsCornerColumnArk())
                {
                    // DeepCopy keeps the ruler already added to rulerLines from being changed by
                    // the edits that follow.
                    var ruler1 = CommFun.CommFuns.DeepCopy(ruler);
                    ruler1.value = mgc.GetLeftCornerWidth();
                    ruler1.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f - mgc.GetLeftCornerWidth(), point.y);
                    ruler1.maxPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                    ruler1.drawType = global::DrawCAD.DrawType.横标尺;
                    ruler1.drawLineType = global::DrawCAD.DrawLineType.上内;
                    rulerLines.Add(ruler1);
                }
            }
            //下
            if (FCLComm.IsFarDown(mgc, fclPage.mgcs))
            {
                // Same rectangle as the top ruler, but marked 下内 so it is drawn along the bottom
                // edge.
                var point = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
                var ruler = new DrawCAD.RulerLine();
                ruler.value = mgc.zoomWidth;
                ruler.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y);
                ruler.maxPoint = new Vector2(point.x + mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                ruler.drawType = global::DrawCAD.DrawType.横标尺;
                ruler.drawLineType = global::DrawCAD.DrawLineType.下内;
                rulerLines.Add(ruler);

                //角柜 -横标尺
                if (mgc.IsCornerColumnArk())
                {
                    // Corner part ruler for the bottom edge, built the same way as the top one.
                    var ruler1 = CommFun.CommFuns.DeepCopy(ruler);
                    ruler1.value = mgc.GetLeftCornerWidth();
                    ruler1.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f - mgc.GetLeftCornerWidth(), point.y);
                    ruler1.maxPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                    ruler1.drawType = global::DrawCAD.DrawType.横标尺;
                    ruler1.drawLineType = global::DrawCAD.DrawLineType.下内;
                    rulerLines.Add(ruler1);
                }
            }
            //左
            if (FCLComm.IsFarLeft(mgc, fclPage.mgcs))
            {
                // The side rulers are vertical and carry zoomHigh over the same bottom-centred
                // rectangle.
                var point = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
                var ruler = new DrawCAD.RulerLine();
                ruler.value = mgc.zoomHigh;
                ruler.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y);
                ruler.maxPoint = new Vector2(point.x + mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                ruler.drawType = global::DrawCAD.DrawType.竖标尺;
                ruler.drawLineType = global::DrawCAD.DrawLineType.左内;
                rulerLines.Add(ruler);
            }
            //右
            if (FCLComm.IsFarRight(mgc, fclPage.mgcs))
            {
                // Right-edge counterpart of the left ruler, marked 右内.
                var point = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
                var ruler = new DrawCAD.RulerLine();
                ruler.value = mgc.zoomHigh;
                ruler.minPoint = new Vector2(point.x - mgc.zoomWidth / 2f, point.y);
                ruler.maxPoint = new Vector2(point.x + mgc.zoomWidth / 2f, point.y + mgc.zoomHigh);
                ruler.drawType = global::DrawCAD.DrawType.竖标尺;
                ruler.drawLineType = global::DrawCAD.DrawLineType.右内;
                rulerLines.Add(ruler);
            }

        }
    }

    //画总体的矩形标记
    private void DrawAllRulerRect()
    {
        // InverseTransformVector applies the origin's rotation and scale but not its position, so
        // the page size stays a size rather than becoming a point.
        var size = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
        var ruler = new DrawCAD.RulerLine();
        ruler.value = size.x;
        // The whole-page rectangle is centred on the origin. A size of (3000, 2400) gives min
        // (-1500, -1200) and max (1500, 1200).
        ruler.minPoint = new Vector2(-size.x / 2f, -size.y / 2f);
        ruler.maxPoint = new Vector2(size.x / 2f, size.y / 2f);
        ruler.drawType = global::DrawCAD.DrawType.横标尺;
        ruler.drawLineType = global::DrawCAD.DrawLineType.下外;
        rulerLines.Add(ruler);
        //上
        var ruler2 = CommFun.CommFuns.DeepCopy(ruler);
        ruler2.drawLineType = global::DrawCAD.DrawLineType.上外;
        rulerLines.Add(ruler2);
        //左 
        var ruler3 = CommFun.CommFuns.DeepCopy(ruler);
        // The left and right rulers switch to vertical and show the height, size.y.
        ruler3.value = size.y;
        ruler3.drawLineType = global::DrawCAD.DrawLineType.左外;
        ruler3.drawType = global::DrawCAD.DrawType.竖标尺;
        rulerLines.Add(ruler3);
        //右
        var ruler4 = CommFun.CommFuns.DeepCopy(ruler);
        ruler4.value = size.y;
        ruler4.drawLineType = global::DrawCAD.DrawLineType.右外;
        ruler4.drawType = global::DrawCAD.DrawType.竖标尺;
        rulerLines.Add(ruler4);
    }

    //获取所有需要绘制的矩形
    private void DrawCADRect()
    {
        // Builds drawRects in draw order. For each cabinet it adds the board rectangles, then its
        // inner parts, then the corner board if it has one. A second pass adds all doors and
        // handles, so they end up after every cabinet's content.
        drawRects.Clear();
        foreach (var mgc in fclPage.mgcs)
        {
            // Cabinet position in origin space, scaled by 1000. GetArk offsets board bounds from
            // it.
            var point = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
            var res = GetArk(mgc, point);
            if (res.Count > 0)
            {
                drawRects.AddRange(res);
            }
            // Collects every descendant component of the cabinet, not only its direct children.
            var allchildMgcs = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
            foreach (var child in allchildMgcs)
            {
                // Children with a componentId of 0 or less are skipped here. Door-like types and
                // inactive objects are also left out, because doors are drawn in the second pass.
                if (child.componentId > 0)
                {
                    if (child.componentType != ModelClass.ComponentType.平开门 && child.componentType != ModelClass.ComponentType.移门 && child.componentType != ModelClass.ComponentType.移门框 && child.componentType != ModelClass.ComponentType.抽面 && child.gameObject.activeSelf)
                    {
                        // Inner parts are placed at GetCenterPositon, while cabinets, doors and
                        // handles use GetPositon.
                        var childPoint = drawCADPage.originPoint.InverseTransformPoint(child.GetCenterPositon()) * 1000;
                        List<DrawCAD.DrawRect> result = GetMGCDrawRect(child, child, childPoint);
                        if (result.Count > 0)
                        {
                            drawRects.AddRange(result);
                        }
                    }
                }
            }

            // The corner board of a corner cabinet is added after its inner parts. It uses the
            // cabinet's position again, with isCorner set.
            if (mgc.IsCornerColumnArk())
            {
                var res1 = GetArk(mgc, point, true);
                if (res1.Count > 0)
                {
                    drawRects.AddRange(res1);
                }
            }
        }

        //把门画在最后面
        foreach (var mgc in fclPage.mgcs)
        {
            // Doors are drawn with the cabinet as pointMGC, so this cabinet point is shared by all
            // of its doors.
            var pointMGC = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
            // Sorts mgc.doors in place, deepest z first. The comparer returns b minus a in
            // thousandths, rounded. Example: a at z 0.02 and b at z 0.05 give 50 - 20 = 30, so b
            // is placed before a. Gaps under 0.0005 round to 0 and count as equal.
            mgc.doors.Sort((a, b) =>
            {
                return Mathf.RoundToInt(drawCADPage.originPoint.InverseTransformPoint(b.GetPositon()).z * 1000 -
                drawCADPage.originPoint.InverseTransformPoint(a.GetPositon()).z * 1000);
            });
            foreach (var door in mgc.doors)
            {
                // Passing the cabinet as pointMGC means that a bent door's bounds are taken in the
                // cabinet's space.
                List<DrawCAD.DrawRect> result1 = GetMGCDrawRect(door, mgc, pointMGC);
                if (result1.Count > 0)
                {
                    drawRects.AddRange(result1);
                }

                // Handles are searched under each door and drawn right after it, so they land on
                // top of that door in draw order.
                var handlerList = door.GetMGCsForChildOnType(ModelClass.ComponentType.拉手, true, true);
                if (handlerList.Count > 0)
                {
                    foreach (var handler in handlerList)
                    {
                        // Handles with a componentId above 0 are drawn whether or not they are
                        // active. The others are drawn only while their GameObject is active.
                        if (handler.componentId > 0)
                        {
                            var handlerCtlPoint = drawCADPage.originPoint.InverseTransformPoint(handler.GetPositon()) * 1000;
                            List<DrawCAD.DrawRect> result = GetMGCDrawRect(handler, handler, handlerCtlPoint);
                            if (result.Count > 0)
                            {
                                drawRects.AddRange(result);
                            }
                        }
                        else
                        {
                            if (handler.gameObject.activeSelf)
                            {
                                var handlerCtlPoint = drawCADPage.originPoint.InverseTransformPoint(handler.GetPositon()) * 1000;
                                List<DrawCAD.DrawRect> result = GetMGCDrawRect(handler, handler, handlerCtlPoint);
                                if (result.Count > 0)
                                {
                                    drawRects.AddRange(result);
                                }
                            }
                        }

                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取对象的矩形参数
    /// </summary>
    /// <param name="target"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public List<DrawCAD.DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        // A null target gives null. Any other target gives a list, which is empty for types the
        // switch does not handle. Callers that check only Count rely on target never being null.
        if (target == null)
        {
            return null;
        }
        List<DrawCAD.DrawRect> result = new List<DrawCAD.DrawRect>();
        // Reused in several cases: first for world min and max points, then for the sorted pair
        // from FCLComm.GetMiniAndMaxPoint.
        List<Vector3> miniAndMaxPoint = new List<Vector3>();//最大点和最小点
        var minPoint = Vector3.zero;
        var maxPoint = Vector3.zero;
        var rect = new DrawCAD.DrawRect();
        var size = Vector3.one;
        // These bounds are computed for every component type before the switch. If GetBounds
        // yields no value, .Value throws InvalidOperationException, whatever the type.
        Bounds bounds = pointMGC.GetBounds(target.childMAMs).Value;
        switch (target.componentType)
        {
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.移门框:
            case ModelClass.ComponentType.抽面:
                // Door corners come from the target's own min and max points, converted to origin
                // space and scaled. They are passed through FCLComm.GetMiniAndMaxPoint, and
                // elements 0 and 1 become the rectangle's min and max.
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                rect.minPoint = new Vector2(miniAndMaxPoint[0].x, miniAndMaxPoint[0].y);
                rect.maxPoint = new Vector2(miniAndMaxPoint[1].x, miniAndMaxPoint[1].y);
                // Doors that FCLComm reports as having glass get the 玻璃门 draw type. All others are
                // drawn as plain door panels.
                if (FCLComm.IsHaveBoLi(target))
                {
                    rect.drawType = global::DrawCAD.DrawType.玻璃门;
                }
                else
                {
                    rect.drawType = global::DrawCAD.DrawType.门板;
                }

                // Sliding doors and their frames carry the text "移门", which the plate label below
                // may extend.
                if(target.componentType == ModelClass.ComponentType.移门 || target.componentType == ModelClass.ComponentType.移门框)
                {
                    rect.info = "移门";
                }
                //CPlate
                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    var cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                        rect.info = rect.info + "B" + DrawCADView.cPlateID++;
                    }
                }
                // A bent door replaces the min/max rectangle with the up-front bounds. The label
                // and plate set above are kept.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    // bounds.center is in pointMGC's space. It is taken to world space through
                    // thisTran, then to origin space. A bounds size.x of 0.6 puts the edges 300
                    // either side of this point.
                    point = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(bounds.center)) * 1000;
                    rect.minPoint = new Vector2(point.x - bounds.size.x * 0.5f * 1000, point.y - bounds.size.y * 0.5f * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.size.x * 0.5f * 1000, point.y + bounds.size.y * 0.5f * 1000);
                    rect.drawType = global::DrawCAD.DrawType.门板;

                    //竖切->横切
                    if (target.deformed != null && target.deformed.bend != null)
                    {
                        // Only when the door's forward axis is perpendicular to both the cabinet's
                        // forward axis and the bend axis (dot product under 0.001) is the bend
                        // passed on, with flags that tell how the panel is turned.
                        if (Mathf.Abs(Vector3.Dot(target.transform.forward, pointMGC.thisTran.forward)) < 0.001f && Mathf.Abs(Vector3.Dot(target.transform.forward, target.deformed.bend.axial.Get())) < 0.001f)
                        {
                            rect.deformed = target.deformed;
                            // A dot product above 0.999 means the door's forward axis is nearly
                            // parallel to the cabinet's -right, so the bend is drawn mirrored in
                            // x.
                            if (Vector3.Dot(target.transform.forward, -pointMGC.thisTran.right) > 0.999f)
                            {
                                rect.mirrorX = true;
                            }
                            // Forward along the cabinet's up axis swaps x and y. Forward along -up
                            // also sets mirrorY below.
                            if (Vector3.Dot(target.transform.forward, pointMGC.thisTran.up) > 0.999f)
                            {
                                rect.convertXY = true;
                            }
                            if (Vector3.Dot(target.transform.forward, -pointMGC.thisTran.up) > 0.999f)
                            {
                                rect.convertXY = true;
                                rect.mirrorY = true;
                            }
                        }

                    }
                    // Bent doors return here, skipping the common add after this block.
                    result.Add(rect);
                    return result;
                }

                result.Add(rect);
                break;
            case ModelClass.ComponentType.拉手:
                // Handles with a componentId above 0 are sized from zoomWidth and zoomHigh around
                // the point passed in. IsVertical_Z swaps the two. Example: width 160, height 20
                // and point (500, 900), with IsVertical_Z set, give min (490, 820) and max (510,
                // 980).
                if (target.componentId > 0)
                {
                    if (target.IsVertical_Z)
                    {
                        rect.minPoint = new Vector2(point.x - target.zoomHigh / 2f, point.y - target.zoomWidth / 2f);
                        rect.maxPoint = new Vector2(point.x + target.zoomHigh / 2f, point.y + target.zoomWidth / 2f);
                    }
                    else
                    {
                        rect.minPoint = new Vector2(point.x - target.zoomWidth / 2f, point.y - target.zoomHigh / 2f);
                        rect.maxPoint = new Vector2(point.x + target.zoomWidth / 2f, point.y + target.zoomHigh / 2f);
                    }
                }
                else
                {
                    // Other handles use their own bounds. The min and max corners are converted to
                    // origin space and then ordered by FCLComm.GetMiniAndMaxPoint.
                    Bounds handleBounds = target.GetBounds(target.childMAMs, false, false).Value;
                    minPoint = drawCADPage.originPoint.InverseTransformPoint(handleBounds.min) * 1000;
                    maxPoint = drawCADPage.originPoint.InverseTransformPoint(handleBounds.max) * 1000;
                    miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                    rect.minPoint = new Vector2(miniAndMaxPoint[0].x, miniAndMaxPoint[0].y);
                    rect.maxPoint = new Vector2(miniAndMaxPoint[1].x, miniAndMaxPoint[1].y);
                }
                rect.drawType = global::DrawCAD.DrawType.拉手;
                result.Add(rect);
                break;
            case ModelClass.ComponentType.灯带:
                // A light strip gets a rectangle only when its parent component is the one
                // GetCoumnArk returns. Otherwise this case leaves the list empty.
                if (target.parentModelGroupCtl == target.GetCoumnArk())
                {
                    miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                    minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                    maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                    miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                    rect.minPoint = new Vector2(miniAndMaxPoint[0].x, miniAndMaxPoint[0].y);
                    rect.maxPoint = new Vector2(miniAndMaxPoint[1].x, miniAndMaxPoint[1].y);
                    rect.info = "灯带";
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    result.Add(rect);
                }
                break;
            // Shelf rectangle from the min and max points. The info text is overwritten in this
            // order: "活动", then "灯带" for a light effect or a light-strip child, then the component
            // name when isStretch_Y is set. A plate label is appended last.
            case ModelClass.ComponentType.横板:
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                rect.minPoint = new Vector2(miniAndMaxPoint[0].x, miniAndMaxPoint[0].y);
                rect.maxPoint = new Vector2(miniAndMaxPoint[1].x, miniAndMaxPoint[1].y);
                rect.drawType = global::DrawCAD.DrawType.线框;
                if (target.ComponentName.Contains("活动"))
                {
                    rect.info = "活动";
                }
                if (target.GetComponent<LightEffectBase>() != null)
                {
                    rect.info = "灯带";
                }
                
                if(target.GetMGCsForChildOnType(ModelClass.ComponentType.灯带).Count > 0)
                {
                    rect.info = "灯带";
                }
                if (target.isStretch_Y)
                {
                    rect.info = target.ComponentName;
                }
                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    var cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                        rect.info = rect.info + "B" + DrawCADView.cPlateID++;
                    }
                }

                // A bent shelf uses pointMGC's bounds as offsets from point, scaled by 1000. It is
                // then shifted in y by (pivot.y - 0.5) * zoomHigh; a pivot y of 0 and zoomHigh of
                // 18 shift it down by 9. The info and plate set above are kept.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    bounds = pointMGC.GetBounds(target.childMAMs).Value;
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.y + bounds.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.y + bounds.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    // The bend is passed on with x and y swapped only when its axis has a positive
                    // x part. Otherwise the shelf is drawn as a plain box from the bounds.
                    if (target.deformed.bend.axial.x > 0)
                    {
                        rect.deformed = target.deformed;
                        rect.convertXY = true;
                    }
                    result.Add(rect);
                    return result;
                }
                result.Add(rect);
                break;
            // Upright panel: the same rectangle and info rules as the shelf, except that the
            // isStretch_Y name rule does not apply.
            case ModelClass.ComponentType.竖板:
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                rect.minPoint = new Vector2(miniAndMaxPoint[0].x, miniAndMaxPoint[0].y);
                rect.maxPoint = new Vector2(miniAndMaxPoint[1].x, miniAndMaxPoint[1].y);
                rect.drawType = global::DrawCAD.DrawType.线框;
                if (target.ComponentName.Contains("活动"))
                {
                    rect.info = "活动";
                }
                if (target.GetComponent<LightEffectBase>() != null)
                {
                    rect.info = "灯带";
                }
                if (target.GetMGCsForChildOnType(ModelClass.ComponentType.灯带).Count > 0)
                {
                    rect.info = "灯带";
                }

                ModelAttrModifier diagonalVerticalPlateMAM = null;
                // If more than one child modifier is diagonal, the last one wins, since each match
                // overwrites the earlier one.
                foreach (var mam in target.childMAMs)
                {
                    if (mam.diagonalType != ModelClass.DiagonalType.None)
                    {
                        diagonalVerticalPlateMAM = mam;
                    }
                }
                // A diagonal panel is drawn at its modifier's own size, centred on the point
                // passed in and turned by the modifier's local z angle. This replaces the min/max
                // rectangle above.
                if (diagonalVerticalPlateMAM != null)
                {
                    rect.info = "斜竖板";
                    size = diagonalVerticalPlateMAM.GetSize;
                    rect.minPoint = new Vector2(point.x  - size.x / 2, point.y - size.y / 2);
                    rect.maxPoint = new Vector2(point.x  + size.x / 2, point.y  + size.y / 2);
                    rect.angle = diagonalVerticalPlateMAM.LocalEulerAngles.z;

                }


                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    var cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                        rect.info = rect.info + "B" + DrawCADView.cPlateID++;
                    }
                }
                // Bent upright panels use the same bounds and pivot shift as bent shelves. They
                // pass on the bend only when its axis has a positive y part, and they never swap x
                // and y.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    bounds = pointMGC.GetBounds(target.childMAMs).Value;
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.y + bounds.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.y + bounds.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    if (target.deformed.bend.axial.y > 0)
                    {
                        rect.deformed = target.deformed;
                    }
                    result.Add(rect);
                    return result;
                }
                result.Add(rect);
                break;
            case ModelClass.ComponentType.平竖:
                // The component name becomes the label only when isStretch_Z is set. A plate label
                // may still be appended to it.
                if (target.isStretch_Z)
                {
                    rect.info = target.ComponentName;
                }
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                // Only the size is taken from the extents. The rectangle is centred on the point
                // passed in. Example: extents of 18 by 2000 give ±9 and ±1000 around that point.
                size = miniAndMaxPoint[1] - miniAndMaxPoint[0];
                rect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                rect.drawType = global::DrawCAD.DrawType.线框;
                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    var cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                        rect.info = rect.info + "B" + DrawCADView.cPlateID++;
                    }
                }
                // A bent 平竖 uses the same bounds and pivot shift but never passes the bend data
                // on.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    bounds = pointMGC.GetBounds(target.childMAMs).Value;
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.y + bounds.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.y + bounds.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    result.Add(rect);
                    return result;
                }
                result.Add(rect);
                break;
            case ModelClass.ComponentType.None:
            case ModelClass.ComponentType.外抽:
            case ModelClass.ComponentType.衣通:
            case ModelClass.ComponentType.内抽:
            case ModelClass.ComponentType.功能件:
            case ModelClass.ComponentType.滑轨:
            case ModelClass.ComponentType.酒格:
            case ModelClass.ComponentType.切角:
                // Shared path for inner fittings: the size comes from the extents, and the
                // rectangle is centred on the point passed in, as for 平竖.
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                size = miniAndMaxPoint[1] - miniAndMaxPoint[0];
                rect.minPoint = new Vector2(point.x  - size.x / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(point.x  + size.x / 2, point.y  + size.y / 2);
                // For this one 切角 component id only, the last diagonal child modifier replaces the
                // rectangle with its own size and angle, as for diagonal upright panels.
                if(target.componentType == ModelClass.ComponentType.切角 && target.componentId == 167420) //特殊处理 切角的大小5层 切角上面有个隔板
                {
                    ModelAttrModifier shuBanMam = null;
                    foreach (var mam in target.childMAMs)
                    {
                        if (mam.diagonalType != ModelClass.DiagonalType.None)
                        {
                            shuBanMam = mam;
                        }
                    }
                    if (shuBanMam != null)
                    {
                        rect.info = "斜竖板";
                        size = shuBanMam.GetSize;
                        rect.minPoint = new Vector2(point.x  - size.x / 2, point.y - size.y / 2);
                        rect.maxPoint = new Vector2(point.x  + size.x / 2, point.y  + size.y / 2);
                        rect.angle = shuBanMam.LocalEulerAngles.z;
                    }
                }

                // 衣通 gets its own draw type. Every other type in this group is drawn as a
                // wireframe.
                if (target.componentType == ModelClass.ComponentType.衣通)
                {
                    rect.drawType = global::DrawCAD.DrawType.衣通;
                }
                else
                {
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    if (target.GetComponent<LightEffectBase>() != null && target.componentType == ModelClass.ComponentType.竖板)
                    {
                        rect.info = "层板灯";
                    }
                  
                    // Any component whose name contains "活动" is labelled "活动". For the types
                    // listed below, this label is then replaced.
                    if (target.ComponentName.Contains("活动"))
                    {
                        rect.info = "活动";
                    }


                }
                // For these six types the label is always replaced with GetCHZN of the component
                // name. This also replaces the "斜竖板" and "活动" labels set above. 衣通 and 滑轨 keep
                // their earlier labels.
                if (target.componentType == ModelClass.ComponentType.外抽 || 
                    target.componentType == ModelClass.ComponentType.内抽 ||
                    target.componentType == ModelClass.ComponentType.酒格 ||
                    target.componentType == ModelClass.ComponentType.None ||
                    target.componentType == ModelClass.ComponentType.切角 ||
                    target.componentType == ModelClass.ComponentType.功能件)
                {
                    rect.info = CommFun.CommFuns.GetCHZN(target.ComponentName);
                }
                
                
                // The plate label is appended after the final info text, so it follows the GetCHZN
                // text where that was set.
                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    var cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                        rect.info = rect.info + "B" + DrawCADView.cPlateID++;
                    }
                }
                result.Add(rect);
                break;
            case ModelClass.ComponentType.叉框:
                // A 叉框 gives one rectangle for each active child modifier, each using only that
                // child's bounds. This case adds no info and no plate label, and the rectangle
                // made before the switch is discarded.
                foreach (var mam in target.childMAMs)
                {
                    if (mam != null && mam.gameObject.activeSelf)
                    {
                        rect = new DrawCAD.DrawRect();
                        List<ModelAttrModifier> subMams = new List<ModelAttrModifier>();
                        subMams.Add(mam);
                        // Bounds for this single child are taken in pointMGC's space. They are
                        // offset from point and shifted by the pivot, as for bent panels.
                        bounds = pointMGC.GetBounds(subMams).Value;
                        rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.y + bounds.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                        rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.y + bounds.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                        rect.drawType = global::DrawCAD.DrawType.线框;

                        result.Add(rect);
                    }

                }
                break;
            case ModelClass.ComponentType.免拉手:
                // Handle-free fittings take only a centred wireframe rectangle sized from their
                // extents, with no label.
                miniAndMaxPoint = target.GetMinAndMaxPoint(false);
                minPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[0]) * 1000;
                maxPoint = drawCADPage.originPoint.InverseTransformPoint(miniAndMaxPoint[1]) * 1000;
                miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
                size = miniAndMaxPoint[1] - miniAndMaxPoint[0];
                rect.minPoint = new Vector2(point.x  - size.x / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                rect.drawType = global::DrawCAD.DrawType.线框;
                result.Add(rect);
                break;
            // Unlisted types return an empty list, which callers skip by checking Count.
            default:
                break;
        }
        return result;

    }
    /// <summary>
    /// Draw the outside border of a cabinet
    /// </summary>
    /// <param name="target"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public List<DrawCAD.DrawRect> GetArk(ModelGroupCtl target, Vector3 point, bool isCorner = false)
    {
        // With isCorner set, only the 封板 board of a corner cabinet is drawn, as a 转角 rectangle.
        // Otherwise every non-empty board is drawn except the 右侧板 of a corner cabinet.
        List<DrawCAD.DrawRect> result = new List<DrawCAD.DrawRect>();
        if (isCorner)
        {
            if (target.IsCornerColumnArk() && target.ContainBoard(ModelClass.BoardDirection.封板))
            {
                // Board bounds are offset from the cabinet point and scaled by 1000. The rectangle
                // takes the cabinet's local z angle.
                var boardBounds = target.GetBoardBounds(ModelClass.BoardDirection.封板).Value;
                DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
                rect.angle = target.LocalEulerAngles.z;
                rect.minPoint = new Vector2(point.x + boardBounds.min.x * 1000, point.y + boardBounds.min.y * 1000);
                rect.maxPoint = new Vector2(point.x + boardBounds.max.x * 1000, point.y + boardBounds.max.y * 1000);
                rect.drawType = global::DrawCAD.DrawType.转角;
                var image = target.boardDic[ModelClass.BoardDirection.封板];
                // The corner board's label is only "B" plus the counter, with no prefix text, and
                // the counter advances by one.
                if (image.Count == 1 && !string.IsNullOrEmpty(image[0].jsonData))
                {
                    var cPlate = image[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = image[0].GetCPlate();
                        rect.info = "B" + DrawCADView.cPlateID++;
                    }
                }
                result.Add(rect);
            }
        }
        else
        {
            // One rectangle per board direction, in the dictionary's order. Each board's plate
            // label takes the next counter value in that order.
            foreach (var board in target.boardDic)
            {

                if (board.Value.Count >= 1)
                {
                    // On a corner cabinet the 右侧板 is skipped in this pass.
                    if (!(target.IsCornerColumnArk() && board.Key == ModelClass.BoardDirection.右侧板))
                    {
                        if (target.ContainBoard(board.Key))
                        {
                            DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
                            var boardBounds = target.GetBoardBounds(board.Key).Value;
                            rect.minPoint = new Vector2(point.x + boardBounds.min.x * 1000, point.y + boardBounds.min.y * 1000);
                            rect.maxPoint = new Vector2(point.x + boardBounds.max.x * 1000, point.y + boardBounds.max.y * 1000);
                            rect.angle = target.LocalEulerAngles.z;
                            // For a 前后交叉 diagonal board, the rectangle uses the board's own angle
                            // and size. It is centred half a cabinet height above the point and
                            // moved by the difference between the left and right spaces along the
                            // tilted direction.
                            if (board.Value[0].diagonalType == ModelClass.DiagonalType.前后交叉)
                            {
                                rect.angle = board.Value[0].LocalEulerAngles.z;
                                var size = board.Value[0].GetSize;
                                var space = board.Value[0].space_Left - board.Value[0].space_Right;

                                // 57.29578 is degrees per radian, so this converts the angle to
                                // radians. Example: an angle of 90 with space 20 gives sin 1 and
                                // cos 0, so the offset is (-20, 0).
                                Vector2 offsetPostion = -Vector2.right * Mathf.Sin(rect.angle / 57.29578f) * space - Vector2.up * Mathf.Cos(rect.angle / 57.29578f) * space;
                                // mirrorXValue multiplies the whole offset vector, both x and y. A
                                // value of -1 turns (-20, 0) into (20, 0).
                                rect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2 + target.zoomHigh / 2f) + offsetPostion * target.mirrorXValue;
                                rect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2 + target.zoomHigh / 2f) + offsetPostion * target.mirrorXValue;

                            }
                            // A board direction with exactly one plate holding JSON data gets a
                            // plate label if its plate is not clear.
                            if (board.Value.Count == 1 && !string.IsNullOrEmpty(board.Value[0].jsonData))
                            {
                                var cPlate = board.Value[0].GetCPlate();
                                if (cPlate != null && !cPlate.CheckIsClear())
                                {
                                    rect.cPlate = cPlate;
                                    rect.info = "B" + DrawCADView.cPlateID++;
                                }
                            }
                            // 封板 and 前拉条 boards are drawn as 挡板. All other boards are drawn as
                            // wireframes.
                            if (board.Key == ModelClass.BoardDirection.封板 || board.Key == ModelClass.BoardDirection.前拉条)
                            {
                                rect.drawType = global::DrawCAD.DrawType.挡板;
                            }
                            else
                            {
                                rect.drawType = global::DrawCAD.DrawType.线框;
                            }
                            result.Add(rect);
                        }
                    }
                }

            }
        }
        // The list is empty when the cabinet has no drawable boards, or when isCorner is set and
        // there is no 封板 board.
        return result;
    }
}
