/*
 * An EditorLabel3D subclass that adds no members of its own.
 */
using ZalreRen;
using UnityEngine;

public class PlaneEditorLabel3D : EditorLabel3D
{

}
