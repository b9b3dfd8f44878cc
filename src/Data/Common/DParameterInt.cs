namespace Data.Common
{
    /// <summary>
    /// 整数参数: a key (k) and its value (v), stored in the plate data.
    /// </summary>
    [System.Serializable]
    public class DParameterInt
    {
        public string k;
        public int v;

        public DParameterInt() { }
        public DParameterInt(string k, int v)
        {
            this.k = k;
            this.v = v;
        }
    }
}
