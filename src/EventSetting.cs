/// <summary>
/// Names of the events sent through EventManager.
/// </summary>
public static class EventSetting
{
    /// <summary>
    /// A scheme was saved to the server.
    /// </summary>
    public const string NetWorkSaveSucceed = "NetWorkSaveSucceed";
}
