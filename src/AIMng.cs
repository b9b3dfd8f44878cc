using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI design helper: knows the design scenes that can hand pictures to the AI views, takes
/// their shots, checks picture sizes against what the AI service takes, and shows its loading.
/// </summary>
public class AIMng : MonoBehaviour
{
    public static AIMng instance;

    /// <summary>
    /// Shortest side the AI service takes, in pixels.
    /// </summary>
    public const int SizeMin = 512;
    /// <summary>
    /// Longest side the AI service takes, in pixels.
    /// </summary>
    public const int SizeMax = 2048;
    /// <summary>
    /// Longest side over shortest side.
    /// </summary>
    public const float BLMax = 3;

    /// <summary>
    /// An answer of the AI service.
    /// </summary>
    public class AIMsgResp
    {
        public string msg;
        public object data;
    }

    /// <summary>
    /// Set when a scene has taken the AI icon's click, so the AI view opens expanded.
    /// </summary>
    public bool force_expand = false;

    /// <summary>
    /// Registered scenes; the last one is the scene in front.
    /// </summary>
    private List<IAIScene> scenes = new List<IAIScene>();

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Loads the prefab from a Resources folder. Its Awake registers the instance.
    /// </summary>
    public static void CreateIstance()
    {
        GameObject prefab = Resources.Load("Prefab/AIMng") as GameObject;
        Instantiate(prefab);
    }

    public void AddScene(IAIScene scene)
    {
        scenes.Remove(scene);
        scenes.Add(scene);
    }

    public void RemoveScene(IAIScene scene)
    {
        scenes.Remove(scene);
    }

    /// <summary>
    /// The scene in front that shows the AI, or null.
    /// </summary>
    public IAIScene GetIAIScene()
    {
        for (int i = scenes.Count - 1; i >= 0; i--)
        {
            if (scenes[i] != null && scenes[i].IAICheckShowAI())
            {
                return scenes[i];
            }
        }
        return null;
    }

    public void NotifiedOnChooseChange()
    {
        UIAIView.instance?.NotifiedOnChooseChange();
    }

    public void ShowLoading(bool isShow)
    {
        if (isShow)
        {
            UIMgr.Instance.Open("LoadingView");
        }
        else
        {
            UIMgr.Instance.Close("LoadingView");
        }
    }

    public bool CheckSizeMin(int width, int height)
    {
        return Mathf.Min(width, height) >= SizeMin;
    }

    public bool CheckSizeMax(int width, int height)
    {
        return Mathf.Max(width, height) <= SizeMax;
    }

    /// <summary>
    /// Whether the sides keep a ratio the AI service takes.
    /// </summary>
    public bool CheckBL(int width, int height)
    {
        if (width <= 0 || height <= 0)
        {
            return false;
        }
        return Mathf.Max(width, height) * 1f / Mathf.Min(width, height) <= BLMax;
    }

    public bool CheckSize(int width, int height)
    {
        return CheckBL(width, height) && CheckSizeMin(width, height) && CheckSizeMax(width, height);
    }

    /// <summary>
    /// CheckSize, telling the user the sizes taken when the picture is out of them.
    /// </summary>
    public bool CheckSizeAndAlert(int width, int height)
    {
        if (CheckSize(width, height))
        {
            return true;
        }
        string hint = string.Format("图片尺寸{0}x{1}不符合要求，边长需在{2}到{3}之间，长宽比不超过{4}", width, height, SizeMin, SizeMax, BLMax);
        UIMgr.Instance.Open("HintInfoView", false, (obj) => obj.GetComponent<HintInfoView>().SetInit(hint));
        return false;
    }

    public void IAIShotScreenTex(Camera camera, Action<Texture2D> CallBack)
    {
        ShotScreen.ShotScreenTex(this, camera, CallBack);
    }

    /// <summary>
    /// Three shots of a cabinet for the AI: as it stands, with its parts apart (pres), and a
    /// thumbnail of its parts; reset puts the scene back.
    /// </summary>
    public void IAIShotGuiTiTex(Camera camera, List<ModelGroupCtl> models, Action<Texture2D, Texture2D, Texture2D> CallBack, Action pres, Action reset)
    {
        ShotScreen.ShotScreenTex(this, camera, (tex1) =>
        {
            pres?.Invoke();
            ShotScreen.ShotScreenTex(this, camera, (tex2) =>
            {
                ShotScreen.CameraScreenShotThumbnail(camera, (tex3) =>
                {
                    reset?.Invoke();
                    CallBack?.Invoke(tex1, tex2, tex3);
                });
            });
        });
    }
}
