namespace Data.House.Client
{
    /// <summary>
    /// 房间标签类型
    /// </summary>
    public enum RoomLableType
    {
        custom = 0,//未知

        xg = 1,//玄关
        kct = 2,//客餐厅
        kt = 3,//客厅
        ct = 4,//餐厅
        zw = 5,//主卧
        cw = 6,//次卧
        cf = 7,//厨房
        wsj = 8,//卫生间
        yt = 9,//阳台
        ymj = 10,//衣帽间
        sf = 11,//书房
        gd = 12,//过道

        /// <summary>
        /// Values 13–19 are unassigned; the further room labels start again at 20.
        /// </summary>
        rh = 20,
        lrf = 21,//老人房
        etf = 22,//儿童房
        gnf = 23,//功能房
    }
}
