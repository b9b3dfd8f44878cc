namespace Custom.Data.Board
{
    //区域计算类型
    public enum CustomBoradAreaPolCliType
    {
        /// <summary>
        /// Numbers do not match ClipType (e_Intersection = 2, ctIntersection = 0), so map by name;
        /// none is the unset default.
        /// </summary>
        none = 0,
        e_Union = 1,//合集
        e_Intersection = 2,//取交
        e_Difference = 3,//减集
    }
}
