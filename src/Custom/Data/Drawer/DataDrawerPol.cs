namespace Custom.Data.Drawer
{
    //当前用于定义 层隔板 和厚板之间关系的数据结构 - 描述几种常见的抽屉造型 - 包括正常抽屉等等
    public class DataDrawerPol : DataBase
    {
        //是否自动 测算开位 -  默认打开
        public bool b_auto_sckw = true;
    }
}
