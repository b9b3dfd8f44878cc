namespace RP_Effect
{
    /// <summary>
    /// 效果视图类型: the view EffectMng last applied, held as an int.
    /// </summary>
    public static class VLEffectType
    {
        public const int _2D = 0;
        public const int _3D = 1;
        public const int MY = 2;
    }
}
