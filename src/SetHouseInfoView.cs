/*
 * Edits the scene's storey height. The field is normalised after every edit. OK writes the value
 * into the shared system config, saves it, hands the updated SceneConfig to the callback given to
 * Init, and closes the view. Call Init after opening so the field has a value.
 */
using System;
using UnityEngine;
using ZalreRen;

using UnityEngine.UI;
using CommFun;
using BelraDor;

public class SetHouseInfoView : UIBase
{
    public InputField inputStoreyHeight;
    public Button btnCancel, btnOK;
    Action<SceneConfig> CallBack;
    private void Awake()
    {
        btnOK.onClick.AddListener(OnOK);
        btnCancel.onClick.AddListener(OnCancel);
        inputStoreyHeight.onEndEdit.AddListener(StoreyHeight);
    }
    private void OnCancel()
    {
        UIMgr.Instance.Close("SetHouseInfoView");
    }
    void StoreyHeight(string arg0)
    {
        int value = CommFuns.InputValueRange(arg0, 1500, 10000, 2800, false);
        inputStoreyHeight.text = value.ToString();
    }
  
    void OnOK()
    {
        // int.Parse relies on StoreyHeight having rewritten the field as an integer string, which
        // happens after each edit and in Init.
        ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight = int.Parse(inputStoreyHeight.text);
        ConfigDataManger.Instance.SaveSystemConfig();
        if (CallBack != null)
        {
            CallBack(ConfigDataManger.Instance.systemConfig.sceneConfig);
        }

        UIMgr.Instance.Close("SetHouseInfoView");
    }
    public void Init(int storeyHeight, Action<BelraDor.SceneConfig> _CallBack = null)
    {
        this.CallBack = _CallBack;
        StoreyHeight(storeyHeight.ToString());
    }

    public override void OnOpen()
    {
       
    }

    public override void OnClose()
    {
        
    }
    
}
