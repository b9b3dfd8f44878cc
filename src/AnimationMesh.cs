/*
 * Interface for meshes whose renderer, filter, per-index texture id and size are queried.
 */
using UnityEngine;

public interface AnimationMesh
{
    void Init();
    MeshRenderer GetMeshR();
    MeshFilter GetMeshF();
    /// <summary>
    /// 当前网格的贴图属性
    /// </summary>
    long? GetProductTextureID(byte i = 0);
    float GetWidth();
    float GetLength();
}
