/*
 * Switches the catalogue title between a closed and an open child view, chosen by b_close. It
 * passes the editor controller to whichever view is active and relays both children's title-change
 * events through one ActionChangeTitle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightCatalogueTitle : MonoBehaviour
{
    public System.Action ActionChangeTitle;

    [SerializeField]
    RectTransform rect;

    [SerializeField]
    UIEditorRightCatalogueTitleClose titleclose;
    [SerializeField]
    UIEditorRightCatalogueTitleOpen titleopen;

    EditorControlMng con;
    bool b_close = true;


    private void Awake() {
        InitEvent();
    }


    private void OnDestroy() {
        ActionChangeTitle = null;
    }

    /// <summary>
    /// Both children share one forwarding handler, so either view's request reaches the same
    /// subscribers.
    /// </summary>
    private void InitEvent() {
        titleclose.ActionChangeTitle = FunActionChangeTitle;
        titleopen.ActionChangeTitle = FunActionChangeTitle;
    }

    private void FunActionChangeTitle() {
        ActionChangeTitle?.Invoke();
    }

    public void InitUI(EditorControlMng con) {
        this.con = con;
        InitUI();
    }

    private void InitUI() {
        // b_close starts true, so the closed view is the one shown unless that flag has changed.
        if (b_close) {
            titleclose.gameObject.SetActive(true);
            titleopen.gameObject.SetActive(false);

            titleclose.InitUI(con);
        } else {
            titleclose.gameObject.SetActive(false);
            titleopen.gameObject.SetActive(true);

            titleopen.InitUI(con);
        }
    }

    public float GetRectHeight() {
        if (rect == null)
            return 0;
        // The layout is rebuilt immediately so the height reflects the current content rather than
        // the last layout pass.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        return rect.rect.height;
    }
}
