namespace BelraDor
{
    /// <summary>
    /// Base address of the brand service calls.
    /// </summary>
    public static class config
    {
        public static string url1 = APIConfig.CurrentURL;
    }
}
