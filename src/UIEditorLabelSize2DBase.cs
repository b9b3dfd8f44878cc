/*
 * Adds start and end points, readable publicly and set only by subclasses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLabelSize2DBase : UIEditorLabel2DBase
{
    public Vector2 start { get; protected set; }
    public Vector2 end { get; protected set; }
}
