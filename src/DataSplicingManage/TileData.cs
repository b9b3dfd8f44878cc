using UnityEngine;

namespace DataSplicingManage
{
    /// <summary>
    /// 拼接贴图的一块: the image as PNG bytes and the size it stands for (mm).
    /// </summary>
    [System.Serializable]
    public class TileData
    {
        public byte[] data;
        public int width;
        public int height;

        public TileData() { }

        public TileData(Texture2D tex, int width, int height)
        {
            this.data = tex != null ? tex.EncodeToPNG() : null;
            this.width = width;
            this.height = height;
        }
    }
}
