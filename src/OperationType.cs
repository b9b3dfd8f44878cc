/// <summary>
/// 引导操作类型: the operation a guide step's stateEvent waits for. The numbers are the ones
/// GuideStyleEvent.Init reads (1-3 a move along local x/y/z, 4-6 a turn about x/y/z, 7 a camera
/// zoom).
/// </summary>
public enum OperationType
{
    verticalPosition = 1,
    horizontalPosition,
    forwardPosition,
    Xrotate,
    Yrotate,
    Zrotate,
    zoom,
    SwitchCameraTopViewCmd,
    ModelClickSelected,
}
