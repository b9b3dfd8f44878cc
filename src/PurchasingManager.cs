/*
 * Resends a stored purchase receipt at startup. Awake sets the static instance and calls
 * CheckPurchase, which reads the first file in the IosPayPath folder as a ReqIOSRecript and posts
 * it through PurchaseReceipt. The file is deleted only when the request reports success, so a
 * failed send stays on disk for the next Awake.
 */
using CommFun;
using BelraDor;
using System.IO;
using UnityEngine;

public class PurchasingManager : MonoBehaviour
{
    public static PurchasingManager instance;

    private void Awake()
    {
        instance = this;
        CheckPurchase();
    }

    public void PurchaseReceipt(ReqIOSRecript reqData, System.Action<bool> CallBack = null)
    {
        // A null request returns without calling CallBack, so a caller waiting on it gets no
        // result.
        if (reqData == null)
            return;
        Debug.Log("reqData: receipt received");
        APIRequest.Instance.APIRequestForJsonNotReturn<ReqIOSRecript>("https://api.example/apple/notify", reqData,(isOk)=>
        {
            if (CallBack != null)
            {
                CallBack.Invoke(isOk);
            }
            if (isOk)
            {
                Debug.Log("收到数据！");
            }
            else
            {
                Debug.Log("未收到数据！");
            }
        });
    }


    public void CheckPurchase()
    {
        DirectoryInfo dir = new DirectoryInfo(CommFuns.GetFileLoadOutPath(Config.ConfigInfo.IosPayPath));
        if (dir.Exists)
        {
            FileInfo[] infos = dir.GetFiles();

            if (infos != null && infos.Length > 0)
            {
                // Only one file is sent per start; which file comes first depends on the order
                // GetFiles returns.
                ReqIOSRecript reqIOSRecript = ZalreRen.JsonHelper.ConvertClass<ReqIOSRecript>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(Config.ConfigInfo.IosPayPath + infos[0].Name)));
                PurchaseReceipt(reqIOSRecript, (isOK) =>
                {
                    if (isOK)
                    {
                        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(Config.ConfigInfo.IosPayPath + infos[0].Name));
                    }
                });
            }
        }
    }

}
