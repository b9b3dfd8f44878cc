/*
 * Edits the default texture for each material of every material template and saves the result to
 * the user's default config on the server. OnOpen builds one DefaultColorsItem row per template
 * from MaterialManager's material-to-texture map. IsChange compares the rows with that map, and
 * both the close and save buttons branch on its result. Save turns the rows into a DefaultTexture
 * and sends a copy of the default config that carries it. On success it stores that copy and
 * re-initialises MaterialManager.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DefaultColorsView : UIBase
{
    /// <summary>
    /// Rows built by Init; each row's GameObject name is its template key, which Save uses to find
    /// the template again.
    /// </summary>
    List<DefaultColorsItem> listRects = new List<DefaultColorsItem>();

    public Button btnClose;
    public Button btnSave;
    public RectTransform itemRect;

    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(() =>
        {
            // Result 0 closes at once; results 1 and 2 ask for confirmation with different
            // language entries and close only when confirmed.
            switch (IsChange())
            {
                case 0:
                    Close();
                    break;
                case 1:
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("146"), (isSucc) =>
                        {
                            if (isSucc)
                            {
                                Close();
                            }
                        });
                    });
                    break;
                case 2:
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("100"), (isSucc) =>
                        {
                            if (isSucc)
                            {
                                Close();
                            }
                        });
                    });
                    break;
            }
        });
        btnSave.onClick.AddListener(Save);
    }

    /// <summary>
    /// Returns 1 as soon as a row has a material with no component, or 2 as soon as a component id
    /// differs from MaterialManager's texture id, and 0 otherwise. The first hit in scan order
    /// wins, so a mismatch found before an empty slot gives 2.
    /// </summary>
    private int IsChange()
    {
        foreach (var item in listRects)
        {
            foreach (var mater in item.materDic)
            {
                if (mater.Value == null)
                {
                    return 1;
                }
                // Materials missing from MaterialManager's map never count as changed.
                if (MaterialManager.Instance.dicMaterialToTexture.ContainsKey(mater.Key) && MaterialManager.Instance.dicMaterialToTexture[mater.Key].textureId != mater.Value.id)
                {
                    return 2;
                }
            }
        }
        return 0;
    }

    void Save()
    {
        var istrue = IsChange();
        if (istrue == 0)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("138"));
            });
            return;
        }
        else if (istrue == 1)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("146"));
            });
            return;
        }

        var defA = new DefaultTexture();
        foreach (var item in listRects)
        {
            if (MaterialManager.Instance.materialTemplate.ContainsKey(item.name))
            {
                foreach (var mater in MaterialManager.Instance.materialTemplate[item.name])
                {
                    if (!item.materDic.ContainsKey(mater.name))
                    {
                        Debug.Log("item.name=" + mater.name);
                        continue;
                    }
                    // This check is still needed: IsChange returns 2 at the first mismatch and may
                    // not have reached an empty slot in a later row.
                    if (item.materDic[mater.name] == null)
                    {
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("146"));
                        });
                        return;
                    }
                    var data = new ModelClass.MaterialToTexture();
                    data.MaterialName = mater.name;
                    data.textureId = item.materDic[mater.name].id;
                    // textureIDs gets each nonzero id once, while defaultColors keeps every
                    // material, including those with id 0; e.g. two materials on texture 5 add 5
                    // once but two entries.
                    if (!defA.textureIDs.Contains(data.textureId) && data.textureId != 0)
                    {
                        defA.textureIDs.Add(data.textureId);
                    }
                    data.normalId = 0;
                    defA.defaultColors.Add(data);
                }
            }
        }
        // The current config is deep-copied so the stored config stays untouched if the request
        // fails.
        var defaultConfigNew = CommFun.CommFuns.DeepCopyJson<RetUserConfig>(ConfigDataManger.Instance.defaultConfig.config);
        defaultConfigNew.defaultTexture = defA;
        UIMgr.Instance.Open("LoadingView", false, null);
        APIRequest.Instance.APIRequestForJsonNotReturn<RetUserConfig>("http://api.example/User/setConfig", defaultConfigNew, (isOK) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
                });
                // The stored config is a further copy, so it shares no objects with the one sent.
                ConfigDataManger.Instance.defaultConfig.config = CommFun.CommFuns.DeepCopyJson<RetUserConfig>(defaultConfigNew);
                MaterialManager.Instance.Init(false);
                UIMgr.Instance.Close("DefaultColorsView");
            }
            else
            {
                // On failure the rows are rebuilt from MaterialManager's unchanged map, which
                // drops the edits.
                OnOpen();
            }
        });
    }

    void Close()
    {
        UIMgr.Instance.Close("DefaultColorsView");
    }

    public override void OnOpen()
    {
        // The template row stays hidden; only the clones Init makes are shown.
        itemRect.gameObject.SetActive(false);
        Init();
    }

    void Init()
    {
        // Old rows are destroyed first, so reopening doesn't stack duplicates.
        ZalreRen.UITools.DestroyList(ref listRects);
        foreach (var item in MaterialManager.Instance.materialTemplate)
        {
            // A template gets a row only if it has materials and its first material is in
            // MaterialManager's map.
            if (item.Value.Count > 0 && MaterialManager.Instance.dicMaterialToTexture.ContainsKey(item.Value[0].name))
            {
                var obj = GameObject.Instantiate(itemRect, itemRect.parent);
                obj.name = item.Key;
                var dItem = obj.GetComponent<DefaultColorsItem>();
                var dic = new Dictionary<string, BasicComponent>();
                foreach (var mItem in item.Value)
                {
                    if (MaterialManager.Instance.dicMaterialToTexture.ContainsKey(mItem.name))
                    {
                        long id = MaterialManager.Instance.dicMaterialToTexture[mItem.name].textureId;
                        var bc = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
                        // Materials absent from the map are left out of the row, so IsChange
                        // ignores them and Save logs and skips them. Add throws if a template
                        // repeats a material name.
                        dic.Add(mItem.name, bc);
                    }
                }
                dItem.Init(item.Key, dic);
                listRects.Add(dItem);
                obj.gameObject.SetActive(true);
            }
        }
    }

    public override void OnClose()
    {
    }
}
