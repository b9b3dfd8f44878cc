/*
 * Shows one render job in an album list, held in currBC as either a RenderTask or a
 * ResultRenderSingleC. Init stores the render type and the action callbacks, draws the UI through
 * Refresh and starts polling. While the job's status is below 2, a 10-second DOTween delayed call
 * requests the latest record from the server, passes it to the parent RenderAlbumView, redraws
 * this item and schedules the next poll. A pop-up function list holds the buttons wired in Start:
 * opening it stops list scrolling, and each action closes it before running.
 */
using System;
using CommFun;
using DG.Tweening;
using BelraDor;
using Render;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;

public class RenderAlbumItem : MonoBehaviour
{
    /// <summary>
    /// Looked up once in Start from the parent hierarchy; the polling and upgrade callbacks use it
    /// to push updated records and refreshes to the album.
    /// </summary>
    private RenderAlbumView albumView;
    public RawImage image;

    public Button btnFull;
    public RectTransform rectFunList;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public Button btnUpdate;
    public Button btnEdit;
    public Button btnAmendName;
    public Button btnDelete;
    public Text textName;
    public Text textID;
    public Text textTag;
    public UIMultiScrollIndex uiScrollIndex;
    public Text textTime;
    public Text textRenderWait;
    public RectTransform rectCurrQueued;
    public Text currQueuedNum;
    public Text textPercent;

    /// <summary>
    /// Assigned by Init, and any of them may be null; each handler checks before invoking.
    /// </summary>
    public Action ActFull;
    public Action ActEdit;
    public Action ActDelete;
    public Action ActAmendName;
    /// <summary>
    /// Record currently shown, set only by Refresh; UpdateData, RefreshData and OnUpdate dispatch
    /// on its runtime type, and any other type is ignored.
    /// </summary>
    public object currBC;

    /// <summary>
    /// Set by Init; only the RenderTask overload of Refresh reads it, while the ResultRenderSingleC
    /// overload takes the type from the record.
    /// </summary>
    private RenderType renderType;
    /// <summary>
    /// Pending delayed poll. It is killed before a new one is scheduled and on delete, so at most
    /// one poll per item is waiting.
    /// </summary>
    private Tween tween;

