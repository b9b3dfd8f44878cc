namespace Render
{
    /// <summary>
    /// 渲染任务状态, the numbers of the status field: 0 waiting, 1 rendering, 2 done, 3 failed.
    /// </summary>
    public enum StateType
    {
        等待渲染 = 0,
        正在渲染 = 1,
        渲染完成 = 2,
        渲染失败 = 3,
    }
}
