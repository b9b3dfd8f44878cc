public partial class CoumnArkDesignCtl
{
    /// <summary>
    /// Column-cabinet part kinds, by the catalogue identity that names them (as FCLDesignCrl reads
    /// the same kinds).
    /// </summary>
    public static class CabinetData
    {
        public static class CoumnArkType
        {
            public const string WaiKuang = "106";   //外框
            public const string ChouMian = "108";   //抽面
            public const string PingKaiMen = "104"; //平开门
            public const string YiMen = "105";      //移门
            public const string LvBoMen = "126";
            public const string LaShou = "109";     //拉手
        }
    }
}
