/*
 * Turns the scene's ModelGroupCtl hierarchy into serializable ModelClass data and, for several
 * kinds of saved items, into BasicComponent records that are registered with ConfigDataManger and
 * written out as JSON. ConvertComponent is the core: it snapshots one group's position, rotation,
 * size, lights, animation state, child parts and material and component IDs, and it can recurse
 * into child groups. ColumnArkConvert and DoorComponentConvert build on it for a cabinet shell
 * with its parts and doors. FCLConvert combines a root frame, an optional room box, cabinets and
 * other parts into one list with merged ID sets. The BasicComponent builders share one sequence:
 * reuse the id and add time of an existing record or derive a negative id from the current
 * timestamp, set mode and the upload flag, register the record, then save the JSON to the record's
 * storage path.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using CommFun;
using Config;
using Scheme;
using UIClass;
using BelraDor;
using Debug = UnityEngine.Debug;
using Vector2 = UnityEngine.Vector2;

/// <summary>
/// A stateless set of static converters with no fields, so every result reflects the scene objects
/// as they are at the moment of the call.
/// </summary>
public class ModelConvertJson
{
    /// <summary>
    /// 转换成List<ComponentModel>类型
    /// </summary>
    /// <param name="modelGroups"></param>
    /// <param name="isFixedColor">是否勾选统一配色，为null则默认使用modelGroup.shareInfo</param>
    /// <returns></returns>
    public static List<ModelClass.ComponentModel> ConvertComponent(List<ModelGroupCtl> modelGroups,
        bool? isFixedColor = null) {
        // Entries for which the single-group overload returns null are left out, so the result can
        // be shorter than the input; in the shown code that overload returns null only for a null
        // group.
        List<ModelClass.ComponentModel> componentModels = new List<ModelClass.ComponentModel>();
        foreach (ModelGroupCtl modelGroupCtl in modelGroups) {
            // Children are never nested here because the second argument is false, so each group
            // yields one flat ComponentModel; isFixedColor is forwarded unchanged to every entry.
            ModelClass.ComponentModel item = ConvertComponent(modelGroupCtl, false, isFixedColor);
            if (item != null) {
                componentModels.Add(item);
            }
        }

        return componentModels;
    }

    /// <summary>
    /// 根据ModelGroupCtl转换成ComponentModel
    /// </summary>
    /// <param name="modelGroup"></param>
    /// <param name="containsChildModelGroupCtl">是否包含子ModelGroupCtl构建子components</param>
    /// <param name="isFixedColor">是否勾选统一配色，为null则默认使用modelGroup.shareInfo</param>
    /// <returns></returns>
    public static ModelClass.ComponentModel ConvertComponent(ModelGroupCtl modelGroup,
        bool containsChildModelGroupCtl = false, bool? isFixedColor = null) {
        // A null group yields null rather than an empty model, and the list overload relies on
        // this to skip entries.
        if (modelGroup == null) {
            return null;
        }

        ModelClass.ComponentModel componentModel = new ModelClass.ComponentModel();
        componentModel.name = modelGroup.name;
        // An explicit isFixedColor replaces the group's share info with a fresh ShareInfo, and
        // isFixedColor is the only field set on it here. With null, the group's own shareInfo
        // value is assigned as it is.
        if (isFixedColor != null) {
            componentModel.shareInfo = new ModelClass.ShareInfo();
            componentModel.shareInfo.isFixedColor = isFixedColor.Value;
        }
        else {
            componentModel.shareInfo = modelGroup.shareInfo;
        }
        // Deformation and color-scheme data are taken over from the group without change.
        componentModel.deformed = modelGroup.deformed;
        componentModel.blendent = modelGroup.blendent;
        componentModel.rootIsOne = true;
        componentModel.isLock = modelGroup.isLock;
        componentModel.groupID = modelGroup.groupID;
        componentModel.groupBCID = modelGroup.groupBCID;
        componentModel.isGroupRoot = modelGroup.isGroupRoot;
        // Light data comes from a LightEffectBase on the same GameObject. The color is stored
        // twice, as colorLight and inside the light record, together with intensity, range and the
        // GetLightData result. Without that component all three light fields are null.
        LightEffectBase lit = modelGroup.gameObject.GetComponent<LightEffectBase>();
        if (lit != null) {
            componentModel.colorLight = CommFun.CommColor.ColorToString(lit.curColor);
            componentModel.light = new ModelClass.LightZALREREN(CommFun.CommColor.ColorToString(lit.curColor),
                lit.curIntensity, lit.curRange);
            componentModel.lights = lit.GetLightData();
        }
        else {
            componentModel.colorLight = null;
            componentModel.light = null;
            componentModel.lights = null;
        }

        // componentID is a decimal string only for positive IDs, and zero or negative IDs become
        // null; for example 1024 gives "1024" and -5 gives null. ColumnArkConvert later parses
        // this string back into a long, so a non-null value is always numeric.
        if (modelGroup.componentId > 0) {
            componentModel.componentID = modelGroup.componentId + "";
        }
        else {
            componentModel.componentID = null;
        }

        // path records the parent group's name only when the direct parent group has the 方向 type;
        // every other parent, and no parent, leaves it null.
        if (modelGroup.parentModelGroupCtl != null &&
            modelGroup.parentModelGroupCtl.componentType == ModelClass.ComponentType.方向) {
            componentModel.path = modelGroup.parentModelGroupCtl.name;
        }
        else {
            componentModel.path = null;
        }

        // Size fields are copied unscaled, in the units that the pivot offsets below multiply by
        // 0.001.
        componentModel.zoomWidth = modelGroup.zoomWidth;
        componentModel.zoomHigh = modelGroup.zoomHigh;
        componentModel.zoomThick = modelGroup.zoomThick;

        // Positions are exported multiplied by 1000, so one scene unit becomes 1000 stored units.
        // Under an Axis or 脚链 parent, a component type that the switch below does not list keeps
        // Vector3.zero.
        Vector3 pos = Vector3.zero;

        // A group under a transform named Axis or 脚链 is positioned relative to that pivot, so each
        // door type below recovers its exported position in its own way. This branch reads
        // parentModelGroupCtl without a null check, so it expects such a group to always have a
        // parent group.
        if (modelGroup.thisTran.parent.name == "Axis" || modelGroup.thisTran.parent.name == "脚链") {
            ModelClass.ComponentType modelGroupType = modelGroup.parentModelGroupCtl.componentType;
            switch (modelGroupType) {
                case ModelClass.ComponentType.平开门:
                    // Only LeftOrRight and UpOrDown are handled; any other opening direction
                    // leaves pos at zero.
                    switch (modelGroup.parentModelGroupCtl.openDoorDirection) {
                        case DoorDirection.LeftOrRight:

                            // The world position is shifted back along the door's right axis by
                            // half the parent's width times its mirror sign, with 0.001 converting
                            // zoomWidth into scene units. The shifted point is then taken into the
                            // pivot's local space. Example: zoomWidth 600 and mirrorXValue 1 give
                            // a shift of 0.3 units along -right, and the local result is scaled by
                            // 1000.
                            pos = modelGroup.thisTran.parent
                                      .InverseTransformPoint(modelGroup.thisTran.position -
                                                             modelGroup.thisTran.right *
                                                             modelGroup.parentModelGroupCtl.mirrorXValue *
                                                             modelGroup.parentModelGroupCtl.zoomWidth * 0.5f * 0.001f) *
                                  1000;
                            break;
                        case DoorDirection.UpOrDown:
                            // Up/down doors shift along the pivot's own up axis and add the offset
                            // instead of subtracting it. Example: zoomHigh 400 and mirrorYValue -1
                            // give a shift of 0.2 units along -up, which is then made local and
                            // scaled by 1000.
                            pos = modelGroup.thisTran.parent
                                      .InverseTransformPoint(modelGroup.thisTran.position +
                                                             modelGroup.thisTran.parent.up *
                                                             modelGroup.parentModelGroupCtl.mirrorYValue *
                                                             modelGroup.parentModelGroupCtl.zoomHigh * 0.5f * 0.001f) *
                                  1000;
                            break;
                    }

                    break;
                // Sliding doors, sliding frames and both drawer types use GetLocalPositon even
                // under a pivot, in the same 1000-scaled units as the default branch.
                case ModelClass.ComponentType.移门框:
                case ModelClass.ComponentType.移门:
                    pos = modelGroup.GetLocalPositon() * 1000;
                    break;
                case ModelClass.ComponentType.外抽:
                case ModelClass.ComponentType.内抽:
                    pos = modelGroup.GetLocalPositon() * 1000;
                    break;
                case ModelClass.ComponentType.套装门:
                    // Suit doors take targetDefaultPos from a DoorWindowAnimCtl on the parent
                    // whose target is this group. The first match wins, because the inner break
                    // leaves the foreach. Without a match pos stays zero.
                    DoorWindowAnimCtl[] doorAnims =
                        modelGroup.parentModelGroupCtl.gameObject.GetComponents<DoorWindowAnimCtl>();
                    foreach (DoorWindowAnimCtl doorAnim in doorAnims) {
                        if (doorAnim.target == modelGroup) {
                            pos = doorAnim.targetDefaultPos * 1000;
                            break;
                        }
                    }

                    break;
            }
        }
        else {
            // Every group not hanging under such a pivot is exported from GetLocalPositon, scaled
            // by 1000.
            pos = modelGroup.GetLocalPositon() * 1000;
        }
        // anim is created when either an OpenAnimationBase or an Animator is present.
        // OpenAnimationBase state takes priority. An Animator contributes only its Play bool, and
        // only when it declares parameters; otherwise anim keeps default values. With neither
        // present, anim is not assigned here.
        OpenAnimationBase opencMon = modelGroup.GetComponent<OpenAnimationBase>();
        if (opencMon != null || modelGroup.animator != null) {
            componentModel.anim = new ModelClass.AnimationZALREREN();
            if (opencMon != null) {
                componentModel.anim.open = opencMon.isOpen;
                componentModel.anim.pro = opencMon.pro;
                componentModel.anim.maxAngle = opencMon.maxAngle;
            }
            else if (modelGroup.animator != null && modelGroup.animator.parameters.Length > 0) {
                componentModel.anim.open = modelGroup.animator.GetBool("Play");
            }
        }

        // pos is stored only after the switch, so every branch reaches this point, including the
        // ones that leave pos at zero.
        componentModel.SetPos(pos);
        // Local Euler angles are rounded to whole degrees. Unity reports them in the 0–360 range,
        // so 89.9996 becomes 90 and 359.7 becomes 360 rather than 0.
        Vector3 eulerAngle = modelGroup.transform.localEulerAngles;
        componentModel.localR_x = Mathf.RoundToInt(eulerAngle.x);
        componentModel.localR_y = Mathf.RoundToInt(eulerAngle.y);
        componentModel.localR_z = Mathf.RoundToInt(eulerAngle.z);
        // Mirror factors are rounded to integers, so a mirrorXValue of -0.9999 is stored as -1.
        componentModel.mirror_x = Mathf.RoundToInt(modelGroup.mirrorXValue);
        componentModel.mirror_y = Mathf.RoundToInt(modelGroup.mirrorYValue);
        componentModel.Space_Left = modelGroup.space_Left;
        componentModel.Space_CenterX = modelGroup.space_CenterX;
        componentModel.Space_Right = modelGroup.space_Right;
        componentModel.Space_Back = modelGroup.space_Back;
        componentModel.Space_CenterZ = modelGroup.space_CenterZ;
        componentModel.Space_Front = modelGroup.space_Front;
        componentModel.Space_Up = modelGroup.space_Up;
        componentModel.Space_CenterY = modelGroup.space_CenterY;
        componentModel.Space_Down = modelGroup.space_Down;
        // Corner widths are written only when both neighbour groups are set. The right neighbour
        // is tested through UnityEngine.Object's implicit bool, which also treats a destroyed
        // object as absent. Otherwise leftCorner and rightCorner keep their defaults.
        if (modelGroup.leftModelGroupCtl != null && modelGroup.rightModelGroupCtl) {
            componentModel.leftCorner = modelGroup.GetLeftCornerWidth();
            componentModel.rightCorner = modelGroup.GetRightCornerWidth();
        }

        // The MTransform is passed through DeepCopyJson only while useMTransform is on; otherwise
        // mTrans is null.
        componentModel.mTrans = modelGroup.useMTransform
            ? CommFun.CommFuns.DeepCopyJson<ModelClass.MTransform>(modelGroup.MTransform)
            : null;
        // openDoorDirection is stored as its integer enum value, so the same enum decodes it when
        // the data is read back.
        componentModel.direction = (int)modelGroup.openDoorDirection;
        //模型基础数据
        componentModel.modelBases = new List<ModelClass.ModelBaseData>();
        // modelBases and textureIDs start fresh on every call, so IDs that child parts add below
        // accumulate only into this component.
        componentModel.textureIDs = new List<long>();
        //将“自身的”ModelGroupCtl的子类MGC和MAM转换到“父类的ComponentModel”（componentModel）中
        foreach (ModelGroupCtl childMGC in modelGroup.childMGCs) {
            // Null entries in childMGCs are skipped, so a missing or destroyed child group
            // contributes no ModelBaseData.
            if (childMGC == null) {
                continue;
            }

            ModelClass.ModelBaseData modelBaseData = new ModelClass.ModelBaseData();
            // Each part is keyed by its path below this group, from GetPathStruct, plus its own
            // name. Example: child C under B under A under this group gives "A/B/C", and a direct
            // child gives just "C". Transforms named Axis or 脚链 are left out of the path.
            string path = GetPathStruct(childMGC.thisTran, modelGroup.thisTran, null, false);
            if (string.IsNullOrEmpty(path)) {
                modelBaseData.name = childMGC.name;
            }
            else {
                modelBaseData.name = path + "/" + childMGC.name;
            }

            // Child groups contribute only visibility and the nine space values; they add no
            // texture or component IDs in this loop.
            modelBaseData.isEnable = childMGC.isShow;
            // 衣柜专用 左 右 上 下 前 后 预留 缩进 值 记录
            modelBaseData.Space_Left = childMGC.space_Left;
            modelBaseData.Space_CenterX = childMGC.space_CenterX;
            modelBaseData.Space_Right = childMGC.space_Right;
            modelBaseData.Space_Back = childMGC.space_Back;
            modelBaseData.Space_CenterZ = childMGC.space_CenterZ;
            modelBaseData.Space_Front = childMGC.space_Front;
            modelBaseData.Space_Up = childMGC.space_Up;
            modelBaseData.Space_CenterY = childMGC.space_CenterY;
            modelBaseData.Space_Down = childMGC.space_Down;
            componentModel.modelBases.Add(modelBaseData);
        }

        foreach (ModelAttrModifier childMAM in modelGroup.childMAMs) {
            if (childMAM == null) {
                continue;
            }

            ModelClass.ModelBaseData modelBaseData = new ModelClass.ModelBaseData();
            string path = GetPathStruct(childMAM.thisTran, modelGroup.thisTran, null, false);
            if (string.IsNullOrEmpty(path)) {
                modelBaseData.name = childMAM.name;
            }
            else {
                modelBaseData.name = path + "/" + childMAM.name;
            }

            // Modifiers carry texture, visibility, space, thickness, width, angle, UV and JSON
            // data. Unlike child groups they record no centre space values.
            modelBaseData.textureID = childMAM.TextrueID;
            modelBaseData.isEnable = childMAM.isShow;
            modelBaseData.colorSameDoor = childMAM.colorSameDoor;
            // 衣柜专用 左 右 上 下 前 后 预留高度值 拉直值 记录
            modelBaseData.Space_Left = childMAM.space_Left;
            modelBaseData.Space_Right = childMAM.space_Right;
            modelBaseData.Space_Up = childMAM.space_Up;
            modelBaseData.Space_Down = childMAM.space_Down;
            modelBaseData.Space_Front = childMAM.space_Front;
            modelBaseData.Space_Back = childMAM.space_Back;
            modelBaseData.Thickness = childMAM.Thickness;
            modelBaseData.Widthness = childMAM.Widthness;
            modelBaseData.DegreeValue = childMAM.degreeValue;
            modelBaseData.UV_ZoomX = childMAM.UV_ZoomX;
            modelBaseData.UV_ZoomY = childMAM.UV_ZoomY;
            modelBaseData.UV_Offset = childMAM.UV_Offset;
            modelBaseData.jsonData = childMAM.jsonData;
            modelBaseData.jsonData_CSP = childMAM.jsonData_CSpellPlate;
            // 材料id
            childMAM.GetTextureIDs(ref componentModel.textureIDs);
            // 构件id
            childMAM.GetComponentIDs(ref componentModel.componentIDs);
            // 背包材料名称
            modelBaseData.materialName = childMAM.MaterName;

            // Just above, the modifier received the component-wide textureIDs and componentIDs
            // lists by ref. Its IDs are therefore gathered at component level rather than per
            // part.
            componentModel.modelBases.Add(modelBaseData);
        }

        //是否包含子ModelGroupCtl构建子components
        if (containsChildModelGroupCtl) {
            // Only child groups with a nonzero componentId whose parentModelGroupCtl is exactly
            // this group become nested components. Deeper groups are reached through the recursive
            // call, which passes the same flag, so the whole subtree nests level by level.
            List<ModelGroupCtl> childMGCs = modelGroup.GetChildsComponent<ModelGroupCtl>(true, true);
            componentModel.components = new List<ModelClass.ComponentModel>();
            // Groups listed in the doors of the shell returned by GetCoumnArk are left out of the
            // nested components. A null shell keeps every qualifying child.
            ModelGroupCtl shell = modelGroup.GetCoumnArk();
            foreach (ModelGroupCtl model in childMGCs) {
                if (model.componentId != 0 && model.parentModelGroupCtl == modelGroup) {
                    if (shell == null || !shell.doors.Contains(model)) {
                        componentModel.components.Add(ConvertComponent(model, containsChildModelGroupCtl, isFixedColor));
                    }
                }
            }
        }

        // These calls come last, after all parts and nested components are built, so the
        // component-level ID collection runs on the finished model.
        componentModel.GetTextureIDs(ref componentModel.textureIDs);
        componentModel.GetComponentIDs(ref componentModel.componentIDs);
        return componentModel;
    }

    /// <summary>
    /// 转换为RectTransfromData
    /// </summary>
    /// <param name="agc"></param>
    /// <returns></returns>
    public static RectTransfromData GetRectTransfromData(ModelGroupCtl agc)
    {
        // Only SetPos and SetSize are applied here, fed from the group's GetLP and GetSize.
        RectTransfromData rectTransfromData = new RectTransfromData();
        rectTransfromData.SetPos(agc.GetLP);

        rectTransfromData.SetSize(agc.GetSize);

        return rectTransfromData;
    }

    /// <summary>
    /// Captures the layout of a RectTransform: anchored 3D position, sizeDelta as Width and Height,
    /// anchors, pivot, local Euler rotation and local scale. SetRectTransfromData applies the same
    /// fields back.
    /// </summary>
    public static RectTransfromData GetRectTransfromData(RectTransform rect)
    {
        RectTransfromData rectTransfromData = new RectTransfromData();

        rectTransfromData.PosX = rect.anchoredPosition3D.x;
        rectTransfromData.PosY = rect.anchoredPosition3D.y;
        rectTransfromData.PosZ = rect.anchoredPosition3D.z;
        rectTransfromData.Width = rect.sizeDelta.x;
        rectTransfromData.Height = rect.sizeDelta.y;
        rectTransfromData.AnchorsMinX = rect.anchorMin.x;
        rectTransfromData.AnchorsMinY = rect.anchorMin.y;
        rectTransfromData.AnchorsMaxX = rect.anchorMax.x;
        rectTransfromData.AnchorsMaxY = rect.anchorMax.y;
        rectTransfromData.PivotX = rect.pivot.x;
        rectTransfromData.PivotY = rect.pivot.y;
        rectTransfromData.RotationX = rect.localEulerAngles.x;
        rectTransfromData.RotationY = rect.localEulerAngles.y;
        rectTransfromData.RotationZ = rect.localEulerAngles.z;
        rectTransfromData.ScaleX = rect.localScale.x;
        rectTransfromData.ScaleY = rect.localScale.y;
        rectTransfromData.ScaleZ = rect.localScale.z;
        return rectTransfromData;
    }

    /// <summary>
    /// Restores a RectTransform from RectTransfromData. zoomSize can scale the stored size and
    /// _pointScale can scale the stored position. When _pointScale is omitted, the position uses
    /// the same factor as the size; with neither, both factors are 1.
    /// </summary>
    public static void SetRectTransfromData(RectTransform rect, RectTransfromData data, Vector3? zoomSize = null,
        Vector3? _pointScale = null)
    {
        Vector3 zoom = Vector3.one;
        if (zoomSize != null)
        {
            zoom = zoomSize.Value;
        }

        Vector3 pointScale = Vector3.one;
        if (_pointScale != null)
        {
            pointScale = _pointScale.Value;
        }
        else
        {
            // Example: Width 100, PosX 50 and zoomSize (2,1,1) with no point scale give
            // sizeDelta.x 200 and anchoredPosition x 100.
            pointScale = zoom;
        }

        // Scale and rotation are restored exactly as stored; the zoom factors touch only sizeDelta
        // and the anchored position.
        rect.localScale = new Vector3(data.ScaleX, data.ScaleY, data.ScaleZ);
        rect.localEulerAngles = new Vector3(data.RotationX, data.RotationY, data.RotationZ);
        rect.pivot = new Vector2(data.PivotX, data.PivotY);
        rect.anchorMin = new Vector2(data.AnchorsMinX, data.AnchorsMinY);
        rect.anchorMax = new Vector2(data.AnchorsMaxX, data.AnchorsMaxY);
        rect.sizeDelta = new Vector2(data.Width * zoom.x, data.Height * zoom.y);
        rect.anchoredPosition3D = new Vector3(data.PosX * pointScale.x, data.PosY * pointScale.y, data.PosZ * pointScale.z);
    }

    /// <summary>
    /// 构件调配数据清单FCL转换
    /// </summary>
    /// <param name="mgcRoot"></param>
    /// <param name="roomBox"></param>
    /// <param name="containInactive"></param>
    /// <param name="eliminateMGCs">剔除掉的卡栅构件（如：狗笼的不定位柜体卡栅）</param>
    /// <returns></returns>
    public static ModelClass.FCL FCLConvert(ModelGroupCtl mgcRoot, ModelGroupCtl roomBox = null,
        bool containInactive = true, List<ModelGroupCtl> eliminateMGCs = null)
    {
        // A null root yields null instead of an empty list.
        if (mgcRoot == null)
        {
            return null;
        }

        ModelClass.FCL fclCopy = new ModelClass.FCL();
        // version is always 2 here. All three collections start empty so that the merges below can
        // call Contains on them.
        fclCopy.version = 2;
        fclCopy.componentIDs = new List<long>();
        fclCopy.textureIDs = new List<long>();
        fclCopy.fCLSides = new List<ModelClass.FCLSide>();
        // The optional room box goes through ColumnArkConvert with isWall set. Its IDs are merged
        // first, skipping duplicates and any value that is zero or negative.
        if (roomBox != null)
        {
            fclCopy.roomBox = ColumnArkConvert(roomBox, true);
            foreach (var textureid in fclCopy.roomBox.textureIDs)
            {
                if (!fclCopy.textureIDs.Contains(textureid) && textureid > 0)
                {
                    fclCopy.textureIDs.Add(textureid);
                }
            }

            foreach (var componentid in fclCopy.roomBox.componentIDs)
            {
                if (!fclCopy.componentIDs.Contains(componentid) && componentid > 0)
                {
                    fclCopy.componentIDs.Add(componentid);
                }
            }
        }

        // The root becomes the frame without nested children. mgcRoot was already checked for
        // null, and ConvertComponent returns null only for a null group, so frame is always
        // present here.
        var frame = ConvertComponent(mgcRoot);

        if (frame != null)
        {
            foreach (var textureid in frame.textureIDs)
            {
                if (!fclCopy.textureIDs.Contains(textureid) && textureid > 0)
                {
                    fclCopy.textureIDs.Add(textureid);
                }
            }

            foreach (var componentid in frame.componentIDs)
            {
                if (!fclCopy.componentIDs.Contains(componentid) && componentid > 0)
                {
                    fclCopy.componentIDs.Add(componentid);
                }
            }
        }

        UIDesignBase designView = new UIDesignBase();
        designView.RectTransfromData = FCLComm.ComponentModelConvertRectTransfromData(frame);
        designView.name = mgcRoot.name + "";

        List<ModelClass.ColumnArk> columnArks = new List<ModelClass.ColumnArk>();
        List<UIDesignBase> uIDesignBases = new List<UIDesignBase>();
        List<ModelClass.ComponentModel> otherComponents = new List<ModelClass.ComponentModel>();

        //遍历外框
        List<ModelGroupCtl> kazhaList = new List<ModelGroupCtl>();
        //遍历其他构建
        List<ModelGroupCtl> otherList = new List<ModelGroupCtl>();
        // Only the root's child groups are scanned, with containInactive passed to
        // GetChildsComponent. Zero-ID groups and groups listed in eliminateMGCs are dropped. 外框
        // groups become cabinets, and every other type goes to the other-components list.
        foreach (ModelGroupCtl modelGroupCtl in mgcRoot.GetChildsComponent<ModelGroupCtl>(false, containInactive))
        {
            //构建ID==0不导出
            if (modelGroupCtl.componentId == 0)
            {
                continue;
            }

            //如果是剔除物体
            if (eliminateMGCs != null && eliminateMGCs.Contains(modelGroupCtl))
            {
                continue;
            }

            if (modelGroupCtl.componentType == ModelClass.ComponentType.外框)
            {
                kazhaList.Add(modelGroupCtl);
            }
            else if (modelGroupCtl.componentType != ModelClass.ComponentType.外框)
            {
                otherList.Add(modelGroupCtl);
            }
        }

        //配置可收集多个ColumnArk
        for (int i = 0; i < kazhaList.Count; i++)
        {
            // Each frame group becomes a full ColumnArk whose own ID lists already cover its
            // shell, parts and doors. The merges into the list-wide sets here skip duplicates but,
            // unlike the room-box and frame merges, keep zero and negative IDs.
            ModelClass.ColumnArk columnArk = ColumnArkConvert(kazhaList[i]);
            foreach (var textureid in columnArk.textureIDs)
            {
                if (!fclCopy.textureIDs.Contains((textureid)))
                {
                    fclCopy.textureIDs.Add(textureid);
                }
            }

            //门扇材料及构件
            if (columnArk.doors.Count > 0)
            {
                foreach (ModelClass.DoorComponent door in columnArk.doors)
                {
                    foreach (var textureid in door.textureIDs)
                    {
                        if (!fclCopy.textureIDs.Contains(textureid))
                        {
                            fclCopy.textureIDs.Add(textureid);
                        }
                    }
                }
            }

            foreach (var componentid in columnArk.componentIDs)
            {
                if (!fclCopy.componentIDs.Contains(componentid))
                {
                    fclCopy.componentIDs.Add(componentid);
                }
            }

            //门扇构件
            if (columnArk.doors.Count > 0)
            {
                foreach (ModelClass.DoorComponent door in columnArk.doors)
                {
                    foreach (var componentid in door.componentIDs)
                    {
                        if (!fclCopy.componentIDs.Contains(componentid))
                        {
                            fclCopy.componentIDs.Add(componentid);
                        }
                    }
                }
            }

            columnArks.Add(columnArk);
        }

        //配置其他构件
        for (int i = 0; i < otherList.Count; i++)
        {
            // A negative componentId passes the earlier nonzero test but is excluded here, so such
            // groups are neither exported nor merged.
            if (otherList[i].componentId > 0)
            {
                ModelClass.ComponentModel componentModel = ConvertComponent(otherList[i]);
                foreach (var textureid in componentModel.textureIDs)
                {
                    if (!fclCopy.textureIDs.Contains(textureid) && textureid > 0)
                    {
                        fclCopy.textureIDs.Add(textureid);
                    }
                }

                foreach (var componentid in componentModel.componentIDs)
                {
                    if (!fclCopy.componentIDs.Contains(componentid) && componentid > 0)
                    {
                        fclCopy.componentIDs.Add(componentid);
                    }
                }

                otherComponents.Add(componentModel);
            }
        }

        // frames holds the single root component; otherComponents and columnArks keep the order of
        // the child scan.
        fclCopy.frames = frame;
        fclCopy.uiDesignBase = uIDesignBases;
        fclCopy.columnArks = columnArks;
        fclCopy.otherComponents = otherComponents;
        return fclCopy;
    }

    /// <summary>
    /// 构建编辑ModelEdit对象，根据type决定如何构建 type：8==> 行业，9==> 木门，其他==>家装。
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="type"></param>
    /// <param name="containsChildModelGroupCtl"></param>
    /// <param name="isFixedColor"></param>
    /// <returns></returns>
    public static ModelClass.ModelEdit ConvertModelEdit(ModelGroupCtl mgc, int type = 7, bool containsChildModelGroupCtl = false, bool? isFixedColor = null)
    {
        // Wraps one converted component, optionally with its nested child components, into a
        // ModelEdit of the given type. The ID lists are appended with AddRange without removing
        // duplicates, so they mirror the component's own lists.
        ModelClass.ModelEdit modelEdit = new ModelClass.ModelEdit()
        {
            type = type,
        };
        var columnArk = ConvertComponent(mgc, containsChildModelGroupCtl, isFixedColor);
        modelEdit.componentModels.Add(columnArk);
        modelEdit.componentIDs.AddRange(columnArk.componentIDs);
        modelEdit.textureIDs.AddRange(columnArk.textureIDs);
        return modelEdit;
    }

    /// <summary>
    /// 木门数据转换成BasicComponent
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="columnArkConfig"></param>
    /// <param name="columnArkName"></param>
    /// <param name="catalogue"></param>
    /// <param name="isFixedColor"></param>
    /// <returns></returns>
    public static BelraDor.BasicComponent WoodDoorConvert(ModelGroupCtl mgc, BelraDor.BasicComponent columnArkConfig,
        string columnArkName, Config.Catalogue catalogue = null, bool? isFixedColor = null)
    {
        // Wood doors are always converted as type 9 with nested child components, so the saved
        // JSON holds the whole door subtree.
        ModelClass.ModelEdit modelEdit = ConvertModelEdit(mgc, type: 9, containsChildModelGroupCtl: true, isFixedColor);
        string modelEditJson = ZalreRen.JsonHelper.ConvertJson(modelEdit);
        Debug.Log(modelEditJson);
        long seek;
        long WoodDoorId = 0;
        long update_time = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        // An existing record keeps its id and add_time; a new one gets a negative id from the
        // current timestamp. Example: timestamp 123456 gives id -123456 and paths
        // Component/-123456_Thumbnail.png and Component/-123456_Path.json. update_time is always
        // the new timestamp.
        if (columnArkConfig != null) {
            seek = columnArkConfig.add_time;
            WoodDoorId = columnArkConfig.id;
        }
        else {
            seek = update_time;
            WoodDoorId = -update_time;
        }

        BasicComponent newComponet = new BasicComponent();
        newComponet.dependency = new List<long>();
        // dependency lists component IDs first and then texture IDs, in the order they were
        // collected.
        newComponet.dependency.AddRange(modelEdit.componentIDs);
        newComponet.dependency.AddRange(modelEdit.textureIDs);
        newComponet.owner = true;
        newComponet.id = WoodDoorId;
        newComponet.name = columnArkName;
        newComponet.update_time = update_time;
        newComponet.add_time = seek;
        newComponet.thumbnail = "Component/" + WoodDoorId + "_Thumbnail.png";
        newComponet.storage_path =
            "Component/" + WoodDoorId + "_Path.json";
        newComponet.cid = catalogue.id;
        // mode comes from the existing record, and mode 1 also sets isNeedUp. New records get mode
        // -1.
        if (columnArkConfig != null) {
            newComponet.mode = columnArkConfig.mode;
            newComponet.packet_id = columnArkConfig.packet_id;
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
        }
        else {
            newComponet.mode = -1;
        }

        // The record is registered first, and then the JSON is written to the file path derived
        // from its storage_path.
        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), modelEditJson);
        return newComponet;
    }

    /// <summary>
    /// 行业项目： modelEdit转换成BasicComponent
    /// 先注意只是行业项目
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="_config"></param>
    /// <param name="modelInfo"></param>
    /// <param name="catalogue"></param>
    /// <param name="type"></param>
    /// <param name="containsChildModelGroupCtl"></param>
    /// <returns></returns>
    public static BasicComponent ModelEditConvert(ModelGroupCtl mgc, BasicComponent _config, ModelEditInfo modelInfo,
        Catalogue catalogue = null, int type = 7, bool containsChildModelGroupCtl = false)
    {
        ModelClass.ModelEdit modelEdit = ConvertModelEdit(mgc, type, containsChildModelGroupCtl);
        string modelEditJson = ZalreRen.JsonHelper.ConvertJson(modelEdit);
        // The timestamp is formatted and parsed back, which yields the same long value.
        long timeStamp = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
        BasicComponent newComponet = new BasicComponent();
        // This builder starts from DeepCopyJson of _config. Fields not set below therefore carry
        // over from the existing record.
        if (_config != null) {
            newComponet = CommFun.CommFuns.DeepCopyJson<BasicComponent>(_config);
        }

        //如果分类不为空，才在本地记录分类ID
        if (catalogue != null) {
            newComponet.cid = catalogue.id;
        }

        if (modelInfo != null) {
            newComponet.name = modelInfo.name;
            newComponet.remark = modelInfo.remark;
        }

        newComponet.update_time = timeStamp;
        // A storage_path containing ".json" is treated as an existing record: it keeps its id,
        // add_time and mode, and mode 1 sets isNeedUp. Any other path makes a new local record
        // with id -timeStamp, add_time timeStamp and mode -1.
        if (newComponet.storage_path.Contains(".json")) {
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
        }
        else {
            newComponet.id = -timeStamp;
            newComponet.add_time = timeStamp;
            newComponet.mode = -1;
        }

        // Paths are rebuilt from the final id in both cases, so a reused record keeps its file
        // names and a new one gets names from its negative id.
        newComponet.thumbnail = "Component/" + newComponet.id + "_Thumbnail.png";
        newComponet.storage_path =
            "Component/" + newComponet.id + "_Path.json";
        newComponet.dependency = new List<long>();
        newComponet.dependency.AddRange(modelEdit.componentIDs);
        newComponet.dependency.AddRange(modelEdit.textureIDs);
        newComponet.owner = true;
        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), modelEditJson);
        return newComponet;
    }


    /// <summary>
    /// FCL转换成BasicComponent
    /// </summary>
    /// <param name="root"></param>
    /// <param name="containInactive"></param>
    /// <param name="fclCatalogue"></param>
    /// <param name="clientInfo"></param>
    /// <param name="_fclConfig"></param>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public static BasicComponent FCLConvert(ModelGroupCtl root, bool containInactive, Catalogue fclCatalogue,
        ProjectInfo clientInfo = null, BasicComponent _fclConfig = null, ModelGroupCtl mgc = null)
    {
   
        // mgc is passed as the room box of the list overload, so it is exported as the list's
        // roomBox.
        ModelClass.FCL fcl = FCLConvert(root, mgc, containInactive);

        string fclJson = ZalreRen.JsonHelper.ConvertJson(fcl);

        long seek;
        long fclId = 0;
        long timeStamp = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
        long ctegoryId = 0;
        string name = "";
        // An existing list keeps its id, add_time, name and catalogue id. A new one takes the
        // project name from clientInfo and the id of fclCatalogue, so both arguments must be
        // supplied when _fclConfig is null.
        if (_fclConfig != null) {
            seek = _fclConfig.add_time;
            fclId = _fclConfig.id;
            name = _fclConfig.name;
            ctegoryId = _fclConfig.cid;
        }
        else {
            seek = timeStamp;
            fclId = -timeStamp;
            name = clientInfo.projectName;
            ctegoryId = fclCatalogue.id;
        }

        BasicComponent newComponet = new BasicComponent();
        newComponet.id = fclId;
        newComponet.name = name;
        // 方案清单 长宽高赋值添加
        newComponet.width = fcl.frames.zoomWidth;
        newComponet.height = fcl.frames.zoomHigh;
        newComponet.depth = fcl.frames.zoomThick;
        newComponet.update_time = timeStamp;
        newComponet.dependency = new List<long>();
        newComponet.dependency.AddRange(fcl.componentIDs);
        newComponet.dependency.AddRange((fcl.textureIDs));
        if (_fclConfig != null) {
            newComponet.mode = _fclConfig.mode;
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
            newComponet.packet_id = _fclConfig.packet_id;
            // Tags built from the root's child groups and the catalogue's tags are written onto
            // _fclConfig itself, which changes the caller's record. They reach the new record only
            // through the owner branch below.
            List<string> tags = FCLComm.GetArkTags(root.GetChildsComponent<ModelGroupCtl>(false, true), fclCatalogue.GetTags());
            _fclConfig.labels = tags;
        }
        else {
            newComponet.mode = -1;
        }

        newComponet.thumbnail = "Component/" + fclId + "_Thumbnail.png";
        newComponet.storage_path = "Component/" + fclId + "_Path.json";
        newComponet.add_time = seek;
        newComponet.cid = ctegoryId;
        // Customer data carries over only from an owned existing record. clientInfo is applied
        // after it and, whenever given, overrides phone, address, install date, customer, labels
        // and remark.
        if (_fclConfig != null && _fclConfig.owner) {
            newComponet.customer_name = _fclConfig.customer_name;
            newComponet.customer_id = _fclConfig.customer_id;
            newComponet.phone = _fclConfig.phone;
            newComponet.address = _fclConfig.address;
            newComponet.labels = _fclConfig.labels;
            newComponet.install_date = _fclConfig.install_date;
        }

        if (clientInfo != null) {
            newComponet.phone = clientInfo.customer.phone;
            newComponet.address = clientInfo.customer.address;
            newComponet.install_date = clientInfo.deliveryTime;
            newComponet.customer_id = clientInfo.customer.id;
            newComponet.customer_name = clientInfo.customer.name;
            newComponet.labels = clientInfo.lables;
            newComponet.remark = clientInfo.remark;
        }

        newComponet.owner = true;
        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), fclJson);
        return newComponet;
    }

    /// <summary>
    /// Builds a DoorComponent from three parts. The first is the door group itself, converted
    /// without nested children. The second is its path relative to _parent, which is empty when
    /// _parent is null. The third is every direct child group with a nonzero componentId, converted
    /// with its full subtree. ID lists are merged with duplicates removed, and zero or negative
    /// values are included.
    /// </summary>
    public static ModelClass.DoorComponent DoorComponentConvert(ModelGroupCtl modelGroup, Transform _parent,
        bool ContainingChild = false, bool? isFixedColor = null)
    {
        ModelClass.DoorComponent doorComponent = new ModelClass.DoorComponent();
        doorComponent.doorName = modelGroup.ComponentName;
        doorComponent.componentIDs = new List<long>();
        doorComponent.textureIDs = new List<long>();
        doorComponent.path = GetPathStruct(modelGroup.thisTran, _parent);
        doorComponent.doorComponent = ConvertComponent(modelGroup, false, isFixedColor);
        doorComponent.rootIsOne = true;
        foreach (var textureId in doorComponent.doorComponent.textureIDs)
        {
            if (!doorComponent.textureIDs.Contains(textureId))
            {
                doorComponent.textureIDs.Add(textureId);
            }
        }

        foreach (var componentId in doorComponent.doorComponent.componentIDs)
        {
            if (!doorComponent.componentIDs.Contains(componentId))
            {
                doorComponent.componentIDs.Add(componentId);
            }
        }

        doorComponent.components = new List<ModelClass.ComponentModel>();

        List<ModelGroupCtl> childMGCs = modelGroup.GetChildsComponent<ModelGroupCtl>(true, true);
        for (int i = 0; i < childMGCs.Count; i++)
        {
            // Null entries, zero IDs and groups whose parent group is not this door are skipped.
            // Deeper groups are reached through the recursive conversion, which nests children.
            if (childMGCs[i] != null && childMGCs[i].componentId != 0 && childMGCs[i].parentModelGroupCtl == modelGroup)
            {
                ModelClass.ComponentModel componentModel = ConvertComponent(childMGCs[i], true, isFixedColor);
                foreach (var textureId in componentModel.textureIDs)
                {
                    if (!doorComponent.textureIDs.Contains(textureId))
                    {
                        doorComponent.textureIDs.Add(textureId);
                    }
                }

                foreach (var componentId in componentModel.componentIDs)
                {
                    if (!doorComponent.componentIDs.Contains(componentId))
                    {
                        doorComponent.componentIDs.Add(componentId);
                    }
                }

                doorComponent.components.Add(componentModel);
            }
        }

        return doorComponent;
    }

    /// <summary>
    /// 获取相对路径
    /// </summary>
    /// <param name="target"></param>
    /// <param name="parentRoot"></param>
    /// <param name="path"></param>
    /// <param name="containmodelGroupName"></param>
    /// <returns></returns>
    private static string GetPathStruct(Transform target, Transform parentRoot, string path = null,
        bool containmodelGroupName = false)
    {
        // Walks up from target one parent per recursive call, prefixing each ancestor's name. It
        // stops at parentRoot or at a transform with no parent, so the result lists the ancestors
        // in between, outermost first. Null inputs give an empty string.
        if (parentRoot == null || target == null)
        {
            return "";
        }

        Transform parentTransform = null;
        if (target.parent != null)
        {
            parentTransform = target.parent;
        }

        // Reaching parentRoot, or the top of the hierarchy, ends the walk. If nothing was
        // collected, the result is target's own name when containmodelGroupName is set and empty
        // otherwise, so a direct child of parentRoot gets "".
        if (parentTransform == null || parentTransform == parentRoot)
        {
            if (string.IsNullOrEmpty(path))
            {
                if (containmodelGroupName)
                {
                    path = target.name;
                }
                else
                {
                    path = "";
                }
            }

            return path;
        }

        // Transforms named Axis or 脚链 add nothing to the path, but the walk still passes through
        // them. Example with containmodelGroupName false: C under Axis under A under root gives
        // "A".
        if (parentTransform.transform.name != "Axis" && parentTransform.transform.name != "脚链")
        {
            if (string.IsNullOrEmpty(path))
            {
                // With containmodelGroupName set, the first collected step also includes target's
                // name; for example, C under B under root gives "B/C".
                if (containmodelGroupName)
                {
                    path = parentTransform.transform.name + "/" + target.name;
                }
                else
                {
                    path = parentTransform.transform.name + "";
                }
            }
            else
            {
                path = parentTransform.transform.name + "/" + path;
            }
        }

        return GetPathStruct(parentTransform, parentRoot, path, containmodelGroupName);
    }

    /// <summary>
    /// 骨架数据转换ColumnArk对象
    /// </summary>
    /// <param name="modelGroup"></param>
    /// <param name="isWall"></param>
    /// <returns></returns>
    public static ModelClass.ColumnArk ColumnArkConvert(ModelGroupCtl modelGroup, bool isWall = false)
    {
        // Builds a cabinet record from four parts: the shell group without nested children, its
        // six thickness values, the qualifying parts with their subtrees, and each door as a
        // DoorComponent. ID lists are kept free of duplicates as they grow.
        ModelClass.ColumnArk columnArk = new ModelClass.ColumnArk();
        columnArk.textureIDs = new List<long>();
        columnArk.componentIDs = new List<long>();
        columnArk.shellComponent = ConvertComponent(modelGroup);
        columnArk.components = new List<ModelClass.ComponentModel>();
        columnArk.doors = new List<ModelClass.DoorComponent>();
        //固定子物体
        columnArk.rootIsOne = true;

        columnArk.thickness_Left = modelGroup.thickness_Left;
        columnArk.thickness_Right = modelGroup.thickness_Right;
        columnArk.thickness_Up = modelGroup.thickness_Up;
        columnArk.thickness_Down = modelGroup.thickness_Down;
        columnArk.thickness_Front = modelGroup.thickness_Front;
        columnArk.thickness_Back = modelGroup.thickness_Back;


        // Shell texture IDs seed the cabinet list. Only Contains guards these merges, so zero IDs
        // are not filtered out.
        foreach (var textureId in columnArk.shellComponent.textureIDs)
        {
            if (!columnArk.textureIDs.Contains(textureId))
            {
                columnArk.textureIDs.Add(textureId);
            }
        }

        // The ID list is still empty here, so the Contains test never fails. The error is
        // therefore logged only when the shell's componentID is null, meaning the group's
        // componentId is zero or negative.
        if (columnArk.shellComponent.componentID != null &&
            !columnArk.componentIDs.Contains(long.Parse(columnArk.shellComponent.componentID)))
        {
            columnArk.componentIDs.Add(long.Parse(columnArk.shellComponent.componentID));
        }
        else
        {
            Debug.LogError("columnArk.shellComponent.componentID is null!");
        }

        List<ModelGroupCtl> childMGCs = modelGroup.GetChildsComponent<ModelGroupCtl>(true, true);
        for (int i = 0; i < childMGCs.Count; i++)
        {
            // A part qualifies when it has a nonzero componentId and a parent group that is either
            // this cabinet or a 方向 group, so parts under 方向 groups are lifted to cabinet level.
            // Groups in the cabinet's doors list, and the types 门锁, 门扇 and 门楣, are excluded here.
            if (childMGCs[i] != null && childMGCs[i].componentId != 0 && childMGCs[i].parentModelGroupCtl != null)
            {
                //条件是：子物体的父节点不为null && （子物体的父节点等于自己 || 子物体的parent是"方向类"）
                if (childMGCs[i].parentModelGroupCtl == modelGroup ||
                    childMGCs[i].parentModelGroupCtl.componentType == ModelClass.ComponentType.方向)
                {
                    if (!modelGroup.doors.Contains(childMGCs[i]))
                    {
                        if (childMGCs[i].componentType != ModelClass.ComponentType.门锁 &&
                            childMGCs[i].componentType != ModelClass.ComponentType.门扇 &&
                            childMGCs[i].componentType != ModelClass.ComponentType.门楣)
                        {
                            // Each part is converted with its subtree nested, and its IDs are
                            // merged so that the cabinet's lists cover everything exported.
                            ModelClass.ComponentModel componentModel = ConvertComponent(childMGCs[i], true);
                            foreach (var textureId in componentModel.textureIDs)
                            {
                                if (!columnArk.textureIDs.Contains(textureId))
                                {
                                    columnArk.textureIDs.Add(textureId);
                                }
                            }

                            foreach (var componentId in componentModel.componentIDs)
                            {
                                if (!columnArk.componentIDs.Contains(componentId))
                                {
                                    columnArk.componentIDs.Add(componentId);
                                }
                            }

                            columnArk.components.Add(componentModel);
                        }
                    }
                }
            }
        }

        // Doors come from the cabinet's doors list rather than from the child scan. Null entries
        // and zero-ID doors are skipped. Each door's path is taken relative to the cabinet
        // transform, and isWall is forwarded as DoorComponentConvert's ContainingChild argument.
        if (modelGroup.doors != null)
        {
            if (modelGroup.doors.Count > 0)
            {
                foreach (ModelGroupCtl door in modelGroup.doors)
                {
                    if (door != null)
                    {
                        if (door.componentId != 0)
                        {
                            ModelClass.DoorComponent doorComponent = DoorComponentConvert(door, modelGroup.thisTran, isWall);
                            columnArk.doors.Add(doorComponent);
                            foreach (var componentId in doorComponent.componentIDs)
                            {
                                if (!columnArk.componentIDs.Contains(componentId))
                                {
                                    columnArk.componentIDs.Add(componentId);
                                }
                            }

                            foreach (var textureId in doorComponent.textureIDs)
                            {
                                if (!columnArk.textureIDs.Contains(textureId))
                                {
                                    columnArk.textureIDs.Add(textureId);
                                }
                            }
                        }
                    }
                }
            }
        }

        return columnArk;
    }

    public static BasicComponent SlidingDoorConvert(ModelGroupCtl modelGroup, string columnArkName,
        Catalogue catalogue, BasicComponent columnArkConfig = null, bool? isFixedColor = null,
        List<string> tags = null)
    {
        // A sliding door is converted with no parent transform, so its path is empty. Its own
        // position is then zeroed, so the saved door sits at its local origin.
        ModelClass.DoorComponent doorComponent =
            DoorComponentConvert(modelGroup, null, false, isFixedColor);

        doorComponent.doorComponent.localP_x = 0;
        doorComponent.doorComponent.localP_y = 0;
        doorComponent.doorComponent.localP_z = 0;

        // The JSON is produced after the zeroing, so the saved file holds the reset position; only
        // the converted data is changed, not the scene object.
        string doorComponentJson = JsonHelper.ConvertJson(doorComponent);
        Debug.Log(doorComponentJson);
        long seek;
        long ID = 0;
        long timeStamp = CommFuns.GetTimeStampForDateTime(DateTime.Now);
        // Same id rule as the other builders: reuse the existing id and add_time, or use id
        // -timeStamp with add_time timeStamp.
        if (columnArkConfig != null) {
            seek = columnArkConfig.add_time;
            ID = columnArkConfig.id;
        }
        else {
            seek = timeStamp;
            ID = -timeStamp;
        }

        BasicComponent newComponet = new BasicComponent();
        newComponet.dependency = new List<long>();
        newComponet.dependency.AddRange(doorComponent.componentIDs);
        newComponet.dependency.AddRange(doorComponent.textureIDs);
        newComponet.owner = true;
        newComponet.id = ID;
        // labels start as the passed tags, but when an existing record is given they are replaced
        // by the GetArkTags result.
        newComponet.labels = tags;
        newComponet.name = columnArkName;
        newComponet.update_time = timeStamp;
        newComponet.add_time = seek;
        newComponet.thumbnail = "Component/" + ID + "_Thumbnail.png";
        newComponet.storage_path = "Component/" + ID + "_Path.json";
        newComponet.cid = catalogue.id;
        if (columnArkConfig != null) {
            newComponet.mode = columnArkConfig.mode;
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
            newComponet.packet_id = columnArkConfig.packet_id;
            List<string> tags1 = FCLComm.GetArkTags(new List<ModelGroupCtl>() { modelGroup }, catalogue.GetTags());
            newComponet.labels = tags1;
        }
        else {
            newComponet.mode = -1;
        }

        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), doorComponentJson);
        return newComponet;
    }

    /// <summary>
    /// 骨架数据转换BasicComponent
    /// </summary>
    /// <param name="modelGroup"></param>
    /// <param name="columnArkName"></param>
    /// <param name="catalogue"></param>
    /// <param name="columnArkConfig"></param>
    /// <param name="type"></param>
    /// <param name="tags"></param>
    /// <returns></returns>
    public static BasicComponent ColumnArkConvert(ModelGroupCtl modelGroup, string columnArkName,
        Catalogue catalogue, BasicComponent columnArkConfig = null, int type = 6, List<string> tags = null)
    {
        ModelClass.ColumnArk columnArk = ColumnArkConvert(modelGroup);


        //设置类型
        columnArk.type = type;

        // The shell's position is zeroed after conversion, so the saved cabinet is stored at its
        // own origin; type defaults to 6 and is kept on the ColumnArk.
        columnArk.shellComponent.localP_x = 0;
        columnArk.shellComponent.localP_y = 0;
        columnArk.shellComponent.localP_z = 0;


        string columnArkJson = ZalreRen.JsonHelper.ConvertJson(columnArk);
        Debug.Log(columnArkJson);
        long seek;
        long columnArkId = 0;
        long timeStamp = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        // An existing record keeps its id and add_time; otherwise timestamp 123456 would give id
        // -123456 and add_time 123456.
        if (columnArkConfig != null) {
            seek = columnArkConfig.add_time;
            columnArkId = columnArkConfig.id;
        }
        else {
            seek = timeStamp;
            columnArkId = -timeStamp;
        }

        BasicComponent newComponet = new BasicComponent();
        newComponet.dependency = new List<long>();
        newComponet.dependency.AddRange(columnArk.componentIDs);
        newComponet.dependency.AddRange(columnArk.textureIDs);

        newComponet.owner = true;
        newComponet.id = columnArkId;
        newComponet.name = columnArkName;
        newComponet.update_time = timeStamp;
        newComponet.add_time = seek;
        // Width, height and depth come from the shell's zoom values.
        newComponet.width = columnArk.shellComponent.zoomWidth;
        newComponet.height = columnArk.shellComponent.zoomHigh;
        newComponet.depth = columnArk.shellComponent.zoomThick;
        newComponet.thumbnail = "Component/" + columnArkId + "_Thumbnail.png";
        newComponet.storage_path = "Component/" + columnArkId + "_Path.json";
        newComponet.cid = catalogue.id;
        newComponet.labels = tags;
        // Passed tags are kept only for new records; an existing record gets tags recomputed from
        // this group and the catalogue.
        if (columnArkConfig != null) {
            newComponet.mode = columnArkConfig.mode;
            newComponet.packet_id = columnArkConfig.packet_id;
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
            List<string> tags1 = FCLComm.GetArkTags(new List<ModelGroupCtl>() { modelGroup }, catalogue.GetTags());
            newComponet.labels = tags1;
        }
        else {
            newComponet.mode = -1;
        }

        // Registration comes first, then the JSON is written to the path derived from
        // storage_path.
        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), columnArkJson);
        return newComponet;
    }

    /// <summary>
    /// 保存模型撤销数据
    /// </summary>
    /// <param name="_basic"></param>
    /// <param name="_roomScheme"></param>
    /// <param name="_houseBasic"></param>
    /// <param name="_sceneData"></param>
    /// <param name="_comData"></param>
    public static void SaveUndoInfo(BasicComponent _basic, RoomScheme _roomScheme, BasicComponent _houseBasic = null,
        ModelClass.SceneData _sceneData = null, DZGInfo _comData = null)
    {
        // Collects the given records, the current list and house catalogues from ConfigDataManger,
        // and the optional scene, room and DZG data into one UndoClass. Its JSON goes to the
        // single path named by ConfigInfo.Undojson, so every call targets the same file.
        UndoClass undoClass = new UndoClass()
        {
            basic = _basic,
            houseBasic = _houseBasic,
            curCatalogue = ConfigDataManger.Instance.curFCLCatalogue,
            curHouseCatalogue = ConfigDataManger.Instance.curHouseCatalogue,
            roomScheme = _roomScheme,
            sceneData = _sceneData,
            comData = _comData

        };

        string basicJson = JsonHelper.ConvertJson(undoClass);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson), basicJson);
    }

    public static BasicComponent
        CustomModelConvert(string columnArkName, Catalogue curCatalogue, BasicComponent curBasicComponent = null)
    {
        // Only an owned existing record keeps its id and add_time; otherwise a new negative id
        // comes from the timestamp. mode and packet_id are copied from any given record, owned or
        // not, so a record that is not owned yields a new id with the old mode.
        long timeStamp = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        long columnArkId = -timeStamp;
        long seek = timeStamp;
        if (curBasicComponent != null && curBasicComponent.owner) {
            seek = curBasicComponent.add_time;
            columnArkId = curBasicComponent.id;
        }

        BasicComponent newComponet = new BasicComponent();
        newComponet.dependency = new List<long>();
        newComponet.owner = true;
        newComponet.id = columnArkId;
        newComponet.name = columnArkName;
        newComponet.update_time = timeStamp;
        newComponet.add_time = seek;
        newComponet.axis = 0;
        newComponet.thumbnail = "Component/" + columnArkId + "_Thumbnail.png";
        // The storage path ends in .zip rather than .json. This method writes no file and records
        // no dependencies; it only registers the record.
        newComponet.storage_path = "Component/" + columnArkId + "_Path.zip";
        newComponet.cid = curCatalogue.id;
        if (curBasicComponent != null) {
            newComponet.mode = curBasicComponent.mode;
            newComponet.packet_id = curBasicComponent.packet_id;
            if (newComponet.mode == 1) {
                newComponet.isNeedUp = true;
            }
        }
        else {
            newComponet.mode = -1;
        }

        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        return newComponet;
    }

    /// <summary>
    /// 配色包转换成BasicComponent
    /// </summary>
    /// <param name="nameStr"></param>
    /// <param name="guiTiColorMatch"></param>
    /// <param name="curCatalogue"></param>
    /// <param name="curBasicComponent"></param>
    /// <returns></returns>
    public static BasicComponent ColorPackageConvert(string nameStr, List<ColorMatchTemp> guiTiColorMatch,
        Catalogue curCatalogue, BasicComponent curBasicComponent = null)
    {
        ModelClass.MatchColorPackage matchColors = new ModelClass.MatchColorPackage();
        matchColors.textureIDs = new List<long>();
        // Each entry adds its curID to textureIDs and a name and ID pair to matchColors, in list
        // order and without removing duplicate IDs.
        foreach (ColorMatchTemp m in guiTiColorMatch) {
            matchColors.textureIDs.Add(m.curID);
            ModelClass.MatchColor mc = new ModelClass.MatchColor(m.nameStr, m.curID);
            matchColors.matchColors.Add(mc);
        }

        // The timestamp is parsed back from its string form and serves both as the base for a new
        // id and as the time values.
        long columnArkId = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
        BasicComponent newComponet = new BasicComponent();
        if (curBasicComponent != null) {
            // An existing record keeps its id, add_time, mode and packet_id when it is owned or
            // has mode -1. Any other record, and a missing one, gets a fresh negative id and mode
            // -1. Example: timestamp 123456 with a record that is not owned and has mode 1 gives
            // id -123456 and mode -1.
            if (curBasicComponent.owner || curBasicComponent.mode == -1) {
                newComponet.id = curBasicComponent.id;
                newComponet.add_time = curBasicComponent.add_time;
                newComponet.update_time = columnArkId;
                newComponet.mode = curBasicComponent.mode;
                if (newComponet.mode == 1) {
                    newComponet.isNeedUp = true;
                }

                newComponet.packet_id = curBasicComponent.packet_id;
            }
            else {
                //需要新建ID
                newComponet.id = -columnArkId;
                newComponet.mode = -1;
                newComponet.add_time = columnArkId;
                newComponet.update_time = columnArkId;
            }
        }
        else {
            //本地新建
            newComponet.id = -columnArkId;
            newComponet.mode = -1;
            newComponet.add_time = columnArkId;
            newComponet.update_time = columnArkId;
        }

        // File names follow the final id, so a reused record keeps its paths and a new one gets
        // paths from its negative id.
        newComponet.thumbnail = "Component/" + newComponet.id + "_Thumbnail.png";
        newComponet.storage_path = "Component/" + newComponet.id + "_Path.json";
        newComponet.owner = true;
        newComponet.name = nameStr;
        newComponet.cid = curCatalogue.id;
        newComponet.dependency = new List<long>();
        // dependency holds the texture IDs exactly as collected, duplicates included.
        newComponet.dependency.AddRange(matchColors.textureIDs);
        string componetJson = JsonHelper.ConvertJson(matchColors);
        ConfigDataManger.Instance.AddLocalComponent(newComponet);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(newComponet.storage_path), componetJson);
        return newComponet;
    }
}
