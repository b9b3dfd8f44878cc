/*
 * Holds the editable client-side scene: a client-form house plus sky, alone and model data. The
 * constructors fill it from a SceneData or a HouseDataHistory and convert the house with
 * Conversion.ToClient. ToSceneData turns it back with Conversion.ToServer.
 */
using Data.House.Client;
using ModelClass;
using System.Collections.Generic;
using DAL;

/// <summary>
/// 场景数据
/// </summary>
public class HouseDataClient : IEditorData
{
    /// <summary>
    /// 户型数据
    /// </summary>
    public COneLayerHouse house;

    /// <summary>
    /// 天空盒设置
    /// </summary>
    public SkyData sky;

    /// <summary>
    /// 单体构建设置
    /// </summary>
    public HouseAloneData alone;

    /// <summary>
    /// 模型数据
    /// </summary>
    public List<FCL> fcls = new List<FCL>();

    public HouseDataClient() { }
    public HouseDataClient(SceneData data)
    {
        // With null input, fcls stays an empty list and the other fields stay null.
        if (data != null)
        {
            this.fcls = data.fcls;
            this.house = Conversion.ToClient(data.house);
            this.sky = data.sky;
            // Unlike the history constructor, this one keeps no alone data, and ToSceneData writes
            // none back.
            this.alone = null;
        }
    }

    public HouseDataClient(HouseDataHistory data)
    {
        if (data != null)
        {
            this.fcls = data.fcls;
            this.house = Conversion.ToClient(data.house);
            this.sky = data.sky;
            this.alone = data.alone;
        }
    }
    /// <summary>
    /// 数据转服务端
    /// </summary>
    /// <returns></returns>
    public SceneData ToSceneData(CameraInfo camerainfo)
    {
        return new SceneData()
        {
            type = 1,
            fcls = this.fcls,
            house = Conversion.ToServer(house),
            camerainfo = camerainfo,
            sky = this.sky
        };
    }

    public bool ChangeSkyID(long id)
    {
        // Creates a SkyData on first use so the change has somewhere to go.
        if (sky == null) sky = new SkyData();
        return sky.ChangeSkyID(id);
    }

    public long GetSkyID()
    {
        // With no sky set, a fixed default ID is returned.
        if (sky == null)
            return 202724;
        else
            return sky.sky_id;
    }
}
