/*
 * Builds a top-view drawing of a page. Each model group in fclPage.mgcs, its child components of
 * selected types and, when originPoint's up axis equals world up, the room controller's group and
 * its children are placed in the local space of drawCADPage.originPoint. They are scaled by 1000,
 * reduced to x and z, and stored as DrawRect entries in drawRects. Dimension rulers for the whole
 * page, for each group, for corner columns and for 切角 and 台面 children are built the same way into
 * rulerLines. The page-level Init sets the zoom values from the base class's inverse extents. It
 * then runs the parameterless Init, which fills drawRects before rulerLines and follows each with
 * the matching base drawing call. DrawCADRect sorts the shared fclPage.mgcs list in place, so
 * DrawArkRulerRect later walks the groups in that sorted order.
 */
using UnityEngine;
using System.Collections.Generic;
using CommFun;
using PELDALIA.RoomScene;
using DrawCAD;

/// <summary>
/// Works on base-class state: fclPage, drawCADPage, rectCAD, aspectRatio, the zoom fields, and the
/// drawRects and rulerLines lists, which this class clears and refills on each build.
/// </summary>
public class DrawAllTop : DrawCADBase
{
    /// <summary>
    /// base.Init must run first because it supplies maxPointInverse and minPointInverse, whose
    /// spans drive every zoom value set here.
    /// </summary>
    public override void Init(DrawCAD.FCLPage _fclPage)
    {
        base.Init(_fclPage);
        // Width and depth come from the x and z spans because the drawing is a top view; y is
        // dropped throughout this class.
        this.zoomWidth = Mathf.Abs(this.maxPointInverse.x - this.minPointInverse.x);
        this.zoomHight = Mathf.Abs(this.maxPointInverse.z - this.minPointInverse.z);
        // The ratio is width over depth, e.g. an x span of 3 and a z span of 0.6 give 5.
        this.aspectRatio.aspectRatio = this.zoomWidth / this.zoomHight;
        // zoomScale converts model units to CAD-rect width: a rect 900 wide over a span of 3 gives
        // 300 per unit.
        this.zoomScale = this.rectCAD.rect.width / this.zoomWidth;
        // Geometry is built only after the zoom fields are set.
        Init();
    }

    /// <summary>
    /// Order matters. DrawCADRect clears both lists and fills drawRects before DrawCAD runs, and
    /// DrawRulerRect clears rulerLines again before refilling it ahead of DrawRulerLine. Calling
    /// Init again therefore replaces the content instead of appending to it.
    /// </summary>
    public void Init()
    {
        this.DrawCADRect();
        this.DrawCAD();
        this.DrawRulerRect();
        this.DrawRulerLine();
    }

    /// <summary>
    /// Page-wide rulers are added before the per-group ones, so they sit first in rulerLines.
    /// </summary>
    void DrawRulerRect()
    {
        // Cleared here as well as in DrawCADRect, so running this step again never duplicates
        // rulers.
        rulerLines.Clear();        
        DrawAllRulerRect();
        DrawArkRulerRect();
    }

