public enum ZalreRenPlatform
{
    /// <summary>
    /// The values are explicit and start at 1, so 0 is not a member.
    /// </summary>
    WindowsEditor = 1,
    WindowsPlayer = 2,
    Android = 3,
    IOS = 4,
    WebGL = 5,
    Render = 6,
}
