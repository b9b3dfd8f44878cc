/*
 * Groups the face, side/back, positioning-piece and bottom panel settings of the concave drawer.
 */
namespace Custom.Data.Drawer
{
    //用于开放层间尺寸计算的数据结构
    public class DataDrawerPolConcave : DataDrawerPol
    {
        public DataDrawerMianBanConcave mb;
        public DataDrawerCeHouBanConcave chb;
        public DataDrawerPolPolConcave pol;
        public DataDrawerDiBanConcave db;
    }
}
