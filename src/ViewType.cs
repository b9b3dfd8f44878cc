/// <summary>
/// The kinds of saved camera view, as CameraInfo.view_type stores them in a byte; the values are
/// those the scene controllers write and read back (2 the top-down 2D view, 3 the free 3D view).
/// </summary>
public static class ViewType
{
    /// <summary>
    /// 漫游: the player's walkthrough camera, written as 4 by the walkthrough views.
    /// </summary>
    public const byte e_player = 4;
}
