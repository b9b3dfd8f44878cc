/// <summary>
/// The first four names match Custom3DState.
/// </summary>
public enum Board3DState
{
    free,
    ctrl_camera,
    fill_screen_ui,//填充屏幕UI
    fill_screen,//填充屏幕
}
