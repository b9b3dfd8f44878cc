/*
 * Shows a row of images loaded from Resources and runs a callback after a delay tied to the number
 * of images. Init splits a comma-separated path list and clones the hidden template for each path.
 * Each clone gets its texture and animates in by scaling up from zero and turning from 180
 * degrees. Close detaches the textures, destroys the clones and unloads unused assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;
using DG.Tweening;
using UnityEngine.UI;

public class RawImageShowCtrl :MonoBehaviour
{
    public RectTransform rawRectTemp;
    public List<RectTransform> rawList;

    private Action CallBack;

    private void Awake()
    {
        // The template stays hidden, so only the clones appear.
        rawRectTemp.gameObject.SetActive(false);
    }

    internal void Init(string dataPath,Action _CallBack)
    {
        CallBack = _CallBack;
        // If splitting yields no paths, nothing is built and the callback never runs.
        List<string> paths = CommFun.CommFuns.GetListForStrSpace(dataPath,new char[] { ','});
        if (paths.Count>0)
        {
            Init(paths);

        }
    }

    void Init(List<string> paths)
    {
        // Old clones are destroyed first, so repeated Init calls don't pile up images.
        UITools.DestroyList<RectTransform>(ref rawList);
        int i = 0;
        foreach (var item in paths)
        {
            RectTransform tempRectTran = Instantiate<RectTransform>(rawRectTemp, rawRectTemp.transform.parent).GetComponent<RectTransform>();
            RawImage tempRaw = tempRectTran.GetComponentInChildren<RawImage>();
            if (tempRaw != null)
                tempRaw.texture = Resources.Load<Texture2D>(item);

            tempRaw.transform.localScale = Vector3.zero;
            tempRaw.transform.localEulerAngles = new Vector3(0,0,180);
            // Each image starts 0.5 seconds after the previous one and animates for 1 second.
            tempRaw.transform.DOScale(1, 1).SetEase(Ease.InOutQuart).SetDelay(i * 0.5f);
            tempRaw.transform.DORotate(Vector3.zero, 1).SetEase(Ease.InOutQuart).SetDelay(i * 0.5f);
            tempRectTran.gameObject.SetActive(true);
            rawList.Add(tempRectTran);
            i+=1;

        }
        // The callback fires count × 0.5 seconds after Init. With three images that is 1.5
        // seconds, while the last image, started at 1.0, is still animating until 2.0.
        DOVirtual.DelayedCall(i * 0.5f, () =>
        {
            CallBack?.Invoke();

        });
    }

    public void Close()
    {
        foreach (var item in rawList)
        {
            if (item != null)
            {
                RawImage tempRaw = item.GetComponentInChildren<RawImage>();
                if (tempRaw != null)
                {
                    // Textures are detached before the clones are destroyed and unused assets are
                    // unloaded.
                    tempRaw.texture = null;
                }
            }

        }
        UITools.DestroyList(ref rawList);
        App.Instance.UnloadUnusedAssets();
    }
}
