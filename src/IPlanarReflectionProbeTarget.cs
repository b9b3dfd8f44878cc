/// <summary>
/// 平面反射目标: marks the scene objects a planar reflection may be set up for (mirrors, custom
/// meshes).
/// </summary>
public interface IPlanarReflectionProbeTarget
{
}
