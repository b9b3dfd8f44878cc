using System;
using System.Collections.Generic;
using BelraDor;
using CommFun;
using Config;
using ModelClass;
using UnityEngine.UI;
using ZalreRen;

/// <summary>
/// 配色包: names and saves a colour or style package. A new package takes the texture IDs
/// gathered per match type; an existing one is reopened from its saved MatchColorPackage JSON.
/// Saving keeps it on this device (mode -1 until uploaded) and hands its catalogue back.
/// </summary>
public class ColorPackageView : UIBase
{
    public InputField inputName;//名字
    public Button btnCancel, btnConfirm;

    private Catalogue catalogue;
    private BasicComponent config;
    private MatchColorPackage package;
    private Action<Catalogue> callBack;

    public void Start()
    {
        btnCancel.onClick.AddListener(Close);
        btnConfirm.onClick.AddListener(Confirm);
    }

    private void Close()
    {
        UIMgr.Instance.Close("ColorPackageView");
    }

    /// <summary>
    /// 新建: every texture ID of a match type becomes one MatchColor of that type.
    /// </summary>
    public void Init(Catalogue cata, Dictionary<MatchType, List<long>> data, Action<Catalogue> _callBack)
    {
        catalogue = cata;
        config = null;
        callBack = _callBack;
        package = new MatchColorPackage();
        package.textureIDs = new List<long>();
        if (data != null)
        {
            foreach (var item in data)
            {
                foreach (long textureID in item.Value)
                {
                    package.matchColors.Add(new MatchColor(item.Key, textureID));
                    if (!package.textureIDs.Contains(textureID))
                        package.textureIDs.Add(textureID);
                }
            }
        }
        inputName.text = "";
    }

    /// <summary>
    /// 编辑: the package keeps its colours, only its name changes.
    /// </summary>
    public void Init(BasicComponent bc, Action<Catalogue> _callBack)
    {
        config = bc;
        catalogue = ConfigDataManger.Instance.GetCatalogueForID(bc.cid);
        callBack = _callBack;
        package = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(bc, true))).ConvertClass<MatchColorPackage>() ?? new MatchColorPackage();
        inputName.text = bc.name;
    }

    private void Confirm()
    {
        long now = DateTime.Now.GetTimeStampForDateTime();
        BasicComponent info = config;
        if (info == null)
        {
            // New packages get a negative id from the time, as other local saves do.
            info = new BasicComponent();
            info.id = -now;
            info.add_time = now;
            info.cid = catalogue.id;
            info.mode = -1;//本地保存的物件
            info.storage_path = "Component/" + info.id + "_Path.json";
            // The card and the upload take a thumbnail; the package has no picture of its own, so
            // it is a blank image.
            info.thumbnail = "Component/" + info.id + "_Thumbnail.png";
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(info.thumbnail), new UnityEngine.Texture2D(64, 64).EncodeToPNG());
        }
        else if (info.mode == 1)
        {
            info.isNeedUp = true;
        }
        info.owner = true;
        info.name = inputName.text;
        info.update_time = now;
        info.dependency = package.textureIDs != null ? new List<long>(package.textureIDs) : new List<long>();
        ConfigDataManger.Instance.AddLocalComponent(info, true);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(info, true)), package.ConvertJson());
        callBack?.Invoke(catalogue);
        Close();
    }
}
