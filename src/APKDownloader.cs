/*
 * Creates an Android Java bridge object in Start; OnClick calls its showToast method, and
 * FromAndroid copies a string sent back from the Java side into text_content.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class APKDownloader : MonoBehaviour
{
    private AndroidJavaObject _ajo;
    public Text text_content;


    void Start()
    {
        _ajo = new AndroidJavaObject("com.LucKy.unity.Andriod2Unity");
    }

    public void OnClick()
    {
        _ajo.Call<bool>("showToast", "你好呀！");
    }

    public void FromAndroid(string strContent)
    {
        text_content.text = strContent;
    }
}
