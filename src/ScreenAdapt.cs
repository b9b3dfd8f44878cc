/// <summary>
/// Screen ratios that ScreenAdaptEvent reports; the order matches its ratio table (4:3, 3:4, 16:9,
/// 9:16, 16:10, 10:16), since it casts the table index to the enum.
/// </summary>
public static class ScreenAdapt
{
    public enum ScreenRatioEnum
    {
        Screen4To3,
        Screen3To4,
        Screen16To9,
        Screen9To16,
        Screen16To10,
        Screen10To16,
    }
}
