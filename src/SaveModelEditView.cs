/*
 * Collects a name and remark for saving a model edit. InitView stores the callback and prefills
 * the fields from an existing component; the save button checks the name, builds a ModelEditInfo,
 * hands it to the callback and then closes the view.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using BelraDor;
using System;


public class SaveModelEditView : UIBase
{
    public Button btnSave;
    public Button btnCancle;

    BasicComponent currComponent;

    public InputField inputProjectName;
    public InputField inputPrice;
    public InputField inputRemark;

    public Action<ModelEditInfo> callBack;

    public override void OnOpen()
    {
        // Removing before adding keeps exactly one handler per button across repeated opens.
        btnSave.onClick.RemoveListener(AffirmSave);
        btnSave.onClick.AddListener(AffirmSave);
        btnCancle.onClick.RemoveListener(CloseView);
        btnCancle.onClick.AddListener(CloseView);
    }
    void CloseView()
    {
        UIMgr.Instance.Close("SaveModelEditView");
    }

    void AffirmSave()
    {
        // An empty name shows message 21 for three seconds and leaves the view open.
        if (string.IsNullOrEmpty(inputProjectName.text))
        {
            UIMgr.Instance.Open("HintInfoView", obj => 
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("21"), 3f);
            });
            return;
        }
        else
        {
            ModelEditInfo model = new ModelEditInfo();
            model.name = inputProjectName.text;
            model.remark = inputRemark.text;
            // The callback runs before the view closes.
            callBack?.Invoke(model);
            CloseView();
        }
    }

    public void InitView(BasicComponent com, Action<ModelEditInfo> callBack = null)
    {
        this.callBack = callBack;

        currComponent = com;
        // A null component leaves the fields holding whatever text they already contain.
        if (currComponent != null)
        {
            inputProjectName.text = currComponent.name;
            inputRemark.text = currComponent.remark;
        }
    }
}
