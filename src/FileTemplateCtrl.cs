/*
 * Runs one row of the saved-offer list. PriceOffersGatheredView fills its labels and stores the
 * JSON file name in fileInfo. The toggle writes the row's check state into that view's
 * SelectedFilesDictionary under that name. Delete asks for confirmation through AffirmFrameView,
 * then removes the file, the row and its dictionary entry. Share reads the file and hands it to
 * NPOIToExcelCtrl.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using ClientFrame;
public class FileTemplateCtrl : MonoBehaviour
{
    public Text projectName;

    public Text classInfo;

    public Text customerName;

    public Text creatDate;

    public Text fileInfo;

    public Button shareButton;

    public Button delectButton;


    public Toggle switchToggle;
    private void Start()
    {
        shareButton.onClick.AddListener(Share);
        delectButton.onClick.AddListener(DelectThisFile);
        switchToggle.onValueChanged.AddListener(SwitchThisFile);
    }

    private void SwitchThisFile(bool isOn)
    {
        if (isOn)
        {
            PriceOffersGatheredView.Instance.SelectedFilesDictionary[fileInfo.text] = true;
        }
        else
        {
            PriceOffersGatheredView.Instance.SelectedFilesDictionary[fileInfo.text] = false;
            // Unchecking one row clears the view's isActive flag before turning off select-all, so
            // AllSelectCtrl(false) returns early and the other rows keep their state.
            PriceOffersGatheredView.Instance.isActive = false;
            PriceOffersGatheredView.Instance.allSelectToggle.isOn = false;
        }
        // Recounts the checked entries, so the gather button is enabled only while more than one
        // file is checked.
        PriceOffersGatheredView.Instance.UpdateGatherButtonState();
    }

    private void DelectThisFile()
    {
        // The name is captured before the dialog opens, so the confirm callback works on the file
        // this row showed.
        string infoString = fileInfo.text;
        UIMgr.Instance.Open("AffirmFrameView", false, obj =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit("是否删除当前文件?\n"+infoString + "\n该操作不可逆!\n可打开该方案重新保存!", isOK => 
            {
                if (isOK)
                {
                    // If the file is already missing, nothing is deleted, but the row and its
                    // entry are still removed.
                    FileInfo v0 = new FileInfo(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized) + infoString);

                    if (v0.Exists)
                    {

                        v0.Delete();

                    }

                    UnityEngine.Object.DestroyImmediate(gameObject);
                    PriceOffersGatheredView.Instance.SelectedFilesDictionary.Remove(fileInfo.text);
                    PriceOffersGatheredView.Instance.UpdateGatherButtonState();
                }
            });
            
        });
    }


    private void Share()
    {
        string v0 = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized) + fileInfo.text;

        // The path is built the same way as in deletion; ReadJson gives an empty OfferData when
        // the file is absent.
        NPOIToExcelCtrl.Init(PriceOffersGatheredView.Instance.ReadJson(v0));

    }

    string GetPcSavePath(string path)
    {
        Debug.Log("editor || windowsPlayer model");
        // The Windows save dialog result is kept in NativeManager.windowsSavePath; null or empty
        // means the dialog was cancelled and null is returned.
        NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows(path);


        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {

            return null;
        }
        else
        {

            return NativeManager.windowsSavePath;
        }
    }
}
