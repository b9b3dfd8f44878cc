namespace Data.House.Client
{
    /// <summary>
    /// 门窗归属于墙的第几个面
    /// </summary>
    public enum DoorWindowRoundPlaneType
    {
        down=1,//前 下面
        left =2,//前、后左边 
        up =3,//前, 后上面
        /// <summary>
        /// No explicit value; it follows up = 3, so right is 4.
        /// </summary>
        right,//前,右
    }
}
