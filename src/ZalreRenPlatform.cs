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
    IPad = 7,

    // Other names the views use for the same platforms.
    editor = WindowsEditor,
    PC_UnPhone = WindowsEditor,
    window = WindowsPlayer,
    PC = WindowsPlayer,
    Android_UnPhone = Android,
    UIOSIG1 = Android,
    SRDanPlayer = Android,
    iPhone = IOS,
    UIOSIG2 = IOS,
    BasisPlayer = IOS,
    WeChat = WebGL,
}
