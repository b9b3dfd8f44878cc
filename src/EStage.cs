/// <summary>
/// Stages numbered 1 to 6; None is 0 and Max is 7.
/// </summary>
public enum EStage
{
    None = 0,
    StartUp = 1,
    VersionUpdate = 2,
    Login = 3,
    Loading = 4,
    Main = 5,
    Exit = 6,
    Max = 7
}
