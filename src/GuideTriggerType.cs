/// <summary>
/// 引导触发状态: values handed to GuideManager.SetTriggerState. 1 resumes the awaited step, as
/// the album views send on success; -10000 skips ahead to the next step.
/// </summary>
public static class GuideTriggerType
{
    public const int TimeSetCover = 1;
    public const int TimeFinish = -10000;
}
