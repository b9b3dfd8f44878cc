/*
 * Holds a saved snapshot of a scene: the server-form house, camera settings, sky, per-element
 * index lists and model entries. HouseDataHistory.ToHistoryData builds it from a HouseDataClient
 * and converts the house with Conversion.ToServer. Two getters walk the snapshot to gather the
 * texture and component IDs it refers to, listing each ID once.
 */
using System.Collections.Generic;
using System.Linq;
using ModelClass;
using DAL;

/// <summary>
/// Integer index lists per kind of building element, plus model names. Both data classes pass this
/// object along unchanged.
/// </summary>
public class HouseAloneData
{
    public List<int> walls_indexs { get; set; }
    public List<int> rooms_indexs { get; set; }
    public List<int> zhuzis_indexs { get; set; }
    public List<int> yandaos_indexs { get; set; }
    public List<int> baoguans_indexs { get; set; }
    public List<int> ditais_indexs { get; set; }
    public List<int> hengliangs_indexs { get; set; }
    public List<int> halfwalls_indexs { get; set; }
    public List<string> models_exclude_names { get; set; }
}

public class HouseDataHistory
{
    /// <summary>
    /// 户型
    /// </summary>
    public ServerData.SOneLayerHouse house;

    /// <summary>
    /// 摄像头参数
    /// </summary>
    public CameraInfo camerainfo;

    /// <summary>
    /// 天空盒设置
    /// </summary>
    public SkyData sky;

    /// <summary>
    /// 单体构建信息
    /// </summary>
    public HouseAloneData alone;

    /// <summary>
    /// fbx模型信息
    /// </summary>
    public List<FCL> fcls = new List<FCL>();

    /// <summary>
    /// 获取贴图ID列表
    /// </summary>
    public System.Collections.Generic.List<long> GetTextureID
    {
        get
        {
            // IDs keep first-seen order: model entries, then the house, then the sky. For example,
            // model textures [5,7], house textures [7,9] and sky 5 give [5,7,9].
            List<long> ids = new System.Collections.Generic.List<long>();
            foreach (var fcl in fcls)
            {
                foreach (var id in fcl.textureIDs)
                {
                    if (!ids.Contains(id)) ids.Add(id);
                }
            }
            // Without a house, only model and sky IDs are returned.
            if (house != null)
            {
                var list = house.GetTextureIDs();
                for (int i = 0; i < list.Count; i++)
                {
                    if (!ids.Contains(list[i]))
                        ids.Add(list[i]);
                }
            }
            if (sky != null && !ids.Contains(sky.sky_id))
                ids.Add(sky.sky_id);
            return ids;
        }
    }

    /// <summary>
    /// 获取组件包ID列表
    /// </summary>
    public System.Collections.Generic.List<long> GetComponentID
    {
        get
        {
            List<long> ids = new System.Collections.Generic.List<long>();
            foreach (var fcl in fcls)
            {
                // Model entries and their component lists may be null here and are skipped.
                if (fcl != null && fcl.componentIDs != null)
                {
                    foreach (var id in fcl.componentIDs)
                    {
                        if (!ids.Contains(id)) ids.Add(id);
                    }
                }
            }
            if (house != null)
            {
                var list = house.GetComponentIDs();
                for (int i = 0; i < list.Count; i++)
                {
                    if (!ids.Contains(list[i]))
                        ids.Add(list[i]);
                }
            }
            return ids;
        }
    }

    /// <summary>
    /// 保存现在数据
    /// </summary>
    public static HouseDataHistory ToHistoryData(HouseDataClient data, CameraInfo camerainfo)
    {
        // fcls and alone are assigned by reference, so the snapshot shares that list and object
        // with data.
        return new HouseDataHistory()
        {
            fcls = data.fcls,
            house = Conversion.ToServer(data.house),
            camerainfo = camerainfo,
            sky = data.sky,
            alone = data.alone,
        };
    }
}
