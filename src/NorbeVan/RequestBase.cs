/*
 * Holds a numeric response code and an untyped result object.
 */
namespace NorbeVan
{
    /// <summary>
    /// 请求基类
    /// </summary>
    public class RequestBase
    {
        public int code;
        public object result;
    }
}
