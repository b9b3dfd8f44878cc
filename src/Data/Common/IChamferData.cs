namespace Data.Common
{
    /// <summary>
    /// 倒角数据: a corner point that carries a chamfer.
    /// </summary>
    public interface IChamferData
    {
        bool CheckHaveCham();
        ChamferingType GetChamType();
        string GetChamParameterString();
    }
}
