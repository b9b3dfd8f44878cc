/*
 * Shows one material row: the material's name, the chosen texture component's name and thumbnail,
 * a button to pick another texture and an info button. A pick made through ComSelectView over the
 * texture catalogue re-runs Init and then reports the material name and component to CallBack.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DefaultColorsItem1 : MonoBehaviour
{
    BasicComponent currBC;
    public Text materName;
    public Text textureName;
    public Button btnChange;
    public RectTransform missRect;
    public Button infoTran;
    public Action<string, BasicComponent> CallBack;

    private void Start()
    {
        btnChange.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("ComSelectView", false, (obj) =>
           {
               obj.GetComponent<ComSelectView>().Init(ConfigDataManger.Instance.textureCatalogue, false, (bc) =>
               {
                   // A null pick, or one with the current component's id, is ignored, so CallBack
                   // fires only on a real change.
                   if ((currBC == null && bc != null) || (currBC != null && bc != null && bc.id != currBC.id))
                   {
                       // Init runs before CallBack, so the row already shows the new texture when
                       // the owner is told.
                       Init(materName.text, bc, CallBack);
                       CallBack?.Invoke(materName.text, bc);
                   }
               });
           });
        });
        if (infoTran != null)
        {
            infoTran.onClick.AddListener(() =>
            {
                UIMgr.Instance.Open("ComponentInfoView", false, (obj1) =>
               {
                   obj1.GetComponent<ComponentInfoView>().Init(currBC);
               });
            });
        }
    }

    public void Init(string _materName, BasicComponent bc, Action<string, BasicComponent> _CallBack)
    {
        currBC = bc;
        CallBack = _CallBack;
        materName.text = _materName;

        if (currBC != null)
        {
            infoTran.gameObject.SetActive(currBC.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child);
            var ali = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(btnChange.gameObject);
            if (!string.IsNullOrEmpty(bc.thumbnail))
            {
                // The thumbnail is requested only when the component names one; missRect stays
                // visible until the load callback hides it.
                ali.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bc, true)), CommFun.CommFuns.GetUrlForFileName(bc.thumbnail), tex =>
                  {
                      missRect.gameObject.SetActive(false);
                  }, true);
            }
            if (infoTran != null)
            {
                // The info button shows only for components with a nonzero seller_id, and never
                // for a child account.
                infoTran.gameObject.SetActive(bc.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child);
                var btn = infoTran.GetComponent<Button>();
                // Clearing the runtime listeners first leaves one handler that opens the info view
                // for this bc, however many times Init runs.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    UIMgr.Instance.Open("ComponentInfoView", false, (obj1) =>
                   {
                       obj1.GetComponent<ComponentInfoView>().Init(bc);
                   });
                });
            }
            textureName.text = bc.name;
        }
        else
        {
            infoTran?.gameObject.SetActive(false);
        }
    }
}
