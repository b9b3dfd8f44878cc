/*
 * Builds and maintains the 3D model of one door or window set in a wall. Init runs the base setup
 * steps and creates the top-surface manager, then starts an asynchronous model load. The load
 * picks a component ID from the saved coms data or from a per-type default, creates the model,
 * then scales it, places it, bends it to a curved wall and sets it open or closed, with each step
 * handing off through a callback. The model field and the record's coms field are kept in step:
 * after the model is created or its look or open state changes, coms is regenerated from the
 * model.
 */
using System.Collections.Generic;
using UnityEngine;

[GameDataField(CommandType.s_door)]
public class NewDoorWindowDefualtMng : NewDoorWindowMng
{
    /// <summary>
    /// Manager for the top surface over the opening, built from the record's up CDWMesh; it can
    /// stay null, and every use checks for that.
    /// </summary>
    NewDWPlaneUpDownMng up = null;
    ModelGroupCtl model = null;
    /// <summary>
    /// False while a non-immediate open/close request is running, so a second animated toggle is
    /// refused until the first one completes.
    /// </summary>
    bool b_is_ok = true;
    /// <summary>
    /// Curve data from the last InitMeshCurveMode; it stays null when the wall's centre line is
    /// straight or missing.
    /// </summary>
    HelperClass.Curved.CurvedData temp_curve = null;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        InitDWPolygon();
        InitMeshPlaneInfo();
        InitWallSpaceInfo();
        InitSDWMeshsUp();
        InitSDWMeshsDown();
        InitSDWMeshsLeft();
        InitSDWMeshsRight();
        // Passing null means no caller waits for the asynchronous model load to finish.
        InitModel(null);
    }

    private void InitSDWMeshsUp()
    {
        Data.House.Client.CDWMesh up = FindCreateCDWMesh(Data.House.Client.DoorWindowRoundPlaneType.up);
        // Pairs this.up with the found mesh data; Init runs only when a manager results.
        InitCreateDeleteDataMngByData(this, ref this.up, up);
        if (this.up != null)
        {
            this.up.Init();
        }
    }
    // 初始化模型
    private void InitModel(System.Action callback_complete)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        // With no record the callback still runs, so any chain waiting on it finishes.
        if (data == null)
        {
            if (callback_complete != null) callback_complete();
            return;
        }
        // The old model is destroyed before a new one is requested, so only one model hangs under
        // this transform.
        DestroyModels();
        long componentID = InitModelGetComponentID(data);
        InitModelCreateModel(componentID, delegate
        {
            InitModelOther(callback_complete);
        });
    }
    // 获取模型ID（ 已存的 或者 默认的 ）
    long InitModelGetComponentID(Data.House.Client.CDoorWindow data)
    {
        long componentID = -1;
        if (data == null)
        {
            // Returns -1 when there is no record.
            return componentID;
        }
        else if (data.coms == null)
        {
            componentID = DefaultDWComponentModelID();
        }
        else
        {
            long tempID = -1;
            // A componentID that is not a whole number, such as text or an empty string, falls
            // back to the per-type default just like a missing coms does.
            if (!long.TryParse(data.coms.componentID, out tempID))
            {
                componentID = DefaultDWComponentModelID();
            }
            else
            {
                componentID = tempID;
            }
        }
        return componentID;
    }
    // 创建模型
    void InitModelCreateModel(long componentID, System.Action callback)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null)
        {
            if (callback != null) callback();
            return;
        }
        BelraDor.BasicComponent bc = SceneInterfaceFunHelper.GetBasicComponent(componentID);
        // If no component config comes back for the ID (for example -1 from a type with no
        // default), the callback still runs so the chain ends.
        if (bc == null)
        {
            if (callback != null) callback();
            return;
        }
        // The first placement builds from the config's defaults; later loads pass the saved coms
        // so earlier edits are applied to the new model.
        if (data.coms == null)
        {
            SceneInterfaceFunHelper.CreateModelDW(bc, (_obj) =>
            {
                if (_obj == null)
                {
                    if (callback != null) callback();
                }
                else
                {
                    model = _obj.GetComponent<ModelGroupCtl>();
                    // coms is rebuilt from the created model so the record holds the full
                    // component description.
                    data.coms = ModelConvertJson.ConvertComponent(model, true);
                    if (callback != null) callback();
                }
            }, this.transform);
        }
        else
        {
            SceneInterfaceFunHelper.CreateModelDW(bc, data.coms, (_obj) =>
            {
                if (_obj == null)
                {
                    if (callback != null) callback();
                }
                else
                {
                    model = _obj.GetComponent<ModelGroupCtl>();
                    data.coms = ModelConvertJson.ConvertComponent(model, true);
                    if (callback != null) callback();
                }
            }, this.transform);
        }
    }
    // 初始化模型其他的属性
    void InitModelOther(System.Action callback)
    {
        // A failed load ends here, but the callback still runs.
        if (model == null)
        {
            if (callback != null) callback();
            return;
        }

        model.transform.parent = this.transform;
        // 调整大小
        int length = 0;
        int high = 0;
        // Length and height come from the record plus the stretch margins on the BooleanRTCtl
        // child's ModelAttrModifier; e.g. length 900 with front and back X stretch of 20 each
        // gives 940.
        GetDWModelLengthHeight(ref length, ref high);
        InitModelLocalScale(length, high);
        // 调整位置
        float sizex = 0f;
        float sizey = 0f;
        float sizez = 0f;
        Vector3 center = Vector3.zero;
        // Only the bounds centre is used below, to shift the model so that its centre lands on the
        // target point.
        SceneInterfaceFunHelper.GetModelSize(model.gameObject, ref sizex, ref sizey, ref sizez, ref center);

        InitModelPosition(high, center);
        InitMeshCurveMode();
        // The saved open state is applied immediately, without animation.
        InitModelOpenClose(delegate
        {
            if (callback != null) callback();
        });
    }
    // 获取高宽
    void GetDWModelLengthHeight(ref int l, ref int h)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null) return;
        l = data.length;
        h = data.high;
        BooleanRTCtl rt = model.GetComponentInChildren<BooleanRTCtl>();
        if (rt != null)
        {
            ModelAttrModifier cma = rt.gameObject.GetComponent<ModelAttrModifier>();
            if (cma != null)
            {
                l += cma.frontStretch_X + cma.backStretch_X;
                h += cma.frontStretch_Y + cma.backStretch_Y;
            }
        }
    }
    // 初始化模型朝向大小
    void InitModelLocalScale(int l, int h)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (model == null) return;
        if (data == null) return;
        // 调整朝向
        Data.House.Client.DWForwardType dt = (Data.House.Client.DWForwardType)data.forward_type;
        float f_x = 1f;
        float f_y = 1f;
        float f_z = 1f;
        // Facing is set by mirroring with negative scale: leftdown keeps (1,1,1), leftup flips z,
        // rightup flips x and z, rightdown flips x; any other value leaves the scale as it was.
        switch (dt)
        {
            case Data.House.Client.DWForwardType.leftup:
                model.transform.localScale = new Vector3(f_x, f_y, -f_z);
                break;
            case Data.House.Client.DWForwardType.rightup:
                model.transform.localScale = new Vector3(-f_x, f_y, -f_z);
                break;
            case Data.House.Client.DWForwardType.leftdown:
                model.transform.localScale = new Vector3(f_x, f_y, f_z);
                break;
            case Data.House.Client.DWForwardType.rightdown:
                model.transform.localScale = new Vector3(-f_x, f_y, f_z);
                break;
        }

        // 调整大小
        int s_x = l;
        int s_y = h;
        // Depth follows the wall thickness, so the model fills the opening front to back.
        int s_z = GetWallThicknessUpDown();
        model.SetSize(new Vector3(s_x, s_y, s_z), true, true);
    }
    // 初始化模型位置朝向
    void InitModelPosition(int h, Vector3 center)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (model == null) return;
        if (data == null) return;
        int low = GetLayerStartHeight();// 当前层的偏移高度
        // Vertical centre of the opening: layer 3000, start height 900 and h 1500 give 3000 + 900
        // + 750 = 4650; h / 2 is integer division, so an odd h drops its half unit.
        float y = low + data.GetStartHight() + h / 2;

        Vector2 wp = GetBelongWallLineEnd() - GetBelongWallLineStart();
        wp.Normalize();
        // Point along the wall line: a wall from (0,0) to (4000,0) with distance 1500 gives
        // (1500,0).
        Vector2 wp_p = GetBelongWallLineStart() + wp * (float)data.GetDis();
        // 根据墙的中心切换为外面
        Vector2 wnormal = GeometryHelper.Rotate(wp, 90.0f);
        // Shifts the point off the wall centre line by a quarter of the thickness difference; up
        // 240 and down 120 give 30 along the normal.
        wp_p += (GetBelongWallThicknessUp() - GetBelongWallThicknessDown()) / 4 * wnormal.normalized;
        // The bounds centre is subtracted, then the result is divided by 1000 to get scene units.
        Vector3 pos = (new Vector3(wp_p.x, y, wp_p.y) - center) / 1000;
        model.transform.position = pos;
        Vector3 wp3 = new Vector3(wp.x, 0f, wp.y);
        // The wall direction turned 90 degrees about up makes the model face across the wall.
        wp3 = GeometryHelper.RotateAngleAxis(wp3, 90.0f, Vector3.up);
        model.transform.eulerAngles = Quaternion.LookRotation(wp3, Vector3.up).eulerAngles;
    }
    // 初始化模型门窗的开关
    void InitModelOpenClose(System.Action callback)
    {
        DoorWindowAnimCtlOpen(GetIsOpen(), true, delegate (bool b)
        {
            if (callback != null) callback();
        });
    }
    /// <summary>
    /// 门窗的开关动画效果
    /// </summary>
    void DoorWindowAnimCtlOpen(bool curent_open, bool immediately, System.Action<bool> OnComplete = null, System.Action OnUpdate = null)
    {
        // Without a model, OnComplete gets false so callers can tell that nothing ran.
        if (model == null || model.transform == null)
        {
            if (OnComplete != null) OnComplete(false);
            return;
        }
        // The finish callback always maps to true; the per-frame callback only relays OnUpdate.
        FCLComm.OpenDoor(new List<ModelGroupCtl>() { model }, curent_open, immediately, 1f, (cur) =>
        {
            if (OnComplete != null) OnComplete(true);
        }, (cur) =>
        {
            if (OnUpdate != null) OnUpdate();
        });
    }
    // 获取模型ID，如果没有，（根据类型 获取 默认模型）
    long DefaultDWComponentModelID()
    {
        long componentID = -1;
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null) return -1;
        // Types with a fixed default model get its ID; every other type, listed or not, keeps -1.
        switch ((Data.House.Client.DWGJType)data.type)
        {
            case Data.House.Client.DWGJType.e_door_dk://进户门
                componentID = 3715;
                break;
            case Data.House.Client.DWGJType.e_door_sk://卫生间门
                componentID = 24967;
                break;
            case Data.House.Client.DWGJType.e_door_zm://子母门
                componentID = 24752;
                break;
            case Data.House.Client.DWGJType.e_door_tl://推拉门
                componentID = 3843;
                break;
            case Data.House.Client.DWGJType.e_win_yz://阳台窗
                componentID = 8799;
                break;
            case Data.House.Client.DWGJType.e_win_ld://落地窗
                componentID = 8812;
                break;
            case Data.House.Client.DWGJType.e_door_yk://院落门
                break;
            case Data.House.Client.DWGJType.e_door_hole_fx://阳台门洞方形
                break;
            case Data.House.Client.DWGJType.e_door_hole_gx:
                break;
            case Data.House.Client.DWGJType.e_win_pc_yz://飘窗阳台
                break;
            case Data.House.Client.DWGJType.e_win_pc_L://飘窗L
                break;
            default:
                break;
        }
        return componentID;
    }
    void DestroyModels()
    {
        DestroyGameObject(ref model);
    }


    // 获取 顶上类
    public NewDWPlaneUpDownMng GetUpMng()
    {
        return up;
    }
    // 获取 模型
    public override ModelGroupCtl GetModel()
    {
        return model;
    }
    // 获取门窗的自定义网格
    public override void GetDoorWindowCustomMesh(ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
    {
        // The base meshes come first; the top kit's root is added only when the kit has no custom
        // cuts, and Contains stops it being added twice.
        base.GetDoorWindowCustomMesh(ref mkss, ref ctss, ref dws);
        if (up != null && up.GetKit() != null)
        {
            if (up.GetKit().GetZdyCut() == null || up.GetKit().GetZdyCut().Count == 0)
            {
                if (up.GetKit().GetZdyRoot() != null && !dws.Contains(up.GetKit().GetZdyRoot()))
                {
                    dws.Add(up.GetKit().GetZdyRoot());
                }
            }
        }
    }
    // 旋转
    public override void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Rotation and both mirrors are passed on to the top manager so it moves with the opening.
        base.CtrlRotateHouse(c, angle);
        if (up != null)
        {
            up.CtrlRotateHouse(c, angle);
        }
    }
    // 镜像X
    public override void CtrlMirrorXHouse(int c, int alllen)
    {
        base.CtrlMirrorXHouse(c, alllen);
        if (up != null)
        {
            // The top manager takes only the axis value; alllen is not passed on.
            up.CtrlMirrorXHouse(c);
        }
    }
    // 镜像Y
    public override void CtrlMirrorYHouse(int c, int alllen)
    {
        base.CtrlMirrorYHouse(c, alllen);
        if (up != null)
        {
            up.CtrlMirrorYHouse(c);
        }
    }
    // 如果门窗是开关，调用这个
    public void ChangeOpenCloseState(bool immediately, System.Action<bool> OnComplete = null, System.Action OnUpdate = null)
    {
        // Toggles by asking for the opposite of the stored state.
        SetOpenClose(!GetIsOpen(), immediately, OnComplete, OnUpdate);
    }
    // 如果门窗是开关，调用这个
    void SetOpenClose(bool curent_open, bool immediately, System.Action<bool> OnComplete = null, System.Action OnUpdate = null)
    {
        // Animated requests are dropped while one is running; immediate ones always go ahead and
        // reset the flag.
        if (!immediately && !b_is_ok) return;
        b_is_ok = false;
        DoorWindowAnimCtlOpen(curent_open, immediately, delegate (bool b1)
        {
            // The flag is restored before the result is handled, whether or not the animation ran.
            b_is_ok = true;
            if (b1)
            {
                // The stored state changes only when the animation ran, so a missing model leaves
                // the data untouched.
                SetOpenCloseData(curent_open);
                if (OnComplete != null) OnComplete(true);
            }
            else
            {
                if (OnComplete != null) OnComplete(false);
            }
        }, OnUpdate);
    }
    // 如果门窗是开关，调用这个
    void SetOpenCloseData(bool b)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null) return;
        SetIsOpen(b);
        // coms is rebuilt from the model after the state change.
        data.coms = ModelConvertJson.ConvertComponent(model, true);
    }
    // 切换门窗模型
    public override void ChangeDoorWindowModel(long componentID, System.Action<bool> action)
    {
        // Same chain as InitModel but with the caller's ID and no record check; the action always
        // receives true once the chain ends.
        DestroyModels();
        InitModelCreateModel(componentID, delegate
        {
            InitModelOther(delegate
            {
                if (action != null) action(true);
            });
        });
    }
    // 切换门窗贴图
    public override void ChangeDoorWindowTexture(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null)
        {
            if (action != null) action(false);
            return;
        }
        // Texture, material and UV changes share one pattern: false at once with no record, coms
        // rewritten only on success, and the result passed through.
        HouseUtils.UModel.ChangeTexture(model, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                data.coms = ModelConvertJson.ConvertComponent(model, true);
            }
            if (action != null) action(b);
        });
    }
    // 切换门窗材料
    public override void ChangeDoorWindowMaterial(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null)
        {
            if (action != null) action(false);
            return;
        }
        HouseUtils.UModel.ChangeMaterial(model, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                data.coms = ModelConvertJson.ConvertComponent(model, true);
            }
            if (action != null) action(b);
        });
    }
    // 切换门窗UV旋转
    public override void ChangeDoorWindowUVRotate(ModelAttrModifier fier, System.Action<bool> action)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null)
        {
            if (action != null) action(false);
            return;
        }
        HouseUtils.UModel.ChangeUVRotate(model, fier, (b) =>
        {
            if (b)
            {
                data.coms = ModelConvertJson.ConvertComponent(model, true);
            }
            if (action != null) action(b);
        });
    }
    // 切换门窗UV缩放
    public override void ChangeDoorWindowUVZoom(ModelAttrModifier fier, System.Action<bool> action)
    {
        Data.House.Client.CDoorWindow data = this.GetDataRef<Data.House.Client.CDoorWindow>();
        if (data == null)
        {
            if (action != null) action(false);
            return;
        }
        HouseUtils.UModel.ChangeUVZoom(model, fier, (b) =>
        {
            if (b)
            {
                data.coms = ModelConvertJson.ConvertComponent(model, true);
            }
            if (action != null) action(b);
        });
    }
    // 初始化自定义的网格
    void InitMeshCurveMode()
    {
        // temp_curve is stored before the model check, so GetModelCurveDataDW reflects the wall
        // even when there is no model.
        temp_curve = CreateModelCurveData();
        if (temp_curve == null) return;
        if (model == null) return;
        model.CurveModel(temp_curve.CurvedMesh);
    }
    // 创建门窗模型曲面数据
    HelperClass.Curved.CurvedData CreateModelCurveData()
    {
        NewHouseOneLayerMng hol = this.FindMngByParents<NewHouseOneLayerMng>();
        if (hol == null) return null;
        int h = hol.GetLayerStartHeight();// 当前层的偏移高度
        NewWallMng wm = this.GetBelong<NewWallMng>();
        // A missing manager, a missing centre line or a straight one leaves the model flat.
        if (wm == null || wm.GetCenterLine() == null || wm.GetCenterLine() is LineOpenStraight)
        {
            return null;
        }
        // The wall paths and the layer height are scaled by 0.001 to match the model's units.
        return new HelperClass.Curved.CurvedData(GeometryHelper.Zoom(wm.GetCenterLine().GetPaths(), 0.001f), h / 1000.0f, 0.200f);
    }
    // 获取门窗模型曲面数据
    public HelperClass.Curved.CurvedData GetModelCurveDataDW()
    {
        return temp_curve;
    }
}
