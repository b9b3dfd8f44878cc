using UnityEngine;
using Custom.Data;

namespace Custom.Mng
{
    /// <summary>
    /// 有Mesh的其他物体的管理基类
    /// </summary>
    public class MngMeshOther : MngMeshBase
    {
        
    }
}
