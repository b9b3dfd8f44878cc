/*
 * One tab entry for a group of tasks. Its checkbox shows the label and is checked only when its
 * list is the same instance as the chosen list. The delete button is hidden for temporary groups.
 * Both the click and delete events hand the group's list back to the owner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAITabItem : MonoBehaviour
{
    public System.Action<List<TempResultAIImageResultC>> ActionDelete;
    public System.Action<List<TempResultAIImageResultC>> ActionClick;

    [SerializeField]
    private UICheckBoxNew box;
    [SerializeField]
    private Button btn_delete;
    private string info = "";
    private List<TempResultAIImageResultC> data;
    private List<TempResultAIImageResultC> data_choose;
    private bool b_temp = false;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClick = null;
        ActionDelete = null;
    }

    /// <summary>
    /// The lists are kept by reference, so the checked state depends on the caller passing the same
    /// instances it compares elsewhere.
    /// </summary>
    public void Init(bool b_temp , string info , List<TempResultAIImageResultC> data , List<TempResultAIImageResultC> data_choose)
    {
        this.b_temp = b_temp;
        this.info = info;
        this.data = data;
        this.data_choose = data_choose;
        InitUI();
    }

    private void InitUI()
    {
        // Uses reference equality, not content: two lists holding equal tasks still compare as
        // different.
        box.Init(info, data == data_choose);
        btn_delete.gameObject.SetActive(b_temp == false);
    }

    private void InitEvent()
    {
        box.ActionClick = FunClick;
        btn_delete.onClick.AddListener(FunClickDelete);
    }

    private void FunClick()
    {
        ActionClick?.Invoke(data);
    }

    private void FunClickDelete()
    {
        ActionDelete?.Invoke(data);
    }
}
