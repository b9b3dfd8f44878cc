/*
 * Sub-view whose Show(id) ignores the id and calls the base Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightFilterProduct : UISubViewBase
{
    public void Show(long id)
    {
        Show();
    }
}
