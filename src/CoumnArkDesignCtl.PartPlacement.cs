/*
 * Places cabinet parts in the design scene and saves the finished cabinet. AddComponent_WaiKuang
 * clears the scene and makes a new outer frame the parent (tranParent) and reference (modelFrames)
 * for all later parts. AddComponent_Other either swaps the selected part for a new one of the same
 * type, reusing its transform, or adds a new part fitted into the gap under a raycast hit. Both
 * methods queue deletions and selections in willBeDeleteModelGroupCtl and
 * willBeSelectModelGroupCtl, and AddComponentFinish applies them. SaveScheme and SaveAsScheme pick
 * overwrite or save-as, and _SaveScheme converts the frame to config data and writes a thumbnail.
 */
using CommFun;
using Config;
using BelraDor;
using static ModelPreview;
using static ModelViewer;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARSubsystems;

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    #region 属性
    public ModelClass.ColumnArk currentColumnArk = new ModelClass.ColumnArk();
    /// <summary>
    /// The first entry decides whether AddComponent_Other replaces a part or adds a new one.
    /// </summary>
    private List<ModelGroupCtl> selectModelGroupCtls = new List<ModelGroupCtl>();//当前选中的模型
    public List<Catalogue> columnArkCatalogues = new List<Catalogue>();

    #endregion

    #region 方法
    //添加外框
    private void AddComponent_WaiKuang(object _obj, BasicComponent compontentConfig, Action<ModelGroupCtl> Call = null, ModelClass.ComponentModel cm = null, RaycastHit? hit = null)
    {
        // The prefab arrives as object and is cast with as, so anything but a GameObject gives
        // null here.
        GameObject _model = Instantiate(_obj as GameObject);
        var _mgc = _model.GetComponent<ModelGroupCtl>();
        // Clearing columnArkConfig makes the next SaveScheme take the save-as path, because the
        // new frame no longer matches a stored scheme.
        columnArkConfig = null;
        ActivateModelViewer.modelCtrl.DeleteAllModel();
        // Every part added later by AddComponent_Other is parented under this frame, and
        // _SaveScheme later finds it as the first ModelGroupCtl under modelParent.
        tranParent = _model.transform;
        ActivateModelViewer.AddModel(_model, ActivateModelViewer.modelParent);
        modelFrames = _model.GetComponent<ModelGroupCtl>();
        if (cm != null)
        {
            // Saved data sets the frame up first, then width and height are forced to currentWidth
            // and currentHeight while the stored depth (zoomThick) is kept.
            JsonConvertModel.Instance.ModelGroupInit(_model, cm);
            if (_mgc != null)
            {
                _mgc.SetSize(new Vector3(currentWidth, currentHeight, _mgc.zoomThick));
            }
        }
        else
        {
            // Without saved data the frame is built from config at the origin, sized currentWidth
            // × currentHeight × currentThick, with no rotation and no mirroring.
            JsonConvertModel.Instance.ModelGroupInit(_model, compontentConfig, null, Vector3.zero, new Vector3(currentWidth, currentHeight, currentThick), null, 1, 1);
        }
        Init();
        // When a callback is passed, AddComponentFinish is not run here, so the queued deletions
        // and selections wait until the caller finishes.
        if (Call != null)
        {
            Call(_mgc);
        }
        else
        {
            AddComponentFinish();
        }
    }
    //构件
    private void AddComponent_Other(object _obj, BasicComponent compontentConfig, Action<ModelGroupCtl> Call, bool isSelect, bool isReplace = true, ModelClass.ComponentModel cm = null, RaycastHit? hit = null)
    {
        // Returns quietly with nothing created, and the callback is never invoked.
        if (_obj == null || compontentConfig == null)
        {
            return;
        }
        GameObject _model = Instantiate(_obj as GameObject);
        var _mgc = _model.GetComponent<ModelGroupCtl>();
        var cfg = compontentConfig.GetCatalogue();
        var componentType = compontentConfig.GetComponentType();
        // These stay null for a brand-new part, so ModelGroupInit falls back to its own placement;
        // mirroring defaults to 1 (not mirrored).
        Vector3? _lp_Vector3 = null;
        Vector3? _size2 = null;
        Vector3? _rotate = null;
        int _mirror_x = 1;
        int _mirror_y = 1;
        // A replacement happens only when the first selected part has the same componentType as
        // the incoming config; any other case adds a new part.
        if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls[0] != null && componentType == selectModelGroupCtls[0].componentType)//替换
        {
            // The transform is read from the part returned by GetHaveIDModelGroupCtl, which may
            // differ from the selected entry itself.
            ModelGroupCtl select = selectModelGroupCtls[0].GetHaveIDModelGroupCtl();
            _lp_Vector3 = select.GetLocalPositon();
            _size2 = new Vector3(select.zoomWidth, select.zoomHigh, select.zoomThick);
            _rotate = select.thisTran.localEulerAngles;
            _mirror_x = select.mirrorXValue;
            _mirror_y = select.mirrorYValue;
            if (isReplace)//是否删除被替换掉的构件
            {
                // When the selected entry has componentId 0, the part returned by
                // GetHaveIDModelGroupCtl is queued for deletion instead of the entry.
                if (selectModelGroupCtls[0].componentId == 0)
                {
                    willBeDeleteModelGroupCtl.Add(selectModelGroupCtls[0].GetHaveIDModelGroupCtl());
                }
                else
                {
                    willBeDeleteModelGroupCtl.Add(selectModelGroupCtls[0]);
                }
            }
            ActivateModelViewer.AddModel(_model, tranParent);
            if (cm != null)
            {
                cm.SetSize(_size2.Value);
                // Component data uses units 1000 times the scene's local units, so the local
                // position is scaled up before it is stored in cm.
                cm.SetPos(_lp_Vector3.Value * 1000f);
                cm.SetRot(_rotate.Value);
                cm.mirror_x = select.mirrorXValue;
                cm.mirror_y = select.mirrorYValue;
                JsonConvertModel.Instance.ModelGroupInit(_model, cm);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(_model, compontentConfig, modelFrames, _lp_Vector3, _size2, _rotate, _mirror_x, _mirror_y);
            }
            // Corner widths carry over only when both the old part and the new part are corner
            // cabinets.
            if (select.IsCornerColumnArk() && _mgc.IsCornerColumnArk())
            {
                _mgc.SetLeftCornerWidth(select.GetLeftCornerWidth());
                _mgc.SetRightCornerWidth(select.GetRightCornerWidth());
            }
        }
        else//新增
        {
            ModelClass.AreaInfo areaInfo = null;
            Vector3 p = Vector3.zero;
            if (hit != null)
            {
                // The gap search is bounded by parts of the three types in Whith_H_V.
                List<ModelClass.ComponentType> Whith_H_V = new List<ModelClass.ComponentType>();
                Whith_H_V.Add(ModelClass.ComponentType.横板);
                Whith_H_V.Add(ModelClass.ComponentType.竖板);
                Whith_H_V.Add(ModelClass.ComponentType.叉框);
                // p stays in frame-local scene units and is reused below as the click's x or y.
                // The lookup itself takes the point scaled by 1000.
                p = modelFrames.thisTran.InverseTransformPoint(hit.Value.point);
                areaInfo = FCLComm.GetInterspaceForArk(modelFrames, Whith_H_V, p * 1000f);
            }
            ActivateModelViewer.AddModel(_model, tranParent);
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(_model, cm);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(_model, compontentConfig, modelFrames, _lp_Vector3, _size2, _rotate, 1, 1);
            }
            // Parts snap to the gap only when a hit was given and a gap was found. A hit with no
            // gap leaves the part where ModelGroupInit put it and skips the mirror rule.
            if (hit != null && areaInfo != null)
            {
                // Gap coordinates are measured from the frame's inner corner: x adds
                // thickness_Left and subtracts half of zoomWidth, y adds thickness_Down, then both
                // divide by 1000. Example: zoomWidth 800, thickness_Left 18, centre x 200 gives
                // (200+18−400)/1000 = −0.182.
                switch (_mgc.componentType)
                {
                    // These types keep the placement given by ModelGroupInit.
                    case ModelClass.ComponentType.台面:
                    case ModelClass.ComponentType.台面组件:
                    case ModelClass.ComponentType.切角:
                    case ModelClass.ComponentType.柜脚:
                        break;
                    case ModelClass.ComponentType.竖板:
                        // A vertical board takes the gap's full height, follows the click in x,
                        // and is centred in the gap in y.
                        Vector3 _ts = _mgc.GetLocalPositon();
                        _mgc.SetHigh(Mathf.RoundToInt(areaInfo.Size.y));
                        _ts = new Vector3(p.x, (areaInfo.Center.y + modelFrames.thickness_Down) / 1000, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    // A horizontal board takes the gap's full width, is centred in x, and follows
                    // the click in y.
                    case ModelClass.ComponentType.横板:
                        _mgc.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                        _ts = _mgc.GetLocalPositon();
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, p.y, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.平竖:
                        _mgc.SetSize(new Vector3(Mathf.RoundToInt(areaInfo.Size.x), Mathf.RoundToInt(areaInfo.Size.y), _mgc.zoomThick));
                        _ts = _mgc.GetLocalPositon();
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, (areaInfo.Center.y + modelFrames.thickness_Down) / 1000, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.叉框:
                    case ModelClass.ComponentType.外抽:
                    case ModelClass.ComponentType.内抽:
                    case ModelClass.ComponentType.酒格:
                        // The part fills the gap in both directions, and its depth is unchanged.
                        _mgc.SetSize(new Vector3(Mathf.RoundToInt(areaInfo.Size.x), Mathf.RoundToInt(areaInfo.Size.y), _mgc.zoomThick));
                        _ts = _mgc.GetLocalPositon();
                        float _temp_y = (areaInfo.Center.y + modelFrames.thickness_Down) / 1000;
                        // A part that stretches in Y is centred in the gap. Otherwise it sits on
                        // the gap floor: with minPoint.y 0, thickness_Down 18, pivot 0.5 and
                        // height 200, y = (0+18+100)/1000 = 0.118.
                        if (_mgc.isStretch_Y)
                        {
                            _temp_y = (areaInfo.Center.y + modelFrames.thickness_Down) / 1000;
                        }
                        else
                        {
                            _temp_y = (areaInfo.minPoint.y + modelFrames.thickness_Down + _mgc.GetLocalPivot().y * _mgc.zoomHigh) / 1000;
                        }

                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, _temp_y, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.挂钩:
                        _mgc.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                        _ts = _mgc.GetLocalPositon();
                        // A hook is set 100 units below the gap top, and its z is the frame depth
                        // minus the front thickness.
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, (areaInfo.maxPoint.y - 100 + modelFrames.thickness_Down) / 1000, (modelFrames.zoomThick - modelFrames.thickness_Front) / 1000f);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.围栏:
                        _mgc.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                        _ts = _mgc.GetLocalPositon();
                        // A fence rests on the gap floor. Half its height, less its centre offset,
                        // lifts its centre above that floor.
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, (areaInfo.minPoint.y + modelFrames.thickness_Down + _mgc.zoomHigh / 2f - _mgc.GetCenterOffset().y) / 1000, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.楣板:
                    case ModelClass.ComponentType.杯架:
                        _mgc.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                        _ts = _mgc.GetLocalPositon();
                        // These hang from the gap top: the top edge meets maxPoint.y after half
                        // the height and the centre offset are taken off.
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, (areaInfo.maxPoint.y + modelFrames.thickness_Down - (_mgc.zoomHigh / 2f + _mgc.GetCenterOffset().y)) / 1000, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    case ModelClass.ComponentType.平开门:
                        // A door is the gap size plus MinBoardThickness on each side in x and y,
                        // with depth realThick. It is centred on the gap and registered with the
                        // frame through AddMen.
                        Vector3 size = new Vector3(areaInfo.Size.x, areaInfo.Size.y, _mgc.realThick) + new Vector3(FCLComm.MinBoardThickness, FCLComm.MinBoardThickness, 0) * 2;
                        Vector3 _v3 = new Vector3(areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2, areaInfo.Center.y + modelFrames.thickness_Down, 0) / 1000;
                        _mgc.SetSize(size);
                        _mgc.SetLocalPosition(_v3);
                        modelFrames.AddMen(_mgc);
                        // The part is flipped in Y only when its catalogue is a child of catalogue
                        // 147, its world y is below 1, and it is not already mirrored.
                        if (ConfigDataManger.Instance.IsChildCatalogue(cfg, 147) && _mgc.GetPositon().y < 1 && _mgc.mirrorYValue == 1)
                        {
                            _mgc.SetYMirror(-1);
                        }
                        break;
                    case ModelClass.ComponentType.衣通:
                        _mgc.SetWidth(Mathf.RoundToInt(areaInfo.Size.x));
                        _ts = _mgc.GetLocalPositon();
                        // A clothes rail's top sits 50 units below the gap top; the (1 − pivot.y)
                        // share of its height sets where its pivot lands.
                        _ts = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, ((areaInfo.maxPoint.y + modelFrames.thickness_Down - 50) - (1 - _mgc.GetLocalPivot().y) * _mgc.zoomHigh) / 1000, _ts.z);
                        _mgc.SetLocalPosition(_ts);
                        break;
                    default:
                        // Other types are centred in x and placed in y by the same
                        // stretch-or-floor rule as the drawer group above.
                        Vector3 _other = _mgc.GetLocalPositon();
                        float _temp_other_y = (areaInfo.Center.y + modelFrames.thickness_Down) / 1000;
                        if (_mgc.isStretch_Y)
                        {
                            _temp_other_y = (areaInfo.Center.y + modelFrames.thickness_Down) / 1000;
                        }
                        else
                        {
                            _temp_other_y = (areaInfo.minPoint.y + modelFrames.thickness_Down + _mgc.GetLocalPivot().y * _mgc.zoomHigh) / 1000;
                        }

                        _other = new Vector3((areaInfo.Center.x + modelFrames.thickness_Left - modelFrames.zoomWidth / 2f) / 1000, _temp_other_y, _other.z);
                        _mgc.SetLocalPosition(_other);
                        break;
                }
            }
            else if (hit == null)
            {
                if (ConfigDataManger.Instance.IsChildCatalogue(cfg, 147) && _mgc.GetPositon().y < 1 && _mgc.mirrorYValue == 1)
                {
                    _mgc.SetYMirror(-1);
                }
            }
        }
        // The selection is only queued here and takes effect in AddComponentFinish.
        if (isSelect)
        {
            willBeSelectModelGroupCtl.Add(_mgc);
        }
        if (Call != null)
        {
            Call(_mgc);
        }
        else
        {
            AddComponentFinish();
        }

    }
    /// <summary>
    /// Applies the queues built by the AddComponent methods: it deletes queued parts, swaps the
    /// current selection for the queued parts, and ends with EndOperation. Both lists are cleared
    /// and replaced with new lists, so each flush starts empty.
    /// </summary>
    private void AddComponentFinish()
    {
        if (willBeDeleteModelGroupCtl.Count > 0)
        {
            // Deleting by index from the end means removals during the loop do not shift entries
            // that are still to be visited.
            for (int i = willBeDeleteModelGroupCtl.Count - 1; i >= 0; i--)
            {
                ActivateModelViewer.modelCtrl.Delete(willBeDeleteModelGroupCtl[i]);
            }
            willBeDeleteModelGroupCtl.Clear();
            willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();
        }
        if (willBeSelectModelGroupCtl.Count > 0)
        {
            ActivateModelViewer.modelCtrl.ClearSelected();
            foreach (var model in willBeSelectModelGroupCtl)
            {
                ActivateModelViewer.modelCtrl.Select(model.SelectMAMs(), true);
            }
            willBeSelectModelGroupCtl.Clear();
            willBeSelectModelGroupCtl = new List<ModelGroupCtl>();
        }
        EndOperation();
    }
    #region 按键处理

    /// <summary>
    /// Overwrites the stored scheme only when a config exists, its mode is non-zero and owner is
    /// set; in every other case it falls through to SaveAsScheme.
    /// </summary>
    private void SaveScheme()//点击保存
    {
        togScaveTools.isOn = false;
        // With no frame there is nothing to save, so only a hint is shown.
        if (modelFrames == null)
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("24"));
            });
            return;
        }
        if (columnArkConfig != null && columnArkConfig.mode != 0 && columnArkConfig.owner)
        {
            _SaveScheme(columnArkConfig.name, columnArkConfig);
        }
        else
        {
            SaveAsScheme();
        }
    }
    private Dictionary<long, Dictionary<string, List<ModelClass.CoumnArkSize>>> dicAllColumnArkSize = new Dictionary<long, Dictionary<string, List<ModelClass.CoumnArkSize>>>();
    private List<ModelClass.CoumnArkSize> curCoumnArkSizes = new List<ModelClass.CoumnArkSize>();
    private List<Toggle> togItems = new List<Toggle>();
    private void SaveAsScheme()
    {
        togScaveTools.isOn = false;
        if (modelFrames == null)
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("24"));
            });
            return;
        }

        // The catalogue list is fetched before the dialog opens. The dialog's callback sets
        // columnArkCatalogue and passes a null config, so _SaveScheme builds a new scheme.
        var catalogues = ConfigDataManger.Instance.GetColumnArkCatalogue(false);
        UIMgr.Instance.Open("SaveColumnArkView", false, ca =>
        {
            List<ModelGroupCtl> modelGroups = new List<ModelGroupCtl>();
            modelGroups.Add(modelFrames);
            ca.gameObject.GetComponent<SaveColumnArkView>().Init(catalogues, columnArkConfig == null ? null : columnArkConfig.GetCatalogue(), (catalogue, str, isFixedColor, tags) =>
            {
                columnArkCatalogue = catalogue;
                Debug.Log("当前选择的目录是：" + columnArkCatalogue.GetName() + " 名称=" + str);
                _SaveScheme(str, null, catalogue, tags);
            }, false, modelGroups);
        });

    }
    /// <summary>
    /// Inside this method columnArkConfig means the parameter, which hides the field of the same
    /// name. The converted result is assigned to the parameter and supplies the thumbnail path.
    /// </summary>
    private void _SaveScheme(string name = null, BasicComponent columnArkConfig = null, Catalogue catalogue = null, List<string> tags = null)
    {
        ActivateModelViewer.modelCtrl.ClearSelected();
        // GetComponentInChildren searches depth-first, so the frame is found before the parts
        // parented under it.
        var modelGroupCtl = ActivateModelViewer.modelParent.GetComponentInChildren<ModelGroupCtl>();
        // The catalogue comes from the columnArkCatalogue field, not from the catalogue parameter;
        // SaveAsScheme sets that field before calling.
        columnArkConfig = ModelConvertJson.ColumnArkConvert(modelGroupCtl, name, columnArkCatalogue, columnArkConfig, 6, tags);
        Debug.Log("columnArkConfig=" + JsonUtility.ToJson(columnArkConfig));
        // The UI is hidden for the thumbnail capture and shown again inside the capture callback.
        UIMgr.Instance.SetCanvasGroup(0f);
        UIDesignCtl.Instance.SetShow(false);
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ActivateModelViewer.ModelCamera, (texture) =>
        {
            byte[] bytes = texture.EncodeToPNG();
            // The PNG is written to the path derived from the config's thumbnail field.
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(columnArkConfig.thumbnail), bytes);
            UIMgr.Instance.SetCanvasGroup(1f);
            UIDesignCtl.Instance.SetShow(true);
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
            });
            // Only the toggle's handler is invoked with false; the toggle's own isOn value is not
            // changed.
            if (togMenTransparent.isOn)
            {
                togMenTransparent.onValueChanged.Invoke(false);
            }
            Init();
        }, 512);
    }
    #endregion

    #region  复制柜体 
    /// <summary>
    /// Filled by AddComponent_Other, and emptied by AddComponentFinish.
    /// </summary>
    private List<ModelGroupCtl> willBeSelectModelGroupCtl = new List<ModelGroupCtl>();
    private List<ModelGroupCtl> willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();
    private List<ModelClass.ComponentType> types_V = new List<ModelClass.ComponentType>();
    private List<ModelClass.ComponentType> types_H = new List<ModelClass.ComponentType>();
    #endregion

    #endregion
}