    /// <summary>
    /// For each group in fclPage.mgcs this adds a horizontal and a vertical ruler for its overall
    /// extent. It adds another pair when IsCornerColumnArk is true, a pair for each 切角 child, and a
    /// single ruler for each 台面 child, chosen by that child's yaw.
    /// </summary>
    private void DrawArkRulerRect()
    {
        List<Vector3> tempVectors = new List<UnityEngine.Vector3>();
        Vector3 minP = Vector3.zero, maxP = Vector3.zero;
        foreach (ModelGroupCtl target in fclPage.mgcs)
        {
            // World-space corners are moved into originPoint's local frame, where a rotation can
            // swap which corner is smaller. FCLComm.GetMiniAndMaxPoint gives the pair the code
            // then reads as index 0 lower and index 1 upper.
            tempVectors = target.GetMinAndMaxPoint();
            minP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[0]);
            maxP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[1]);
            tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);

            RulerLine rulerLine = new RulerLine();
            // The 2D point keeps local x and z. The 1000 factor is applied after ordering here,
            // which gives the same corners as scaling first because the factor is positive.
            rulerLine.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z) * 1000;
            rulerLine.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z) * 1000;
            // The horizontal ruler's value is the x component of the rect's Size, and the vertical
            // copy below uses the y component.
            rulerLine.value = rulerLine.Size.x;
            rulerLine.drawType = DrawType.横标尺;

            // The side of the horizontal ruler depends on where the group sits along world z
            // against the origin. For example, a group at z 1 with the origin at z 2 gets 内部右, and
            // any other placement gets 内部.
            if (target.GetPositon().z < drawCADPage.originPoint.position.z)
            {
                rulerLine.drawLineType = DrawLineType.内部右;
            }
            else
            {
                rulerLine.drawLineType = DrawLineType.内部;
            }
            rulerLines.Add(rulerLine);

            // DeepCopy gives the vertical ruler its own copy of the same corners, so changing
            // rulerLine2 leaves the horizontal ruler as it is.
            RulerLine rulerLine2 = CommFuns.DeepCopy<RulerLine>(rulerLine);
            rulerLine2.value = rulerLine.Size.y;
            rulerLine2.drawType = DrawType.竖标尺;
            rulerLine2.drawLineType = DrawLineType.内部;
            // The vertical ruler switches to 内部右 when the group lies at a smaller world x than the
            // origin, matching the z test above.
            if (target.GetPositon().x < drawCADPage.originPoint.position.x)
            {
                rulerLine2.drawLineType = DrawLineType.内部右;
            }
            rulerLines.Add(rulerLine2);
            if (target.IsCornerColumnArk())
            {
                // The corner-column box is built from two offsets in the group's own axes, because
                // TransformVector applies its rotation and scale. The first offset is left by half
                // of zoomWidth plus GetLeftCornerWidth and back by GetRightCornerWidth; the second
                // is the left edge at zoomHigh. Example: zoomWidth 0.8, left 0.1 and right 0.05
                // give (-0.5, 0, -0.05) and (-0.4, zoomHigh, 0), a span of 0.1 by 0.05 before
                // rotation.
                var temp = (target.GetPositon() + target.transform.TransformVector(new Vector3(-target.zoomWidth / 2-target.GetLeftCornerWidth(), 0, -target.GetRightCornerWidth())));
                minP = drawCADPage.originPoint.InverseTransformPoint(temp);
                maxP = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon() + target.transform.TransformVector(new Vector3(-target.zoomWidth / 2, target.zoomHigh, 0)));
                tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);

                rulerLine = new RulerLine();
                rulerLine.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z) * 1000;
                rulerLine.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z) * 1000;
                rulerLine.value = rulerLine.Size.x;
                rulerLine.drawType = DrawType.横标尺;
                rulerLine.drawLineType = DrawLineType.内部;
                rulerLines.Add(rulerLine);

                rulerLine2 = CommFuns.DeepCopy<RulerLine>(rulerLine);
                rulerLine2.value = rulerLine.Size.y;
                rulerLine2.drawType = DrawType.竖标尺;
                rulerLine2.drawLineType = DrawLineType.内部;
                rulerLines.Add(rulerLine2);
            }

            // Each 切角 child gets its own ruler pair, and null entries in the returned list are
            // skipped.
            List<ModelGroupCtl> tempMGCs = target.GetMGCsForChildOnType(ModelClass.ComponentType.切角, true, false);
            if (tempMGCs.Count > 0)
            {
                foreach (ModelGroupCtl item in tempMGCs)
                {
                    if (item == null)
                        continue;
                    tempVectors = item.GetMinAndMaxPoint();
                    // Here the 1000 factor is applied before ordering, so the corners are already
                    // at drawing scale when they are read into the ruler.
                    minP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[0]) * 1000;
                    maxP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[1]) * 1000;
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);

                    rulerLine = new RulerLine();
                    rulerLine.value = item.zoomWidth;
                    rulerLine.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                    rulerLine.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                    rulerLine.value = rulerLine.Size.x;
                    rulerLine.drawType = DrawType.横标尺;
                    rulerLine.drawLineType = DrawLineType.内部;
                    rulerLines.Add(rulerLine);

                    rulerLine2 = CommFuns.DeepCopy<RulerLine>(rulerLine);
                    rulerLine2.value = rulerLine2.Size.y;
                    rulerLine2.drawType = DrawType.竖标尺;
                    rulerLine2.drawLineType = DrawLineType.内部;
                    rulerLines.Add(rulerLine2);
                }
            }

            // 台面 children get a single ruler each, and its orientation depends on the child's yaw.
            List<ModelGroupCtl> tableTops = target.GetMGCsForChildOnType(ModelClass.ComponentType.台面, true, false);
            if (tableTops.Count > 0)
            {
                foreach (ModelGroupCtl item in tableTops)
                {
                    if (item == null)
                        continue;
                    // Bounds come from the child's own childMAMs. GetBounds must return a value,
                    // because reading .Value on an empty nullable throws.
                    var bounds = item.GetBounds(item.childMAMs, false);
                    minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                    maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);

                    rulerLine = new RulerLine();
                    rulerLine.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                    rulerLine.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                     
                    // DeltaAngle handles wrap-around for the 0 case, so a yaw of 359 counts as
                    // well as 1. The later cases compare yaw % 360 with 180, 90 and 270 using the
                    // same 2-degree tolerance; yaw 91 gives 1 < 2 and picks the horizontal 上内
                    // ruler.
                    if (Mathf.Abs(Mathf.DeltaAngle(item.EulerAngles.y, 0)) < 2)
                    {
                        rulerLine.value = rulerLine.Size.y;
                        rulerLine.drawType =DrawType.竖标尺;
                        rulerLine.drawLineType = DrawLineType.左内;
                    }
                    else if (Mathf.Abs(item.EulerAngles.y % 360 - 180) < 2)
                    {
                        rulerLine.value = rulerLine.Size.y;
                        rulerLine.drawType =DrawType.竖标尺;
                        rulerLine.drawLineType = DrawLineType.右内;
                    }
                    else if (Mathf.Abs(item.EulerAngles.y % 360 - 90) < 2)
                    {
                        rulerLine.value = rulerLine.Size.x;
                        rulerLine.drawType = DrawType.横标尺;
                        rulerLine.drawLineType = DrawLineType.上内;
                    }
                    else if (Mathf.Abs(item.EulerAngles.y % 360 - 270) < 2)
                    {
                        rulerLine.value = rulerLine.Size.x;
                        rulerLine.drawType =DrawType.横标尺;
                        rulerLine.drawLineType = DrawLineType.下内;
                    }
                    // A yaw that matches none of the four cases still adds the ruler, with value,
                    // drawType and drawLineType left at their defaults.
                    rulerLines.Add(rulerLine);
                }
            }
        }
    }

    /// <summary>
    /// Adds two rulers for the whole page, both spanning a rectangle centred on zero with half the
    /// transformed size on each side. A size of (4, _, 2) gives corners (-2, -1) and (2, 1); the
    /// horizontal ruler carries x and the vertical one z.
    /// </summary>
    private void DrawAllRulerRect()
    {
        // InverseTransformVector applies only originPoint's rotation and scale, not its position,
        // so the result is a size rather than a location.
        var newSize = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
        RulerLine rulerLine = new RulerLine();
        rulerLine.value = newSize.x;
        rulerLine.minPoint = new Vector2(-newSize.x / 2, -newSize.z / 2);
        rulerLine.maxPoint = new Vector2(newSize.x / 2, newSize.z / 2);
        rulerLine.drawType = DrawType.横标尺;
        rulerLine.drawLineType =DrawLineType.下外;
        rulerLines.Add(rulerLine);

        RulerLine rulerLine2 = new RulerLine();
        rulerLine2.value = newSize.z;
        rulerLine2.minPoint = new Vector2(-newSize.x / 2, -newSize.z / 2);
        rulerLine2.maxPoint = new Vector2(newSize.x / 2, newSize.z / 2);
        rulerLine2.drawLineType = DrawLineType.左外;
        rulerLine2.drawType = DrawType.竖标尺;
        rulerLines.Add(rulerLine2);
    }

    /// <summary>
    /// Fills drawRects with every model group's outlines and listed children, then with the room
    /// geometry when the view is upright.
    /// </summary>
    private void DrawCADRect()
    {
        // Both lists start empty on each build; rulerLines is refilled later by DrawRulerRect.
        this.drawRects.Clear();
        this.rulerLines.Clear();
        // Sorts the shared fclPage.mgcs in place by origin-local height, lowest first, so lower
        // groups' rects are added before higher ones. The difference is scaled by 1000 and
        // rounded, so heights closer than 0.0005 compare equal. Example: 0.7 against 0.2 gives
        // 500, so the 0.2 group sorts first.
        fclPage.mgcs.Sort((a, b) =>
        {
          return Mathf.RoundToInt(drawCADPage.originPoint.InverseTransformPoint(a.GetPositon()).y * 1000 - drawCADPage.originPoint.InverseTransformPoint(b.GetPositon()).y * 1000);
        });
        foreach (ModelGroupCtl item in fclPage.mgcs)
        {
            // Null entries are skipped in the loop.
            if (item == null)
                continue;
            var tempP = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;
            //画挡板
            var arks = GetArk(item);
            if (arks.Count > 0)
            {
                this.drawRects.AddRange(arks);
            }
            // Only children of these nine types are drawn, and GetMGCDrawRect has a case for each
            // of them.
            List<ModelClass.ComponentType> listTypes = new List<ModelClass.ComponentType>();
            listTypes.Add(ModelClass.ComponentType.切角);
            listTypes.Add(ModelClass.ComponentType.平开门);
            listTypes.Add(ModelClass.ComponentType.抽面);
            listTypes.Add(ModelClass.ComponentType.平竖);
            listTypes.Add(ModelClass.ComponentType.竖板);
            listTypes.Add(ModelClass.ComponentType.横板);
            listTypes.Add(ModelClass.ComponentType.拉手);
            listTypes.Add(ModelClass.ComponentType.台面);
            listTypes.Add(ModelClass.ComponentType.台面组件);
            List<ModelGroupCtl> mgcs = item.GetMGCsForChildOnType(listTypes, true, false);
            foreach (var x in mgcs)
            {
                // Children whose componentId is zero or less are not drawn.
                if (x.componentId<=0)
                {
                    continue;
                }
                // The parent group is passed as pointMGC, so the child's modifier bounds are
                // measured through the parent's GetBounds.
                var drawRects = GetMGCDrawRect(x, item, tempP);
                if (drawRects !=null && drawRects.Count>0)  
                {
                    this.drawRects.AddRange(drawRects);
                }
            }
        }

        // Room geometry is added only when originPoint's up equals world up under Unity's
        // approximate Vector3 equality, RoomCtrl.Instance and its mgc exist, and that mgc's
        // GameObject is active.
        if (drawCADPage.originPoint.up == Vector3.up&& RoomCtrl.Instance!=null && RoomCtrl.Instance.mgc!=null&&RoomCtrl.Instance.mgc.gameObject.activeSelf)
        {
            var currentP = drawCADPage.originPoint.InverseTransformPoint(RoomCtrl.Instance.mgc.GetPositon()) * 1000;
            // The room group is both target and pointMGC; if its componentType is 墙体, the target
            // == RoomCtrl.Instance.mgc test selects the four-strip wall branch.
            var drawRects = GetMGCDrawRect(RoomCtrl.Instance.mgc,RoomCtrl.Instance.mgc, currentP);
            if (drawRects != null && drawRects.Count > 0)
            {
                this.drawRects.AddRange(drawRects);
            }
            var types = new List<ModelClass.ComponentType>();
            types.Add(ModelClass.ComponentType.柱子);
            types.Add(ModelClass.ComponentType.横梁);
            types.Add(ModelClass.ComponentType.墙体);
            types.Add(ModelClass.ComponentType.套装门);
            types.Add(ModelClass.ComponentType.窗户);
            // Room children of these five types are each drawn at their own origin-local position.
            // As with group children, a componentId above zero is required.
            var roomMgcS= RoomCtrl.Instance.mgc.GetMGCsForChildOnType(types, true, false);
            foreach (var item in roomMgcS)
            {
                if (item.componentId<=0)
                {
                    continue;
                }
                var itemP = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;
                var temp = GetMGCDrawRect(item, item, itemP);
                if (temp != null && temp.Count > 0)
                {
                    this.drawRects.AddRange(temp);
                }
            }
        }
    }

    /// <summary>
    /// Returns the rects for one component, or null when target is null. A componentType without a
    /// case yields an empty list, so callers check both null and Count. point is read only by the
    /// centred cases and must be the target's origin-local position times 1000.
    /// </summary>
    public List<DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        if (target == null)
        {
            return null;
        }
        List<DrawRect> drawRects = new List<DrawRect>();
        // Default footprint: the target's min and max corners in origin-local space, times 1000
        // and ordered, with size as their difference. Most cases use the corners and the centred
        // cases use only size.
        List<Vector3> tempPoints = target.GetMinAndMaxPoint();
        Vector3 minP = drawCADPage.originPoint.InverseTransformPoint(tempPoints[0]) * 1000;
        Vector3 maxP = drawCADPage.originPoint.InverseTransformPoint(tempPoints[1]) * 1000;
        List<Vector3> tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
        var size = tempVectors[1] - tempVectors[0];
        DrawRect temp = new DrawRect();
        // Bounds are computed for every type but read only by 拉手, 台面, 台面组件, the bent panels and
        // nothing else. GetBounds must return a value in those cases.
        var bounds = pointMGC.GetBounds(target.childMAMs);
        temp.deformed = target.deformed;
        switch (target.componentType)
        {
            // 拉手 uses the modifier bounds rather than the group's min and max corners.
            case ModelClass.ComponentType.拉手:
                minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.拉手;
                drawRects.Add(temp);
                break;
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.抽面:
            case ModelClass.ComponentType.平竖:
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.门板;
                // A bent panel takes its footprint from the modifier bounds. Orientation flags are
                // set only when the panel's up is parallel to pointMGC's up (|dot| > 0.999) and
                // the bend axis is perpendicular to that up (|dot| < 0.001).
                if (target.deformed != null && target.deformed.bend != null )
                {
                    minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                    maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                    temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                    temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                    if (Mathf.Abs(Vector3.Dot(target.transform.up, pointMGC.thisTran.up)) > 0.999f&& Mathf.Abs(Vector3.Dot(target.transform.up, target.deformed.bend.axial.Get())) < 0.001f)
                    {
                        temp.deformed = target.deformed;
                        // Flags follow the origin axis that the panel's forward matches past the
                        // 0.999 threshold. +forward sets convertXY, -forward sets convertXY and
                        // both mirrors, -right sets mirrorX, and +right sets mirrorY. These
                        // directions exclude one another, so at most one test matches and other
                        // angles leave all flags off.
                        if (Vector3.Dot(target.transform.forward, drawCADPage.originPoint.forward) > 0.999f)
                        {
                            temp.convertXY = true;
                        }
                        if (Vector3.Dot(target.transform.forward, -drawCADPage.originPoint.forward) > 0.999f)
                        {
                            temp.convertXY = true;
                            temp.mirrorY = true;
                            temp.mirrorX = true;
                        }
                        if (Vector3.Dot(target.transform.forward, -drawCADPage.originPoint.right) > 0.999f)
                        {
                            temp.mirrorX = true;
                        }
                        if (Vector3.Dot(target.transform.forward, drawCADPage.originPoint.right) > 0.999f)
                        {
                            temp.mirrorY = true;
                        }
                    }
                }
                drawRects.Add(temp);
                break;
            case ModelClass.ComponentType.竖板:
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.门板;
                // 竖板 uses the same bend test with its own mapping. +forward sets nothing, -forward
                // sets both mirrors, -right sets convertXY with mirrorX, and +right sets convertXY
                // with mirrorY.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                    maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                    temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                    temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                    if (Mathf.Abs(Vector3.Dot(target.transform.up, pointMGC.thisTran.up)) > 0.999f && Mathf.Abs(Vector3.Dot(target.transform.up, target.deformed.bend.axial.Get())) < 0.001f)
                    {
                        temp.deformed = target.deformed;
                        var xx = Vector3.Dot(target.transform.forward, drawCADPage.originPoint.forward);
                        if (Vector3.Dot(target.transform.forward, -drawCADPage.originPoint.forward) > 0.999f)
                        {
                            temp.mirrorY = true;
                            temp.mirrorX = true;
                        }
                        if (Vector3.Dot(target.transform.forward, -drawCADPage.originPoint.right) > 0.999f)
                        {
                            temp.convertXY = true;
                            temp.mirrorX = true;
                        }
                        if (Vector3.Dot(target.transform.forward, drawCADPage.originPoint.right) > 0.999f)
                        {
                            temp.convertXY = true;
                            temp.mirrorY = true;
                        }
                    }
                }
                drawRects.Add(temp);
                break;
            // 横板 is drawn from the default corners with no bend handling.
            case ModelClass.ComponentType.横板:
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.门板;
                drawRects.Add(temp);
                break;
            // 切角 is drawn as an outline labelled with GetCHZN of the component name.
            case ModelClass.ComponentType.切角:
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.线框;
                if (target.componentType == ModelClass.ComponentType.切角)
                {
                    temp.info = target.ComponentName.GetCHZN();
                }
                drawRects.Add(temp);
                break;
            // 台面 outlines its modifier bounds without a label.
            case ModelClass.ComponentType.台面:
                minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.drawType = DrawType.线框;
                drawRects.Add(temp);
                break;
            // 台面组件 outlines its modifier bounds and carries the raw component name as info.
            case ModelClass.ComponentType.台面组件:
                minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min) * 1000;
                maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max) * 1000;
                tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                temp.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z);
                temp.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z);
                temp.info = target.ComponentName;
                temp.drawType = DrawType.线框;
                drawRects.Add(temp);
                break;
            // The centred cases ignore the group's own corners and build the rect from point plus
            // or minus half of size. Example: size (600, _, 400) at point (1000, _, 0) gives (700,
            // -200) to (1300, 200). The result is drawn with the 墙体 type.
            case ModelClass.ComponentType.横梁:
            case ModelClass.ComponentType.柱子:
                temp.minPoint = new Vector2(point.x - size.x/2, point.z - size.z / 2);
                temp.maxPoint = new Vector2(point.x + size.x /2, point.z + size.z / 2);
                temp.drawType = DrawType.墙体;
                drawRects.Add(temp);
                break;
            case ModelClass.ComponentType.套装门:
            case ModelClass.ComponentType.窗户:
                temp.minPoint = new Vector2(point.x - size.x / 2, point.z - size.z / 2);
                temp.maxPoint = new Vector2(point.x + size.x / 2, point.z + size.z / 2);
                temp.drawType =DrawType.门板;
                // info holds the enum member's name from ToString.
                temp.info = target.componentType.ToString();
                drawRects.Add(temp);
                break;
            case ModelClass.ComponentType.墙体:
                // When the target is the room group itself, the walls become four strips. They lie
                // between the room's outer box and an inner box 300 smaller in x and z, which is
                // 150 per side; the 160 in y does not reach the 2D rects.
                if (target == RoomCtrl.Instance.mgc)
                {
                    var size2 = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
                    var tempMinmaxPs = RoomCtrl.Instance.mgc.GetMinAndMaxPoint();
                    tempMinmaxPs[0] = drawCADPage.originPoint.InverseTransformPoint(tempMinmaxPs[0]) * 1000;
                    tempMinmaxPs[1] = drawCADPage.originPoint.InverseTransformPoint(tempMinmaxPs[1]) * 1000;
                    tempVectors = FCLComm.GetMiniAndMaxPoint(tempMinmaxPs[0], tempMinmaxPs[1]);
                    size = tempVectors[1] - tempVectors[0];
                    // Example: size (4000, _, 3000) at point (0, 0) gives size3 (3700, _, 2700).
                    // The top strip spans x -2000..2000 and z 1350..1500. The left and right
                    // strips cover x -2000..-1850 and 1850..2000 over z -1350..1350, and the
                    // bottom strip covers z -1500..-1350.
                    var size3 = size - new Vector3(300, 160, 300);
                    DrawRect temp1 = new DrawRect();
                    temp1.minPoint = new Vector2(point.x - size.x / 2, point.z + size3.z / 2);
                    temp1.maxPoint = new Vector2(point.x + size.x / 2, point.z + size.z / 2);
                    temp1.drawType = DrawType.墙体;
                    drawRects.Add(temp1);

                    DrawRect temp2 = new DrawRect();
                    temp2.minPoint = new Vector2(point.x - size.x / 2, point.z - size3.z / 2);
                    temp2.maxPoint = new Vector2(point.x - size3.x / 2, point.z + size3.z / 2);
                    temp2.drawType = DrawType.墙体;
                    drawRects.Add(temp2);

                    DrawRect temp3 = new DrawRect();
                    temp3.minPoint = new Vector2(point.x + size3.x / 2, point.z - size3.z / 2);
                    temp3.maxPoint = new Vector2(point.x  + size.x / 2, point.z + size3.z / 2);
                    temp3.drawType = DrawType.墙体;
                    drawRects.Add(temp3);


                    DrawRect temp4 = new DrawRect();
                    temp4.minPoint = new Vector2(point.x - size.x / 2, point.z - size.z / 2);
                    temp4.maxPoint = new Vector2(point.x  + size.x / 2, point.z - size3.z / 2);
                    temp4.drawType = DrawType.墙体;
                    drawRects.Add(temp4);
                }
                else
                {
                    // Any other 墙体 target is a single centred rect.
                    temp.minPoint = new Vector2(point.x - size.x / 2, point.z - size.z / 2);
                    temp.maxPoint = new Vector2(point.x + size.x / 2, point.z + size.z / 2);
                    temp.drawType = DrawType.墙体;
                    drawRects.Add(temp);
                }
                break;
        }
        return drawRects;
    }

    /// <summary>
    /// Outline rects for one group's boards. A group with hideable components gets only its overall
    /// box. Otherwise it gets 底板 rects, one outline per other active board direction, and 顶板 rects,
    /// in that order.
    /// </summary>
    public List<DrawRect> GetArk(ModelGroupCtl target)
    {
        List<DrawRect> drawRects = new List<DrawRect>();
        List<Vector3> tempVectors = new List<UnityEngine.Vector3>();
        Vector3 minP = Vector3.zero, maxP = Vector3.zero;
        // When canHideComponents has any entries, the boards are not drawn separately.
        if (target.canHideComponents.Count>0)
        {
            tempVectors = target.GetMinAndMaxPoint();
            minP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[0]);
            maxP = drawCADPage.originPoint.InverseTransformPoint(tempVectors[1]);
            tempVectors = FCLComm.GetMiniAndMaxPoint(minP,maxP);
            DrawRect drawRect = new DrawRect();
            // The 1000 factor is applied after ordering, like the other GetArk rects.
            drawRect.minPoint =new Vector2(tempVectors[0].x, tempVectors[0].z)* 1000;
            drawRect.maxPoint =new Vector2(tempVectors[1].x, tempVectors[1].z)* 1000;
            drawRect.drawType = DrawType.线框;
            drawRects.Add(drawRect);
        }
        else
        {
            if (target.ContainBoard(ModelClass.BoardDirection.底板)) //底脚线
            {
                // Each 底板 modifier gets its own rect, bounded over a list holding just that
                // modifier.
                foreach (ModelAttrModifier item in target.boardDic[ModelClass.BoardDirection.底板])
                {
                    List<ModelAttrModifier> childMAMs = new List<ModelAttrModifier>();
                    childMAMs.Add(item);
                    var bounds = target.GetBounds(childMAMs);

                    minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min);
                    maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max);
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                    DrawRect drawRect = new DrawRect();
                    // mirrorX starts from the group's mirrorXValue; the yaw checks below can only
                    // set flags, never clear them.
                    drawRect.mirrorX = target.mirrorXValue == -1;
                    drawRect.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z) * 1000;
                    drawRect.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z) * 1000;
                    // A board owned by middleModelGroupCtl becomes 直角转角. Failing that, an
                    // unstretched board of a group whose name contains "弧" becomes 圆弧, and any
                    // other board becomes 挡板. For the first two, yaw near 180 sets both mirrors,
                    // near 90 sets mirrorY and near 270 sets mirrorX, each within 2 degrees of yaw
                    // % 360; yaw 269 gives 1 and sets mirrorX.
                    if (target.middleModelGroupCtl != null && item.modelGroupCtl == target.middleModelGroupCtl)
                    {
                        if (Mathf.Abs(target.EulerAngles.y % 360 - 180) < 2)
                        {
                            drawRect.mirrorX = true;
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 90) < 2)
                        {
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 270) < 2)
                        {
                            drawRect.mirrorX = true;
                        }

                        drawRect.drawType = DrawType.直角转角;
                    }
                    else if (!item.isStretch_X && !item.isStretch_Z && target.ComponentName.Contains("弧"))
                    {

                        if (Mathf.Abs(target.EulerAngles.y % 360 - 180) < 2)
                        {
                            drawRect.mirrorX = true;
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 90) < 2)
                        {
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 270) < 2)
                        {
                            drawRect.mirrorX = true;
                        }
                        drawRect.drawType = DrawType.圆弧;
                    }
                    else
                    {
                        drawRect.drawType = DrawType.挡板;
                    }
                    drawRects.Add(drawRect);
                }
            }
            // Remaining directions are outlined from GetBoardBounds. 底板 and 顶板 have their own
            // loops and 底脚板 is not drawn here. 本体 is skipped, as is any direction whose list is
            // empty or whose first modifier's GameObject is inactive.
            foreach (var item in target.boardDic)
            {
                if (item.Key == ModelClass.BoardDirection.底板 || item.Key == ModelClass.BoardDirection.底脚板 || item.Key == ModelClass.BoardDirection.顶板)
                {
                    continue;
                }
                if (item.Key == ModelClass.BoardDirection.本体||item.Value.Count <= 0 || item.Value[0].gameObject.activeSelf == false)
                {
                    continue;
                }
                var bounds = target.GetBoardBounds(item.Key);
                minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min);
                maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max);
                tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                DrawRect drawRect = new DrawRect();
                drawRect.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z) * 1000;
                drawRect.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z) * 1000;
                drawRect.drawType = DrawType.线框;
                drawRects.Add(drawRect);
            }
            // 顶板 modifiers follow the same type and mirror rules as 底板, plus the single-board case
            // below.
            if (target.ContainBoard(ModelClass.BoardDirection.顶板))
            {
                var modifiers = target.boardDic[ModelClass.BoardDirection.顶板];
                foreach (ModelAttrModifier item in modifiers)
                {
                    List<ModelAttrModifier> childMAMs = new List<ModelAttrModifier>();
                    childMAMs.Add(item);
                    var bounds = target.GetBounds(childMAMs);
                    minP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.min);
                    maxP = drawCADPage.originPoint.InverseTransformPoint(bounds.Value.max);
                    tempVectors = FCLComm.GetMiniAndMaxPoint(minP, maxP);
                    DrawRect drawRect = new DrawRect();
                    drawRect.mirrorX = target.mirrorXValue == -1;
                    drawRect.minPoint = new Vector2(tempVectors[0].x, tempVectors[0].z) * 1000;
                    drawRect.maxPoint = new Vector2(tempVectors[1].x, tempVectors[1].z) * 1000;
                    // With exactly one 顶板 modifier that is not stretched in y and has non-empty
                    // jsonData, the rect changes in three ways. It takes the negated yaw as angle,
                    // is re-initialised around its centre with that modifier's zoomWidth and
                    // zoomThick, and gets the modifier's GetCPlate result.
                    if (modifiers.Count==1&& !modifiers[0].isStretch_Y && !string.IsNullOrEmpty(modifiers[0].jsonData))
                    {
                        drawRect.angle = -target.EulerAngles.y;
                        drawRect.Init(drawRect.Center, new Vector2(item.zoomWidth, item.zoomThick));
                        drawRect.cPlate = modifiers[0].GetCPlate();
                    }
                    if (target.middleModelGroupCtl != null && item.modelGroupCtl == target.middleModelGroupCtl)
                    {
                        if (Mathf.Abs(target.EulerAngles.y % 360 - 180) < 2)
                        {
                            drawRect.mirrorX = true;
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 90) < 2)
                        {
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 270) < 2)
                        {
                            drawRect.mirrorX = true;
                        }
                        drawRect.drawType = DrawType.直角转角;
                    }
                    else if (!item.isStretch_X && !item.isStretch_Z && target.ComponentName.Contains("弧"))
                    {
                        if (Mathf.Abs(target.EulerAngles.y % 360 - 180) < 2)
                        {
                            drawRect.mirrorX = true;
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 90) < 2)
                        {
                            drawRect.mirrorY = true;
                        }
                        else if (Mathf.Abs(target.EulerAngles.y % 360 - 270) < 2)
                        {
                            drawRect.mirrorX = true;
                        }
                        drawRect.drawType = DrawType.圆弧;
                    }
                    else
                    {
                       drawRect.drawType = DrawType.挡板;
                    }
                    drawRects.Add(drawRect);
                }
            }
        }

        // The list is empty when the group has no hideable components and no boards in any drawn
        // direction.
        return drawRects;
    }
}
