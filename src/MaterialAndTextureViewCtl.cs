/*
 * Wrapper whose Awake and Close both close the optional modelSelectView, so that view starts
 * hidden and hides again when this one closes.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaterialAndTextureViewCtl : MonoBehaviour
{
    public ModelSelectView modelSelectView;
    public void Awake()
    {
        if (modelSelectView != null)
        {
            modelSelectView.Close();
        }
    }

    public void Close() {
        if (modelSelectView != null) {
            modelSelectView.Close();
        }
    }

    public void OnDestroy()
    {
    }
}
