/// <summary>
/// The light sections of the shared light editor (UICustomLightInfo.Show and Hide take them as
/// open_key): 1 the standing LED lights, 2 the edge-bar strips.
/// </summary>
public static class UILightType
{
    public const int normal_Led = 1;
    public const int edgeBar = 2;
}
