/*
 * Sets a title text from the manager's GetTitleByCurrentTab when InitUI(con) is called, and leaves
 * it unchanged when the manager is null. Show and Hide change the active state only when it
 * differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentTopGeneral : MonoBehaviour
{
    [SerializeField] private Text text_title;
    private EditorControlMng con;
    private bool b_init_ok = true;

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;
        InitUITop();
        b_init_ok = true;
    }

    private void InitUITop()
    {
        if (con == null)
            return;

        var s = con.GetTitleByCurrentTab();
        text_title.text = s;
        text_title.gameObject.SetActive(true);
    }
}
