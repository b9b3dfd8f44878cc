using System.Collections.Generic;

namespace DataSplicingManage
{
    /// <summary>
    /// 拼接贴图: the tiles of one spliced material, stored as the component's JSON file.
    /// </summary>
    [System.Serializable]
    public class SplicingData
    {
        public List<TileData> datas;
    }
}
