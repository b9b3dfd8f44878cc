namespace Config
{
    /// <summary>
    /// The size (mm) a component is put in at when it replaces a part one for one.
    /// </summary>
    public class ComponentPromotionOption
    {
        public float ptWidth;
        public float ptHeight;
        public float ptDepth;
    }
}
