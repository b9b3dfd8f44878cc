/// <summary>
/// Settings shared across editors.
/// </summary>
public static class CommonSetting
{
    /// <summary>
    /// Where a component (BasicComponent.mode) comes from: 0 the default catalogue, -1 saved on
    /// this machine only, 1 taken in from the network (the owner may save over it).
    /// </summary>
    public static class ComponentMode
    {
        public const int Mode_Default = 0;
        public const int Mode_Local = -1;
        public const int Mode_NetIn = 1;
    }
}
