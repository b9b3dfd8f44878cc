using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.GraphicsBuffer;

/// <summary>
/// Adds nothing to EditorLabel; it is used as the "my" view's painter.
/// </summary>
public class EditorLabelMY : EditorLabel
{

}
