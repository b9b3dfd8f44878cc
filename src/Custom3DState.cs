public enum Custom3DState
{
    /// <summary>
    /// Matches Board3DState by name and order.
    /// </summary>
    free,
    ctrl_camera,
    fill_screen_ui,//填充屏幕UI
    fill_screen,//填充屏幕
}
