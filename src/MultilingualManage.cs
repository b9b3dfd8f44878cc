/*
 * Loads the saved language choice from PlayerPrefs when the singleton awakes, and looks up text by
 * id in languageDatas for that language. A missing key stores chinese as the default. An
 * unparsable stored value falls back to chinese in memory only and logs an error. languageDatas is
 * public and starts empty, so lookups return null until it is filled.
 */
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;

public class LanguageData
{
    public string id;
    public string mark;
    public string chinese;
    public string english;
}

public class MultilingualManage : MonoBehaviour
{
    private static MultilingualManage instance;
    public static MultilingualManage Instance
    {
        get { return instance; }
    }

    public List<LanguageData> languageDatas = new List<LanguageData>();

    public LanguageType languageType;

    public Action<LanguageType> EVt_ChangeLanguageType;

    public const string PlayerPrefsLanguageTypeValue = "LanguageTypeValue";
    public void Awake()
    {
        instance = this;
        Init();
    }

    private void Init()
    {
        GetLanguageTypeValue();
    }

    private void GetLanguageTypeValue()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsLanguageTypeValue))
        {
            // A stored name that parses sets languageType. Any other string leaves the stored
            // value unchanged.
            if (Enum.TryParse<LanguageType>(PlayerPrefs.GetString(PlayerPrefsLanguageTypeValue), out languageType))
            {
                languageType = (LanguageType)System.Enum.Parse(typeof(LanguageType), PlayerPrefs.GetString(PlayerPrefsLanguageTypeValue));
            }
            else
            {
                languageType = LanguageType.chinese;
                Debug.LogError("枚举类型转换失败" + PlayerPrefs.GetString(PlayerPrefsLanguageTypeValue));
            }
        }
        else
        {
            PlayerPrefs.SetString(PlayerPrefsLanguageTypeValue, LanguageType.chinese.ToString());
            languageType = LanguageType.chinese;
        }
    }

    /// <summary>
    /// Scans entries in order and returns the first whose id matches, in chinese or english. A
    /// match in any other language logs an error and the scan continues. No match returns null.
    /// </summary>
    public  string GetLanguageValueForID(string id)
    {
        for (int i = 0; i < languageDatas.Count; i++)
        {
            if (languageDatas[i].id == id)
            {
                switch (languageType)
                {
                    case LanguageType.chinese:
                        return languageDatas[i].chinese;

                    case LanguageType.english:
                        return languageDatas[i].english;
                }
                Debug.LogError("无当前语言ID=" + id);
            }
        }
        return null;
    }

}
