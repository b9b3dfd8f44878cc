/*
 * Right-hand 3D catalog panel in which three toggles (model, wenli, zhigan) choose which
 * ConfigDataManger data the shared ComponentListView shows. While the model toggle is on, the
 * sub-tab stored in right_tab_type chooses among finished products, fclCatalogueRoot children,
 * dicDoorAndWindows, jiaDians or shiPins. Clicking or dragging a list item is passed outward
 * through ActionOnClickIconCom or ActionOnDragOkCom. After a list switch, EndOperation marks the
 * items in use according to the DrawObjCtrl scene data, so SetComponents should run before Init;
 * without it, EndOperation returns early.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BelraDor;
using System;

public class UIHouseScene3D : MonoBehaviour
{
    [SerializeField] UIHouseSceneRightTabGroup self_right_tab_subs;
    [SerializeField] ComponentListView self_listview;
    [SerializeField] Toggle tog_model;
    [SerializeField] Toggle tog_wenli;
    [SerializeField] Toggle tog_zhigan;
    /// <summary>
    /// The toggle whose list is currently shown; the handlers return early when it already matches,
    /// so choosing the same toggle again does not reload the list.
    /// </summary>
    Toggle curent_tog = null;
    DrawObjCtrl doctrl;
    /// <summary> 将组件仍到场景中 </summary>
    public Action<BasicComponent, ModelClass.ClassifyType, Vector3?> ActionOnClickIconCom;
    /// <summary> 拖拽 组件 </summary>
    public Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionOnDragOkCom;
    private void OnDestroy()
    {
        ActionOnDragOkCom = null;
        ActionOnClickIconCom = null;
        ActionSelectModel = null;
    }
    /// <summary> 初始化取出物体需要的组件 </summary>
    public void SetComponents(DrawObjCtrl doctrl)
    {
        this.doctrl = doctrl;
    }
    bool b_frist = true;
    /// <summary> 初始化: 订阅事件; </summary>
    public void Init()
    {
        // Init can be called repeatedly, but only the first call subscribes; otherwise every
        // listener would be added again.
        if (!b_frist)
        {
            return;
        }
        b_frist = false;
        // Attached before InitEvent adds OnValueChangedModel, so the model toggle notifies
        // ActionSelectModel before it reloads the list.
        tog_model.onValueChanged.AddListener(OnChooseModel);
        curent_tog = null;
        right_tab_type = HouseSceneRightTabGroupType.cp_3d;
        // The list is loaded directly because OnValueChangedModel is not subscribed yet and the
        // toggle may already be on; curent_tog was cleared just above, so this call is not
        // skipped.
        OnValueChangedModel(true);
        tog_model.isOn = true;
        OnChooseModel(true);
        // Passes the starting tab, cp_3d, to the tab group.
        self_right_tab_subs.NotyfiChoose(right_tab_type);
        InitEvent();
    }
    HouseSceneRightTabGroupType right_tab_type;
    public Action<bool> ActionSelectModel;
    private void OnChooseModel(bool b)
    {
        if (ActionSelectModel != null)
        {
            ActionSelectModel(b);
        }
    }
    public Action<ModelClass.ClassifyType> ActionSclectModelType;
    private void OnActionSclectModelType(ModelClass.ClassifyType t)
    {
        if (ActionSclectModelType == null)
        {
            return;
        }
        ActionSclectModelType(t);
    }

    private void DragComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (ActionOnDragOkCom != null)
        {
            ActionOnDragOkCom(arg1, arg2, arg3, size);
        }
    }

    private void AddComponent(BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector3? size)
    {
        if (ActionOnClickIconCom != null)
        {
            ActionOnClickIconCom(compontentConfig, classifyType, size);
        }
    }

    private void InitEvent()
    {
        self_right_tab_subs.OnClick = OnRightTabSubsClick;
        tog_model.onValueChanged.AddListener(OnValueChangedModel);
        tog_wenli.onValueChanged.AddListener(OnValueChangedWenLi);
        tog_zhigan.onValueChanged.AddListener(OnValueChangedZhigan);
    }

    /// <summary>
    /// Copies dicFinishedProducts into a new list, so the manager's collection is not modified, and
    /// appends the furniture-group root catalogue unless it is already present; returns an empty
    /// list when no manager exists.
    /// </summary>
    List<Config.Catalogue> GetdicFinishedProducts()
    {
        List<Config.Catalogue> list = new List<Config.Catalogue>();
        if (ConfigDataManger.Instance == null)
        {
            return list;
        }
        list.AddRange(ConfigDataManger.Instance.dicFinishedProducts);
        if (!list.Contains(ConfigDataManger.Instance.furnitureGroupRootCatalogue))
        {
            list.Add(ConfigDataManger.Instance.furnitureGroupRootCatalogue);
        }
        return list;
    }

    /// <summary>
    /// Only an on event that also changes the toggle reloads the list; curent_tog is set before the
    /// manager check, so the toggle counts as current even when no manager exists.
    /// </summary>
    void OnValueChangedModel(bool b)
    {
        if (!b)
        {
            return;
        }
        if (curent_tog == tog_model)
        {
            return;
        }
        curent_tog = tog_model;
        if (ConfigDataManger.Instance == null)
        {
            return;
        }
        // Tabs without a case here (ps_3d, wl_3d, cz_3d) leave the previous list content in place.
        switch (right_tab_type)
        {
            case HouseSceneRightTabGroupType.cp_3d:
                self_listview.Init
                (
                    GetdicFinishedProducts(),
                    AddComponent,
                    null,
                    DragComponent
                );
                break;
            case HouseSceneRightTabGroupType.dzg_3d:
                self_listview.Init
                (
                    ConfigDataManger.Instance.fclCatalogueRoot.children,
                    AddComponent,
                    null,
                    DragComponent
                );
                break;
            case HouseSceneRightTabGroupType.cj_3d:
                OnShowYingZhuang();
                break;
            case HouseSceneRightTabGroupType.jd_3d:
                self_listview.Init
                (
                    ConfigDataManger.Instance.jiaDians,
                    AddComponent,
                    null,
                    DragComponent
                );
                break;
            case HouseSceneRightTabGroupType.sp_3d:
                self_listview.Init
                (
                    ConfigDataManger.Instance.shiPins,
                    AddComponent,
                    null,
                    DragComponent
                );
                break;
            default:
                break;
        }
        // Recalculates the list's layout immediately instead of waiting for the next canvas
        // update.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        EndOperation();
    }
    void OnValueChangedWenLi(bool b)
    {
        if (!b)
        {
            return;
        }
        if (curent_tog == tog_wenli)
        {
            return;
        }
        curent_tog = tog_wenli;
        if (ConfigDataManger.Instance == null)
        {
            return;
        }
        self_listview.Init
        (
            ConfigDataManger.Instance.textureCatalogue,
            AddComponent,
            null,
            DragComponent
        );
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        EndOperation();
    }
    void OnValueChangedZhigan(bool b)
    {
        if (!b)
        {
            return;
        }
        if (curent_tog == tog_zhigan)
        {
            return;
        }
        curent_tog = tog_zhigan;
        if (ConfigDataManger.Instance == null)
        {
            return;
        }
        self_listview.Init
        (
            ConfigDataManger.Instance.dicMaterialInfo,
            AddComponent,
            null,
            DragComponent
        );
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }
    /// <summary> 3D右侧分类点击 </summary>
    void OnRightTabSubsClick(HouseSceneRightTabGroupType t)
    {
        if (ConfigDataManger.Instance == null)
        {
            return;
        }
        // Clicking the tab that is already current does nothing.
        if (right_tab_type == t)
        {
            return;
        }
        right_tab_type = t;
        // The list is rebuilt only while the model toggle is active; otherwise only the type
        // callback runs, and the new tab takes effect the next time OnValueChangedModel reads
        // right_tab_type.
        if (curent_tog == tog_model)
        {
            switch (right_tab_type)
            {
                case HouseSceneRightTabGroupType.cp_3d:
                    self_listview.Init
                    (
                        GetdicFinishedProducts(),
                        AddComponent,
                        null,
                        DragComponent
                    );
                    break;
                case HouseSceneRightTabGroupType.dzg_3d:
                    self_listview.Init
                    (
                        ConfigDataManger.Instance.fclCatalogueRoot.children,
                        AddComponent,
                        null,
                        DragComponent
                    );
                    // In both branches only dzg_3d and cj_3d report a ClassifyType outward; the
                    // other tabs report none.
                    OnActionSclectModelType(ModelClass.ClassifyType.配色包);
                    break;
                case HouseSceneRightTabGroupType.cj_3d:
                    OnShowYingZhuang();
                    OnActionSclectModelType(ModelClass.ClassifyType.风格包);
                    break;
                case HouseSceneRightTabGroupType.jd_3d:
                    self_listview.Init
                    (
                        ConfigDataManger.Instance.jiaDians,
                        AddComponent,
                        null,
                        DragComponent
                    );
                    break;
                case HouseSceneRightTabGroupType.sp_3d:
                    self_listview.Init
                    (
                        ConfigDataManger.Instance.shiPins,
                        AddComponent,
                        null,
                        DragComponent
                    );
                    break;
                default:
                    break;
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        }
        else 
        {
            switch (right_tab_type)
            {
                case HouseSceneRightTabGroupType.cp_3d:
                    break;
                case HouseSceneRightTabGroupType.dzg_3d:
                    OnActionSclectModelType(ModelClass.ClassifyType.配色包);
                    break;
                case HouseSceneRightTabGroupType.ps_3d:
                    break;
                case HouseSceneRightTabGroupType.wl_3d:
                    break;
                case HouseSceneRightTabGroupType.cj_3d:
                    OnActionSclectModelType(ModelClass.ClassifyType.风格包);
                    break;
                case HouseSceneRightTabGroupType.cz_3d:
                    break;
                case HouseSceneRightTabGroupType.jd_3d:
                    break;
                case HouseSceneRightTabGroupType.sp_3d:
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary> 刷新应装数据 </summary>
    public void OnShowYingZhuang()
    {
        // Reads ConfigDataManger.Instance directly; both of its callers here check the manager
        // first.
        self_listview.Init
        (
            ConfigDataManger.Instance.dicDoorAndWindows,
            AddComponent,
            null,
            DragComponent
        );
    }

    /// <summary>
    /// Runs only once SetComponents has supplied a controller that has scene data.
    /// </summary>
    public void EndOperation()
    {
        if (doctrl == null)
        {
            return;
        }
        ModelClass.SceneData sd = doctrl.data;
        if (sd == null)
        {
            return;
        }
        DataPool.Instance.Clear(sd.GetComponentID);
        // The model toggle marks used items by component ID, the wenli toggle by texture ID, and
        // any other state, zhigan or none, passes null.
        if (tog_model == curent_tog)
        {
            self_listview.AddCurrentUsed(sd.GetComponentID);
        }
        else if (tog_wenli == curent_tog)
        {
            self_listview.AddCurrentUsed(sd.GetTextureID);
        }
        else
        {
            self_listview.AddCurrentUsed(null);
        }
        // Asks QualityManage to render a probe for the controller's mng object after the marks are
        // updated.
        QualityManage.Instance.RenderProbe(doctrl.mng.gameObject);
    }
}
