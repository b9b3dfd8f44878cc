namespace Custom.Const
{
    public static class Cfg
    {
        public static class Borad
        {
            /// <summary>
            /// 倒角调整 最小的偏移距离
            /// </summary>
            public const float CHAMFER_OFFSET_MIN_MM = 0.3f;
            /// <summary>
            /// 倒角调整 边夹角必须小于此 外部边变成了内部边
            /// </summary>
            public const float CHAMFER_OFFSET_MAX_ANGLE = 130;
            /// <summary>
            /// 倒角每次切割偏移的偏移距离
            /// </summary>
            public static float DEFAULT_CHAMFER_OFFSET_MM = 0.8f;
        }
    }
}
