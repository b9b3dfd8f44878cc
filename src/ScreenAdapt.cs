/// <summary>
/// Screen adaptation: the aspect ratios the views lay themselves out for.
/// </summary>
public static class ScreenAdapt
{
    /// <summary>
    /// Width to height, in the order of ScreenAdaptEvent's ratio table.
    /// </summary>
    public enum ScreenRatioEnum
    {
        Screen4To3 = 0,
        Screen3To4,
        Screen16To9,
        Screen9To16,
        Screen16To10,
        Screen10To16,
    }
}
