/*
 * Save and close overlay whose buttons forward clicks to public actions. Listeners are attached
 * once in Awake, InitUI picks the visible buttons from the concrete editor controller type, and
 * OnDestroy drops all five callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 编辑保存遮罩UI
/// </summary>
public class UIEditorSaveMask : MonoBehaviour
{
    public Action ActionClickSave;
    public Action ActionClickSaveAs;
    public Action ActionClickClose;
    public Action ActionClickBaoJia;
    public Action ActionClickChuTu;

    [SerializeField] private Button btn_save;
    [SerializeField] private Button btn_save_as;
    [SerializeField] private Button btn_close;
    [SerializeField] private Button btn_baojia;
    [SerializeField] private Button btn_chutu;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClickSave = null;
        ActionClickSaveAs = null;
        ActionClickClose = null;
        ActionClickBaoJia = null;
        ActionClickChuTu = null;
    }

    /// <summary>
    /// Checks run in order and the first matching type wins; btn_close is never changed here, so it
    /// keeps its scene state.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        if (con is SpellPlateEditorControlMng)
        {
            btn_save.gameObject.SetActive(true);
            btn_save_as.gameObject.SetActive(true);
            btn_baojia.gameObject.SetActive(false);
            btn_chutu.gameObject.SetActive(true);
        }
        else if (con is HouseEditorControlMng)
        {
            btn_save.gameObject.SetActive(true);
            btn_save_as.gameObject.SetActive(true);
            btn_baojia.gameObject.SetActive(true);
            btn_chutu.gameObject.SetActive(false);
        }
        else if (con is PlaneEditorControlMng)
        {
            PlaneEditorControlMng mng = con as PlaneEditorControlMng;
            // A plane editor shows save and save-as only when CheckIsSingeRect returns true.
            var b = mng != null && mng.CheckIsSingeRect();
            btn_save.gameObject.SetActive(b);
            btn_save_as.gameObject.SetActive(b);
            btn_baojia.gameObject.SetActive(false);
            btn_chutu.gameObject.SetActive(true);
        }
        else if (con is BoardEditorControlMng)
        {
            btn_save.gameObject.SetActive(true);
            btn_save_as.gameObject.SetActive(true);
            btn_baojia.gameObject.SetActive(false);
            btn_chutu.gameObject.SetActive(false);
        }
        else
        {
            // Any other controller, null included, hides every button except close.
            btn_save.gameObject.SetActive(false);
            btn_save_as.gameObject.SetActive(false);
            btn_baojia.gameObject.SetActive(false);
            btn_chutu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buttons call the private relays rather than the actions themselves, so actions assigned or
    /// replaced later still take effect.
    /// </summary>
    private void InitEvent()
    {
        btn_save.onClick.AddListener(FunActionClickSave);
        btn_save_as.onClick.AddListener(FunActionClickSaveAs);
        btn_close.onClick.AddListener(FunActionClickClose);
        btn_baojia.onClick.AddListener(FunActionClickBaoJia);
        btn_chutu.onClick.AddListener(FunActionClickChuTu);
    }

    private void FunActionClickSave()
    {
        // The null-conditional invoke makes a click with no listener do nothing.
        ActionClickSave?.Invoke();
    }

    private void FunActionClickSaveAs()
    {
        ActionClickSaveAs?.Invoke();
    }

    private void FunActionClickClose()
    {
        ActionClickClose?.Invoke();
    }

    private void FunActionClickBaoJia()
    {
        ActionClickBaoJia?.Invoke();
    }

    private void FunActionClickChuTu()
    {
        ActionClickChuTu?.Invoke();
    }
}
