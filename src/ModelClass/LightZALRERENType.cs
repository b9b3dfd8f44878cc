namespace ModelClass
{
    /// <summary>
    /// 灯光类型, stored as its number (LightZALREREN.type); 自发光 is the default.
    /// </summary>
    public enum LightZALRERENType
    {
        自发光 = 0,
        射灯,
        灯片,
        环境灯,
        线性灯带,
        天光,
    }
}
