namespace Data.House.Client
{
    /// <summary>
    /// 门窗包边组件所在的边: the index_bian codes WindowPCMng uses (-1 start, -2 end, 0-2 middle, 3-4 repair).
    /// </summary>
    public enum DoorWindowRoundType
    {
        Start = -1,
        End = -2,
        Man = 0,
        AMan = 2,
        Repair = 3,
        DRepair = 4,
    }
}
