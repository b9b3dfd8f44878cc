/*
 * Exposes UILableBase's screen-position conversion as a static helper for editor labels.
 */
using UnityEngine;

public class UIEditorLabel2DBase : MonoBehaviour
{
    public static Vector2 CoverScreenPos(Vector2 pos)
    {
        return UILableBase.CoverScreenPos(pos);
    }
}
