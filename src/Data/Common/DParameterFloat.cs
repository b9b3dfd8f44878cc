namespace Data.Common
{
    /// <summary>
    /// 浮点参数: a key (k) and its value (v), stored in the plate data.
    /// </summary>
    [System.Serializable]
    public class DParameterFloat
    {
        public string k;
        public float v;

        public DParameterFloat() { }
        public DParameterFloat(string k, float v)
        {
            this.k = k;
            this.v = v;
        }
    }
}
