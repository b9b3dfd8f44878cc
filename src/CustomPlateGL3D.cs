/*
 * Declares a 3D scene drawer that keeps only a serialized plate controller reference.
 */
using DrawObjs;
using Plate;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class CustomPlateGL3D : SceneGL3DBase
{
    [SerializeField]
    protected PlateController drawController;
}
