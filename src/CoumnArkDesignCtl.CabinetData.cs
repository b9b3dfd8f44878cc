public partial class CoumnArkDesignCtl
{
    /// <summary>
    /// Column-cabinet part kinds, by the catalogue identity that names them.
    /// </summary>
    public static class CabinetData
    {
        public enum CoumnArkType
        {
            WaiKuang,   //外框
            ChouMian,   //抽面
            PingKaiMen, //平开门
            YiMen,      //移门
            LvBoMen,
            LaShou,     //拉手
        }
    }
}
