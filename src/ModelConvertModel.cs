using UnityEngine;

/// <summary>
/// Tells what a converted model hangs on: the mesh it was put on (belongObjFather), or else the
/// model it belongs to (belongObjMaster).
/// </summary>
public class ModelConvertModel : MonoBehaviour
{
    public Component belongObjFather;
    public Component belongObjMaster;
}
