/*
 * Static helpers for editing cabinet panels and door parts in the model viewer. They fade door and
 * panel children, read and move door headers and locks, and add components from the data pool.
 * They also decide whether a selection can be plate-edited, mirror a plate's shape data on an axis
 * picked from its board direction or component type, and draw plate outlines or bent profiles into
 * textures. Most helpers walk ModelGroupCtl trees through GetMGCsForChildOnType and act on their
 * childMAMs modifiers. Lengths are kept in millimetres and divided by 1000 only when they become
 * Unity positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static PlaneHelper;
using static ModelViewer;
public partial class FCLComm
{
    /// <summary>
    /// Fades the door, frame, core-panel and rail children found under the Root group, using 0.5
    /// when isTransparent is set and 1 when it is cleared. Nothing happens if the Root group or its
    /// ModelGroupCtl is missing.
    /// </summary>
    public static void SetMenTransparent(bool isTransparent)
    {
        // Root is found by child name, which is the enum member's ToString(). A Root object under
        // any other name is never found, and the method then does nothing.
        Transform targetTrans = ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
        if (targetTrans != null)
        {
            ModelGroupCtl targetMGC = targetTrans.GetComponent<ModelGroupCtl>();
            if (targetMGC != null)
            {
                List<ModelGroupCtl> childInfos = new List<ModelGroupCtl>();
                List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
                componentTypes.Add(ModelClass.ComponentType.平开门);
                componentTypes.Add(ModelClass.ComponentType.移门);
                componentTypes.Add(ModelClass.ComponentType.移门框);
                componentTypes.Add(ModelClass.ComponentType.芯板);
                componentTypes.Add(ModelClass.ComponentType.横条);
                componentTypes.Add(ModelClass.ComponentType.竖条);
                // One call collects the matching children for all six types at once, so each match
                // gets exactly one Fade call.
                childInfos = targetMGC.GetMGCsForChildOnType(componentTypes, true, false, true);
                if (childInfos.Count > 0)
                {
                    foreach (var item in childInfos)
                    {
                        if (isTransparent)
                        {
                            item.Fade(0.5f);
                        }
                        else
                        {
                            item.Fade(1);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取门扇上门楣正负面否传的门楣高度
    /// </summary>
    /// <param name="door"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static bool IsHaveDoorHeader(ModelGroupCtl door, ref Vector2Int v2)
    {
        // Only a 套装门 is searched. Any other type, or null, returns false and leaves v2 exactly as
        // the caller passed it in.
        if (door == null || door.componentType != ModelClass.ComponentType.套装门)
        {
            return false;
        }
        //搜寻所有可能的门楣
        List<ModelGroupCtl> doorHeaders = door.GetMGCsForChildOnType(ModelClass.ComponentType.门楣, false, false);
        foreach (var item in doorHeaders)
        {
            // The front header, with positive local Z as SetDoorCover takes it, fills v2.x and the
            // back one fills v2.y. A header at exactly Z=0 fills neither, and later matches
            // overwrite earlier ones.
            if (item.GetLP_Z > 0)
            {
                v2.x = item.zoomHigh;
            }
            if (item.GetLP_Z < 0)
            {
                v2.y = item.zoomHigh;
            }
        }
        // The result only says whether header children exist. A door whose only header sits at Z =
        // 0 returns true with v2 untouched. Example: headers at Z = +20 (zoomHigh 80) and Z = -20
        // (zoomHigh 60) give v2 = (80, 60) and true.
        return doorHeaders.Count > 0;
    }

    /// <summary>
    /// 门锁: whether the door holds a lock, and the lock's position on its leaf in mm (x across,
    /// y up, as GetLP_X and GetLP_Y read it). Without a lock both refs keep their values.
    /// </summary>
    public static void CanSetDoorLock(ModelGroupCtl door, ref bool canSetDoor, ref Vector2Int pos)
    {
        // Only the first lock that FindDoorLock returns is read, so when a door has several locks
        // the reported position is that one's.
        ModelGroupCtl doorLock = FindDoorLock(door);
        if (doorLock == null)
        {
            return;
        }
        // canSetDoor is only ever set to true here and never reset to false, so the caller must
        // start it at false.
        canSetDoor = true;
        pos = new Vector2Int(doorLock.GetLP_X, doorLock.GetLP_Y);
    }

    /// <summary>
    /// 设置门锁位置: moves every lock of the door to pos (mm on its leaf), keeping its depth.
    /// </summary>
    public static void SetDoorLock(ModelGroupCtl door, Vector2Int pos)
    {
        if (door == null)
        {
            return;
        }
        // Unlike CanSetDoorLock, this moves every lock child, not only the first one.
        foreach (var item in door.GetMGCsForChildOnType(ModelClass.ComponentType.门锁, true, false))
        {
            // Millimetres become metres, and the depth is kept. Example: pos (450, 1000) on a lock
            // at depth 18 gives local position (0.45, 1.0, 0.018).
            item.SetLocalPosition(new Vector3(pos.x / 1000f, pos.y / 1000f, item.GetLP_Z / 1000f));
        }
    }

    /// <summary>
    /// 添加组件: loads the component's model, puts an instance under parent and sets it up from
    /// config, or from the saved component cm when one is given. callback gets the new component,
    /// or null when the model cannot be loaded.
    /// </summary>
    public static void AddComponent(BelraDor.BasicComponent config, ModelGroupCtl parent, Action<ModelGroupCtl> callback, ModelClass.ComponentModel cm = null)
    {
        if (config == null || parent == null)
        {
            // Missing arguments still answer through callback with null, so a caller waiting on
            // the callback is not left hanging on bad input.
            callback?.Invoke(null);
            return;
        }
        // The component arrives only inside this lambda, which may run after AddComponent has
        // returned, so callers must use callback rather than expect the component on return.
        DataPool.Instance.GetData(config.id, (obj) =>
        {
            if (obj == null)
            {
                Debug.LogError("加载失败：" + config.id);
                callback?.Invoke(null);
                return;
            }
            // Instantiate clones the pooled object, so the setup below changes the copy and not
            // the asset held by the pool.
            GameObject target = UnityEngine.Object.Instantiate(obj as GameObject);
            // The instance is attached under parent before initialisation, so ModelGroupInit sees
            // it already placed in the hierarchy.
            ActivateModelViewer.AddModel(target, parent.transform, true, true);
            // A saved ComponentModel restores a stored component. Without one, the component is
            // built fresh from config, with parent given as context.
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(target, cm, true);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(target, config, parent);
            }
            // GetComponent returns null here if the loaded object has no ModelGroupCtl, and
            // callback then receives null as well.
            callback?.Invoke(target.GetComponent<ModelGroupCtl>());
        }, true);
    }

    private static ModelGroupCtl FindDoorLock(ModelGroupCtl door)
    {
        if (door == null)
        {
            return null;
        }
        List<ModelGroupCtl> locks = door.GetMGCsForChildOnType(ModelClass.ComponentType.门锁, true, false);
        // The first match in the order GetMGCsForChildOnType returns it is taken as the door's
        // lock.
        return locks.Count > 0 ? locks[0] : null;
    }


    /// <summary>
    /// 设置门月字线的屏蔽西属性
    /// </summary>
    /// <param name="door">门扇</param>
    /// <param name="value">传入的套线覆门较值(很有可能是负值,不传则使用默认值)</param>
    /// <param name="dir">门扇方向</param>
    public static void SetDoorCover(ModelGroupCtl door, int? value = null, ModelClass.DirectionWorld dir = ModelClass.DirectionWorld.None)
    {
        // Seams and headers are matched by the sign of their local Z. The seam's top retreat and
        // its header's size and position are then rewritten so the header sits on top of the seam,
        // with value as its height.
        if (door == null)
        {
            return;
        }
        // None handles both faces, and Front or Back handles one. Any other direction is logged
        // and ignored.
        switch (dir)
        {
            case ModelClass.DirectionWorld.None:
            case ModelClass.DirectionWorld.Front:
            case ModelClass.DirectionWorld.Back:
                break;
            default:
                Debug.Log("传的参数有误:" + dir.ToString());
                return;
        }
        // An explicit value below zero is logged and nothing changes. A null value makes each seam
        // use its own current top retreat.
        if (value.HasValue && value < 0)
        {
            Debug.Log("传的参数有误:" + dir.ToString());
            return;
        }
        //搜寻所有可能的门楣
        List<ModelGroupCtl> doorHeaders = door.GetMGCsForChildOnType(ModelClass.ComponentType.门楣, false, false);
        // Without a header there is nothing to resize, so seams are left alone.
        if (doorHeaders != null && doorHeaders.Count > 0)
        {
            //搜寻所有可能的门月字
            List<ModelGroupCtl> seams = door.GetMGCsForChildOnType(ModelClass.ComponentType.套线, false, true);
            if (seams != null && seams.Count > 0)
            {
                foreach (var seam in seams)
                {
                    // Back keeps only seams with Z < 0, and Front keeps only seams with Z > 0. A
                    // seam at exactly Z = 0 is skipped for both and handled only when dir is None.
                    if (seam.GetLP_Z >= 0 && dir == ModelClass.DirectionWorld.Back)
                    {
                        continue;
                    }
                    if (seam.GetLP_Z <= 0 && dir == ModelClass.DirectionWorld.Front)
                    {
                        continue;
                    }
                    //对应的门楣
                    ModelGroupCtl doorHeader = null;
                    foreach (var item in doorHeaders)
                    {
                        // The first header on the same side of Z = 0 is paired with the seam. Z =
                        // 0 counts as the front side here, and a seam with no header on its side
                        // is skipped.
                        if ((item.GetLP_Z < 0) == (seam.GetLP_Z < 0))
                        {
                            doorHeader = item;
                            break;
                        }
                    }
                    if (doorHeader != null)
                    {
                        int seamCover = 0;
                        if (!value.HasValue)
                        {
                            // The default reads the first modifier only, so the seam needs at
                            // least one child modifier. Example: space_Up of -30 gives seamCover =
                            // 30.
                            seamCover = -seam.childMAMs[0].space_Up;
                        }
                        else
                        {
                            seamCover = value.Value;
                        }
                        // The cover is stored back negated. With the default the retreat ends up
                        // as it was, while an explicit value v makes every seam modifier's
                        // space_Up equal -v.
                        SetMAMRetreat(seam.childMAMs, -seamCover, ModelClass.DirectionWorld.Up);//注意取反
                        Vector3 offset = Vector3.zero;
                        // Width is the door's width minus the seam's left and right thickness,
                        // height is the cover, and depth keeps the header's thickness. Example:
                        // door 800, seam sides 10 and 10, cover 30, header thickness 20 give (780,
                        // 30, 20).
                        Vector3Int newSeamV3 = new Vector3Int(door.zoomWidth - seam.thickness_Left - seam.thickness_Right, seamCover, doorHeader.zoomThick);
                        // The header is centred half its height above the door top less the seam's
                        // top thickness, at half the door thickness on the seam's side. Example:
                        // door high 2000, cover 30, thickness_Up 10, door thick 40, back seam give
                        // (0, 2005, -20) mm, which is (0, 2.005, -0.02) m.
                        if (seam.GetLP_Z < 0)
                        {
                            offset = new Vector3(0, door.zoomHigh + newSeamV3.y / 2f - seam.thickness_Up, -door.zoomThick / 2f) / 1000f;
                        }
                        else
                        {
                            offset = new Vector3(0, door.zoomHigh + newSeamV3.y / 2f - seam.thickness_Up, door.zoomThick / 2f) / 1000f;
                        }
                        // The offset is applied as a local position, so it is measured in the
                        // header's parent space.
                        SetModelGroupCtlInfo(doorHeader, offset, newSeamV3.x, newSeamV3.y, newSeamV3.z, isLocal: true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 移动退距
    /// </summary>
    /// <param name="targets"></param>
    /// <param name="value"></param>
    /// <param name="direction"></param>
    public static void SetMAMRetreat(List<ModelAttrModifier> targets, int value, ModelClass.DirectionWorld direction)
    {
        // A null or empty list does nothing, and null entries are skipped.
        if (targets != null && targets.Count > 0)
        {
            foreach (var item in targets)
            {
                if (item != null)
                {
                    switch (direction)
                    {
                        case ModelClass.DirectionWorld.Up:
                            // The value replaces the retreat on that side; it is not added to the
                            // current one.
                            item.space_Up = value;
                            break;
                        case ModelClass.DirectionWorld.Down:
                            item.space_Down = value;
                            break;
                        case ModelClass.DirectionWorld.Left:
                            item.space_Left = value;
                            break;
                        case ModelClass.DirectionWorld.Right:
                            item.space_Right = value;
                            break;
                        case ModelClass.DirectionWorld.Front:
                            item.space_Front = value;
                            break;
                        case ModelClass.DirectionWorld.Back:
                            item.space_Back = value;
                            break;
                        case ModelClass.DirectionWorld.None:
                            break;
                        default:
                            break;
                    }
                    // This runs after the switch for every non-null modifier, None included, so
                    // each one is rescaled once with a unit factor whether or not a retreat
                    // changed.
                    item.OnChangeScale(Vector3.one);//当前大小可能不对
                }
            }
        }
    }

    /// <summary>
    /// Returns the one modifier that is active and has its renderer enabled. The result is null
    /// when no modifier or more than one qualifies. Example: three modifiers with two hidden return
    /// the visible one, while two visible return null.
    /// </summary>
    public static ModelAttrModifier IsCanPlateEdit(List<ModelAttrModifier> targets)
    {
        int count = 0;
        ModelAttrModifier target = null;
        foreach (var item in targets)
        {
            if (item.gameObject.activeSelf && item.thisRenderer.enabled)
            {
                target = item;
                count++;
            }
        }
        if (count == 1 && target != null)
        {
            return target;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 是否隐藏板式板件编辑
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static ModelAttrModifier GetCanPlateEdit(ModelGroupCtl target)
    {
        // Component 167420 returns its first modifier that has no BooleanRTCtl. If every modifier
        // has one, the generic checks below decide instead.
        if (target.componentId == 167420)
        {
            for (int i = 0; i < target.childMAMs.Count; i++)
            {
                if (target.childMAMs[i].GetComponent<BooleanRTCtl>() == null)
                {
                    return target.childMAMs[i];
                }
            }
        }
        // More than one modifier means no single plate can be edited.
        if (target.childMAMs.Count > 1)
        {
            return null;
        }
        // By this point at most one modifier remains. For the listed types that modifier is
        // returned, and 抽面 also needs it to be exactly one.
        if (target.componentType == ModelClass.ComponentType.平竖 || target.componentType == ModelClass.ComponentType.横板
            || target.componentType == ModelClass.ComponentType.竖板 || target.componentType == ModelClass.ComponentType.平开门
            || target.componentType == ModelClass.ComponentType.移门 ||
            (target.componentType == ModelClass.ComponentType.抽面 && target.childMAMs.Count == 1))
        {
            return target.childMAMs[0];
        }
        return null;
    }
    /// <param name="arks"></param>
    public static Scheme.SchemeType GetSchemeType(List<ModelGroupCtl> arks)
    {
        // One ark whose component cid the config manager classes as ChuGui makes the whole list
        // ChuGui. A null or empty list, or no match, gives YiGui.
        if (arks != null && arks.Count > 0)
        {
            foreach (var item in arks)
            {
                if (item.component != null && ConfigDataManger.Instance.IsChuGuiArk(item.component.cid))
                {
                    return Scheme.SchemeType.ChuGui;
                }
            }
        }
        return Scheme.SchemeType.YiGui;
    }
    /// <summary>
    /// 1.只有1个模块，2.这个模块下只有1个参数，并且这个参数板件信息在2个或2个以上
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool IsCanSpellPlateEdit(List<ModelGroupCtl> targets)
    {
        // Exactly one group must be selected; several groups are never edited together.
        if (targets == null || targets.Count != 1)
        {
            return false;
        }
        if (targets[0].childMAMs.Count > 1)
        {
            return false;
        }
        // These two component ids pass on a count of modifiers alone, whatever their type.
        if (targets[0].componentId == 282868 || targets[0].componentId == 516153)
        {
            return true;
        }
        if (targets[0].componentType == ModelClass.ComponentType.平竖 || targets[0].componentType == ModelClass.ComponentType.平开门
            || targets[0].componentType == ModelClass.ComponentType.芯板 || targets[0].componentType == ModelClass.ComponentType.移门
            || targets[0].componentType == ModelClass.ComponentType.门扇 || targets[0].componentType == ModelClass.ComponentType.门楣
            || targets[0].componentType == ModelClass.ComponentType.抽面)
        {
            // The listed types need exactly one modifier that is not an array copy, so copies
            // produced by arrays are refused.
            if (targets[0].childMAMs.Count == 1 && !targets[0].childMAMs[0].isArrayCopy)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否能板件编辑
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool IsCanPlateEdit(List<ModelGroupCtl> targets)
    {
        // Only a single selected group can be plate-edited.
        if (targets == null || targets.Count != 1)
        {
            return false;
        }
        // Component 167420 passes before the modifier count is checked, which matches its special
        // case in GetCanPlateEdit.
        if (targets[0].componentId == 167420)
        {
            return true;
        }
        if (targets[0].childMAMs.Count > 1)
        {
            return false;
        }
        // 平竖, 横板 and 竖板 pass with zero or one modifier. The door, panel, header and drawer-face
        // types need exactly one modifier that is not an array copy. 横板 and 竖板 are accepted here
        // but not in IsCanSpellPlateEdit.
        if (targets[0].componentType == ModelClass.ComponentType.平竖 || targets[0].componentType == ModelClass.ComponentType.横板
            || targets[0].componentType == ModelClass.ComponentType.竖板
            || ((targets[0].componentType == ModelClass.ComponentType.平开门
            || targets[0].componentType == ModelClass.ComponentType.芯板 || targets[0].componentType == ModelClass.ComponentType.移门
            || targets[0].componentType == ModelClass.ComponentType.门扇 || targets[0].componentType == ModelClass.ComponentType.门楣
            || targets[0].componentType == ModelClass.ComponentType.抽面) && targets[0].childMAMs.Count == 1 && !targets[0].childMAMs[0].isArrayCopy))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 执行镜像y轴
    /// </summary>
    /// <param name="mam"></param>
    public static void SetCPlateMirrorY(ModelAttrModifier mam)
    {
        // The mirror is computed for the group returned by GetHaveIDModelGroupCtl, which need not
        // be mam's own group, and the result is written back through that group.
        ModelGroupCtl modelGroupCtl = mam.modelGroupCtl.GetHaveIDModelGroupCtl();
        ModelClass.BoardDirection bd = ModelClass.BoardDirection.None;
        ModelClass.ComponentType ct = modelGroupCtl.componentType;
        if (modelGroupCtl.boardDic.Count > 0)
        {
            // boardDic lists modifiers under each board direction. The first entry whose list
            // holds mam sets the direction, and a modifier found nowhere keeps None.
            foreach (var boardInfo in modelGroupCtl.boardDic)
            {
                if (boardInfo.Value.Contains(mam))
                {
                    bd = boardInfo.Key;
                    break;
                }
            }
        }
        Debug.Log("bd=" + bd.ToString());
        // PlateInfo wraps mam's current plate data, and Init must run before any CtrlMirror call.
        PlateInfo plateInfo = new PlateInfo(mam.GetCPlate(), null);
        plateInfo.Init();
        //镜像大小，部分都要重新取值
        switch (bd)
        {
            // With no board direction the component type decides: 横板 and 竖板 mirror Y, the door,
            // drawer-face and 平竖 types mirror Z, 切角 mirrors Y only for 前后交叉, and the frame types
            // stay unchanged.
            case ModelClass.BoardDirection.None:
                switch (ct)
                {
                    case ModelClass.ComponentType.叉框:
                    case ModelClass.ComponentType.外框:
                    case ModelClass.ComponentType.外抽:
                        break;
                    case ModelClass.ComponentType.横板:
                        plateInfo.CtrlMirrorY();
                        break;
                    case ModelClass.ComponentType.竖板:
                        plateInfo.CtrlMirrorY();
                        break;
                    case ModelClass.ComponentType.平开门:
                    case ModelClass.ComponentType.移门:
                    case ModelClass.ComponentType.抽面:
                    case ModelClass.ComponentType.平竖:
                        plateInfo.CtrlMirrorZ();
                        break;
                    case ModelClass.ComponentType.切角:
                        if (mam.diagonalType == ModelClass.DiagonalType.前后交叉)
                        {
                            plateInfo.CtrlMirrorY();
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Top and bottom boards mirror Y, and every other named board direction mirrors Z.
            case ModelClass.BoardDirection.顶板:
                plateInfo.CtrlMirrorY();
                break;
            case ModelClass.BoardDirection.底板:
                plateInfo.CtrlMirrorY();
                break;
            case ModelClass.BoardDirection.左侧板:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.右侧板:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.封板:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.背板:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.底脚板:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.前拉条:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.后拉条1:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.后拉条2:
                plateInfo.CtrlMirrorZ();
                break;
            case ModelClass.BoardDirection.后底脚板:
                plateInfo.CtrlMirrorZ();
                break;
            default:
                break;
        }
        // The data is written back even when no mirror was applied, in which case the plate keeps
        // its shape.
        modelGroupCtl.SetCPlate(mam, plateInfo.data, false);
    }
    /// <summary>
    /// 执行镜像x轴
    /// </summary>
    /// <param name="mam"></param>
    public static void SetCPlateMirrorX(ModelAttrModifier mam)
    {
        // Direction lookup matches SetCPlateMirrorY, so the same board gets the same direction in
        // both methods.
        ModelGroupCtl modelGroupCtl = mam.modelGroupCtl.GetHaveIDModelGroupCtl();
        ModelClass.BoardDirection bd = ModelClass.BoardDirection.None;
        ModelClass.ComponentType ct = modelGroupCtl.componentType;
        if (modelGroupCtl.boardDic.Count > 0)
        {
            foreach (var boardInfo in modelGroupCtl.boardDic)
            {
                if (boardInfo.Value.Contains(mam))
                {
                    bd = boardInfo.Key;
                    break;
                }
            }
        }
        Debug.Log("bd=" + bd.ToString());
        PlateInfo plateInfo = new PlateInfo(mam.GetCPlate(), null);
        plateInfo.Init();
        //镜像大小，部分都要重新取值
        switch (bd)
        {
            // Without a board direction, 横板, the door, drawer-face and 平竖 types mirror X, 竖板
            // mirrors Y, 切角 mirrors Y only for 前后交叉, and the frame types stay unchanged.
            case ModelClass.BoardDirection.None:
                switch (ct)
                {
                    case ModelClass.ComponentType.叉框:
                    case ModelClass.ComponentType.外框:
                    case ModelClass.ComponentType.外抽:
                        break;
                    case ModelClass.ComponentType.横板:
                        plateInfo.CtrlMirrorX();
                        break;
                    case ModelClass.ComponentType.竖板:
                        plateInfo.CtrlMirrorY();
                        break;
                    case ModelClass.ComponentType.平开门:
                    case ModelClass.ComponentType.移门:
                    case ModelClass.ComponentType.抽面:
                    case ModelClass.ComponentType.平竖:
                        plateInfo.CtrlMirrorX();
                        break;
                    case ModelClass.ComponentType.切角:
                        if (mam.diagonalType == ModelClass.DiagonalType.前后交叉)
                        {
                            plateInfo.CtrlMirrorY();
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Top, bottom, back, sealing, plinth and rail boards mirror X. Only the two side
            // panels mirror Y.
            case ModelClass.BoardDirection.顶板:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.底板:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.左侧板:
                plateInfo.CtrlMirrorY();
                break;
            case ModelClass.BoardDirection.右侧板:
                plateInfo.CtrlMirrorY();
                break;
            case ModelClass.BoardDirection.封板:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.背板:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.底脚板:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.前拉条:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.后拉条1:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.后拉条2:
                plateInfo.CtrlMirrorX();
                break;
            case ModelClass.BoardDirection.后底脚板:
                plateInfo.CtrlMirrorX();
                break;
            default:
                break;
        }
        modelGroupCtl.SetCPlate(mam, plateInfo.data, false);
    }
    /// <summary>
    /// 将路径划分为线
    /// </summary>
    /// <param name="paths"></param>
    /// <returns></returns>
    public static List<List<Vector2>> GetLinesForPaths(List<Vector2> paths)
    {
        // Consecutive points become two-point segments, so n points give n - 1 segments and the
        // path stays open. Example: [A, B, C] gives [[A, B], [B, C]]. Fewer than two points give
        // an empty list.
        List<List<Vector2>> list = new List<List<Vector2>>();
        if (paths == null || paths.Count < 2)
        {
            return list;
        }
        for (int i = 0; i < paths.Count - 1; i++)
        {
            List<Vector2> line = new List<Vector2>();
            line.Add(paths[i]);
            line.Add(paths[i + 1]);
            list.Add(line);
        }
        return list;
    }
    /// <summary>
    /// 获取弯弧图片
    /// </summary>
    /// <param name="deformed"></param>
    /// <param name="lineColor"></param>
    /// <param name="convertXY">坐标转换,时坐标值有问题,待定(上面图片y向下为整体正方向)</param>
    /// <returns></returns>
    public static Texture2D GetTexture2DForDeformed(ModelClass.Deformed deformed, Color lineColor, bool convertXY = false)
    {
        if (deformed == null)
        {
            return null;
        }
        if (deformed != null && deformed.bend != null)
        {
            //获得固定点
            List<Vector2> point2Ds = deformed.bend.GetBendPaths(1f);
            // convertXY swaps each point's x and y before offsetting, so the picture is
            // transposed.
            if (convertXY)
            {
                for (int i = 0; i < point2Ds.Count; i++)
                {
                    point2Ds[i] = new Vector2(point2Ds[i].y, point2Ds[i].x);
                }
            }

            // The bent centre path is offset by half the bend thickness, giving an outline as
            // thick as the board. Only the first resulting outline is drawn.
            List<List<Vector2>> outLPs = PlaneHelper.Cli.OffsetOpenButt(new List<List<Vector2>> { point2Ds }, deformed.bend.thick / 2f);
            point2Ds = outLPs[0];
            // The first point is appended so GetLinesForPaths also emits the closing segment of
            // the outline.
            point2Ds.Add(outLPs[0][0]);
            // Points are shifted so the outline's minimum lands at (3, 3), with the texture 3
            // units larger on every side. Example: minimum (-50, 10) and size (200, 40) give a 206
            // x 46 texture with points shifted by (53, -7).
            int externale = 3;
            ModelClass.AreaInfo areaInfo = GetMiniAndMaxPoint(point2Ds);
            for (int i = 0; i < point2Ds.Count; i++)
            {
                point2Ds[i] = point2Ds[i] - areaInfo.minPoint + Vector2.one * externale;
            }
            // The margin doubles as the stroke half-width, so a stroke centred on an edge point
            // still lands inside the texture.
            return GetTexture2DForLine(null, GetLinesForPaths(point2Ds),
                Mathf.CeilToInt(areaInfo.Size.x + 2 * externale), Mathf.CeilToInt(areaInfo.Size.y + 2 * externale), Color.black, externale);

        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 获取板式生成图
    /// </summary>
    /// <param name="cPlate"></param>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <param name="lineColor"></param>
    /// <param name="backgroundColor"></param>
    /// <returns></returns>
    public static Texture2D GetTexture2DForPlate(Data.Plate.CPlate cPlate, int w, int h, Color lineColor, Color? backgroundColor = null)
    {
        if (cPlate == null)
        {
            return null;
        }
        if (cPlate != null)
        {
            // The plate's data is turned into line segments and drawn with half-width 2, with the
            // longer side capped at 512 pixels.
            List<List<Vector2>> lines = PlateClass.DataToLines(cPlate);
            return GetTexture2DForLine(cPlate, lines, w, h, Color.black, 2, 512, backgroundColor);
        }
        return null;
    }

    /// <summary>
    /// 获取生成图
    /// </summary>
    /// <param name="lines">路径</param>
    /// <param name="w">最大宽度</param>
    /// <param name="h">最大高度</param>
    /// <param name="lineColor">线条颜色</param>
    /// <param name="lineWidth">线条宽度</param>
    /// <returns></returns>
    public static Texture2D GetTexture2DForLine(Data.Plate.CPlate cPlate, List<List<Vector2>> lines, int w, int h, Color lineColor, int lineWidth = 1, float limitValue = 512, Color? backgroundColor = null)
    {
        // With no segments no texture is made, and null is returned.
        if (lines.Count < 1)
        {
            return null;
        }

        Vector2 newWH = Vector2.zero;
        float proportion = 1;
        // When either side exceeds limitValue, the longer side is clamped to it and the other is
        // scaled and rounded up. proportion maps source units to pixels. Example: 1024 x 300 gives
        // 512 x 150 with proportion 0.5, while 400 x 300 stays as it is with proportion 1.
        if (w > limitValue || h > limitValue)
        {
            if (w > h)
            {
                newWH = new Vector2(limitValue, Mathf.CeilToInt(limitValue * 1.0f / w * h));
                proportion = limitValue / w;
            }
            else
            {
                newWH = new Vector2(Mathf.CeilToInt(limitValue * 1.0f / h * w), limitValue);
                proportion = limitValue / h;
            }
        }
        else
        {
            newWH = new Vector2(w, h);
            proportion = 1;
        }
        Texture2D canvasTexture2D = new Texture2D((int)newWH.x, (int)newWH.y);
        Color otherColor = new Color(1, 1, 1, 0);
        // Without a background colour every pixel starts as transparent white.
        if (!backgroundColor.HasValue)
        {
            //透明初始化
            Color[] color = new Color[canvasTexture2D.width * canvasTexture2D.height];
            for (int i = 0; i < color.Length; i++)
            {
                color[i] = otherColor;
            }

            canvasTexture2D.SetPixels(0, 0, canvasTexture2D.width, canvasTexture2D.height, color);
            color = null;
        }
        else
        {
            // A background colour needs a non-null cPlate, because the fill comes from its
            // polygons. Each pixel is mapped back to plate units by dividing by proportion.
            List<List<Vector2>> polygons = PlateClass.DataToPolygons(cPlate);
            for (int i = 0; i < newWH.x; i++)
            {
                for (int j = 0; j < newWH.y; j++)
                {
                    int count = 0;
                    Vector2 pixelV2 = new Vector2(i, j) / proportion;
                    for (int r = 0; r < polygons.Count; r++)
                    {
                        if (GeometryHelper.CheckInPolygon(polygons[r], pixelV2, 1))
                        {
                            count++;
                        }
                        if (count > 1)
                        {
                            break;
                        }
                    }
                    // Only points inside exactly one polygon get the background. Points outside
                    // all polygons, or covered by two or more, stay transparent, and the polygon
                    // loop stops as soon as two hits are counted.
                    if (count == 1)
                    {
                        canvasTexture2D.SetPixel(i, j, backgroundColor.Value);
                    }
                    else
                    {
                        canvasTexture2D.SetPixel(i, j, otherColor);
                    }
                }
            }
        }
        if (lines != null && lines.Count > 0)
        {
            foreach (var p in lines)
            {
                if (p.Count == 2)
                {
                    float distance = Vector2.Distance(p[0], p[1]);
                    // Each segment is walked in unit steps in source space, and at each step a
                    // square lineWidth wide on each side of the point is stamped.
                    for (int i = 0; i < distance; i++)
                    {
                        // newWH.x is reused here to hold the current x, so it no longer holds the
                        // canvas width after this point.
                        newWH.x = Mathf.Lerp(p[0].x, p[1].x, i / distance);
                        float y = Mathf.Lerp(p[0].y, p[1].y, i / distance);
                        for (float k = newWH.x - lineWidth; k < newWH.x + lineWidth; k++)
                        {
                            for (float j = y - lineWidth; j < y + lineWidth; j++)
                            {
                                // Source coordinates are scaled by proportion and truncated. With
                                // proportion 0.5, neighbouring stamps fall on the same pixel, so
                                // strokes get thinner in pixels as the image shrinks.
                                canvasTexture2D.SetPixel((int)(k * proportion), (int)(j * proportion), lineColor);
                            }
                        }
                    }
                }
            }
            // Apply uploads the SetPixel changes to the texture. Without it the drawing would not
            // appear when the texture is rendered.
            canvasTexture2D.Apply();
        }
        return canvasTexture2D;
    }
    /// <summary>
    /// 获取板式位置大小
    /// </summary>
    /// <param name="mam"></param>
    /// <param name="bd"></param>
    /// <param name="componentType"></param>
    /// <returns></returns>
    public static Vector3 GetCPlateSize(ModelAttrModifier mam, ModelClass.BoardDirection bd, ModelClass.ComponentType componentType)
    {
        // Maps the modifier's zoom sizes into the plate's own width, height and thickness for its
        // orientation. For 横板, 顶板 and 底板, height comes from zoomThick and thickness from zoomHigh.
        // Side panels take width from zoomThick and thickness from zoomWidth. Example: 左侧板 with
        // width 18, height 2000 and thick 560 gives (560, 2000, 18). Cases not matched give a zero
        // vector.
        int w = 0;
        int h = 0;
        int thick = 0;
        switch (bd)
        {
            case ModelClass.BoardDirection.None:
                switch (componentType)
                {
                    case ModelClass.ComponentType.叉框:
                    case ModelClass.ComponentType.外框:
                    case ModelClass.ComponentType.外抽:
                        break;
                    case ModelClass.ComponentType.横板:
                        w = mam.zoomWidth;
                        h = mam.zoomThick;
                        thick = mam.zoomHigh;
                        break;
                    case ModelClass.ComponentType.竖板:
                        w = mam.zoomThick;
                        h = mam.zoomHigh;
                        thick = mam.zoomWidth;
                        break;
                    case ModelClass.ComponentType.平开门:
                    case ModelClass.ComponentType.移门:
                    case ModelClass.ComponentType.抽面:
                    case ModelClass.ComponentType.平竖:
                        w = mam.zoomWidth;
                        h = mam.zoomHigh;
                        thick = mam.zoomThick;
                        break;
                    case ModelClass.ComponentType.切角:
                        if (mam.diagonalType == ModelClass.DiagonalType.前后交叉)
                        {
                            w = mam.zoomThick;
                            h = mam.zoomHigh;
                            thick = mam.zoomWidth;
                        }
                        break;
                    default:
                        break;
                }
                break;
            case ModelClass.BoardDirection.顶板:
                w = mam.zoomWidth;
                h = mam.zoomThick;
                thick = mam.zoomHigh;
                break;
            case ModelClass.BoardDirection.底板:
                w = mam.zoomWidth;
                h = mam.zoomThick;
                thick = mam.zoomHigh;
                break;
            case ModelClass.BoardDirection.左侧板:
                w = mam.zoomThick;
                h = mam.zoomHigh;
                thick = mam.zoomWidth;
                break;
            case ModelClass.BoardDirection.右侧板:
                w = mam.zoomThick;
                h = mam.zoomHigh;
                thick = mam.zoomWidth;
                break;
            case ModelClass.BoardDirection.封板:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.背板:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.底脚板:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.前拉条:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.后拉条1:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.后拉条2:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            case ModelClass.BoardDirection.后底脚板:
                w = mam.zoomWidth;
                h = mam.zoomHigh;
                thick = mam.zoomThick;
                break;
            default:
                break;
        }
        return new Vector3(w, h, thick);
    }
    /// <summary>
    /// 中心旋转与中心偏移 
    /// </summary>
    /// <param name="backVertices"></param>
    /// <param name="angle"></param>
    /// <param name="axiss"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static Vector3[] RotateAngleAxisAndCenterOffset(Vector3[] backVertices, float angle, List<Vector3> axiss, Vector3 offset)
    {
        // vertices is the same array as backVertices, so the input is changed in place. Because of
        // that, each axis rotation acts on the previous result and they compose in list order
        // before the offset is added. Example: (1, 0, 0) with 90° about up and offset (0, 0, 1)
        // gives (0, 0, -1) and then (0, 0, 0).
        Vector3[] vertices = backVertices;
        for (int i = 0; i <= backVertices.Length - 1; i++)
        {
            if (axiss != null)
            {
                foreach (var item in axiss)
                {
                    vertices[i] = Quaternion.AngleAxis(angle, item) * backVertices[i];
                }
            }
            vertices[i] = backVertices[i] + offset;
        }
        return vertices;
    }
    /// <summary>
    /// 中心旋转与中心偏移 
    /// </summary>
    /// <param name="backVertices"></param>
    /// <param name="angle"></param>
    /// <param name="axis"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static Vector3[] RotateAngleAxisAndCenterOffset(Vector3[] backVertices, float angle, Vector3 axis, Vector3 offset)
    {
        // As in the list overload, the shared array carries the rotated vertex into the next line,
        // so the offset is added to the rotated value. The caller's array is changed in place.
        Vector3[] vertices = backVertices;
        for (int i = 0; i <= backVertices.Length - 1; i++)
        {
            vertices[i] = Quaternion.AngleAxis(angle, axis) * backVertices[i];
            vertices[i] = backVertices[i] + offset;
        }
        return vertices;
    }
    public static Vector3[] RotateAngleAxis(Vector3[] backVertices, float angle, Vector3 axis)
    {
        // The caller's array is rotated in place, and that same array is returned.
        Vector3[] vertices = backVertices;
        for (int i = 0; i <= backVertices.Length - 1; i++)
        {
            vertices[i] = Quaternion.AngleAxis(angle, axis) * backVertices[i];
        }
        return vertices;
    }
    public static Vector3[] CenterOffset(Vector3[] backVertices, Vector3 offset)
    {
        // The offset is added in place, and the caller's array is returned.
        Vector3[] vertices = backVertices;
        for (int i = 0; i <= backVertices.Length - 1; i++)
        {
            vertices[i] = backVertices[i] + offset;
        }
        return vertices;
    }

    /// <summary>  
    /// 改变物体图层  
    /// </summary>  
    /// <param name="trans"></param>  
    /// <param name="targetLayer"></param>  
    public static void ChangeLayer(Transform trans, string targetLayer)
    {
        //检查游戏物体目标图层现存与否  
        if (LayerMask.NameToLayer(targetLayer) == -1)
        {
            // A layer name not defined in the project is logged and nothing is changed. The check
            // repeats at every level, but only the top one can fail.
            Debug.Log("Layer中不存在,请手动添加LayerName");
            return;
        }
        // The node is set before its children, and the recursion goes depth-first, so the whole
        // subtree ends up on the same layer.
        trans.gameObject.layer = LayerMask.NameToLayer(targetLayer);

        //对当前节点的子节点中的递归调用此接口  
        foreach (Transform childT in trans)
        {
            ChangeLayer(childT, targetLayer);
        }
    }

    /// <summary>
    /// 是否添加月字线
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    static bool IsAddDoorSeam(ModelGroupCtl target)
    {
        // A seam is added only for 平开门 and 抽面; every other type returns false.
        if (target.componentType == ModelClass.ComponentType.平开门 || target.componentType == ModelClass.ComponentType.抽面)
        {
            return true;
        }
        return false;
    }
}
