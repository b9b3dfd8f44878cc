/*
 * Adds nothing to EditorLabel; the label manager selects it for the e_my view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLabelMY : EditorLabel
{

}
