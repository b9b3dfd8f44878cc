/*
 * Instantiates a component prefab, attaches it to the parts in selectTargets, and then sizes,
 * positions and rotates it from the target's dimensions and panel thicknesses. With a callback,
 * the copy goes under the first target's parent and is handed to the callback. Without one, each
 * target is handled by its own component type, the new part's axisType and, when a raycast hit is
 * passed, where on the target the hit landed. New parts are queued in willBeSelectModelGroupCtl
 * and replaced ones in willBeDeleteModelGroupCtl. Existing ComponentType.灯带 parts at a new part's
 * spot are moved to deletion, and AddColumnArkOrComponentFinish(true) closes the batch. An empty
 * target list only shows a hint.
 */
using DG.Tweening;
using BelraDor;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ModelClass;
using System;

public partial class FCLDesignCrl : MonoBehaviour,IAIScene
{
    #region 添加物体

    #region 添加组件

    #region ISquareComponentTarget
    /// <summary>
    /// 添加组件
    /// </summary>
    /// <param name="componentModel">组件信息</param>
    /// <param name="selectTargets">作用目标</param>
    private void AddComponent_DengDai(object _obj, BasicComponent componentModel, List<ModelGroupCtl> selectTargets, Action<ModelGroupCtl> Call = null, ModelClass.ComponentModel cm = null, RaycastHit? hit = null)
    {
        // _obj is cast with as GameObject before every Instantiate, so it has to be a GameObject
        // whose root carries a ModelGroupCtl; thisMGC is read from it and then used without a null
        // check. cm, when given, supplies a stored size, position and rotation for ModelGroupInit.
        // A non-null Call switches to the single-target path. hit, when present, steers where the
        // new part lands on the target.
        var componentType = componentModel.GetComponentType();
        //有作用目标
        if (selectTargets.Count > 0)
        {
            // With a callback the caller takes over: only selectTargets[0] is used, the new part
            // is not put in either pending list, and no finish call is made, so Call is the only
            // place the new ModelGroupCtl is handed out.
            if (Call != null)
            {
                // The copy is placed beside the first target, under its parent group, not inside
                // the target. parentModelGroupCtl is dereferenced directly, so the first target is
                // expected to have a parent group.
                var parentModelGroupCtl = selectTargets[0].parentModelGroupCtl;
                //实例化组件模型
                GameObject thisCom = GameObject.Instantiate(_obj as GameObject);
                // The ModelGroupCtl is taken from the root of the new instance; every later size,
                // position and rotation call on this path goes through it.
                ModelGroupCtl thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                // AddModel receives the parent transform before ModelGroupInit runs, so the
                // instance is registered under the parent group when its data is applied.
                ModelViewer.ActivateModelViewer.AddModel(thisCom, parentModelGroupCtl.transform, true, true);
                // A supplied ComponentModel takes precedence: its stored values initialise the
                // part and the parent group is not passed.
                if (cm != null)
                {
                    JsonConvertModel.Instance.ModelGroupInit(thisCom, cm);
                }
                else
                {
                    // Without cm the BasicComponent is applied, with the parent group given as the
                    // reference for placement.
                    JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel, parentModelGroupCtl);
                }
                if (Call != null)
                {
                    // Call gets the new part right after initialisation; selection or any further
                    // placement is left to it.
                    Call.Invoke(thisMGC);
                }
            }
            else
            {
                // multi counts down once per entry, null entries included, and the finish call at
                // the end of the loop body fires only in the iteration that brings it to zero.
                // Example: three targets give 3, then 2, 1 and 0, so the finish runs once, during
                // the third target, after its part is built.
                var multi = selectTargets.Count;
                foreach (var target in selectTargets)
                {
                    // A null entry lowers the count and is skipped before any instance is made.
                    // When it is the last entry, the loop ends through this continue and does not
                    // reach the multi == 0 check.
                    if (target == null) { multi--; continue; }
                    multi--;
                    // The part placed against is the ID-carrying group found from the target,
                    // which need not be the target itself. The switch below branches on that
                    // group's own componentType, not on the type of the component being added.
                    var modelGroupCtl = target.GetHaveIDModelGroupCtl(null);
                    //父物体不为空
                    if (modelGroupCtl != null)
                    {
                        // The group from GetCoumnArk is the reference for the 外框 defaults, the
                        // interspace search, the 外框 hit point and the closing scan for 灯带 parts.
                        var coumnArk = modelGroupCtl.GetCoumnArk();
                        var haveIDModelGroupCtl = modelGroupCtl.GetHaveIDModelGroupCtl();
                        // Both stay null for target types that fall to default. The thisMGC !=
                        // null guard after the switch relies on that to skip the 灯带 scan when
                        // nothing was built.
                        GameObject thisCom = null;
                        ModelGroupCtl thisMGC = null;
                        switch (modelGroupCtl.componentType)
                        {
                            #region 灯带
                            // A target that is itself a 灯带 part is swapped rather than extended: a
                            // new instance takes its slot, and the old one is queued for deletion.
                            case ModelClass.ComponentType.灯带:
                                //实例化组件模型
                                thisCom = GameObject.Instantiate(_obj as GameObject);
                                thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                                // The new part goes under the old part's parent, so the copied
                                // local position, size and rotation mean the same thing for both.
                                ModelViewer.ActivateModelViewer.AddModel(thisCom, modelGroupCtl.parentModelGroupCtl.transform, true, true);
                                //根据原本锁住的灯带的位置创建新的灯带
                                var localPos = (Vector3?)(modelGroupCtl.GetLocalPositon());
                                // Size is read as zoomWidth, zoomHigh, zoomThick, in the same
                                // order as position and rotation are passed as Vector3? values.
                                // The old part's exact geometry is therefore reproduced instead of
                                // the component defaults.
                                var newSize = (Vector3?)(new Vector3(modelGroupCtl.zoomWidth, modelGroupCtl.zoomHigh, modelGroupCtl.zoomThick));
                                var localEulerAngles = (Vector3?)(modelGroupCtl.transform.localEulerAngles);
                                // Mirror values are carried over too, so a mirrored part stays
                                // mirrored after the swap.
                                JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel,
                                modelGroupCtl, localPos, newSize, localEulerAngles, modelGroupCtl.mirrorXValue, modelGroupCtl.mirrorYValue);
                                // These lists are class fields that outlive this call. The old
                                // part is only queued here; this method does not destroy it
                                // itself.
                                willBeDeleteModelGroupCtl.Add(modelGroupCtl);
                                willBeSelectModelGroupCtl.Add(thisMGC);
                                break;
                            #endregion 灯带

                            // A 外框 target receives the new part as a child, and placement runs in
                            // three layers, each overwriting the last: ModelGroupInit defaults, an
                            // axisType adjustment, and, with a hit, a layout chosen by the board
                            // that was struck.
                            case ModelClass.ComponentType.外框:
                                //实例化组件模型
                                thisCom = GameObject.Instantiate(_obj as GameObject);
                                thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                                // Unlike the 灯带 case, the parent here is the target group itself,
                                // so the positions set below are local to that group.
                                ModelViewer.ActivateModelViewer.AddModel(thisCom, modelGroupCtl.transform, true, true);
                                // InitInfo is given the component data before ModelGroupInit; on
                                // this path both run, always in this order.
                                thisMGC.InitInfo(componentModel);
                                willBeSelectModelGroupCtl.Add(thisMGC);
                                if (cm != null)
                                {
                                    // Size, position and rotation defaults come from FCLComm for
                                    // the coumnArk group and are written into cm before it is
                                    // applied, so the stored values in cm are replaced.
                                    cm.SetSize(FCLComm.GetDefaultSize(coumnArk, thisMGC));
                                    // The default point is multiplied by 1000 before SetPos, the
                                    // inverse of the /1000 used when lengths become local
                                    // positions in this method. Example: a default x of 0.45 is
                                    // stored as 450.
                                    cm.SetPos(FCLComm.GetDefaultPoint(coumnArk, thisMGC) * 1000);
                                    cm.SetRot(FCLComm.GetDefaultRot(coumnArk, thisMGC));
                                    JsonConvertModel.Instance.ModelGroupInit(thisCom, cm);
                                }
                                else
                                {
                                    // Without cm the BasicComponent is initialised against the
                                    // coumnArk group rather than against the target.
                                    JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel, coumnArk);
                                }
                                // Axis types other than the four listed keep the position
                                // ModelGroupInit gave them. Lengths such as zoomHigh are in size
                                // units and are divided by 1000 to become local positions, so
                                // dividing by 2000 takes half a length.
                                switch (thisMGC.axisType)
                                {
                                    case AxisType.上中:
                                        // y is the outer height minus the top panel, and z is half
                                        // the room depth plus the back panel. Example: zoomHigh
                                        // 2000, thickness_Up 18, room depth 560 and thickness_Back
                                        // 18 give y 1.982 and z 0.298.
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000));
                                        break;
                                    case AxisType.后下:
                                        // y sits on the bottom panel, and z is the outer depth
                                        // minus the front panel. Example: thickness_Down 18,
                                        // zoomThick 600 and thickness_Front 18 give y 0.018 and z
                                        // 0.582.
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                        break;
                                    case ModelClass.AxisType.后中:
                                        thisMGC.SetHigh(modelGroupCtl.thickness_Up);
                                        // SetHigh is called before y reads thisMGC.zoomHigh. If
                                        // that then holds the top thickness of 18 and the target's
                                        // zoomHigh is 2000, y is 2.0 − 0.009 = 1.991, and z is the
                                        // depth just inside the front panel.
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh / 1000f) - thisMGC.zoomHigh / 2000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                        break;
                                    case ModelClass.AxisType.前中:
                                        thisMGC.SetHigh(modelGroupCtl.thickness_Up);
                                        // Same height and y as 后中, but z is 0 instead of the inner
                                        // front depth.
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh / 1000f) - thisMGC.zoomHigh / 2000f, 0));
                                        break;
                                }
                                // Without a hit the axisType placement above is final. With one,
                                // the hit point and the board it struck decide the layout, again
                                // overwriting earlier values.
                                if (hit != null)
                                {
                                    AreaInfo areaInfo = null;
                                    Vector3 boardPoint = Vector3.zero;
                                    // Only these three types are handed to GetInterspaceForArk.
                                    // The area it returns is used only by the 背板 branch.
                                    List<ComponentType> componentTypes = new List<ComponentType>();
                                    componentTypes.Add(ComponentType.横板);
                                    componentTypes.Add(ComponentType.竖板);
                                    componentTypes.Add(ComponentType.叉框);
                                    // The world hit point is taken into the coumnArk group's local
                                    // space. boardPoint stays in local units for the comparisons
                                    // below.
                                    boardPoint = coumnArk.thisTran.InverseTransformPoint(hit.Value.point);
                                    // The search takes the point in size units, hence the ×1000.
                                    // Example: a local x of 0.25 is passed as 250.
                                    areaInfo = FCLComm.GetInterspaceForArk(coumnArk, componentTypes, boardPoint * 1000, thisMGC);
                                    // A hit without a collider, or on an object without
                                    // ModelAttrModifier, leaves the axisType placement in force.
                                    if (hit.Value.collider != null)
                                    {
                                        // ModelAttrModifier is looked up on the collider's own
                                        // GameObject only, so a hit on a child collider whose
                                        // modifier sits on a parent does not reach the layout
                                        // below.
                                        ModelAttrModifier modelAttrModifier = hit.Value.collider.gameObject.GetComponent<ModelAttrModifier>();
                                        if (modelAttrModifier != null)
                                        {
                                            // The board direction of the struck object picks the
                                            // branch, and GetBoardBounds for that direction gives
                                            // the reference box. Its .Value is read with no
                                            // HasValue check, so a bounds result is expected
                                            // whenever a ModelAttrModifier was hit.
                                            var boardDirection = modelAttrModifier.GetBoardDirection();
                                            var thisBounds = modelGroupCtl.GetBoardBounds(boardDirection);
                                            // thisSize is the box size in size units, ready for
                                            // SetWidth, while thisBounds stays in local units for
                                            // positions. Example: a box 0.9 wide gives thisSize.x
                                            // 900.
                                            var thisSize = thisBounds.Value.size * 1000;

                                            // Directions without a case, and axis types without a
                                            // case inside a direction, keep the earlier placement.
                                            switch (boardDirection)
                                            {
                                                // For 底脚板 only 上中 and 后下 move the part. Both put it
                                                // on the box's min.z face and differ in height and
                                                // pitch.
                                                case BoardDirection.底脚板:
                                                    switch (thisMGC.axisType)
                                                    {
                                                        case AxisType.主体:
                                                            break;
                                                        case AxisType.前中:
                                                            break;
                                                        case AxisType.前下:
                                                            break;
                                                        case AxisType.前上:
                                                            break;
                                                        case AxisType.上中:
                                                            // y follows the hit height, x is kept from the
                                                            // earlier placement, and a pitch of 90 is applied.
                                                            thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (boardPoint.y), thisBounds.Value.min.z));
                                                            thisMGC.SetLocalRotation(new Vector3(90, 0, 0));
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            // y is the top of the box (max.y), with pitch 270
                                                            // instead of the 90 used for 上中.
                                                            thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, thisBounds.Value.max.y, (thisBounds.Value.min.z)));
                                                            thisMGC.SetLocalRotation(new Vector3(270, 0, 0));
                                                            break;
                                                        case AxisType.后中:
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                // A free area from the interspace search sizes the
                                                // part to that area's width and sets its height from
                                                // the area's top. Without an area, the part is only
                                                // moved when the hit normal points straight up.
                                                case BoardDirection.背板:
                                                    if (areaInfo != null)
                                                    {
                                                        // roomzoomZ is the depth just inside the front
                                                        // panel. Example: ZoomThick 600 and thickness_Front
                                                        // 18 give 0.582.
                                                        var roomzoomZ = (coumnArk.ZoomThick - coumnArk.thickness_Front) / 1000f;
                                                        // Mathf.RoundToInt rounds to the nearest whole
                                                        // number and sends .5 to the even neighbour.
                                                        // Example: an area width of 563.6 gives 564, and
                                                        // 562.5 gives 562.
                                                        thisMGC.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                                                        // offset is the part's extent above its pivot, minus
                                                        // the bottom panel thickness. Example: realHigh 40,
                                                        // pivot y 0.5 and thickness_Down 18 give 40 × 0.5 −
                                                        // 18 = 2.
                                                        var offset = thisMGC.realHigh * (1 - thisMGC.GetLocalPivot().y) - coumnArk.thickness_Down;
                                                        // The area centre is shifted by the left panel and
                                                        // then by half the outer width, giving x relative to
                                                        // the middle of the group. Example: Center.x 450,
                                                        // thickness_Left 18 and zoomWidth 936 give (450 + 18
                                                        // − 468)/1000 = 0. With maxPoint.y 700 and offset 2,
                                                        // y is 0.698.
                                                        var areaLocalPos = new Vector3(((areaInfo.Center.x + coumnArk.thickness_Left) - coumnArk.zoomWidth / 2f) / 1000f, (areaInfo.maxPoint.y - offset) / 1000f, roomzoomZ);
                                                        thisMGC.SetLocalPosition(areaLocalPos);
                                                    }
                                                    else
                                                    {
                                                        // Unity's == on Vector3 allows a tiny tolerance, so
                                                        // a normal within float noise of straight up still
                                                        // matches. Any other normal leaves the position
                                                        // unchanged here.
                                                        if (hit.Value.normal.normalized == Vector3.up)
                                                        {
                                                            // The part is raised by half its height, and
                                                            // GetCenterOffset is subtracted, both in size units
                                                            // and scaled by 1/1000, on top of the hit point.
                                                            thisMGC.SetLocalPosition((boardPoint) + ((new Vector3(0, thisMGC.zoomHigh / 2f, 0) - thisMGC.GetCenterOffset()) / 1000f));
                                                        }
                                                    }

                                                    // This switch runs after the area logic and, for 上中
                                                    // and 后下, overwrites the position and rotation that
                                                    // logic set.
                                                    switch (thisMGC.axisType)
                                                    {
                                                        case AxisType.主体:
                                                            break;
                                                        case AxisType.前中:
                                                            break;
                                                        case AxisType.前下:
                                                            break;
                                                        case AxisType.前上:
                                                            break;
                                                        case AxisType.上中:
                                                            // The hit depth compared with the box centre picks
                                                            // one half. Inside it, a hit within ±zoomWidth/3000
                                                            // of x = 0 counts as the middle, and anything beyond
                                                            // counts as an end. Example: zoomWidth 900 gives
                                                            // ±0.3, so x = 0.35 is an end.
                                                            if (boardPoint.z > thisBounds.Value.center.z)
                                                            {
                                                                // At an end the part takes the box height as its
                                                                // width, sits at the hit x with rotation (0, 270,
                                                                // 90), and is placed on max.z. In the middle it
                                                                // takes the box width and sits at the hit height
                                                                // with pitch 90.
                                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x), thisBounds.Value.center.y, thisBounds.Value.max.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 270, 90));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (boardPoint.y), thisBounds.Value.max.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 180, 0));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // In this half the lengths come from GetRoomSize
                                                                // instead of the box, and z is the room depth plus
                                                                // thickness_Back. Example: room depth 560 and back
                                                                // panel 18 give z 0.578.
                                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                                {
                                                                    // At an end the width is the room height, and y is
                                                                    // half the room height plus the bottom panel.
                                                                    // Example: 2000 and 18 give y 1.018.
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                    thisMGC.SetLocalPosition(new Vector3(boardPoint.x, (modelGroupCtl.GetRoomSize().y / 2 + modelGroupCtl.thickness_Down) / 1000f, (modelGroupCtl.GetRoomSize().z + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                                }
                                                                else
                                                                {
                                                                    // In the middle only y and z change, and x keeps its
                                                                    // earlier value.
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (boardPoint.y), (modelGroupCtl.GetRoomSize().z + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 0, 0));
                                                                }

                                                            }
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            // 后下 uses the same depth, end and middle split as
                                                            // 上中, but tests the half with the smaller z first.
                                                            if (boardPoint.z < thisBounds.Value.center.z)
                                                            {
                                                                // At an end, x snaps to the inside face of the right
                                                                // or left panel depending on the sign of
                                                                // boardPoint.x.
                                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                    // Example: zoomWidth 900 and thickness_Right 18 with
                                                                    // a positive hit give x (450 − 18)/1000 = 0.432.
                                                                    // With thickness_Left 18 and a negative hit, x is
                                                                    // −0.432.
                                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0 ? ((modelGroupCtl.zoomWidth / 2) - modelGroupCtl.thickness_Right) : (-modelGroupCtl.zoomWidth / 2 + modelGroupCtl.thickness_Left)) / 1000f, (modelGroupCtl.GetRoomSize().y / 2 + modelGroupCtl.thickness_Down) / 1000f, (modelGroupCtl.GetRoomSize().z + modelGroupCtl.thickness_Back) / 1000f));
                                                                    // The roll stays 270 on both sides; the negative
                                                                    // side adds a pitch of 180.
                                                                    if (boardPoint.x > 0)
                                                                    {
                                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 270));
                                                                    }
                                                                    else
                                                                    {
                                                                        thisMGC.SetLocalRotation(new Vector3(180, 90, 270));
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // In the middle, a hit above half the outer height
                                                                    // puts the part under the top panel, and otherwise
                                                                    // on the bottom panel; both take the room width.
                                                                    // Example: zoomHigh 2000 puts the split at y 1.0.
                                                                    if (boardPoint.y > modelGroupCtl.zoomHigh / 2000f)
                                                                    {
                                                                        thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().x));
                                                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                                        thisMGC.SetLocalRotation(new Vector3(270, 0, 0));
                                                                    }
                                                                    else
                                                                    {
                                                                        thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().x));
                                                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                                        thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                                    }
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // The other half uses the same end test, but an end
                                                                // uses the box edges, max.x or min.x by sign, at the
                                                                // box's max.z, with roll 90 or 270.
                                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                                    // x is the box edge on the side of the hit rather
                                                                    // than the hit x itself, so the part lands on the
                                                                    // box corner.
                                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0 ? thisBounds.Value.max.x : thisBounds.Value.min.x), thisBounds.Value.center.y, thisBounds.Value.max.z));
                                                                    if (boardPoint.x > 0)
                                                                    {
                                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                                    }
                                                                    else
                                                                    {
                                                                        thisMGC.SetLocalRotation(new Vector3(0, 270, 270));
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // In the middle of this half, the half-height split
                                                                    // picks the box's top or bottom edge at max.z. Pitch
                                                                    // is 270 above and 90 below, both with yaw and roll
                                                                    // 90.
                                                                    if (boardPoint.y > modelGroupCtl.zoomHigh / 2000f)
                                                                    {
                                                                        thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, thisBounds.Value.max.y, thisBounds.Value.max.z));
                                                                        thisMGC.SetLocalRotation(new Vector3(270, 90, 90));
                                                                    }
                                                                    else
                                                                    {
                                                                        thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, thisBounds.Value.min.y, thisBounds.Value.max.z));
                                                                        thisMGC.SetLocalRotation(new Vector3(90, 90, 90));
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case AxisType.后中:
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                // For 左侧板 a default layout is set first: width from
                                                // the room height, roll 90, and x just inside the
                                                // left panel. The axis cases below may replace any
                                                // of it.
                                                case BoardDirection.左侧板:
                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                    // The whole vector is divided by 1000 at once.
                                                    // Example: zoomWidth 900, thickness_Left 18, part
                                                    // zoomHigh 10 and pivot y 0.5 give x (−450 + 18 +
                                                    // 5)/1000 = −0.427. Room height 2000 and
                                                    // thickness_Down 18 give y 1.018, and z is the room
                                                    // depth.
                                                    thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth / 2f + modelGroupCtl.thickness_Left + thisMGC.zoomHigh * thisMGC.GetLocalPivot().y), modelGroupCtl.GetRoomSize().y / 2 + modelGroupCtl.thickness_Down, modelGroupCtl.GetRoomSize().z) / 1000f);
                                                    switch (thisMGC.axisType)
                                                    {
                                                        case AxisType.主体:
                                                            break;
                                                        case AxisType.前下:
                                                            break;
                                                        case AxisType.前上:
                                                            break;
                                                        case AxisType.上中:
                                                            // 上中 first splits on the box centre x, then on depth
                                                            // quarters. A hit in front of zoomThick/4000 or
                                                            // behind 3 × zoomThick/4000 counts as near an edge.
                                                            // Example: zoomThick 600 gives 0.15 and 0.45.
                                                            if (boardPoint.x < thisBounds.Value.center.x)
                                                            {
                                                                // Near a depth edge the part takes the box height as
                                                                // its width and sits at the hit depth on the box's
                                                                // min.x face. Between the quarters it takes the box
                                                                // depth and sits at the hit height.
                                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.min.x, thisBounds.Value.center.y, boardPoint.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.min.x, (boardPoint.y), thisBounds.Value.center.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 90, 0));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // On the other half, near a depth edge only z
                                                                // changes to the hit depth, so x and y keep the
                                                                // default from the 左侧板 block.
                                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (thisMGC.GetLocalPositon().y), (boardPoint.z)));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                                }
                                                                else
                                                                {
                                                                    // Between the quarters the part takes the room depth
                                                                    // as its width, sits at the hit height, and is
                                                                    // centred at half the room depth plus the back
                                                                    // panel.
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (boardPoint.y), (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 270, 0));
                                                                }
                                                            }
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            // 后下 tests the depth quarters directly. Near an
                                                            // edge, z is the inner front depth when the hit lies
                                                            // past zoomThick/2000, and 0 otherwise, with roll
                                                            // 270 or yaw 180 to match. Example: zoomThick 600,
                                                            // thickness_Front 18 and hit z 0.5 give z 0.582.
                                                            if (boardPoint.z > modelGroupCtl.zoomThick * 3 / 4000f || boardPoint.z < modelGroupCtl.zoomThick / 4000f)
                                                            {
                                                                thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                // x and y keep the values set by the 左侧板 default
                                                                // above; only z is chosen here.
                                                                thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, thisMGC.GetLocalPositon().y, (boardPoint.z > modelGroupCtl.zoomThick / 2000f) ? ((modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f) : (0f)));
                                                                if (boardPoint.z > modelGroupCtl.zoomThick / 2000f)
                                                                {
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 180, 90));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Away from the depth edges, the half-height split
                                                                // puts the part under the top panel or on the bottom
                                                                // panel. Both take the room depth as width and are
                                                                // centred in it.
                                                                if (boardPoint.y > modelGroupCtl.zoomHigh / 2000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(270, 0, 270));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 90, 0));
                                                                }
                                                            }
                                                            break;
                                                        case AxisType.后中:
                                                            // 后中 ignores the hit: the part's height is the left
                                                            // panel thickness, and it is centred on that panel.
                                                            // Example: zoomWidth 900 and thickness_Left 18 give
                                                            // x −0.45 + 0.009 = −0.441.
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Left);
                                                            thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                            // y is half the room height plus the bottom panel,
                                                            // e.g. 1.0 + 0.018 = 1.018, and z is the inner front
                                                            // depth.
                                                            thisMGC.SetLocalPosition(new Vector3(-modelGroupCtl.zoomWidth / 2000f + modelGroupCtl.thickness_Left / 2000f, modelGroupCtl.GetRoomSize().y / 2000f + modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                            break;
                                                        case AxisType.前中:
                                                            // 前中 repeats 后中 with z at 0.
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Left);
                                                            thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                            thisMGC.SetLocalPosition(new Vector3(-modelGroupCtl.zoomWidth / 2000f + modelGroupCtl.thickness_Left / 2000f, modelGroupCtl.GetRoomSize().y / 2000f + modelGroupCtl.thickness_Down / 1000f, 0));
                                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    break;
                                                // 右侧板 is set up like 左侧板 with roll −90 and x
                                                // measured inward from +zoomWidth/2 past the right
                                                // panel. The 上中 test looks at the half beyond the
                                                // box centre x.
                                                case BoardDirection.右侧板:
                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, -90));
                                                    // Example: zoomWidth 900, thickness_Right 18, part
                                                    // zoomHigh 10 and pivot y 0.5 give x (450 − 18 −
                                                    // 5)/1000 = 0.427.
                                                    thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth / 2f - modelGroupCtl.thickness_Right - thisMGC.zoomHigh * thisMGC.GetLocalPivot().y), modelGroupCtl.GetRoomSize().y / 2 + modelGroupCtl.thickness_Down, modelGroupCtl.GetRoomSize().z) / 1000f);
                                                    switch (thisMGC.axisType)
                                                    {
                                                        // The same four axis types act as on 左侧板, using
                                                        // max.x and the mirrored rotations; any other axis
                                                        // type keeps the default above.
                                                        case AxisType.上中:
                                                            if (boardPoint.x > thisBounds.Value.center.x)
                                                            {
                                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.max.x, thisBounds.Value.center.y, boardPoint.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.max.x, (boardPoint.y), thisBounds.Value.center.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 270, 0));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (thisMGC.GetLocalPositon().y), (boardPoint.z)));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (boardPoint.y), (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(90, 90, 0));
                                                                }
                                                            }
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            if (boardPoint.z > modelGroupCtl.zoomThick * 3 / 4000f || boardPoint.z < modelGroupCtl.zoomThick / 4000f)
                                                            {
                                                                thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                                // Unlike 左侧板, the edge case here also sets y to half
                                                                // the room height plus the bottom panel instead of
                                                                // keeping the default.
                                                                thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.GetRoomSize().y / 2 + modelGroupCtl.thickness_Down) / 1000f, (boardPoint.z > modelGroupCtl.zoomThick / 2000f) ? ((modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f) : (0f)));
                                                                if (boardPoint.z > modelGroupCtl.zoomThick / 2000f)
                                                                {
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (boardPoint.y > modelGroupCtl.zoomHigh / 2000f)
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(270, 90, 0));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 0));
                                                                }
                                                            }
                                                            break;
                                                        // The part is centred on the right panel: x is
                                                        // zoomWidth/2000 minus half of thickness_Right.
                                                        // Example: 900 and 18 give 0.441.
                                                        case AxisType.后中:
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Right);
                                                            thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                            thisMGC.SetLocalPosition(new Vector3(modelGroupCtl.zoomWidth / 2000f - modelGroupCtl.thickness_Right / 2000f, modelGroupCtl.GetRoomSize().y / 2000f + modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                                            break;
                                                        case AxisType.前中:
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Right);
                                                            thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().y));
                                                            thisMGC.SetLocalPosition(new Vector3(modelGroupCtl.zoomWidth / 2000f - modelGroupCtl.thickness_Right / 2000f, modelGroupCtl.GetRoomSize().y / 2000f + modelGroupCtl.thickness_Down / 1000f, 0));
                                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    break;
                                                // For 顶板 the default lays the part under the top
                                                // panel across the room width, centred in depth. 上中
                                                // and 后下 then refine it from the hit, and 后中/前中
                                                // change height and position.
                                                case BoardDirection.顶板:
                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().x));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                    // Example: zoomHigh 2000, thickness_Up 18, room
                                                    // depth 560 and thickness_Back 18 give y 1.982 and z
                                                    // 0.298.
                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, ((modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f), (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                    switch (thisMGC.axisType)
                                                    {
                                                        case AxisType.上中:
                                                            // 上中 compares the hit height with the box centre,
                                                            // then tests for the outer thirds of the box width:
                                                            // min.x + thisSize.x/3000 and max.x −
                                                            // thisSize.x/3000. Example: a box from −0.45 to 0.45
                                                            // (thisSize.x 900) gives −0.15 and 0.15.
                                                            if (boardPoint.y < thisBounds.Value.center.y)
                                                            {
                                                                // Below the centre, an end hit turns the part to yaw
                                                                // 90 with the room depth as width, at the hit x on
                                                                // the box's lower face. A middle hit keeps the
                                                                // default and only moves to the hit depth.
                                                                if (boardPoint.x < (thisBounds.Value.min.x + thisSize.x / 3000) || boardPoint.x > (thisBounds.Value.max.x - thisSize.x / 3000))
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 0));
                                                                    thisMGC.SetLocalPosition(new Vector3(boardPoint.x, thisBounds.Value.min.y, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000f));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, thisMGC.GetLocalPositon().y, (boardPoint.z)));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // Above the centre the part sits on the box top with
                                                                // roll 180: along the box depth at an end, and
                                                                // across the box width in the middle.
                                                                if (boardPoint.x < (thisBounds.Value.min.x + thisSize.x / 3000) || boardPoint.x > (thisBounds.Value.max.x - thisSize.x / 3000))
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 180));
                                                                    thisMGC.SetLocalPosition(new Vector3(boardPoint.x, thisBounds.Value.max.y, thisBounds.Value.center.z));
                                                                }
                                                                else
                                                                {
                                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (thisBounds.Value.max.y), boardPoint.z));
                                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                                                }
                                                            }
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            // 后下 below the box centre stays under the top panel
                                                            // but moves to the inner front depth with roll 180.
                                                            // Above it, the part lies on the box top at max.z
                                                            // and takes the box width.
                                                            if (boardPoint.y < thisBounds.Value.center.y)
                                                            {
                                                                thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, ((modelGroupCtl.zoomHigh - modelGroupCtl.thickness_Up) / 1000f), (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                                            }
                                                            else
                                                            {
                                                                thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (thisBounds.Value.max.y), (thisBounds.Value.max.z)));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                            }
                                                            break;
                                                        // 后中 and 前中 set the part's height to the top panel
                                                        // thickness, and y is zoomHigh minus half the box
                                                        // height. Example: zoomHigh 2000 and a box 18 high
                                                        // give y 1.991.
                                                        case AxisType.后中:
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Up);
                                                            // z is the inner front depth for 后中; 前中 below uses
                                                            // thickness_Back instead.
                                                            thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - thisSize.y / 2f) / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                            break;
                                                        case AxisType.前中:
                                                            thisMGC.SetHigh(modelGroupCtl.thickness_Up);
                                                            thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, (modelGroupCtl.zoomHigh - thisSize.y / 2f) / 1000f, (modelGroupCtl.thickness_Back) / 1000f));
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    break;
                                                // For 底板 the default lies on the bottom panel across
                                                // the room width at the room depth. x is shifted by
                                                // half the difference of the side panels.
                                                case BoardDirection.底板:
                                                    thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.GetRoomSize().x));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                    // Example: thickness_Left 18 and thickness_Right 25
                                                    // give x (18 − 25)/2/1000 = −0.0035. With
                                                    // thickness_Down 18, y is 0.018.
                                                    thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.thickness_Left - modelGroupCtl.thickness_Right) / 2f, modelGroupCtl.thickness_Down, modelGroupCtl.GetRoomSize().z) / 1000f);
                                                    switch (thisMGC.axisType)
                                                    {
                                                        case AxisType.上中:
                                                            // 上中 above the box centre keeps x and y, moves to
                                                            // the hit depth and rolls 180. Below it, the part
                                                            // takes the box width on the box's lower face at the
                                                            // hit depth.
                                                            if (boardPoint.y > thisBounds.Value.center.y)
                                                            {
                                                                thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, thisMGC.GetLocalPositon().y, (boardPoint.z)));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                                            }
                                                            else
                                                            {
                                                                thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (thisBounds.Value.min.y), boardPoint.z));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                            }
                                                            break;
                                                        case AxisType.上下:
                                                            break;
                                                        case AxisType.上后:
                                                            break;
                                                        case AxisType.后下:
                                                            // 后下 above the centre puts the part back on the
                                                            // bottom panel at the inner front depth. Below it,
                                                            // the part sits on the box's lower face at max.z
                                                            // with roll 180.
                                                            if (boardPoint.y > thisBounds.Value.center.y)
                                                            {
                                                                thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.thickness_Down / 1000f, (modelGroupCtl.zoomThick - modelGroupCtl.thickness_Front) / 1000f));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                            }
                                                            else
                                                            {
                                                                thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                                thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (thisBounds.Value.min.y), thisBounds.Value.max.z));
                                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                                            }
                                                            break;
                                                        case AxisType.后中:
                                                            // 后中 and 前中 lower y by half the box height. Example:
                                                            // thickness_Down 18 and a box 18 high give y 0.009.
                                                            // z is the room depth for 后中 and 0 for 前中.
                                                            thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.thickness_Left - modelGroupCtl.thickness_Right) / 2f, modelGroupCtl.thickness_Down - thisSize.y / 2, modelGroupCtl.GetRoomSize().z) / 1000f);
                                                            break;
                                                        case AxisType.前中:
                                                            thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.thickness_Left - modelGroupCtl.thickness_Right) / 2f, modelGroupCtl.thickness_Down - thisSize.y / 2, 0) / 1000f);
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;

                            // A 横板 target gets the part as a child at its origin, as wide as the
                            // board. Positions here use half the board's sizes from its origin, so
                            // zoomHigh 18 puts the lower face at −0.009.
                            case ModelClass.ComponentType.横板:
                                //实例化组件模型
                                thisCom = GameObject.Instantiate(_obj as GameObject);
                                thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                                // The board itself is the parent, so every position below is in
                                // the board's local space.
                                ModelViewer.ActivateModelViewer.AddModel(thisCom, modelGroupCtl.transform, true, true);
                                thisMGC.InitInfo(componentModel);
                                willBeSelectModelGroupCtl.Add(thisMGC);
                                JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel);
                                // The position is reset to zero before the axisType adjustment, so
                                // the defaults below start from the board origin.
                                thisMGC.SetLocalPosition(Vector3.zero);
                                // The width is the board's ZoomWidth rounded to a whole number.
                                thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.ZoomWidth));
                                // Only these four axis types get a default here; any other type
                                // stays at the origin until a hit moves it.
                                switch (thisMGC.axisType)
                                {
                                    case AxisType.上中:
                                        // The 上中 default sits under the board at −zoomHigh/2000,
                                        // with z at half the room depth plus thickness_Back.
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000));
                                        break;
                                    case AxisType.后下:
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 1000f));
                                        break;
                                    case ModelClass.AxisType.后中:
                                        // 后中 and 前中 set the part's height to the board thickness.
                                        // 后中 also moves it to y 0 at the board's full depth, while
                                        // 前中 keeps the zero position.
                                        thisMGC.SetHigh(Mathf.RoundToInt(modelGroupCtl.ZoomHigh));
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, 0, (modelGroupCtl.zoomThick) / 1000f));
                                        break;
                                    case ModelClass.AxisType.前中:
                                        thisMGC.SetHigh(Mathf.RoundToInt(modelGroupCtl.ZoomHigh));
                                        break;
                                }
                                // Without a hit, the axisType defaults above are final for this
                                // board.
                                if (hit != null)
                                {
                                    // The hit is taken into the board's own space through
                                    // thisTran, so the sign of y separates the top face from the
                                    // bottom.
                                    Vector3 boardPoint = modelGroupCtl.thisTran.InverseTransformPoint(hit.Value.point);
                                    switch (thisMGC.axisType)
                                    {
                                        case AxisType.上中:
                                            // The sign of y picks the face, and an end is an x
                                            // beyond ±zoomWidth/4000. Example: zoomWidth 800 gives
                                            // ±0.2.
                                            if (boardPoint.y > 0)
                                            {
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 4000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 4000f))
                                                {
                                                    // At an end the part takes the board depth as width,
                                                    // yaw 90, and sits at the hit x, centred at
                                                    // zoomThick/2000.
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x), modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 180));
                                                }
                                                else
                                                {
                                                    // In the middle the part keeps the board width and
                                                    // moves only to the hit depth on the chosen face;
                                                    // roll 180 turns it over on the top face.
                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.zoomHigh / 2000f, (boardPoint.z)));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                                }
                                            }
                                            else
                                            {
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 4000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 4000f))
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x), -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 0));
                                                }
                                                else
                                                {
                                                    thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, -modelGroupCtl.zoomHigh / 2000f, (boardPoint.z)));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                }
                                            }
                                            break;
                                        case AxisType.后下:
                                            // 后下 uses the same face and end tests, but an end
                                            // snaps x to the board end at ±ZoomWidth/2000, and the
                                            // middle snaps z to the rear or the front.
                                            if (boardPoint.y > 0)
                                            {
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 4000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 4000f))
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    // Example: ZoomWidth 800 with a positive hit gives x
                                                    // 0.4 and yaw 90; a negative hit gives −0.4 and yaw
                                                    // 270.
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0) ? modelGroupCtl.ZoomWidth / 2000f : -modelGroupCtl.ZoomWidth / 2000f, modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                    if (boardPoint.x > 0)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 0));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 270, 0));
                                                    }
                                                }
                                                else
                                                {
                                                    // The middle compares the hit with half the depth.
                                                    // Past it, z is zoomThick/1000 with no rotation;
                                                    // otherwise z is 0 with yaw 180. Example: ZoomThick
                                                    // 600 splits at 0.3.
                                                    if (boardPoint.z > modelGroupCtl.ZoomThick / 2000f)
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3((thisMGC.GetLocalPositon().x), modelGroupCtl.zoomHigh / 2000f, ((modelGroupCtl.zoomThick) / 1000f)));
                                                        thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3((thisMGC.GetLocalPositon().x), modelGroupCtl.zoomHigh / 2000f, 0));
                                                        thisMGC.SetLocalRotation(new Vector3(0, 180, 0));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // On the bottom face the same snaps are made at
                                                // −zoomHigh/2000, with pitch 270 added to each
                                                // rotation.
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 4000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 4000f))
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0) ? modelGroupCtl.ZoomWidth / 2000f : -modelGroupCtl.ZoomWidth / 2000f, -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                    if (boardPoint.x > 0)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(270, 90, 0));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(270, 270, 0));
                                                    }
                                                }
                                                else
                                                {
                                                    // The same half-depth test as on the top face, with
                                                    // the rear or front edge chosen the same way.
                                                    if (boardPoint.z > modelGroupCtl.ZoomThick / 2000f)
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3((thisMGC.GetLocalPositon().x), -(modelGroupCtl.zoomHigh / 2000f), ((modelGroupCtl.zoomThick) / 1000f)));
                                                        thisMGC.SetLocalRotation(new Vector3(270, 0, 0));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3((thisMGC.GetLocalPositon().x), -modelGroupCtl.zoomHigh / 2000f, 0));
                                                        thisMGC.SetLocalRotation(new Vector3(270, 180, 0));
                                                    }
                                                }

                                            }
                                            break;
                                        // For 后中 and 前中 a hit only clears the rotation, and the
                                        // default position stays.
                                        case AxisType.后中:
                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                            break;
                                        case AxisType.前中:
                                            thisMGC.SetLocalRotation(new Vector3(0, 0, 0));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // A 竖板 target gets the part as a child at the board origin. The part
                            // is rolled 90, takes the board's rounded ZoomHigh as width, and for
                            // 后中/前中 its height is the board width.
                            case ModelClass.ComponentType.竖板:
                                //实例化组件模型
                                thisCom = GameObject.Instantiate(_obj as GameObject);
                                thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                                ModelViewer.ActivateModelViewer.AddModel(thisCom, modelGroupCtl.transform, true, true);
                                thisMGC.InitInfo(componentModel);
                                willBeSelectModelGroupCtl.Add(thisMGC);
                                JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel);
                                thisMGC.SetLocalPosition(Vector3.zero);
                                // The roll is set before the axisType block, so every default
                                // below starts from a part turned to run along the board height.
                                thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.ZoomHigh));
                                switch (thisMGC.axisType)
                                {
                                    case AxisType.上中:
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.GetRoomSize().z / 2 + modelGroupCtl.thickness_Back) / 1000));
                                        break;
                                    case AxisType.后下:
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 1000f));
                                        break;
                                    case ModelClass.AxisType.后中:
                                        thisMGC.SetHigh(Mathf.RoundToInt(modelGroupCtl.ZoomWidth));
                                        thisMGC.SetLocalPosition(new Vector3(thisMGC.GetLocalPositon().x, 0, (modelGroupCtl.zoomThick) / 1000f));
                                        break;
                                    case ModelClass.AxisType.前中:
                                        thisMGC.SetHigh(Mathf.RoundToInt(modelGroupCtl.ZoomWidth));
                                        break;
                                }
                                if (hit != null)
                                {
                                    Vector3 boardPoint = modelGroupCtl.thisTran.InverseTransformPoint(hit.Value.point);
                                    switch (thisMGC.axisType)
                                    {
                                        case AxisType.上中:
                                            // The sign of x picks the face at ±zoomWidth/2000.
                                            // Depth quarters at zoomThick/4000 and 3 ×
                                            // zoomThick/4000 decide between running up the board
                                            // at the hit depth and running along its depth at the
                                            // hit height. Example: zoomThick 600 gives 0.15 and
                                            // 0.45.
                                            if (boardPoint.x > 0)
                                            {
                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomHigh);
                                                    thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth) / 2000f, 0, (boardPoint.z)));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                }
                                                else
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    // Between the quarters the part takes the board
                                                    // depth as width, centred at zoomThick/2000, at the
                                                    // hit height.
                                                    thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth) / 2000f, boardPoint.y, (modelGroupCtl.zoomThick) / 2000f));
                                                    thisMGC.SetLocalRotation(new Vector3(90, 270, 0));
                                                }
                                            }
                                            else
                                            {
                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomHigh);
                                                    thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth) / 2000f, 0, (boardPoint.z)));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 180, 90));
                                                }
                                                else
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                    thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth) / 2000f, boardPoint.y, (modelGroupCtl.zoomThick) / 2000f));
                                                    thisMGC.SetLocalRotation(new Vector3(270, 270, 0));
                                                }
                                            }
                                            break;
                                        case AxisType.后下:
                                            // 后下 uses the same side and quarter tests but snaps to
                                            // edges. Near a depth edge, z becomes 0 or
                                            // zoomThick/1000 by the half-depth test. In between,
                                            // the sign of y picks the top or bottom edge at
                                            // ±zoomHigh/2000, centred in depth.
                                            if (boardPoint.x > 0)
                                            {
                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomHigh);
                                                    // Example: zoomThick 600 and hit z 0.5 lie past 0.3,
                                                    // so z is 0.6 and yaw is 270; hit z 0.1 gives z 0
                                                    // and yaw 180.
                                                    thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth) / 2000f, 0, (boardPoint.z > modelGroupCtl.zoomThick / 2000f) ? ((modelGroupCtl.zoomThick) / 1000f) : 0));
                                                    if (boardPoint.z > modelGroupCtl.zoomThick / 2000f)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 270, 90));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 180, 90));
                                                    }
                                                }
                                                else
                                                {
                                                    if (boardPoint.y > 0)
                                                    {
                                                        thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                        thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth) / 2000f, modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                        thisMGC.SetLocalRotation(new Vector3(0, 270, 180));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                        thisMGC.SetLocalPosition(new Vector3((modelGroupCtl.zoomWidth) / 2000f, -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                        thisMGC.SetLocalRotation(new Vector3(0, 270, 0));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (boardPoint.z < (modelGroupCtl.zoomThick / 4000f) || boardPoint.z > (modelGroupCtl.zoomThick * 3) / 4000f)
                                                {
                                                    thisMGC.SetWidth(modelGroupCtl.zoomHigh);
                                                    thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth) / 2000f, 0, (boardPoint.z > modelGroupCtl.zoomThick / 2000f) ? ((modelGroupCtl.zoomThick) / 1000f) : 0));
                                                    if (boardPoint.z > modelGroupCtl.zoomThick / 2000f)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                    }
                                                }
                                                else
                                                {
                                                    if (boardPoint.y > 0)
                                                    {
                                                        thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                        thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth) / 2000f, modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 180));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetWidth(modelGroupCtl.zoomThick);
                                                        thisMGC.SetLocalPosition(new Vector3((-modelGroupCtl.zoomWidth) / 2000f, -modelGroupCtl.zoomHigh / 2000f, (modelGroupCtl.zoomThick) / 2000f));
                                                        thisMGC.SetLocalRotation(new Vector3(90, 270, 0));
                                                    }
                                                }
                                            }
                                            break;
                                        // 前中 keeps its default position and picks roll 90 or 270
                                        // by the side that was hit.
                                        case AxisType.前中:
                                            if (boardPoint.x > 0)
                                            {
                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 90));
                                            }
                                            else
                                            {
                                                thisMGC.SetLocalRotation(new Vector3(0, 0, 270));
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // These five target types share one layout: the part is parented to
                            // the target, takes its rounded ZoomWidth, and gets a start position
                            // offset in depth by the target's pivot.
                            case ModelClass.ComponentType.平开门:
                            case ModelClass.ComponentType.抽面:
                            case ModelClass.ComponentType.平竖:
                            case ModelClass.ComponentType.芯板:
                            case ModelClass.ComponentType.护墙板:
                                //实例化组件模型
                                thisCom = GameObject.Instantiate(_obj as GameObject);
                                thisMGC = thisCom.GetComponent<ModelGroupCtl>();
                                ModelViewer.ActivateModelViewer.AddModel(thisCom, modelGroupCtl.transform, true, true);
                                thisMGC.InitInfo(componentModel);
                                willBeSelectModelGroupCtl.Add(thisMGC);
                                JsonConvertModel.Instance.ModelGroupInit(thisCom, componentModel);
                                // Vector3.back is (0, 0, −1), so z starts at −zoomThick × pivot.z
                                // / 1000. Example: zoomThick 20 and pivot z 0.5 give z −0.01.
                                thisMGC.SetLocalPosition(Vector3.zero + modelGroupCtl.zoomThick * modelGroupCtl.GetLocalPivot().z * Vector3.back / 1000);
                                thisMGC.SetWidth(Mathf.RoundToInt(modelGroupCtl.ZoomWidth));
                                switch (thisMGC.axisType)
                                {
                                    case AxisType.上中:
                                        // 上中 sets y to 0 and pitch 90 and keeps the pivot-based z.
                                        thisMGC.SetLocalPosition(new Vector3(
                                            thisMGC.GetLocalPositon().x,
                                            0,
                                            -modelGroupCtl.zoomThick * modelGroupCtl.GetLocalPivot().z / 1000));
                                        thisMGC.SetLocalRotation(new Vector3(90, 0, 0));
                                        break;
                                    case AxisType.后下:
                                        // 后下 raises y to half the target height with roll 180, at
                                        // the same pivot-based z.
                                        thisMGC.SetLocalPosition(new Vector3(
                                            thisMGC.GetLocalPositon().x,
                                            modelGroupCtl.zoomHigh / 2000f,
                                            -modelGroupCtl.zoomThick * modelGroupCtl.GetLocalPivot().z / 1000));
                                        thisMGC.SetLocalRotation(new Vector3(0, 0, 180));
                                        break;
                                    case AxisType.前中:
                                        break;
                                    case AxisType.前上:
                                        break;
                                    default:
                                        break;
                                }
                                if (hit != null)
                                {
                                    Vector3 boardPoint = modelGroupCtl.thisTran.InverseTransformPoint(hit.Value.point);
                                    // Here the box comes from the target's childMAMs rather than a
                                    // board direction, and thisSize is that box in size units.
                                    var thisBounds = modelGroupCtl.GetBounds(modelGroupCtl.childMAMs);
                                    var thisSize = thisBounds.Value.size * 1000;
                                    switch (thisMGC.axisType)
                                    {
                                        #region case AxisType
                                        case AxisType.前中:
                                            break;
                                        case AxisType.前上:
                                            break;
                                        case AxisType.上中:
                                            // 上中 compares the hit depth with GetCenterPositon().z,
                                            // while 后下 below uses the box centre. The end test is
                                            // an x beyond ±zoomWidth/3000, e.g. ±0.3 for a width
                                            // of 900.
                                            if (boardPoint.z > modelGroupCtl.GetCenterPositon().z)
                                            {
                                                #region 平开门&&抽面
                                                // An end takes the box height as width at the hit x
                                                // with roll 90. The middle takes the box width at
                                                // the hit height with pitch 90, on max.z in this
                                                // half.
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                {
                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x), thisBounds.Value.center.y, thisBounds.Value.max.z));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 270, 90));
                                                }
                                                else
                                                {
                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.x));
                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (boardPoint.y), thisBounds.Value.max.z));
                                                    thisMGC.SetLocalRotation(new Vector3(90, 180, 0));
                                                }
                                                #endregion 平开门&&抽面
                                            }
                                            else
                                            {
                                                #region 平开门&&抽面
                                                // The other half uses min.z: yaw 90 at an end and no
                                                // yaw in the middle, where the width is left as set
                                                // earlier.
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                {
                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x), thisBounds.Value.center.y, thisBounds.Value.min.z));
                                                    thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                }
                                                else
                                                {
                                                    thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (boardPoint.y), thisBounds.Value.min.z));
                                                    thisMGC.SetLocalRotation(new Vector3(90, 0, 0));
                                                }
                                                #endregion 平开门&&抽面
                                            }
                                            break;
                                        case AxisType.上下:
                                            break;
                                        case AxisType.上后:
                                            break;
                                        case AxisType.后下:
                                            // 后下 snaps instead of following the hit. An end goes
                                            // to x = ±zoomWidth/2000, and the middle goes to y =
                                            // ±zoomHigh/2000 by the sign of the hit y, on the box
                                            // face of the half that was hit.
                                            if (boardPoint.z < thisBounds.Value.center.z)
                                            {
                                                #region 平开门&&抽面
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                {
                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                    // Example: zoomWidth 900 with a positive hit x gives
                                                    // 0.45 and rotation (0, 90, 270); a negative x gives
                                                    // −0.45 with pitch 180.
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0 ? (modelGroupCtl.zoomWidth / 2000f) : (-modelGroupCtl.zoomWidth / 2000f)), thisBounds.Value.center.y, thisBounds.Value.min.z));
                                                    if (boardPoint.x > 0)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 270));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(180, 90, 270));
                                                    }
                                                }
                                                else
                                                {
                                                    // In the middle, the width stays the target's
                                                    // ZoomWidth, and only the edge height and rotation
                                                    // are chosen.
                                                    if (boardPoint.y > 0)
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (modelGroupCtl.zoomHigh / 2000f), thisBounds.Value.min.z));
                                                        thisMGC.SetLocalRotation(new Vector3(270, 0, 0));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, -(modelGroupCtl.zoomHigh / 2000f), thisBounds.Value.min.z));
                                                        thisMGC.SetLocalRotation(new Vector3(90, 90, 270));
                                                    }
                                                }
                                                #endregion 平开门&&抽面
                                            }
                                            else
                                            {
                                                #region 平开门&&抽面
                                                // The far half mirrors the near one on max.z, with
                                                // roll 90 in place of 270.
                                                if (boardPoint.x < (-modelGroupCtl.zoomWidth / 3000f) || boardPoint.x > (modelGroupCtl.zoomWidth / 3000f))
                                                {
                                                    thisMGC.SetWidth(Mathf.RoundToInt(thisSize.y));
                                                    thisMGC.SetLocalPosition(new Vector3((boardPoint.x > 0 ? (modelGroupCtl.zoomWidth / 2000f) : (-modelGroupCtl.zoomWidth / 2000f)), thisBounds.Value.center.y, thisBounds.Value.max.z));
                                                    if (boardPoint.x > 0)
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(0, 90, 90));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalRotation(new Vector3(180, 90, 90));
                                                    }
                                                }
                                                else
                                                {
                                                    if (boardPoint.y > 0)
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, (modelGroupCtl.zoomHigh / 2000f), thisBounds.Value.max.z));
                                                        thisMGC.SetLocalRotation(new Vector3(270, 90, 90));
                                                    }
                                                    else
                                                    {
                                                        thisMGC.SetLocalPosition(new Vector3(thisBounds.Value.center.x, -(modelGroupCtl.zoomHigh / 2000f), thisBounds.Value.max.z));
                                                        thisMGC.SetLocalRotation(new Vector3(90, 90, 90));
                                                    }
                                                }
                                                #endregion 平开门&&抽面
                                            }
                                            break;
                                        #endregion case AxisType
                                        default:
                                            break;
                                    }
                                }
                                break;
                            #region default
                            default:
                                break;
                                #endregion default
                        }
                        #region 判断灯线位置
                        // After each target, all 灯带 parts under the coumnArk group are gathered so
                        // the new part can be compared with those already present.
                        var mgcs = coumnArk.GetMGCsForChildOnType(ComponentType.灯带);
                        if (mgcs.Count > 0 && thisMGC != null)
                        {
                            foreach (var item in mgcs)
                            {
                                // The new fitting is skipped so it is never matched against
                                // itself. No fitting was built when thisMGC is null, so this
                                // check is not reached then.
                                if (item != thisMGC)
                                {
                                    // Positions from GetPositon that are closer than 0.01 count as
                                    // the same spot. Example: parts 0.005 apart put the existing
                                    // one in the delete list; parts 0.02 apart are both kept.
                                    var distance = Vector3.Distance(item.GetPositon(), thisMGC.GetPositon());
                                    if (distance < 0.01f)
                                    {
                                        // The Contains checks keep the item in the delete list
                                        // only once, and remove it from the select list, so it
                                        // ends up only in the delete list.
                                        if (!willBeDeleteModelGroupCtl.Contains(item))
                                        {
                                            willBeDeleteModelGroupCtl.Add(item);
                                        }
                                        if (willBeSelectModelGroupCtl.Contains(item))
                                        {
                                            willBeSelectModelGroupCtl.Remove(item);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion 判断灯线位置
                    }

                    //子物体刷新数据
                    if (modelGroupCtl != null)
                    {
                        // The target is refreshed only when the group has deformed data. It is
                        // then rescaled to its own current size through OnChangeScale, after the
                        // new part has been added.
                        if (modelGroupCtl.deformed != null)
                        {
                            target.OnChangeScale(target.GetSize);
                        }
                    }

                    // The batch closes here only when multi reaches zero during a non-null target,
                    // after that target's part has been built and checked.
                    if (multi == 0)
                    {
                        AddColumnArkOrComponentFinish(true);
                    }
                }
            }
        }
        else
        {
            // With no target there is nothing to attach to, so nothing is instantiated. A hint
            // view is opened and, in its load callback, filled with the localised text for id 106
            // and the value 3.
            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
            {
                var view = obj1.GetComponent<HintInfoView>();
                view.SetInit(MultilingualManage.Instance.GetLanguageValueForID("106"), 3);
            });
        }
    }
    #endregion ISquareComponentTarget
    #endregion 添加组件
    #endregion 添加物体
}
