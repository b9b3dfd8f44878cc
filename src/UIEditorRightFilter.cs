/*
 * Creates its own uisub.UISubMng in Awake and holds a serialized reference to a
 * UIEditorRightFilterProduct view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightFilter : MonoBehaviour
{
    [SerializeField] private UIEditorRightFilterProduct filter;
    private bool b_init_ok = true;
    private uisub.UISubMng uimng;

    private void Awake()
    {
        uimng = uisub.UISubMng.Create();
    }

    private void OnDestroy()
    {
    }

    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;

        b_init_ok = true;
    }
}
