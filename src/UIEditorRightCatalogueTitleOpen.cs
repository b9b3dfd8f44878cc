/*
 * Open variant of the catalogue title: it keeps the controller and clears its event on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightCatalogueTitleOpen : MonoBehaviour
{
    public System.Action ActionChangeTitle;

    EditorControlMng con;

    private void OnDestroy() {
        ActionChangeTitle = null;
    }

    public void InitUI(EditorControlMng con) {
        this.con = con;
        InitUI();
    }

    private void InitUI() {

    }
}
