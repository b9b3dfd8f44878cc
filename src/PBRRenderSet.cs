/*
 * Component type with no fields or methods beyond a parameterless public constructor.
 */
using ZalreRen;
using UnityEngine;

public class PBRRenderSet : MonoBehaviour
{
    public PBRRenderSet()
    {


    }
}
