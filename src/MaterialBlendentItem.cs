/*
 * Each instance is a selectable material-name entry with an optional delete button. Every toggle
 * change reports its new state and the name through OnSelect. The delete button shows only in edit
 * mode while the entry is not selected. This is recomputed both in Init and on every toggle
 * change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MaterialBlendentItem : MonoBehaviour
{
    public Text textName;
    public Toggle togSelect;

    [HideInInspector]
    public string currValue;

    public Action<bool, string> OnSelect;
    public Action<string> OnDelete;
    public Button btnDelete;
    private bool isEdit;

    public void Awake()
    {
        togSelect.onValueChanged.AddListener((bool isOn) =>
        {
            OnSelect?.Invoke(isOn,currValue);
            if (btnDelete != null)
            {
                // For example, with isEdit true, switching the toggle on hides the delete button
                // and switching it off shows it again.
                btnDelete.gameObject.SetActive(isEdit&&!togSelect.isOn);
            }
       
        });

        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(() =>
            {
                // The name is read when the button is clicked, so it is whatever the last Init
                // set.
                OnDelete?.Invoke(currValue);
            });
        }
    }

    public void Init(string name,bool _isEdit=false,Action<bool,string> _OnSelect = null, Action<string> _OnDelete = null)
    {
        isEdit = _isEdit;
        currValue = name;
        textName.text = currValue;
        this.OnSelect = _OnSelect;
        this.OnDelete = _OnDelete;
        if (btnDelete != null)
        {
            btnDelete.gameObject.SetActive(isEdit&&!togSelect.isOn);
        }
      
    }
}
