/*
 * Shows one BasicComponent (currBC) in a details page: its title, catalogue path, client fields,
 * install date, remark, pin-to-top state, and an album of finished render images. The buttons act
 * on that component. Init stores the component and calls Refresh, which fills the texts, sets the
 * top toggle without firing its listener, and calls RefreshAlbum to fetch render task history and
 * hand a sorted list to photosCtl. Most actions either send a server request and on success run
 * Init again with fresh data, or open another page through UIMgr. Init must have run before the
 * buttons are used, because Share, Top and SetCover read currBC directly.
 */
using DG.Tweening;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlanDetailsView : UIBase
{
    public Button btnClose;
    public Button btnShare;
    public GameObject renderAlbumIsZero;
    public PhotosCtl photosCtl;

    public Button btnSetCover;

    public Text textTitle;
    public Text textCatalogue;
    public Text textUpdateTime;
    public Text textClientName;
    public Text textClientPhone;
    public Text textClientAdd;
    public Text textInstallDate;
    public Text textMark;
    public Button btnOpenPro;
    public Button btnAmendPro;
    public Toggle togTop;
    public Button btnUpload;
    public Button btnContribute;
    public Button btnAlbum;

    /// <summary>
    /// The component on display. It is set only by Init and read by Refresh and by every handler.
    /// </summary>
    public BasicComponent currBC;
    /// <summary>
    /// Derived in Refresh from the component's catalogue. AmendPro opens the property editor only
    /// when this is ModelClass.ClassifyType.场景.
    /// </summary>
    ModelClass.ClassifyType currClassifyType;
    // Start is called before the first frame update
    public void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnShare.onClick.AddListener(Share);
        btnOpenPro.onClick.AddListener(OpenPro);
        btnAmendPro.onClick.AddListener(AmendPro);
        btnSetCover.onClick.AddListener(SetCover);
        togTop.onValueChanged.AddListener(Top);
        btnUpload.onClick.AddListener(Upload);
        btnContribute.onClick.AddListener(Contribute);
        btnAlbum.onClick.AddListener(Album);
    }

    /// <summary>
    /// Makes the photo now shown in photosCtl the component's cover. It rebuilds the whole upload
    /// request from currBC and replaces only the thumbnail, so every other field is sent back with
    /// its current value.
    /// </summary>
    void SetCover()
    {
        // currentID indexes photosCtl.photos. The thumbnail URL is reduced to a file name before
        // sending, and storage_path is reduced the same way below.
        var path = photosCtl.photos[photosCtl.currentID].thumbnail;
        var filename = CommFun.CommFuns.GetFileNameForUrl(path);
        Debug.Log("thumbnail=" + path);
        Req_UpoadComponentModel_Info data = new Req_UpoadComponentModel_Info();
        data.id = currBC.packet_id;
        data.name = currBC.name;
        data.cateid = currBC.cid;
        data.directory_id = currBC.directory_id;
        data.price = currBC.price;
        data.thumbnail = filename;
        data.storage_path = CommFun.CommFuns.GetFileNameForUrl(currBC.storage_path);
        data.install_date = currBC.install_date;
        data.unit = currBC.unit;
        data.customname = currBC.customer_name;
        data.customer_id = currBC.customer_id;
        data.phone = currBC.phone;
        data.address = currBC.address;
        data.remark = currBC.remark;
        data.labels = currBC.labels;
        // dependency is appended to the request's own list, so that list must already exist on a
        // new Req_UpoadComponentModel_Info.
        data.dependency.AddRange(currBC.dependency);

        // Two requests run in sequence. Each is covered by the loading page, which is closed first
        // thing in each callback whatever the result.
        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.Req_UpoadComponentModel(data, (request2) => {
            UIMgr.Instance.Close("LoadingView");
            if (request2 != null)
            {

                UIMgr.Instance.Open("LoadingView");
                // After the upload succeeds, the component is fetched again by id so the page and
                // the local store both get the server's copy.
                ReComponent reComponent = new ReComponent(currBC.id);
                APIRequest.Instance.GetComponentItem(reComponent, (basic) => {
                    UIMgr.Instance.Close("LoadingView");
                    if (basic != null)
                    {
                        Init(basic);
                        ConfigDataManger.Instance.AddLocalComponent(basic);
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3.0f);
                        });
                    }
                });
            }
        });
    }
    /// <summary>
    /// Components with mode -1 cannot be pinned; a hint looked up by language ID is shown instead.
    /// Share applies the same rule.
    /// </summary>
    void Top(bool arg0)
    {
        if (currBC.mode == -1)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"), 3.0f);
            });
            return;
        }

        // The change is made on a JSON deep copy, so the shared layoutSetting is not altered
        // locally before the server accepts it.
        var newSetting = CommFun.CommFuns.DeepCopyJson(ConfigDataManger.Instance.layoutSetting);
        newSetting.SetTop(currBC.id);
        APIRequest.Instance.SetLayoutSetting(newSetting, (isok) =>
        {
            if (isok)
            {
                // On success the toggle follows the shared layoutSetting.tops, read only after the
                // request completes.
                if (ConfigDataManger.Instance.layoutSetting.tops.Contains(currBC.id))
                {
                    togTop.interactable = false;
                    togTop.isOn = true;
                    togTop.interactable = true;
                }
                else
                {
                    togTop.interactable = false;
                    togTop.isOn = false;
                    togTop.interactable = true;
                }
            }
            else
            {
                togTop.interactable = false;
                // This puts the toggle back to the value it showed before the user's click,
                // without calling Top again.
                togTop.SetIsOnWithoutNotify(!togTop.isOn);     // 失败的话取反一下
                togTop.interactable = true;
            }
        });
    }
    // 作品相册
    void Album()
    {
        // The page is hidden rather than closed, so it keeps its state while RenderAlbumView shows
        // the album for this component's id.
        if (currBC != null)
        {
            UIMgr.Instance.HidePage("PlanDetailsView");
            UIMgr.Instance.Open("RenderAlbumView", false, (obj) =>
            {
                obj.GetComponent<RenderAlbumView>().Init(currBC.id);
            });
        }
    }
    void Contribute()
    {
    }
    /// <summary>
    /// 一键发布
    /// </summary>
    void Upload()
    {
        // ExUploadManager does the publish. On success the returned component replaces currBC
        // through Init and the page redraws; on failure nothing changes. Refresh enables this
        // button only when mode is -1 or isNeedUp is set.
        ExUploadManager.instance.UpdataComponent(currBC, (isOK1, updateInfo) =>
        {
            if (isOK1)
            {
                Init(updateInfo);
            }
        });
    }

    /// <summary>
    /// 修改工程属性
    /// </summary>
    void AmendPro()
    {
        // Only the 场景 classify type has a property editor here; for any other type the button does
        // nothing.
        if(currClassifyType == ModelClass.ClassifyType.场景)
        {
            // 打开工程属性
            UIMgr.Instance.Open("SceneSaveProjectView", false, (obj1) =>
            {

                Config.Catalogue catalogue = ConfigDataManger.Instance.GetCatalogueForID(currBC.cid);

                obj1.GetComponent<SceneSaveProjectView>().InitView(currBC, catalogue, (info, ca) =>
                {
                    // Init re-reads currBC itself, not the info argument, when it redraws the page
                    // after editing.
                    Init(currBC);
                });
            });
        }
        
    }

    /// <summary>
    /// 打开工程
    /// </summary>
    void OpenPro()
    {
        if (currBC != null)
        {
            UIMgr.Instance.Open("LoadingView", false, (obj1) =>
            {
                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
            });
            // A DOTween delay gives the loading page half a second to appear before GameManager
            // starts opening the component.
            DOVirtual.DelayedCall(0.5f, () => { GameManager.Instance.OpenBasicComponent(currBC); });
        }
    }
    /// <summary>
    /// 分享
    /// </summary>
    void Share()
    {
        // Blocked for mode -1, as in Top. Otherwise the component is wrapped in a one-item list
        // because GameManager.Share takes a list.
        if (currBC.mode == -1)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"), 3.0f);
            });
            return;
        }

        List<BasicComponent> shares = new List<BasicComponent>();
        shares.Add(currBC);
        GameManager.Instance.Share(shares);
    }
    /// <summary>
    /// 关闭当前界面
    /// </summary>
    void Close()
    {
        UIMgr.Instance.Close("PlanDetailsView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// Entry point after the page opens. It is also the redraw path used by SetCover, Upload,
    /// AmendPro and OnRefresh.
    /// </summary>
    public void Init(BasicComponent _bc)
    {
        currBC = _bc;
        Refresh();
    }

    public void Refresh()
    {
        // With no component nothing is updated. If the catalogue id is unknown, only the title
        // changes, and the rest of the page, including the album, keeps its previous values.
        if (currBC == null)
            return;

        textTitle.text = currBC.name;
        var cata = ConfigDataManger.Instance.GetCatalogueForID(currBC.cid);
        if (cata == null)
            return;

        currClassifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(cata);

        // Looks up the parent by pid. When the parent is found the label reads parent-child, for
        // example "A-B"; otherwise it shows only the child's name.
        var cata1 = ConfigDataManger.Instance.GetCatalogueForID(cata.pid);
        if(cata1 != null)
        {
            textCatalogue.text = cata1.GetName() + "-" + cata.GetName();
        }
        else
        {
            textCatalogue.text = cata.GetName();
        }

        // The album needs a server id above zero. Upload is enabled when mode is -1 or isNeedUp is
        // true.
        btnAlbum.interactable = currBC.id > 0;
        btnUpload.interactable = currBC.mode == -1 || currBC.isNeedUp;
        textUpdateTime.text = CommFun.CommFuns.GetStringTimestampToFormatTime(currBC.add_time.ToString());
        textClientName.text = currBC.customer_name;
        textClientPhone.text = currBC.phone;
        textClientAdd.text = currBC.address;
        textInstallDate.text = currBC.install_date;
        textMark.text = currBC.remark;

        var isTop = ConfigDataManger.Instance.layoutSetting.tops.Contains(currBC.id);
        togTop.interactable = false;
        // SetIsOnWithoutNotify shows the pinned state without triggering Top and its server
        // request.
        togTop.SetIsOnWithoutNotify(isTop);
        togTop.interactable = true;
        // Reloads the album while keeping the photo index that photosCtl already shows.
        RefreshAlbum(photosCtl.currentID);

    }

    /// <summary>
    /// 获取天空盒相关
    /// </summary>
    /// <param name="_datas"></param>
    /// <returns></returns>
    public List<RenderTask> GetSkybox(List<RenderTask> _datas)
    {
        // Returns finished tasks (status 2) with render_type 2 or 3, in input order, skipping
        // repeats. RefreshAlbum passes this set to the panorama viewer.
        List<RenderTask> renderTasks = new List<RenderTask>();
        foreach (var item in _datas)
        {
            if ((item.render_type == 2 || item.render_type == 3) && item.status == 2)
            {
                if (!renderTasks.Contains(item))
                {
                    renderTasks.Add(item);
                }
            }
        }

        return renderTasks;
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="_datas"></param>
    /// <returns></returns>
    public List<RenderTask> SortDatas(List<RenderTask> _datas)
    {
        // Orders finished tasks (status 2) by render type in three passes: types 2 and 3, then 0,
        // then 1, each pass keeping input order. Other statuses and types are dropped. For
        // example, finished tasks typed [1,0,3,2] come out as [3,2,0,1].
        List<RenderTask> renderTasks = new List<RenderTask>();
        foreach (var item in _datas)
        {
            if ((item.render_type == 2 || item.render_type == 3) && item.status == 2)
            {
                if (!renderTasks.Contains(item))
                {
                    renderTasks.Add(item);
                }
            }
        }
        foreach (var item in _datas)
        {
            if (item.render_type == 0 && item.status == 2)
            {
                if (!renderTasks.Contains(item))
                {
                    renderTasks.Add(item);
                }
            }
        }
        foreach (var item in _datas)
        {
            if (item.render_type == 1 && item.status == 2)
            {
                if (!renderTasks.Contains(item))
                {
                    renderTasks.Add(item);
                }
            }
        }

        return renderTasks;
    }
    /// <summary>
    /// 刷新架构图列表
    /// </summary>
    /// <param name="_currentID">当前图片索引</param>
    public void RefreshAlbum(int _currentID = 0)
    {
        // Requests the first 40 render tasks with type -1 for this component. With no server id,
        // the empty-album placeholder shows and photosCtl closes.
        if (currBC != null && currBC.id > 0)
        {
            ReqRenderTaskHistory reqRenderTask = new ReqRenderTaskHistory();
            reqRenderTask.start = 0;
            reqRenderTask.pagesize = 40;
            reqRenderTask.type = -1;
            reqRenderTask.material_id = currBC.id;
            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.GetRenderTaskHistory(reqRenderTask, (datas, requestBase) =>
            {
                UIMgr.Instance.Close("LoadingView");
                // A failed request, a null list and an empty list are all treated as an empty
                // album.
                if (requestBase != null && datas != null && datas.Count > 0)
                {

                    // photosCtl gets the sorted list; the skybox list is kept for the click
                    // handler below.
                    var renderTaskst = SortDatas(datas);
                    var getSkyboxs = GetSkybox(datas);
                    renderAlbumIsZero.gameObject.SetActive(false);
                    // On a photo click, types 0 and 1 open the full-screen image with its cached
                    // path and URL. Types 2 and 3 hide all pages and open panorama roaming with
                    // every skybox task plus the clicked one. Other types are ignored. _currentID
                    // sets the starting photo.
                    photosCtl.Open(renderTaskst, (data) =>
                        {
                            if (data != null)
                            {
                                switch (data.currentBC.render_type)
                                {
                                    case 0:
                                    case 1:
                                        {
                                            UIMgr.Instance.Open("FullScreenView", false, (obj1) =>
                                            {
                                                obj1.GetComponent<FullScreenView>().Init(data.image.texture as Texture2D, CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(data.currentBC.output_file)), CommFun.CommFuns.GetUrlForFileName(data.currentBC.output_file),true);
                                            });
                                            break;
                                        }
                                    case 2:
                                    case 3:
                                        {

                                            var tex = data.image.texture as Texture2D;
                                            {
                                                // Every page is hidden before the roaming view
                                                // opens, this one included.
                                                UIMgr.Instance.HideAllPage();
                                                UIMgr.Instance.Open("SkyBoxRoamingView", false, (obj1) =>
                                                {
                                                    obj1.GetComponent<SkyBoxRoamingView>().Init(getSkyboxs, data.currentBC, tex);
                                                });
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                        }, _currentID);
                }
                else
                {
                    renderAlbumIsZero.gameObject.SetActive(true);
                    photosCtl.Close();
                }
            }, "PlanDetailsView");
        }
        else
        {
            photosCtl.Close();
            renderAlbumIsZero.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the page and reloads the album for the same component when UIMgr asks for a refresh.
    /// </summary>
    public override void OnRefresh()
    {
        Init(currBC);
    }
    public override void OnOpen()
    {
    }
    public override void OnClose()
    {
    }
}