    /// <summary>
    /// Every button is optional; a listener is added only when the reference is assigned.
    /// </summary>
    private void Start()
    {
        albumView = GetComponentInParent<RenderAlbumView>();
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }

        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }

        if (btnFull != null)
        {
            btnFull.onClick.AddListener(OnFull);
        }

        if (btnAmendName != null)
        {
            btnAmendName.onClick.AddListener(AmendName);
        }

        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }

        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }

        if (btnUpdate != null)
        {
            btnUpdate.onClick.AddListener(OnUpdate);
        }
    }

    /// <summary>
    /// Only RenderTask records go through the upgrade flow; a click with any other record does
    /// nothing.
    /// </summary>
    private void OnUpdate()
    {
        if (currBC is RenderTask)
        {
            OnUpdate(currBC as RenderTask);
        }
    }

    private void OnUpdate(RenderTask data)
    {
        CloseFunList();
        if (data != null)
        {
            string name = data.name;
            // Local value from the record, shadowing the field set by Init.
            RenderType renderType = (RenderType)data.render_type;
            // Starting values only; GetUpgradeRenderInfo may overwrite them, and the upgrade list,
            // through ref.
            LegibilityType legibility_type = LegibilityType.标清;
            ResolutionyBLType resolutionyBlType = ResolutionyBLType.e_equipment;
            long material_id = data.material_id;
            System.Collections.Generic.List<LegibilityType> upgrades = null;
            // When this returns false, no request is made and no dialog opens.
            if (Help.GetUpgradeRenderInfo(data, ref resolutionyBlType, ref legibility_type, ref upgrades))
            {
                // The request dialog opens only after the user info refresh reports success.
                APIRequest.Instance.RefreshAgentUserinfo((isOK) =>
                {
                    if (isOK)
                    {
                        UIMgr.Instance.Open("RenderRequestView", false, (obj) =>
                        {

                            Action<string, LegibilityType> callback = (info, _legibity_type) =>
                            {
                                // A null info means the dialog gave no confirmation, so no upgrade
                                // is submitted.
                                if (info != null)
                                {
                                    if (info == "")
                                    {
                                        info = "未命名渲染";
                                    }

                                    // Submits with the record's original name and the legibility
                                    // chosen in the dialog, then refreshes the album whatever the
                                    // result flag.
                                    Help.UpgradeRender(name, data, renderType, resolutionyBlType, _legibity_type, delegate (bool b)
                                    {
                                        if (albumView != null)
                                        {
                                            albumView.Refresh();
                                        }
                                    });
                                }
                            };

                            // Hands the dialog the confirm callback plus the defaults and upgrade
                            // options gathered above.
                            obj.gameObject.GetComponent<RenderRequestView>().SetInit(callback, legibility_type,
                                resolutionyBlType, renderType, name, upgrades, "升级渲染", material_id);
                        });
                    }
                });
            }
        }
    }

    private void OpenFunList()
    {
        // Moving the item to the last sibling draws it above later items, so the open menu is not
        // covered.
        transform.SetAsLastSibling();
        rectFunList.gameObject.SetActive(true);
        // Scrolling is off while the menu is open and back on in CloseFunList; uiScrollIndex is
        // assigned in Refresh, so Refresh must have run before either.
        uiScrollIndex.Scroller.scrollRect.enabled = false;
    }

    private void CloseFunList()
    {
        rectFunList.gameObject.SetActive(false);
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }

    private void OnFull()
    {
        CloseFunList();
        if (ActFull != null)
        {
            ActFull();
        }
    }

    private void AmendName()
    {
        CloseFunList();
        if (ActAmendName != null)
        {
            ActAmendName();
        }
    }

    private void OnEdit()
    {
        CloseFunList();
        if (ActEdit != null)
        {
            ActEdit();
        }
    }

    private void OnDelete()
    {
        // Stopping the poll first keeps a deleted item from issuing further requests.
        if (tween != null)
        {
            tween.Kill();
        }

        CloseFunList();
        if (ActDelete != null)
        {
            ActDelete();
        }
    }

    private void UpdateData()
    {
        if (currBC is RenderTask)
        {
            UpdateData(currBC as RenderTask);
        }
        else if (currBC is ResultRenderSingleC)
        {
            UpdateData(currBC as ResultRenderSingleC);
        }
    }

    private void UpdateData(RenderTask data)
    {
        if (tween != null)
        {
            tween.Kill();
        }

        // Status 0 or 1 schedules a poll; 2 or above schedules nothing, which ends polling.
        // Killing the old tween first means repeated calls never stack polls.
        if (data != null && data.status < 2)
        {
            tween = DOVirtual.DelayedCall(10f, () => { RefreshData(); });
        }
    }

    private void UpdateData(ResultRenderSingleC data)
    {
        if (tween != null)
        {
            tween.Kill();
        }

        if (data != null && data.status < 2)
        {
            tween = DOVirtual.DelayedCall(10f, () => { RefreshData(); });
        }
    }

    private void RefreshData()
    {
        if (currBC is RenderTask)
        {
            RefreshData(currBC as RenderTask);
        }
        else if (currBC is ResultRenderSingleC)
        {
            RefreshData(currBC as ResultRenderSingleC);
        }
    }

    /// <summary>
    /// Polls only while status is below 2; the result arrives asynchronously and may come after the
    /// item is gone.
    /// </summary>
    private void RefreshData(RenderTask data)
    {
        if (data != null && data.status < 2)
        {
            ReqRenderTaskItem req = new ReqRenderTaskItem();
            req.id = data.id;
            APIRequest.Instance.APIRequestForJson<ReqRenderTaskItem, BelraDor.RenderTask>(
                "http://v2.api.example/Render/GetRenderTaskItem",
                req, delegate(bool isOK, RenderTask d)
                {
                    // A destroyed Unity object compares equal to null, so a late response exits
                    // here instead of touching destroyed UI.
                    if (this == null)
                    {
                        return;
                    }

                    // The update is applied only when the response carries the requested id. Order
                    // matters: the album stores the record, this item redraws, and UpdateData then
                    // decides from the new status whether to poll again.
                    if (d != null && data != null && data.id == d.id)
                    {
                        albumView.RefreshData(d);
                        Refresh(d);
                        UpdateData();
                    }
                });
        }
    }

    private void RefreshData(ResultRenderSingleC data)
    {
        if (data != null && data.status < 2)
        {
            RequestRenderDetailC req = new RequestRenderDetailC();
            req.id = data.id;
            APIRequestNew.Get().RequestRenderDetail(req, (d, isOK) =>
            {
                // Unlike the RenderTask path, this one also requires the success flag.
                if (isOK && d != null)
                {
                    if (this == null)
                    {
                        return;
                    }

                    if (d != null && data != null && data.id == d.id)
                    {
                        albumView.RefreshData(d);
                        Refresh(d);
                        UpdateData();
                    }
                }
            });
        }
    }

    /// <summary>
    /// Records of any other type leave the item unchanged.
    /// </summary>
    public void Refresh(object data)
    {
        if (data is RenderTask)
        {
            Refresh(data as RenderTask);
        }
        else if (data is ResultRenderSingleC)
        {
            Refresh(data as ResultRenderSingleC);
        }
    }

    public void Refresh(RenderTask bc)
    {
        if (this == null || bc == null)
        {
            return;
        }

        // Fetched from this GameObject on every refresh; the menu methods rely on it.
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        currBC = bc;

        textName.text = bc.name;
        textID.text = "id:" + bc.id.ToString();
        textTime.text = CommFuns.GetStringTimestampToFormatTime(bc.add_time.ToString());
        textTag.text = ((LegibilityType)bc.resolution).ToString();
        // Uses the type given to Init, not a field of the record.
        textTag.transform.parent.gameObject.SetActive(renderType != RenderType.全景截图);
        btnUpdate.gameObject.SetActive(renderType != RenderType.全景截图);
        // Each of the four states sets the queue marker, percent, thumbnail, wait text and upgrade
        // button; a status matching none of them leaves the widgets as they were.
        if ((StateType)bc.status == StateType.等待渲染)
        {
            rectCurrQueued.gameObject.SetActive(true);
            currQueuedNum.text = bc.task_count.ToString();
            textPercent.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = ((StateType)bc.status).ToString();
        }
        else if ((StateType)bc.status == StateType.正在渲染)
        {
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(true);
            textPercent.text = bc.percent.ToString();

            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = ((StateType)bc.status).ToString();
        }
        else if ((StateType)bc.status == StateType.渲染完成)
        {
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(false);
            image.gameObject.SetActive(true);
            // An enum's GetHashCode returns its underlying integer, so upgrade is enabled only
            // while the numeric resolution is below that level.
            btnUpdate.interactable = bc.resolution < LegibilityType.超清.GetHashCode();
            textRenderWait.gameObject.SetActive(false);
            // AddMissingComponent reuses an existing loader on repeat refreshes; the loader gets a
            // cache path and a download URL for the thumbnail.
            image.gameObject.AddMissingComponent<ImageLoadVisible>()
                .Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(bc.thumbnail)),
                    CommFuns.GetUrlForFileName(bc.thumbnail), null, true, false, false);
        }
        else if ((StateType)bc.status == StateType.渲染失败)
        {
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = ((StateType)bc.status).ToString();
            image.gameObject.SetActive(false);
        }
    }

    public void Refresh(ResultRenderSingleC bc)
    {
        if (this == null || bc == null)
        {
            return;
        }

        currBC = bc;
        // The type comes from the record here, not from the field set by Init.
        RenderType type = bc.GetERenderType();

        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        textName.text = bc.title;
        textID.text = "id:" + bc.id.ToString();
        textTime.text = bc.created_at;
        textTag.text = ToEClarityString(bc.GetEClarity());
        textTag.transform.parent.gameObject.SetActive(type != RenderType.全景截图);
        // Upgrade is also hidden for AI全景, unlike the RenderTask overload.
        btnUpdate.gameObject.SetActive(type != RenderType.全景截图 && type != RenderType.AI全景);
        btnAmendName.gameObject.SetActive(true);
        if (bc.GetEState() == StateType.等待渲染)
        {
            rectCurrQueued.gameObject.SetActive(true);
            currQueuedNum.text = bc.waiting_num.ToString();
            textPercent.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = bc.GetEState().ToString();
        }
        else if (bc.GetEState() == StateType.正在渲染)
        {
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(true);
            textPercent.text = bc.progress.ToString();
            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = bc.GetEState().ToString();
        }
        else if (bc.GetEState() == StateType.渲染完成)
        {
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(false);
            image.gameObject.SetActive(true);
            // Clarity values 0 and 1 allow an upgrade; 2 and above disable it.
            btnUpdate.interactable = (int)bc.GetEClarity() < 2;
            textRenderWait.gameObject.SetActive(false);
            image.gameObject.AddMissingComponent<ImageLoadVisible>()
                .Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(bc.thumbnail)),
                    CommFuns.GetUrlForFileName(bc.thumbnail_url), null, false, false, false);
        }
        else if (bc.GetEState() == StateType.渲染失败)
        {
            image.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            textRenderWait.gameObject.SetActive(true);
            textRenderWait.text = bc.GetEState().ToString();
            image.gameObject.SetActive(false);
            rectCurrQueued.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Labels the four listed values; any other value gives an empty tag.
    /// </summary>
    private static string ToEClarityString(LegibilityType t)
    {
        string str = "";
        switch (t)
        {
            case LegibilityType.标清:
                str = "标清";
                break;
            case LegibilityType.高清:
                str = "高清";
                break;
            case LegibilityType.超清:
                str = "超清";
                break;
            case LegibilityType.e_8K:
                str = "8K";
                break;
        }

        return str;
    }

    /// <summary>
    /// The type must be stored before Refresh because the RenderTask overload reads it; UpdateData
    /// then starts polling once currBC has been set.
    /// </summary>
    public void Init(object bc, RenderType _renderType, Action full = null, Action delete = null, Action edit = null,
        Action amendName = null)
    {
        renderType = _renderType;
        ActFull = full;
        ActDelete = delete;
        ActEdit = edit;
        ActAmendName = amendName;
        Refresh(bc);
        UpdateData();
    }
}
