/*
 * Holds the active skin and pushes it to every registered SkinBase. Awake makes this the static
 * Instance, loads all styles from the JSON profile, picks the saved or first style, then builds
 * and applies that style's color and ColorBlock tables. Skin components join through AddSkin and
 * leave through RemoveSkin. SetSkinStyle and SetSelectColor rebuild the tables with GetSkinData
 * and then call ChangeSkinStyle, which notifies the registered components, Evt_ChangeSkinStyle
 * listeners and the active ModelViewer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System;
using System.Linq;

public class SkinManage : MonoBehaviour
{
    public List<SkinBase> listSkinBase = new List<SkinBase>();

    public List<SkinStyle> listSkinStyle = new List<SkinStyle>();

    /// <summary>
    /// Keyed by SkinStyle.ID and holding the same objects as listSkinStyle, so edits made through
    /// either one are seen by both.
    /// </summary>
    public Dictionary<int, SkinStyle> dicSkinStyle = new Dictionary<int, SkinStyle>();
    /// <summary>
    /// Color table for the current style only, cleared and refilled by GetSkinData;
    /// dicSkinColorBlock is built from it.
    /// </summary>
    public Dictionary<int, UnityEngine.Color> dicSkinColor = new Dictionary<int, UnityEngine.Color>();
    public Dictionary<int, Sprite> dicSkinSprite = new Dictionary<int, Sprite>();
    public Dictionary<int, ColorBlock> dicSkinColorBlock = new Dictionary<int, ColorBlock>();
    public Dictionary<int, SpriteState> dicSkinSpriteState = new Dictionary<int, SpriteState>();

    private static SkinManage instance;
    public static SkinManage Instance
    {
        get { return instance; }
    }

    /********************读Json文件*****************/
    /// <summary>
    /// 皮肤参数Json文件接口Key
    /// </summary>
    public const string SkinProfilePath = "SystemConfig/Skin";

    public const string SkinProfileRootNode = "Root";

    public const string ProfileColorNode = "Color";
    public const string ProfileColorBlockNode = "ColorBlock";
    public const string ProfileSpriteNode = "Sprite";

    /// <summary>
    /// xml文件
    /// </summary>
    public const string SkinStyleKey = "ID";

    /// <summary>
    /// ID of the active style; it stays 0 until GetSkinStyleKeyForPlayerPrefs picks a saved or
    /// fallback ID.
    /// </summary>
    public int currentSkinValue = 0;
    /// <summary>
    /// 存储Prefs Key
    /// </summary>
    public const string PlayerPrefsSkinStyleKeyValue = "SkinStyleKeyValue";

    public XmlDocument xmlDoc;

    public Action<int> Evt_ChangeSkinStyle;
    /********************读Json文件END*****************/


    public void Awake()
    {
        // Each waking instance replaces the previous one. Init runs here so the tables are ready
        // before SkinBase components that start later register.
        instance = this;
        Init();
    }

    private void Init()
    {
        listSkinStyle = ZalreRen.JsonHelper.ConvertClass<List<SkinStyle>>(CommFun.CommFuns.ReadJsonForResources(SkinProfilePath));
        dicSkinStyle.Clear();
        foreach (var item in listSkinStyle)
        {
            // Dictionary.Add throws ArgumentException on a duplicate style ID.
            dicSkinStyle.Add(item.ID, item);
        }

        // Order matters: the style ID must be chosen before GetSkinData builds its tables, and the
        // tables must exist before ChangeSkinStyle applies them.
        GetSkinStyleKeyForPlayerPrefs();
        GetSkinData();
        ChangeSkinStyle();  
    }



    /// <summary>
    /// 从Json文件及其他地方获取 所有当前皮肤方案
    /// </summary>
    private void GetSkinData()
    {
        // An unknown ID leaves all tables as they were.
        if (dicSkinStyle.ContainsKey(currentSkinValue))
        {
            dicSkinColor.Clear();
            foreach (var item in dicSkinStyle[currentSkinValue].Colors)
            {
                dicSkinColor.Add(item.ID, StringToColor(item.color));
            }

            dicSkinColorBlock.Clear();
            foreach (var item in dicSkinStyle[currentSkinValue].ColorBlocks)
            {
                ColorBlock colorBlock = new UnityEngine.UI.ColorBlock();
                // Each state color is looked up by ID in the color table just filled, so a block
                // naming an ID absent from Colors throws KeyNotFoundException. For example, a
                // block with Normal 1 and Pressed 3 takes colors 1 and 3 of the same style.
                colorBlock.normalColor = dicSkinColor[item.Normal];
                colorBlock.highlightedColor = dicSkinColor[item.Highlighted];
                colorBlock.pressedColor = dicSkinColor[item.Pressed];
                colorBlock.disabledColor = dicSkinColor[item.Disabled];
                colorBlock.colorMultiplier = 1f;
                colorBlock.fadeDuration = 0.1f;
                dicSkinColorBlock.Add(item.ID, colorBlock);
            }
        }
    }

    /// <summary>
    /// 获取PlayerPrefs中保存的 键值
    /// </summary>
    /// <returns></returns>
    private int GetSkinStyleKeyForPlayerPrefs()
    {
        // A saved ID is used only if it still names a loaded style; otherwise the current value is
        // kept.
        if (PlayerPrefs.HasKey(PlayerPrefsSkinStyleKeyValue) && dicSkinStyle.ContainsKey(PlayerPrefs.GetInt(PlayerPrefsSkinStyleKeyValue)))
        {
            currentSkinValue = PlayerPrefs.GetInt(PlayerPrefsSkinStyleKeyValue);
        }
        if(!dicSkinStyle.ContainsKey(currentSkinValue))
        {
            // Falls back to the first loaded style; with no styles loaded, First throws
            // InvalidOperationException.
            currentSkinValue = dicSkinStyle.Keys.First();

        }
        Debug.Log("当前皮肤ID=" + currentSkinValue.ToString());
        return currentSkinValue;
    }

    private void SetSkinStyleKeyForPlayerPrefs(int keyValue)
    {
        if (dicSkinStyle.ContainsKey(keyValue))
        {
            PlayerPrefs.SetInt(PlayerPrefsSkinStyleKeyValue, keyValue);
        }
        else
        {
            Debug.LogError("not have key is " + keyValue + " Skin Style");
        }
    }

    /// <summary>
    /// 添加皮肤组件
    /// </summary>
    /// <param name="skinBase"></param>
    public void AddSkin(SkinBase skinBase)
    {
        // Init runs only on the first add; adding the same component again does nothing.
        if (!listSkinBase.Contains(skinBase))
        {
            listSkinBase.Add(skinBase);
            skinBase.Init();
        }
    }
    /// <summary>
    /// 移除皮肤组件
    /// </summary>
    /// <param name="skinBase"></param>
    public void RemoveSkin(SkinBase skinBase)
    {
        if (listSkinBase.Contains(skinBase))
        {
            listSkinBase.Remove(skinBase);
        }
    }

    /// <summary>
    /// 获取颜色
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Color? GetSkinColor(int id)
    {
        // Logs and returns null when the ID is absent, so callers check HasValue before use.
        if (dicSkinColor.TryGetValue(id, out Color value))
        {
            return value;
        }
        else
        {
            Debug.LogError(id + "SkinColor is not have!");
            return null;
        }
    }

    /// <summary>
    /// 获取ColorBlock
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ColorBlock? GetSkinColorBlock(int id)
    {
        if (dicSkinColorBlock.TryGetValue(id, out ColorBlock value))
        {
            return value;
        }
        else
        {
            Debug.LogError(id + "SkinColorBlock is not have!");
            return null;
        }
    }

    /// <summary>
    /// 设置当前皮肤方案 根据key值
    /// </summary>
    /// <param name="SkinStyleKey"></param>
    public void SetSkinStyle(int skinStyleKey, bool IsSavePlayerPrefs = true)
    {
        // Requesting the already active ID only logs. PlayerPrefs is written only for an ID that
        // names a loaded style.
        if (skinStyleKey != currentSkinValue)
        {
            if (IsSavePlayerPrefs)
            {
                SetSkinStyleKeyForPlayerPrefs(skinStyleKey);
            }
            currentSkinValue = skinStyleKey;
            GetSkinData();
            ChangeSkinStyle();
        }

        Debug.Log("选择皮肤ID=" + currentSkinValue.ToString());
    }


    /// <summary>
    /// 改变皮肤方案
    /// </summary>
    private void ChangeSkinStyle()
    {
        foreach (var item in listSkinBase)
        {
            item.Change();
        }

        #region 背景色
        if (Evt_ChangeSkinStyle != null)
        {
            Evt_ChangeSkinStyle(currentSkinValue);
        }

        if (ModelViewer.ActivateModelViewer != null)
        {
            // Takes the third entry of the style's Colors list by position, not by ID, so a style
            // with fewer than three colors makes this throw ArgumentOutOfRangeException.
            ModelViewer.ActivateModelViewer.ChangeBackground(StringToColor(dicSkinStyle[currentSkinValue].Colors[2].color));
        }
        #endregion
    }

    public void SetSelectColor(string color)
    {
        foreach (var item in dicSkinStyle)
        {
            // Rewrites the entry with ID 5 in every style, only the first such entry per style, so
            // the new color is kept across style switches.
            for (int i = 0; i < item.Value.Colors.Count; i++)
            {
                if (item.Value.Colors[i].ID == 5)
                {
                    item.Value.Colors[i].color = color;
                    break;
                }
            }
        }

        // Rebuilding also refreshes every ColorBlock whose states refer to that color ID.
        GetSkinData();
        ChangeSkinStyle();
    }

    public Color StringToColor(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return Color.white;
        }
        // Expects four integer channels separated by ',', '_' or '-', each taken modulo 256 and
        // divided by 255. For example, "255,128,0,255" gives (1, 0.502, 0, 1), and "300_0_0_255"
        // gives a red of 44/255 ≈ 0.173. Any other part count returns white, and a non-integer
        // part makes int.Parse throw FormatException.
        string[] value = str.Split(new char[] { ',', '_', '-' });
        Color color = new Color();

        if (value.Length == 4)
        {
            color.r = int.Parse(value[0]) % 256 * 1f / 255;
            color.g = int.Parse(value[1]) % 256 * 1f / 255;
            color.b = int.Parse(value[2]) % 256 * 1f / 255;
            color.a = int.Parse(value[3]) % 256 * 1f / 255;
        }
        else
        {
            return Color.white;
        }
        return color;
    }
}
