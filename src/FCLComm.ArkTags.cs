/*
 * Static helpers for the cabinet editor: size constants, a raycast pass that snaps a stretchable
 * component to nearby neighbours or rejects it on overlap, light data collection, normal and
 * emission map access on materials, grouping cabinets into runs by footprint contact, and cabinet
 * tag matching. Tags flow from the list overload of GetArkTags, which computes the group's size
 * and unions the results, through the per-cabinet overload, which gathers interior spaces and
 * existing tags, into MatchingTag and its HaveTag_ and FitSize helpers. CheckAcrossAndGap can
 * resize both the target and a neighbour through SetMGCSizeOffset, and DetachArk empties the list
 * it receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ModelClass;
public partial class FCLComm
{
    //门垂直铰链门的厚度
    public static int verticalHingedDoorThick = 18;

    //移门开启最大宽度
    public static int SlidingDoorMaxSize = 1200;
    //移门开启最小宽度
    public static int SlidingDoorMinSize = 500;

    //二移门遮挡区域
    public static int slidingShieldSize = 50;
    //三移门多退
    public static int addAlidingRetract = 100;

    //最小尺寸
    public static int minSize = 18;

    //踢脚线高度
    public static int heightHuaGui = 20;
    //踢脚线厚度
    public static int thickHuaGui = 85;

    //没有尺寸类型的UI(腰线、间隔件)的最小厚度
    public static int minUIValue = 18;
    //板件最小厚度
    public static int MinBoardThickness = 9;
    //板件最大厚度
    public static int MaxBoardThickness = 36;

    //能分割内衣区的最小UIValue
    public static int canSplitMinUIValue = 300;

    //默认转角柜橱柜深度
    public static int defaultCornerSize = 1000;
    //默认吊柜高度
    public static int defaultWindowHeight = 900;

    //默认柱子尺寸
    public static Vector3 defaultPillarSize = new Vector3(400, 2000, 400);
    //默认边梁尺寸
    public static Vector3 defaultBeamSize = new Vector3(2000, 300, 400);

    private static List<ModelClass.ComponentType> _defaultInsideZoomX = new List<ModelClass.ComponentType>();

    //拉伸胯功能件最小变化量
    public static int minValue = 5;

    //拉伸胯功能件最大变化量
    public static int maxValue = 100000;

    //自动贴图墙体、柜体的修正
    public static int correctionSize = 20;

    //保存动画播放
    public static bool IsAnimation = false;

    //有拉伸胯关系的功能件
    private static List<ModelClass.ComponentType> _defaultOutZoomX = new List<ModelClass.ComponentType>();

    //移动和缩放的光影
    private static List<ModelClass.ComponentType> _defaultInsideZoomY = new List<ModelClass.ComponentType>();

    //不能伸缩的类型(体验店一移门)
    private static List<ModelClass.ComponentType> _YiMenDoNotRetract = new List<ModelClass.ComponentType>();

    //不能吸附的类型
    private static List<ModelClass.ComponentType> _NotAdsorbComponentType = new List<ModelClass.ComponentType>();

    //能独立添加的
    private static List<ModelClass.ComponentType> _CanIndependentAdd = new List<ModelClass.ComponentType>();


    private static int openDoorCount = -1;

    private static System.Random random = new System.Random();
    
    //校验功能件是否超出边界
    public static bool CheckAcrossAndGap(ModelGroupCtl target,int? layer = null)
    {
        // Returns false as soon as any probe finds a neighbour overlapping the target by more than
        // correctionSize; otherwise it closes small gaps and returns true. Collision on the target
        // is off while the rays are cast and is turned back on before every return.
        target.SetCollision(false, false);

        Ray ray;
        RaycastHit raycastHit;
        // With no layer given the mask is -2, every bit except bit 0, so all layers but layer 0
        // (Default) are hit; with a layer it is that single bit, e.g. layer 8 gives 256.
        int layerMask = layer==null? -2: 1<<(int)layer;
        Debug.Log("layerMask="+ layerMask);
        //X方向校验
        if (target.isStretch_X)
        {
            // Each probe starts at the target's centre and reaches at most 10 world units along
            // one local axis; the X and Y probes run only when the target stretches along that
            // axis.
            ray = new Ray(target.GetCenterPositon(false), target.thisTran.right);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                // len is the gap from the target's face to the hit: ray distance scaled by 1000
                // into the units of zoomWidth, minus half the width. Example: a hit 0.51 away on a
                // 1000-wide target gives 510 - 500 = 10; a negative len means the neighbour
                // reaches inside the target.
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomWidth / 2.0f);
                // Only hits that resolve through GetHaveIDModelGroupCtl to a ModelGroupCtl are
                // acted on; any other hit is ignored on this probe.
                ModelGroupCtl modelGroupCtl = raycastHit.transform
                    .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                if (modelGroupCtl != null)
                {
                    // Overlap beyond the tolerance, e.g. len -21 with correctionSize 20, rejects
                    // the placement.
                    if (len < -correctionSize)
                    {
                        target.SetCollision(true, false);
                        return false; //发生超出
                    }

                    //做校验板
                    if (IsAddDoorSeam(target))
                    {
                        // Components that take a door seam aim for a gap of exactly 2: any len
                        // below correctionSize / 2 (10) other than 2, including overlaps down to
                        // -20, is corrected by seam = len - 2. Example: len 7 gives seam 5.
                        if (len != 2 && len < correctionSize / 2)
                        {
                            int seam = len - 2;
                            if (IsAddDoorSeam(modelGroupCtl))
                            {
                                
                                
                                // When the neighbour also takes a seam the correction is split so
                                // both parts still add up to seam: seam 5 gives 3 to the target
                                // and 2 to the neighbour; seam -7 gives -3 + -1 = -4 and -3,
                                // because C# division and remainder truncate toward zero.
                                int offset = seam / 2 + seam%2;
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Right,  offset);
                                // The neighbour is adjusted on the side that faces the target,
                                // Left here against the target's Right.
                                SetMGCSizeOffset(modelGroupCtl, ModelClass.DirectionWorld.Left, seam / 2);
                            }
                            else
                            {
                                // A neighbour without a seam is left unchanged and the target
                                // takes the whole correction.
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Right, seam);
                            }
                        }
                    }
                    else if (Mathf.Abs(len) <= correctionSize && Mathf.Abs(len) >= 1)
                    {
                        //做收边
                        if ((modelGroupCtl.componentType != ModelClass.ComponentType.平开门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.移门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.抽面)) 
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Right, len);
                    }
                }
            }

            // The mirrored probe along -right applies the same rules with Left and Right swapped.
            ray = new Ray(target.GetCenterPositon(false), -target.thisTran.right);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomWidth / 2.0f);
                ModelGroupCtl modelGroupCtl = raycastHit.transform
                    .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                if (modelGroupCtl != null)
                {
                    if (len < -correctionSize)
                    {
                        target.SetCollision(true, false);
                        return false; //发生超出
                    }

                    //做校验板
                    if (IsAddDoorSeam(target))
                    {
                        if (len != 2 && len < correctionSize / 2)
                        {
                            int seam = len - 2;
                            if (IsAddDoorSeam(modelGroupCtl))
                            {
                                int offset = seam / 2 +  seam%2;
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Left,  offset);
                                SetMGCSizeOffset(modelGroupCtl, ModelClass.DirectionWorld.Right, seam / 2);
                            }
                            else
                            {
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Left, seam);
                            }
                        }
                    }
                    else if (Mathf.Abs(len) <= correctionSize && Mathf.Abs(len) >= 1)
                    {
                        //做收边
                        if (modelGroupCtl != null && (modelGroupCtl.componentType != ModelClass.ComponentType.平开门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.移门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.抽面))
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Left, len);
                    }
                }
            }
        }

        // The Y probes repeat the X logic, measuring against zoomHigh and adjusting the Up and
        // Down sides.
        if (target.isStretch_Y)
        {
            ray = new Ray(target.GetCenterPositon(false), target.thisTran.up);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomHigh / 2.0f);
                ModelGroupCtl modelGroupCtl = raycastHit.transform
                    .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                if (modelGroupCtl != null)
                {
                    if (len < -correctionSize)
                    {
                        target.SetCollision(true, false);
                        return false; //发生超出
                    }

                    //做校验板
                    if (IsAddDoorSeam(target))
                    {
                        if (len != 2 && len < correctionSize / 2)
                        {
                            int seam =  len - 2;
                            if (IsAddDoorSeam(modelGroupCtl))
                            {
                                int offset = seam / 2 +  seam%2;
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Up, offset);
                                SetMGCSizeOffset(modelGroupCtl, ModelClass.DirectionWorld.Down, seam / 2);
                            }
                            else
                            {
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Up, seam);
                            }
                        }
                    }
                    else if (Mathf.Abs(len) <= correctionSize && Mathf.Abs(len) >= 1)
                    {
                        //做收边
                        if (modelGroupCtl != null && (modelGroupCtl.componentType != ModelClass.ComponentType.平开门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.移门) &&
                            (modelGroupCtl.componentType != ModelClass.ComponentType.抽面))
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Up, len);
                    }
                }
            }

            ray = new Ray(target.GetCenterPositon(false), -target.thisTran.up);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomHigh / 2.0f);
                ModelGroupCtl modelGroupCtl = raycastHit.transform
                    .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                if (modelGroupCtl != null)
                {
                    if (len < -correctionSize)
                    {
                        target.SetCollision(true, false);
                        return false; //发生超出
                    }

                    //做校验板
                    if (IsAddDoorSeam(target))
                    {
                        if (len != 2 && len < correctionSize / 2)
                        {
                            int seam =  len - 2;
                            if (IsAddDoorSeam(modelGroupCtl))
                            {
                                int offset = seam / 2 +  seam%2;
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Down, offset);
                                SetMGCSizeOffset(modelGroupCtl, ModelClass.DirectionWorld.Up, seam / 2);
                            }
                            else
                            {
                                SetMGCSizeOffset(target, ModelClass.DirectionWorld.Down,  seam);
                            }
                        }
                    }
                    
                    else
                    {
                        if (Mathf.Abs(len) <= correctionSize && Mathf.Abs(len) >= 1)
                        {   //做收边
                           if ((modelGroupCtl != null) && (modelGroupCtl.componentType != ModelClass.ComponentType.平开门) &&
                                (modelGroupCtl.componentType != ModelClass.ComponentType.移门) &&
                                (modelGroupCtl.componentType != ModelClass.ComponentType.抽面))
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Down, len);
                        }
                    }

                }
            }
        }

        // The Z probes measure against zoomThick and have no seam branch: they only close gaps of
        // 1 to 20, again skipping 平开门, 移门 and 抽面 neighbours.
        if (target.isStretch_Z)
        {
            ray = new Ray(target.GetCenterPositon(false), target.thisTran.forward);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomThick / 2.0f);

                if (Mathf.Abs(len) <= correctionSize)
                {
                    if (Mathf.Abs(len) >= 1)
                    {
                        ModelGroupCtl modelGroupCtl = raycastHit.transform
                            .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                        if (modelGroupCtl != null && modelGroupCtl.componentType != ModelClass.ComponentType.平开门 &&
                            modelGroupCtl.componentType != ModelClass.ComponentType.移门 &&
                            modelGroupCtl.componentType != ModelClass.ComponentType.抽面)
                        {
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Front, len);
                        }
                    }
                }
                else if (len < -correctionSize)
                {
                    // Unlike X and Y, an overlap beyond the tolerance on Z fails even when the hit
                    // has no ModelGroupCtl, since the owner is looked up only inside the tolerance
                    // branch.
                    target.SetCollision(true, false);
                    return false; //发生超出
                }
            }

            ray = new Ray(target.GetCenterPositon(false), -target.thisTran.forward);
            if (Physics.Raycast(ray, out raycastHit, 10, layerMask))
            {
                int len = Mathf.RoundToInt(Vector3.Distance(ray.origin, raycastHit.point) * 1000 -
                                           target.zoomThick / 2.0f);
                if (Mathf.Abs(len) <= correctionSize)
                {
                    if (Mathf.Abs(len) >= 1)
                    {
                        ModelGroupCtl modelGroupCtl = raycastHit.transform
                            .GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
                        if (modelGroupCtl != null && modelGroupCtl.componentType != ModelClass.ComponentType.平开门 &&
                            modelGroupCtl.componentType != ModelClass.ComponentType.移门 &&
                            modelGroupCtl.componentType != ModelClass.ComponentType.抽面)
                            SetMGCSizeOffset(target, ModelClass.DirectionWorld.Back, len);
                    }
                }
                else if (len < -correctionSize)
                {
                    target.SetCollision(true, false);
                    return false; //发生超出
                }
            }
        }

        // Reached only when no probe found an excessive overlap; any snapping above has already
        // been applied.
        target.SetCollision(true, false);
        return true;
    }

    //设置一个MGC下面的光影效果
    public static void SetModelLights(ModelGroupCtl root, ref List<LightData> lightdata_spot, ref List<LightData> lightdata_cengbandeng, ref List<LightData> lightData_other, ref List<LightEffectBase> lighteffect)
    {
        // Appends to the four caller-owned lists without clearing them, so repeated calls
        // accumulate; each non-null LightData ends up in exactly one of the three data lists.
        List<ModelGroupCtl> allMGC = root.GetChildsComponent<ModelGroupCtl>(false);
        // A null child list ends the call with the lists unchanged.
        if (allMGC == null)
        {
            return;
        }

        for (int i = 0; i < allMGC.Count; i++)
        {
            ModelGroupCtl item = allMGC[i];
            if (item == null)
            {
                continue;
            }

            LightEffectBase[] lightEffectBases =
                item.gameObject.GetComponentsInChildren<LightEffectBase>();
            if (lightEffectBases == null)
            {
                continue;
            }

            for (int k = 0; k < lightEffectBases.Length; k++)
            {
                LightEffectBase lightEffectBase = lightEffectBases[k];
                if (lightEffectBase == null || lightEffectBase.lightDatas == null)
                {
                    continue;
                }

                // The effect is recorded even when its lightDatas list is empty.
                lighteffect.Add(lightEffectBase);
                for (int j = 0; j < lightEffectBase.lightDatas.Count; j++)
                {
                    LightData lightData = lightEffectBase.lightDatas[j];
                    if (lightData == null) continue;

                    // Spot wins: a light passing both checks goes only into the spot list, and one
                    // passing neither goes to the other list.
                    if (lightEffectBase.CheckIsSpot(lightData))
                    {
                        lightdata_spot.Add(lightData);
                    }
                    else if (lightEffectBase.CheckIsCengBanDeng(lightData))
                    {
                        lightdata_cengbandeng.Add(lightData);
                    }
                    else
                    {
                        lightData_other.Add(lightData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigns the same texture to whichever of _BumpMap and _NormalMap the material has, both if
    /// it has both, enabling _NORMALMAP and setting the strength to 1. A null material or one
    /// MaterialManager does not allow to change is left untouched.
    /// </summary>
    public static void SetNormal(Material mat, Texture nor)
    {
        if (mat == null)
        {
            return;
        }

        //允许修改的材质
        if (MaterialManager.Instance.CanChangeNor(mat.name) == false)
        {
            return;
        }

        if (mat.HasProperty("_BumpMap"))
        {
            mat.EnableKeyword("_NORMALMAP");
            mat.SetTexture("_BumpMap", nor);
            mat.SetFloat("_BumpScale", 1.0f);
        }
        
        if (mat.HasProperty("_NormalMap"))
        {
            mat.EnableKeyword("_NORMALMAP");
            mat.SetTexture("_NormalMap", nor);
            mat.SetFloat("_NormalScale", 1.0f);
        }
    }
    /// <summary>
    /// Writes only _EmissionMap and only for a non-null texture, so passing null never clears an
    /// existing map; _EmissiveColorMap, which GetEmissionMap reads first, is not written here.
    /// </summary>
    public static void SetEmissionTexure(Material mat, Texture emi)
    {
        if (mat == null)
        {
            return;
        }

        if (mat.HasProperty("_EmissionMap") && emi != null)
        {
            mat.SetTexture("_EmissionMap", emi);
        }
    }
    /// <summary>
    /// Prefers _EmissiveColorMap over _EmissionMap; returns null when the material is null or has
    /// neither property.
    /// </summary>
    public static Texture GetEmissionMap(Material mat)
    {
        if (mat == null)
        {
            return null;
        }

        if (mat.HasProperty("_EmissiveColorMap"))
        {
            return mat.GetTexture("_EmissiveColorMap");
        }
        else if (mat.HasProperty("_EmissionMap"))
        {
            return mat.GetTexture("_EmissionMap");
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Uses the same permission check as SetNormal, so a material that may not change reports null
    /// even if it carries a normal map; _BumpMap wins when both properties exist.
    /// </summary>
    public static Texture GetNormal(Material mat)
    {
        if (mat == null)
        {
            return null;
        }

        if (MaterialManager.Instance.CanChangeNor(mat.name) == false)
        {
            return null;
        }

        if (mat.HasProperty("_BumpMap"))
        {
            return mat.GetTexture("_BumpMap");
        }
        else if (mat.HasProperty("_NormalMap"))
        {
            return mat.GetTexture("_NormalMap");
        }
        else
        {
            return null;
        }
    }

    //获得橱柜串
    public static Dictionary<int, DrawCAD.FullFCL> DetachArk(List<ModelGroupCtl> mgcArks)
    {
        // Every element is moved out of mgcArks into some run, so the caller's list ends empty.
        // Each run starts from the first remaining cabinet and keeps absorbing cabinets that
        // relate to its accumulated bounds, so A-B-C join in one run even when A and C do not
        // touch. Keys are 0, 1, 2 and so on in the order runs are built.
        Dictionary<int, DrawCAD.FullFCL> keyValues = new Dictionary<int, DrawCAD.FullFCL>();
        while (mgcArks.Count != 0)
        {
            DrawCAD.FullFCL fullFCL = new DrawCAD.FullFCL();
            fullFCL.AddMGC(mgcArks[0]);
            mgcArks.Remove(mgcArks[0]);
            // Repeats until a full pass over the remaining cabinets adds nothing.
            while (DetachArk(mgcArks, fullFCL))
            {
            }; //检索符合的橱柜串
            keyValues.Add(keyValues.Count, fullFCL);
        }

        return keyValues;
    }


    //检查渥格是不是同一个柜体
    private static bool DetachArk(List<ModelGroupCtl> mgcArks, DrawCAD.FullFCL fullFCL)
    {
        // Scans from the end and returns right after the first match, so removing from the list
        // never disturbs the loop and the caller restarts with the enlarged bounds.
        for (int i = mgcArks.Count - 1; i >= 0; i--)
        {
            // Only X and Z extents are compared, so cabinets stacked over one another's footprint
            // also join. The candidate's points are scaled by 1000 while the run's bounds are used
            // as stored, with MaxBoardThickness (36) passed as the tolerance; any positive result
            // from GetTwoRectangleRelation joins the cabinet.
            List<Vector3> mGCPoints = mgcArks[i].GetMinAndMaxPoint(false, true);
            //点在矩形类
            if (GetTwoRectangleRelation(new Vector2(fullFCL.minPoint.Value.x, fullFCL.minPoint.Value.z),
                    new Vector2(fullFCL.maxPoint.Value.x, fullFCL.maxPoint.Value.z),
                    new Vector2(mGCPoints[0].x * 1000, mGCPoints[0].z * 1000),
                    new Vector2(mGCPoints[1].x * 1000, mGCPoints[1].z * 1000),
                    MaxBoardThickness) > 0)
            {
                fullFCL.AddMGC(mgcArks[i]);
                mgcArks.Remove(mgcArks[i]);
                return true;
            }
        }

        return false;
    }

    //获得橱柜串的标签
    public static List<string> GetArkTags(List<ModelGroupCtl> arks, List<string> _tags)
    {
        // Returns each tag matched by any cabinet once, in the order first matched; null or empty
        // arks give an empty list.
        List<string> tags = new List<string>();
        if (arks == null || arks.Count == 0)
        {
            return tags;
        }

        List<string> arkTags;
        // allSize is the combined bounding box of all cabinets scaled by 1000; each cabinet's 一门到顶
        // test compares door height against this group height, not the single cabinet's.
        List<Vector3> cgzs = GetMiniAndMaxPoint(arks);
        Vector3 allSize = (cgzs[1] - cgzs[0])*1000;
        foreach (ModelGroupCtl item in arks)
        {
            arkTags = GetArkTags(item, _tags, allSize);
            foreach (string itemTag in arkTags)
            {
                if (!tags.Contains(itemTag))
                {
                    tags.Add(itemTag);
                }
            }
        }

        return tags;
    }
    //获得橱柜的标签

    public static List<string> GetArkTags(ModelGroupCtl ark, List<string> _tags,Vector3 allSize)
    {
        // Keeps the candidates from _tags that MatchingTag accepts, in _tags order; a duplicate in
        // _tags is kept twice here and collapsed by the list overload.
        List<string> tags = new List<string>();
        if (ark == null)
        {
            return tags;
        }

        //获得空间
        List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
        componentTypes.Add(ModelClass.ComponentType.横板);
        componentTypes.Add(ModelClass.ComponentType.竖板);
        componentTypes.Add(ModelClass.ComponentType.叉框);
        componentTypes.Add(ModelClass.ComponentType.内抽);
        componentTypes.Add(ModelClass.ComponentType.外抽);
        // The interior spaces are bounded by these five part types, and their sizes drive the 长衣区,
        // 短衣区, 叠放区 and 收纳区 checks.
        List<AreaInfo> areaInfos = GetInterspaceForArk(ark, componentTypes);
        List<string> mccTags = ark.haveTags(); //橱柜现有标签

        foreach (string item in _tags)
        {
            if (MatchingTag(item, ark, areaInfos, mccTags, allSize))
            {
                tags.Add(item);
            }
        }

        return tags;
    }
    //橱柜尺寸是否含有当前标签

    public static bool MatchingTag(string tag, ModelGroupCtl ark, List<AreaInfo> areaInfos, List<string> tagsMgc, Vector3 allSize)
    {
        // A tag the cabinet already carries always matches; other known tags are derived from
        // existing tags, geometry or child parts. Because of this first check, the default branch
        // can only return false.
        if (tagsMgc.Contains(tag))
        {
            return true;
        }

        switch (tag)
        {
            case "储物吊柜":
            case "吊柜":
                // Both 储物吊柜 and 吊柜 need an existing 吊柜 tag and GetLP_Y above 1000.
                return tagsMgc.Contains("吊柜") && ark.GetLP_Y > 1000;
            case "长衣区":
                // FitSizeForInternal uses exclusive bounds: a space 1200 high is neither 长衣区
                // (above 1200) nor 短衣区 (below 1200), while a space 500 high fits both 叠放区 and 收纳区.
                return FCLComm.FitSizeForInternal(areaInfos, new Vector2Int(100, 1200), new Vector2Int(10000, 10000));
            case "短衣区":
                return FCLComm.FitSizeForInternal(areaInfos, new Vector2Int(100, 750), new Vector2Int(10000, 1200));
            case "叠放区":
                return FCLComm.FitSizeForInternal(areaInfos, new Vector2Int(100, 300), new Vector2Int(10000, 750));
            case "收纳区":
                return FCLComm.FitSizeForInternal(areaInfos, new Vector2Int(100, 450), new Vector2Int(10000, 750));
            case "翻门吊柜":
                return HaveTag_FangMen(ark) && tagsMgc.Contains("吊柜");
            case "微波炉柜":
                return tagsMgc.Contains("微波炉");
            case "烟机柜":
                return tagsMgc.Contains("油烟机");
            case "升降机柜":
                return tagsMgc.Contains("升降机");
            case "拉篮吊柜":
                return tagsMgc.Contains("拉篮") && tagsMgc.Contains("吊柜");
            case "抽屉地柜":
                return tagsMgc.Contains("抽屉") && tagsMgc.Contains("地柜");
            case "炉灶柜":
                return tagsMgc.Contains("炉灶");
            case "水盆柜":
                return tagsMgc.Contains("水盆");
            case "拉篮地柜":
                return tagsMgc.Contains("拉篮") && tagsMgc.Contains("地柜");
            case "烤箱柜":
                return tagsMgc.Contains("烤箱");
            case "洗碗机柜":
                return tagsMgc.Contains("洗碗机");
            case "烘干机柜":
                return tagsMgc.Contains("烘干机");
            case "洗衣机柜":
                return tagsMgc.Contains("洗衣机");
            case "垃圾桶柜":
                return tagsMgc.Contains("垃圾桶") && tagsMgc.Contains("地柜");
            case "联动篮地柜":
                return tagsMgc.Contains("联动篮") && tagsMgc.Contains("地柜");
            case "单门高柜":
                // HaveTagComCount gets 1 for the single-door and 2 for the double-door tag; every
                // tall-cabinet tag also requires ZoomHigh above 1200.
                return ark.HaveTagComCount("平开门", 1) && ark.ZoomHigh > 1200;
            case "双门高柜":
                return ark.HaveTagComCount("平开门", 2) && ark.ZoomHigh > 1200;
            case "烤箱高柜":
                return tagsMgc.Contains("烤箱") && ark.ZoomHigh > 1200;
            case "消毒柜高柜":
                return tagsMgc.Contains("消毒柜") && ark.ZoomHigh > 1200;
            case "功能件高柜":
                return tagsMgc.Contains("功能件") && ark.ZoomHigh > 1200;
            case "移门":
                return tagsMgc.Contains("移门") && tagsMgc.Contains("移门框");
            case "榻榻米":
                // Matches when the cabinet's forward axis points straight up or straight down
                // within about 8 degrees (absolute dot product above 0.99).
                return Mathf.Abs(Vector3.Dot(ark.thisTran.forward, Vector3.up)) > 0.99f;
            case "一门到顶":
                return HaveTag_YiMenDaoDing(ark,allSize);
            case "过门柜":
                return HaveTag_GuoMenGui(ark);
            case "转角位":
                return ark.IsCornerColumnArk();
            case "冰箱位":
                return tagsMgc.Contains("冰箱");
            case "冰箱柜":
                return tagsMgc.Contains("冰箱");

            default:
                return tagsMgc.Contains(tag);
        }
    }
        /// <summary>
        /// Only cabinets with GetLP_Y above 2000 whose up axis is within about 8 degrees of world
        /// up are tested. Rays go 2 world units straight down from points along the width, starting
        /// at the left end and offset forward by half the thickness; the cabinet matches once more
        /// than two of them hit nothing.
        /// </summary>
        public static bool HaveTag_GuoMenGui(ModelGroupCtl ark)
    {
        //判断是否天花板
        if (ark.GetLP_Y > 2000 && Vector3.Dot(ark.thisTran.up, Vector3.up) > 0.99f)
        {
            // One sample per 200 of width, rounded down: a 1000-wide cabinet gives 5 samples at 0,
            // 200 up to 800 from the left end, and three misses are needed, so widths under 600
            // give two samples or fewer and never match.
            int d = ark.zoomWidth / 200;
            int mucount = 0;
            for (int i = 0; i < d; i++)
            {
                if (!Physics.Raycast(
                        new Ray(
                            ark.GetPositon() - ark.thisTran.right * ark.zoomWidth / 2000 +
                            ark.thisTran.forward * ark.zoomThick / 2000 + ark.thisTran.right * i * 0.2f,
                            -ark.thisTran.up), out RaycastHit raycastHit, 2))
                {
                    mucount++;
                    if (mucount > 2)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Matches when any 平开门, 移门 or 移门框 under the cabinet is taller than the group height less 40:
    /// with allSize.y 2400 a door 2361 high qualifies and one 2360 high does not.
    /// </summary>
    public static bool HaveTag_YiMenDaoDing(ModelGroupCtl ark,Vector3 allSize)
    {
        if (ark == null)
        {
            return false;
        }

        List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
        componentTypes.Add(ModelClass.ComponentType.平开门);
        componentTypes.Add(ModelClass.ComponentType.移门);
        componentTypes.Add(ModelClass.ComponentType.移门框);
        List<ModelGroupCtl> mycs = ark.GetMGCsForChildOnType(componentTypes, true);

        if (mycs.Count > 0)
        {
            foreach (ModelGroupCtl item in mycs)
            {
                if (item.zoomHigh > allSize.y - 40)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// True when any 平开门 under the cabinet opens UpOrDown; MatchingTag combines it with an existing
    /// 吊柜 tag for 翻门吊柜.
    /// </summary>
    public static bool HaveTag_FangMen(ModelGroupCtl ark)
    {
        if (ark == null)
        {
            return false;
        }

        List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
        componentTypes.Add(ModelClass.ComponentType.平开门);
        List<ModelGroupCtl> mycs = ark.GetMGCsForChildOnType(componentTypes, true);

        if (mycs.Count > 0)
        {
            foreach (ModelGroupCtl item in mycs)
            {
                if (item.openDoorDirection == UIClass.DoorDirection.UpOrDown)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Uses inclusive bounds on GetSize x and y, unlike FitSizeForInternal; true on the first
    /// component inside the range, false for null or empty input.
    /// </summary>
    public static bool FitSizeForMgc(List<ModelGroupCtl> mgcs, Vector2Int min, Vector2Int max)
    {
        if (mgcs == null || mgcs.Count < 1)
        {
            return false;
        }

        foreach (ModelGroupCtl item in mgcs)
        {
            if (item.GetSize.x >= min.x && item.GetSize.x <= max.x && item.GetSize.y >= min.y && item.GetSize.y <= max.y)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// True on the first area whose Size lies strictly between min and max on both axes; with min
    /// (100, 750) an area exactly 750 high fails. Null or empty input gives false.
    /// </summary>
    public static bool FitSizeForInternal(List<AreaInfo> areas, Vector2Int min, Vector2Int max)
    {
        if (areas == null || areas.Count < 1)
        {
            return false;
        }

        foreach (AreaInfo item in areas)
        {
            if (item.Size.x > min.x && item.Size.x < max.x && item.Size.y > min.y && item.Size.y < max.y)
            {
                return true;
            }
        }

        return false;
    }
}
