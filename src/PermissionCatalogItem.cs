/*
 * Row item that shows a catalogue name with two toggles and an optional rename button, and
 * forwards their events through callbacks. Init(Catalogue, ...) stores the data and callbacks,
 * then the parameterless Init wires the listeners once. The listeners read the callback fields and
 * ca only when they fire, so later Init or Refresh calls redirect them without rewiring.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Config;
using BelraDor;
using ClientFrame;
/// <summary>
/// 目录权限List
/// </summary>
public class PermissionCatalogItem : MonoBehaviour
{
    public Text textName;
    public Toggle togThis;
    public Toggle togSelect;
    public Button btnRename;
	public Action<bool> CallThis;
    public Action<long, bool> CallSelect;
    public Action<long,string> CallRename;
    bool isInit;
    bool canRename;
    public void Init(Catalogue _ca, Action<bool> _CallThis, Action<long, bool> _CallSelect, Action<long, string> _CallRename = null,bool _canRename = false)
	{
        Refresh(_ca);
        canRename = _canRename;
        CallRename = _CallRename;
        CallThis = _CallThis;
        CallSelect = _CallSelect;
        Init();
    }

    Catalogue ca;
    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh(Catalogue _ca)
    {
        ca = _ca;
        textName.text = ca.GetName();
	}
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Listeners and rename-button visibility are set only on the first call; a _canRename
        // value passed later has no effect.
        if (isInit)
            return;
        togThis.onValueChanged.AddListener(isOK =>
        {
            this.CallThis?.Invoke(isOK);
        });

        togSelect.onValueChanged.AddListener(isOK =>
        {
            this.CallSelect?.Invoke(ca.id, isOK);
        });

        btnRename?.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("AmangInfoView", false, (go) => {
                go.GetComponent<AmangInfoView>().SetInit((string info) => {
                    CallRename.Invoke(this.ca.id, info);
                }, this.ca.GetName(), "重命名", true, 0);
            });
        });
        this.btnRename?.gameObject.SetActive(this.canRename);
        this.isInit = true;
    }
    
}
