/*
 * Holds the serialisable scene model. SceneData keeps a list of FCL entries plus house, camera and
 * sky data, and it gathers distinct texture and component IDs across them and pushes ID
 * replacements down to them. An FCL groups frames, column arks, doors and per-direction FCLSide
 * entries. How an FCL answers frame queries depends on its version field. MatchColorPackage maps a
 * component type and material name to a MatchType colour slot, and SpaceInfo and AreaInfo hold
 * min/max boxes in 3D and 2D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using UIClass;
using UnityEngine;

namespace ModelClass
{
    //表达式框的类
    public class FCL
    {
        /// <summary>
        /// 多边形各边 0-前 1-右 2-后 3-左
        /// </summary>
        public int type = 0;
        /// <summary>
        /// 框架 前
        /// </summary>
        public ComponentModel frames = null;
        /// <summary>
        /// 包围箱
        /// </summary>
        public ColumnArk roomBox;
        /// <summary>
        /// 排块 带仓板
        /// </summary>
        public List<ColumnArk> columnArks = new List<ColumnArk>();
        /// <summary>
        /// 柜门
        /// </summary>
        public List<DoorComponent> doorComponents = new List<DoorComponent>();
        /// <summary>
        /// 各方向的表达式
        /// </summary>
        public List<FCLSide> fCLSides = new List<FCLSide>();
        /// <summary>
        /// 其他组件
        /// </summary>
        public List<ComponentModel> otherComponents = new List<ComponentModel>();
        /// <summary>
        /// 纹理ID
        /// </summary>
        public List<long> textureIDs = new List<long>();
        /// <summary>
        /// IDs collected by SceneData.GetComponentID; ChangeID below does not touch this list.
        /// </summary>
        public List<long> componentIDs = new List<long>();
        /// <summary>
        /// 替换纹理ID
        /// </summary>
        /// <param name="newID"></param>
        public void ChangeID(long newID,long oldID)
        {
            // Only an FCL whose own textureIDs holds oldID does any work. Remove drops just the
            // first occurrence, and the new ID is appended at the end, so list order changes. Only
            // then are this FCL's columnArks and doorComponents told to swap the ID. The argument
            // order is (newID, oldID), the reverse of SceneData.ReplaceID.
            if (textureIDs.Contains(oldID))
            {
                textureIDs.Remove(oldID);
                textureIDs.Add(newID);
                foreach (var item in columnArks)
                {
                    item.ChangeID(newID,oldID);
                }

                foreach (var item in doorComponents)
                {

                    item.ChangeID(newID, oldID);

                }
            }
        }
        /// <summary>
        /// 获取 左右框架信息 版本1
        /// </summary>
        /// <param name="schemeDirection">方向</param>
        /// <returns></returns>
        public ComponentModel GetFrames(Scheme.SchemeDirection schemeDirection)
        {
            // With version 1, Front returns the frames field and the other directions search
            // fCLSides. Version 2 returns frames whatever direction is asked, and any other
            // version returns null.
            switch (version)
            {
                case 1:
                    switch (schemeDirection)
                    {
                        case Scheme.SchemeDirection.Front:
                            return frames;
                        case Scheme.SchemeDirection.Back:
                            // Sides are matched by the enum's name string, e.g. "Back". The first
                            // matching side wins, and null is returned when none matches.
                            foreach (FCLSide fCLSide in fCLSides)
                            {
                                if (fCLSide.direction == Scheme.SchemeDirection.Back.ToString())
                                {
                                    return fCLSide.frames;
                                }
                            }
                            return null;
                        case Scheme.SchemeDirection.Left:
                            foreach (FCLSide fCLSide in fCLSides)
                            {
                                if (fCLSide.direction == Scheme.SchemeDirection.Left.ToString())
                                {
                                    return fCLSide.frames;
                                }
                            }
                            return null;
                        case Scheme.SchemeDirection.Right:
                            foreach (FCLSide fCLSide in fCLSides)
                            {
                                if (fCLSide.direction == Scheme.SchemeDirection.Right.ToString())
                                {
                                    return fCLSide.frames;
                                }
                            }
                            return null;
                        case Scheme.SchemeDirection.Down:
                            foreach (FCLSide fCLSide in fCLSides)
                            {
                                if (fCLSide.direction == Scheme.SchemeDirection.Down.ToString())
                                {
                                    return fCLSide.frames;
                                }
                            }

                            return null;
                        case Scheme.SchemeDirection.Up:
                            foreach (FCLSide fCLSide in fCLSides)
                            {
                                if (fCLSide.direction == Scheme.SchemeDirection.Up.ToString())
                                {
                                    return fCLSide.frames;
                                }
                            }

                            return null;
                        default:
                            return null;
                    }

                case 2:
                    return frames; //区别1 版本2只有一个，且未必是朝前对着墙
                default:
                    return null;
            }
        }
        /// <summary>
        /// Takes each column ark's shell extent on AxisType.前下 and passes the list to
        /// FCLComm.GetSpaceInfo to combine into one SpaceInfo.
        /// </summary>
        public SpaceInfo GetAllArkSpace()
        {
            List<SpaceInfo> spaceInfos = new List<SpaceInfo>();
            foreach (var item in this.columnArks)
            {
                spaceInfos.Add(item.shellComponent.GetSpaceInfo(AxisType.前下));
            }
            return FCLComm.GetSpaceInfo(spaceInfos);
        }

        /// <summary>
        /// 获取框架的大小
        /// </summary>
        /// <returns></returns>
        public Vector3 GetFramesSize()
        {
            // Every branch reads frames, so a null frames field throws here.
            switch (version)
            {
                case 1:
                    var fclside = GetFrames(Scheme.SchemeDirection.Down);
                    if (fclside != null)
                    {
                        // With a Down side, width and depth come from that side's frame (zoomWidth
                        // and zoomHigh) and height from the front frame. Without one, depth reuses
                        // the front frame's width.
                        return new Vector3((float)fclside.zoomWidth, (float)frames.zoomHigh, (float)fclside.zoomHigh);
                    }
                    else
                    {
                        return new Vector3((float)frames.zoomWidth, (float)frames.zoomHigh, (float)frames.zoomWidth);
                    }
                case 2:
                    return new Vector3((float)frames.zoomWidth, (float)frames.zoomHigh, (float)frames.zoomThick);
                default:
                    Debug.LogError("未找到对应的版本号");
                    // Unknown versions are logged but still measured the same way as version 2.
                    return new Vector3((float)frames.zoomWidth, (float)frames.zoomHigh, (float)frames.zoomThick);
            }
        }
        public List<UIDesignBase> uiDesignBase = new List<UIDesignBase>();
        /// <summary>
        /// Selects the branch taken by GetFrames and GetFramesSize; 1 unless set otherwise.
        /// </summary>
        public int version = 1;
    }
    public class SceneData
    {
        /// <summary>
        /// 类型 0-全铝 1-石英
        /// </summary>
        public int type = 1;
        /// <summary>
        /// 表达式内
        /// </summary>
        public List<FCL> fcls = new List<FCL>();
        /// <summary>
        /// 中墙信息
        /// </summary>
        public ServerData.SOneLayerHouse house = null;
        public CameraInfo camerainfo = null;
        public SkyData sky = null;
        /// <summary>
        /// JsonIgnore keeps this computed list out of the serialized scene. Each read builds a new
        /// list with no duplicates: FCL texture IDs in order, then the house's, then the sky ID
        /// when a sky is present.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<long> GetTextureID
        {
            get
            {
                List<long> textureIDs = new List<long>();
                foreach (var item in fcls)
                {
                    foreach (var item2 in item.textureIDs)
                    {
                        if (!textureIDs.Contains(item2))
                        {
                            textureIDs.Add(item2);
                        }
                    }
                }
                if(house != null)
                {
                    List<long> hosueids = house.GetTextureIDs();
                    for (int i = 0; i < hosueids.Count; i++)
                    {
                        if (!textureIDs.Contains(hosueids[i]))
                        {
                            textureIDs.Add(hosueids[i]);
                        }
                    }
                }
                if(sky != null)
                {
                    if (!textureIDs.Contains(sky.sky_id))
                    {
                        textureIDs.Add(sky.sky_id);
                    }
                }
                return textureIDs;
            }
        }
        /// <summary>
        /// Built like GetTextureID, but FCL entries or componentIDs lists that are null are
        /// skipped, and the sky adds nothing.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<long> GetComponentID
        {
            get
            {
                List<long> componentIDs = new List<long>();
                foreach (var item in fcls)
                {
                    if (item != null && item.componentIDs != null)
                    {
                        foreach (var item2 in item.componentIDs)
                        {
                            if (!componentIDs.Contains(item2))
                            {
                                componentIDs.Add(item2);
                            }
                        }
                    }
                }
                if (house != null)
                {
                    List<long> hosueids = house.GetComponentIDs();
                    for (int i = 0; i < hosueids.Count; i++)
                    {
                        if (!componentIDs.Contains(hosueids[i]))
                        {
                            componentIDs.Add(hosueids[i]);
                        }
                    }
                }
                return componentIDs;
            }
        }
        /// <summary>
        /// Replaces the ID in the house first, then in every FCL; the arguments are passed to
        /// ChangeID in reversed order (newid, oldid).
        /// </summary>
        public void ReplaceID(long oldid, long newid)
        {
            if(house != null)
            {
                house.ReplaceID(oldid,newid);
            }
            if(fcls != null)
            {
                for (int i = 0; i < fcls.Count; i++)
                {
                    fcls[i].ChangeID(newid,oldid);
                }
            }
        }
    }
    public class SkyData
    {
        public long sky_id;
        /// <summary>
        /// Returns false and leaves the value alone when the ID is unchanged, so the caller can
        /// tell whether anything changed.
        /// </summary>
        public bool ChangeSkyID(long sky_id)
        {
            if(this.sky_id == sky_id)
            {
                return false;
            }
            this.sky_id = sky_id;
            return true;
        }
    }
    public class CameraInfo
    {
        public byte view_type;
        public float orthographicSize;
        public FPoint3 camera_pos;
        public FPoint3 camera_dir;
        public float xRotation;
        public float yRotation;
        /// <summary>
        /// A fresh camera starts at the origin facing Vector3.forward.
        /// </summary>
        public CameraInfo()
        {
            camera_pos = new FPoint3(Vector3.zero);
            camera_dir = new FPoint3(Vector3.forward);
        }
    }
    /// <summary>
    /// 各边表达式
    /// </summary>
    public class FCLSide
    {
        /// <summary>
        /// Compared with a SchemeDirection name by FCL.GetFrames; the empty default matches no
        /// direction.
        /// </summary>
        public string direction = "";
        /// <summary>
        /// 框架信息 可能没有 比如地柜只有下柜
        /// </summary>
        public ComponentModel frames = new ComponentModel();
        public UIDesignBase uiRoot = new UIDesignBase();
        /// <summary>
        /// 排块
        /// </summary>
        public List<ColumnArk> columnArks = new List<ColumnArk>();
        /// <summary>
        /// 门
        /// </summary>
        public List<DoorComponent> doorComponents = new List<DoorComponent>();
        public List<UIDesignBase> uiDesignBase = new List<UIDesignBase>();
        /// <summary>
        /// 其他组件 只有background 时为石英
        /// </summary>
        public List<ComponentModel> otherComponents = new List<ComponentModel>();
    }

    public class MaterialToTexture
    {
        public string MaterialName;
        public long textureId;
        public long normalId;
    }
    public class TextureBase
    {
        public long id;
        public string name;
        public int width;
        public int height;
        public string storage_path;
        public string thumbnail;
        /// <summary>
        /// Defaults to "diffuse" when the data does not set it.
        /// </summary>
        public string identity = "diffuse";
        public long cid;
    }

    public class RangeStandard
    {
        public int startValue;
        public int endValue;
        public List<int> menNum;
    }
    /// <summary>
    /// 组件表的类目
    /// </summary>
    public class ComponentDataCatalogue
    {
        public long id;
        public long pid;
        public string name;
    }
    public class ComponentData
    {
        public string name;
        public string assetName;
    }

    public class CoumnArkSize
    {
        public string name;
        public Vector3 size;
        public CoumnArkSize(string _name, Vector3 _size)
        {
            name = _name;
            size = _size;
        }
    }
    /// <summary>
    /// 单个匹配的配色方案
    /// </summary>
    public class MatchColor
    {
        public MatchType matchName;
        public long textureID;

        public MatchColor(MatchType _matchName, long _textureID)
        {
            matchName = _matchName;
            textureID = _textureID;
        }
    }
    /// <summary>
    /// 列表方案类型
    /// </summary>
    public enum MatchType
    {
        none,
        拉手,
        台面,
        柜体,
        叉框,
        门板,
        金属,
        硬装,
        踢脚线,
        地面,
        墙面,
        顶面,
        窗台石,
        门槛石,

    }
    /// <summary>
    /// 匹配颜色方案
    /// </summary>
    public class MatchColorPackage
    {
        public List<MatchColor> matchColors = new List<MatchColor>();
        public List<long> textureIDs;
        /// <summary>
        /// none returns null without searching. Otherwise the first entry with the same matchName
        /// is returned, or null if none matches.
        /// </summary>
        public MatchColor GetMatchColor(MatchType _type)
        {
            if(_type == MatchType.none)
            {
                return null;
            }
            foreach (var item in matchColors)
            {
                if(item.matchName == _type)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 通过组件类型获取配色类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static MatchType GetMatchType(ComponentType type,string materialName,bool colorSameDoor)
        {
            // These material checks run before the type, so a name containing "玻璃", "百叶" or "布料",
            // or equal to "镜面", always gives none. A null materialName throws here.
            if (materialName.Contains("玻璃") || materialName == "镜面" || materialName.Contains("百叶")|| materialName.Contains("布料"))
            {
                return MatchType.none;
            }
            switch (type)
            {
                // 拉手, 台面 and 叉框 map directly without the "金属" check. For example, a 台面 with a
                // metal material still returns MatchType.台面.
                case ComponentType.拉手:
                    return MatchType.拉手;
                case ComponentType.台面:
                    return MatchType.台面;
                case ComponentType.叉框:
                    return MatchType.叉框;
                case ComponentType.平开门:
                case ComponentType.移门:
                case ComponentType.抽面:
                case ComponentType.移门框:
                case ComponentType.芯板:
                case ComponentType.横条:
                case ComponentType.竖条:
                    // For door-type parts the choice is between 金属 and 门板 only, decided by whether
                    // the material name contains "金属".
                    if (materialName.Contains("金属"))
                    {
                        return MatchType.金属;
                    }
                    else
                    {
                        return MatchType.门板;
                    }
                case ComponentType.衣通:
                    return MatchType.金属;
                case ComponentType.台面组件:
                case ComponentType.挂壁组件:
                case ComponentType.柜内组件:
                case ComponentType.落地组件:
                case ComponentType.吊顶组件:
                case ComponentType.靠墙组件:
                case ComponentType.饰品:
                    // Decorative and fitted accessory types get no colour slot.
                    return MatchType.none;
                default:
                    // Other parts (e.g. cabinet panels) become 金属 for metal materials. Otherwise
                    // they follow the door colour when colorSameDoor is true and use 柜体 when it is
                    // false.
                    if (materialName.Contains("金属"))
                    {
                        return MatchType.金属;
                    }
                    else
                    {
                        if (colorSameDoor)
                        {
                            return MatchType.门板;
                        }
                        else
                        {
                            return MatchType.柜体;
                        }
                    }
            }
        }

    }
    public class SpaceInfo
    {
        public Vector3 minPoint;
        public Vector3 maxPoint;
      

		/// <summary>
		/// Expects exactly [min, max]. Any other count is logged, and both points stay at zero. A
		/// null list throws.
		/// </summary>
		public SpaceInfo(List<Vector3> points)
        {
			if (points.Count == 2)
			{
				minPoint = points[0];
				maxPoint = points[1];
			}
			else { Debug.LogError("空间信息为空！"); }
        }
		public SpaceInfo(Vector3 _min, Vector3 _max)
		{
			minPoint = _min;
			maxPoint = _max;
		}
		/// <summary>
		/// No ordering is enforced, so swapped min and max give negative components. Example: min
		/// (0,0,0) and max (2,4,6) give Size (2,4,6) and Center (1,2,3).
		/// </summary>
		public Vector3 Size
		{
			get
			{
                return maxPoint - minPoint;
			}
		}
        public Vector3 Center
        {
            get
            {
                return (maxPoint + minPoint) / 2;
            }
        }
	}
    public class AreaInfo
    {
        public Vector2 minPoint = Vector2.zero;
        public Vector2 maxPoint = Vector2.zero;
        public AreaInfo()
        {
            this.minPoint = Vector2.zero;
            this.maxPoint = Vector2.zero;
        }
        public AreaInfo(Vector2 _min, Vector2 _max)
        {
            minPoint = _min;
            maxPoint = _max;
        }
        public Vector2 Size
        {
            get
            {
                return maxPoint - minPoint;
            }
        }
        public Vector2 Center
        {
            get
            {
                return (maxPoint + minPoint) / 2;
            }
        }
        /// <summary>
        /// 包含某个点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsContain(Vector2 point,float error = 0)
        {
            // Bounds are inclusive and widened by error on every side. For example, with min
            // (0,0), max (10,5) and error 0.5, point (10.3,2) counts as inside because 9.8 ≤ 10. A
            // negative error shrinks the area instead.
            if (point.x + error >= minPoint.x && point.y + error >= minPoint.y && point.x - error <= maxPoint.x && point.y - error <= maxPoint.y)
            {
                return true;
            }
            return false;
        }
    }
}
