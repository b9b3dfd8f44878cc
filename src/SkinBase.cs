/*
 * Base for components that restyle their own object when the skin changes. Start registers with
 * SkinManage, whose AddSkin calls Init once to look up the Image, RawImage, Text, Selectable and
 * SpriteRenderer on the object, and OnDestroy unregisters. Change passes SkinManage's four lookup
 * tables to the ChangeColor and ChangeSprite overloads. Those overloads are empty here, so each
 * subclass overrides only the ones it handles. The data classes below describe one skin style as
 * read from the skin profile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZalreRen;

public class SkinBase : MonoBehaviour
{
    public int SkinID = 0;
    protected  Image image;
    protected RawImage rawImage;
    protected Text text;
    protected Selectable selectable;
    protected SpriteRenderer spriteRenderer;
    protected bool isInit;
    public void Start()
    {
        // If the manager has not woken yet, this component is never registered and will not follow
        // later skin changes.
        if (SkinManage.Instance == null)
        {
            return;
        }
        SkinManage.Instance.AddSkin(this);
    }

    public void OnDestroy()
    {
        if (SkinManage.Instance == null)
        {
            return;
        }
        SkinManage.Instance.RemoveSkin(this);
    }
    public virtual void Init()
    {
        image = GetComponent<Image>();
        rawImage = GetComponent<RawImage>();
        text = GetComponent<Text>();
        selectable = GetComponent<Selectable>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Subclasses check this flag to fetch the references lazily when a change reaches them
        // before registration.
        isInit = true;
    }


    public void Change()
    {
        if (SkinManage.Instance == null)
        {
            return;
        }
        ChangeColor(SkinManage.Instance.dicSkinColor);
        ChangeSprite(SkinManage.Instance.dicSkinSprite);
        ChangeColor(SkinManage.Instance.dicSkinColorBlock);
        ChangeSprite(SkinManage.Instance.dicSkinSpriteState);
    }
    public virtual void ChangeColor(System.Collections.Generic.Dictionary<int, Color> colorDic)
    {
    }

    public virtual void ChangeColor(System.Collections.Generic.Dictionary<int, ColorBlock> colorBlockDic)
    {
    }

    public virtual void ChangeSprite(System.Collections.Generic.Dictionary<int, Sprite> spriteDic)
    {

    }

    public virtual void ChangeSprite(System.Collections.Generic.Dictionary<int, SpriteState> spriteStateDic)
    {

    }
}

/// <summary>
/// 皮肤类
/// </summary>
public class SkinColorData
{
    public int ID;
    public string color;
    public string remark;
}

public class SkinColorBlockData
{
    public int ID;
    /// <summary>
    /// Normal, Highlighted, Pressed and Disabled hold SkinColorData IDs, which are resolved against
    /// the same style's colors when the ColorBlock is built.
    /// </summary>
    public int Normal;
    public int Highlighted;
    public int Pressed;
    public int Disabled;
    public string remark;
}

public class SkinStyle
{
    public int ID;
    public string Name;
    public List<SkinColorData> Colors;
    public List<SkinColorBlockData> ColorBlocks;
}
