/*
 * Adds nothing to the shared mesh base and uses its behaviour unchanged.
 */
using ZalreRen;
using HelperClass;
using UnityEngine;

public class NewMeshOther : NewMeshBase
{
}
