/// <summary>
/// 画质
/// </summary>
public enum AppQuality
{
    /// <summary>
    /// The values start at 1, so default(AppQuality), which is 0, is not a named member.
    /// </summary>
    低 = 1,
    中 = 2,
    高 = 3,
}
