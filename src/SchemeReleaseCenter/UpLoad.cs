namespace SchemeReleaseCenter
{
    /// <summary>
    /// 上传方案的封装: the release request that SchemeReleaseView.SendData builds; it carries no
    /// fields yet.
    /// </summary>
    public class UpLoad
    {
    }
}
