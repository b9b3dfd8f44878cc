/*
 * Adds nothing to EditorLabel; the label manager uses this instance for the 3D view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLabel3D : EditorLabel
{
}
