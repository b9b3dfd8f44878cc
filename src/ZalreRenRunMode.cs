/// <summary>
/// The values are explicit; Render here is 1, while ZalreRenPlatform.Render is 6.
/// </summary>
public enum ZalreRenRunMode
{
    /// <summary>
    /// 标准模式
    /// 逻辑处理与渲染器同时运行
    /// </summary>
    Standard = 0,
    /// <summary>
    /// 电影渲染模式
    /// 仅进行逻辑处理
    /// </summary>
    Render = 1,
    /// <summary>
    /// WebGL演示模式
    /// </summary>
    WebGL = 2,
    /// <summary>
    /// 宿主调用模式 (a host program calls in through SDKCall)
    /// </summary>
    HostCall = 3,
    Complie = Standard,
}
