/*
 * Shows or hides a panel through its CanvasGroup, and adds a CanvasGroup the first time none is
 * assigned.
 */
using UnityEngine;

public class UIEditorSubBase: MonoBehaviour
{
    [SerializeField] CanvasGroup canvas_group;
    public void ShowHide(bool b_show, bool blocksRaycasts)
    {
        if (canvas_group == null)
        {
            canvas_group = gameObject.AddComponent<CanvasGroup>();
        }
        canvas_group.alpha = b_show ? 1 : 0;
        // Raycast blocking is set separately from visibility.
        canvas_group.blocksRaycasts = blocksRaycasts;
    }
}
