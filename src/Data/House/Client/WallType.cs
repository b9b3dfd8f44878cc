namespace Data.House.Client
{
    /// <summary>
    /// 墙体类型
    /// </summary>
    public enum WallType
    {
        ordinary = 1,//普通墙
        half = 2,//半墙
        weighing = 3,//承重墙
    }
}
