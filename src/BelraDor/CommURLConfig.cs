namespace BelraDor
{
    /// <summary>
    /// Full request URLs shared by the upload flows, built from the action paths in APIConfig.
    /// </summary>
    public static class CommURLConfig
    {
        //获取属性
        public static string GetPropertiesReq => APIConfig.GetFullURL(APIConfig.GetProperties);
    }
}
