/*
 * Groups the face, side/back, positioning-piece and bottom panel settings of the convex drawer.
 */
namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构
    public class DataDrawerPolConvex : DataDrawerPol
    {
        public DataDrawerMianBanConvex mb;
        public DataDrawerCeHouBanConvex chb;
        public DataDrawerPolPolConvex pol;
        public DataDrawerDiBanConvex db;
    }
}
