/*
 * Builds and maintains the scene objects for a window piece described by a CWindowPC data record
 * on a wall. Init runs in a fixed order. It builds the edge polygon, derives a bounding box,
 * creates the up, down, left and right plate managers, and then places component models along the
 * polygon's edge paths. Model creation goes through callbacks in the order start, end, man,
 * repair, and each stage counts its callbacks before the next begins. The model lists mirror the
 * shape of the data's component lists, and CheckModel pads them to match. The public members
 * expose data values, mirroring, deletion, and replacement of models, textures and materials.
 */
using Data.House.Client;
using BelraDor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static HelperClass.Curved;
using ModelClass;

/// <summary>
/// Everything below that is built from the data record is rebuilt when Init runs again, because
/// InitModel destroys the previous models first.
/// </summary>
public class NewWindowPCMng : NewDWPCBaseMng, IMngInit
{

    /// <summary>
    /// Built by InitDWPolygon and null until then. Wall space info, model paths and FindHole all
    /// return early while it is null.
    /// </summary>
    protected HelperClass.PCPolygon pc_polygon;

    /// <summary>
    /// These four plate managers are assigned by reference through base-class helpers in the
    /// InitPCMeshs methods and stay null when the data has no matching mesh.
    /// </summary>
    private NewPCUpPlateMesh up;
    private NewPCDownPlateMesh down;
    private NewPCPlaneStraightMng left;
    private NewPCPlaneStraightMng right;

    /// <summary>
    /// This list is indexed by component index on the start edge. Slots can hold null when a model
    /// was not created.
    /// </summary>
    private List<ModelGroupCtl> start_model;//开始模型
    private List<ModelGroupCtl> end_model;//结束模型
    /// <summary>
    /// This is indexed first by edge index, which is the index_bian value itself for man edges, and
    /// then by component index.
    /// </summary>
    private List<List<ModelGroupCtl>> man_model;//中间模型
    /// <summary>
    /// This is indexed first by index_bian minus DoorWindowRoundType.Repair, then by component
    /// index.
    /// </summary>
    private List<List<ModelGroupCtl>> repair_model;//修饰模型

    /// <summary>
    /// Created or cleared by DestroyModels and filled by InitMeshCurveMode. Any path that curves a
    /// model needs DestroyModels to have run first, because InitMeshCurveMode reads this map
    /// without a null check.
    /// </summary>
    private Dictionary<ModelGroupCtl, HelperClass.Curved.CurvedData> dic_curves;//模型弯曲变形

    /// <summary>
    /// Set by InitWallSpaceInfo with plan x/y mapped to world x/z and height to y, all divided by
    /// 1000.
    /// </summary>
    protected ModelClass.SpaceInfo spaceInfo
    {
        get; set;
    }
    /// <summary>
    /// The order matters. pc_polygon must exist before InitWallSpaceInfo and the model paths read
    /// it, and CheckData runs on the data before the plates and models consume it. The empty
    /// callback means Init does not wait on model creation.
    /// </summary>
    public void Init()
    {
        InitDWPolygon();
        InitMeshPlaneInfo();//初始化墙面数据
        InitWallSpaceInfo();
        InitPCMeshsUp();
        InitPCMeshsDown();
        InitPCMeshsLeft();
        InitPCMeshsRight();
        InitModel(() =>
        {

        });
    }

    protected void InitDWPolygon()
    {
        // The parent layer manager, the parent wall manager and the data are passed as found, and
        // any of them may be null here.
        pc_polygon = new HelperClass.PCPolygon(this.FindMngByParents<NewHouseOneLayerMng>(), this.FindMngByParents<NewWallMng>(), GetDataRef<CWindowPC>());
    }
    /// <summary>
    /// 初始化墙面
    /// </summary>
    protected void InitMeshPlaneInfo()
    {
        //窗获取初始化墙面数据
        CheckData();
    }

    /// <summary>
    /// Delegates to the data record's own CheckData. It does nothing when no CWindowPC is attached.
    /// </summary>
    private void CheckData()
    {
        CWindowPC com = GetDataRef<CWindowPC>();
        if (com == null)
            return;
        com.CheckData();
    }

    /// <summary>
    /// Forwards to CWindowPC.CheckData with the list by reference so the data side can grow or
    /// replace it. SetSPCModel uses this before it indexes.
    /// </summary>
    private void CheckData(ref List<CPCModel> com, int num)
    {
        CWindowPC com1 = GetDataRef<CWindowPC>();
        if (com1 == null)
            return;
        com1.CheckData(ref com, num);
    }

    /// <summary>
    /// This is the nested-list form of the overload above, used for the man and repair component
    /// lists.
    /// </summary>
    private void CheckData(ref List<List<CPCModel>> com, int num)
    {
        CWindowPC com1 = GetDataRef<CWindowPC>();
        if (com1 == null)
            return;
        com1.CheckData(ref com, num);
    }

    /// <summary>
    /// 初始化墙壁尺寸
    /// </summary>
    protected void InitWallSpaceInfo()
    {
        CWindowPC com1 = GetDataRef<CWindowPC>();
        if (com1 == null)
            return;
        if (pc_polygon == null)
            return;

        // The plan footprint gives the bounding rectangle. An empty or null footprint leaves every
        // bound at 0.
        List<Vector2> list = pc_polygon.FindPCPlateDown();
        bool is_have_list = list != null && list.Count > 0;
        var min_x = 0f;
        var max_x = 0f;
        var min_y = 0f;
        var max_y = 0f;
        min_x = is_have_list ? list.Min(v => v.x) : 0;
        max_x = is_have_list ? list.Max(v => v.x) : 0;
        min_y = is_have_list ? list.Min(v => v.y) : 0;
        max_y = is_have_list ? list.Max(v => v.y) : 0;
        // The GetCoatHD value widens the box below and above the opening. For example, start_high
        // 900, high 1500 and offset 20 give h = 880 and hh = 880 + 1500 + 40 = 2420, which become
        // 0.88 and 2.42 after the /1000 scale.
        var offset = com1.GetCoatHD();
        var h = com1.start_high - offset;
        var hh = h + com1.high + offset * 2;
        var start_v = new Vector3(min_x, h ,min_y) / 1000f;
        var end_v = new Vector3(max_x, hh, max_y) / 1000f;
        this.spaceInfo = new ModelClass.SpaceInfo(start_v, end_v);
    }
    /// <summary>
    /// 初始化上平面
    /// </summary>
    private void InitPCMeshsUp()
    {
        // The data supplies or creates the up-plane mesh record. The base helper then creates,
        // reuses or deletes the up manager by reference, and Init runs only when one exists.
        var up_plane_data = this.FindCreateCDWMesh(DoorWindowRoundPlaneType.up);
        InitCreateDeleteDataMeshMngByData(this, ref up, up_plane_data);
        if (up != null)
        {
            up.Init();
        }
    }
    /// <summary>
    /// 初始化下平面
    /// </summary>
    protected void InitPCMeshsDown()
    {
        var down_plane_data = this.FindCreateCDWMesh(DoorWindowRoundPlaneType.down);
        InitCreateDeleteDataMeshMngByData(this, ref down, down_plane_data);
        if (down != null)
        {
            down.Init();
        }
    }
    /// <summary>
    /// 初始化左平面
    /// </summary>
    protected void InitPCMeshsLeft()
    {
        var left_plane_data = this.FindCreateCDWMesh(DoorWindowRoundPlaneType.left);
        // Left and right use the non-Mesh variant of the base helper because they are
        // NewPCPlaneStraightMng rather than plate meshes.
        InitCreateDeleteDataMngByData(this, ref left, left_plane_data);
        if (left != null)
        {
            left.Init();
        }
    }
    /// <summary>
    /// 初始化右平面
    /// </summary>
    protected void InitPCMeshsRight()
    {
        var right_plane_data = this.FindCreateCDWMesh(DoorWindowRoundPlaneType.right);
        InitCreateDeleteDataMngByData(this, ref right, right_plane_data);
        if (right != null)
        {
            right.Init();
        }
    }
    /// <summary>
    /// 初始化模型
    /// </summary>
    /// <param name="callback_complete"></param>
    private void InitModel(Action callback_complete)
    {
        // Old models and curve entries are cleared before the data check, so no stale models
        // remain even when the data is gone.
        DestroyModels();
        var data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            callback_complete?.Invoke();
            return;
        }
        DestroyModels();
        // The model lists are padded to the data's shape before CreateModel reads and writes slots
        // by index.
        CheckModel();
        // Each stage starts only inside the previous stage's completion callback, so the start
        // models are requested before the end, man and repair models.
        InitModelStart(data, () =>
        {
            InitModelEnd(data, () =>
            {
                InitModelMan(data, () =>
                {
                    InitModelRepair(data, () =>
                    {
                        callback_complete?.Invoke();
                    });
                });
            });
        });
    }

    private void InitModelStart(CWindowPC data, Action callback_complete)
    {
        if (data == null || data.start_com == null)
        {
            callback_complete?.Invoke();
            return;
        }
        // The start edge is identified to CreateModel by the DoorWindowRoundType.Start value.
        CreateModel(data, (int)DoorWindowRoundType.Start, callback_complete);
    }

    private void InitModelEnd(CWindowPC data, Action callback_complete)
    {
        if (data == null || data.end_com == null)
        {
            callback_complete?.Invoke();
            return;
        }
        CreateModel(data, (int)DoorWindowRoundType.End, callback_complete);
    }

    private void InitModelMan(CWindowPC data, Action callback_complete)
    {
        if (data == null || data.man_com == null || data.man_com.Count == 0)
        {
            callback_complete?.Invoke();
            return;
        }
        // The completion callback fires once, when the counter reaches the number of man edges,
        // regardless of the order in which edges report back.
        var all = data.man_com.Count;
        var current = 0;
        for (int i = 0; i < data.man_com.Count; i++)
        {
            var j = i;//拷贝数据
            // Man edge i passes i itself as index_bian. GetModelGroupCtl and SetModelGroupCtl use
            // that value directly as the man_model index.
            CreateModel(data, j, () =>
            {
                current += 1;
                if (current == all)
                {
                    callback_complete?.Invoke();
                }
            });
        }
    }

    private void InitModelRepair(CWindowPC data, Action callback_complete)
    {
        if (data == null || data.repair_com == null || data.repair_com.Count == 0)
        {
            callback_complete?.Invoke();
            return;
        }
        var all = data.repair_com.Count;
        var current = 0;
        for (int i = 0; i < data.repair_com.Count; i++)
        {
            var j = i;//拷贝数据
            // Repair edge j is encoded as Repair + j. The lookup methods subtract Repair again, so
            // edge 2 ends up in repair_model[2].
            CreateModel(data, j + (int)DoorWindowRoundType.Repair, () =>
            {
                current += 1;
                if (current == all)
                {
                    callback_complete?.Invoke();
                }
            });
        }
    }

    /// <summary>
    /// Creates one model per component on an edge. Each component's path is a slice of the edge
    /// path set by its sbl/ebl fractions. Every component reports to a shared counter, including
    /// null ones and ones with too short a path, so the callback fires once after all have
    /// reported.
    /// </summary>
    private void CreateModel(CWindowPC data, int index_bian, Action callback_complete)
    {
        if (data == null)
        {
            callback_complete?.Invoke();
            return;
        }

        var b_path = GetModelPath(index_bian);
        var coms = data.GetSPCModel(index_bian);
        var groups = GetModelGroupCtl(index_bian);

        // A path needs at least two points to define a segment. With no such path or no
        // components, the edge completes immediately.
        if (b_path == null || b_path.Count < 2 || coms == null || coms.Count == 0)
        {
            callback_complete?.Invoke();
            return;
        }
        var all = coms.Count;
        var current = 0;
        for (int i = 0; i < coms.Count; i++)
        {
            var component = coms[i];
            var index = i;//拷贝数据
            // A null component creates nothing but still counts toward completion.
            if (component != null)
            {
                // sbl and ebl are fractions of the edge length, which FindModelPath scales by the
                // measured length.
                var path = FindModelPath(b_path, component.sbl, component.ebl);
                if (path == null || path.Count < 2)
                {
                    current += 1;
                    if (current == all)
                    {
                        callback_complete?.Invoke();
                    }
                }
                else
                {
                    // The old slot occupant is destroyed even when creation failed and m is null,
                    // which leaves the slot null. component.com takes the re-serialized state and
                    // is written back into the data.
                    CreateModel(component.com, path, (m, c) =>
                    {
                        //旧模型删除
                        var old = GetModelGroupCtl(index_bian, index);
                        DestroyGameObject(ref old);
                        //新模型配置
                        SetModelGroupCtl(m, index_bian, index);
                        component.com = c;
                        data.SetSPCModel(component, index_bian, index);
                        current += 1;
                        if (current == all)
                        {
                            callback_complete?.Invoke();
                        }
                    });
                }
            }
            else
            {
                current += 1;
                if (current == all)
                {
                    callback_complete?.Invoke();
                }
            }
        }
    }

    //根据组件数据生成模型
    private void CreateModel(ModelClass.ComponentModel com, List<Vector2> list, Action<ModelGroupCtl, ModelClass.ComponentModel> callback)
    {
        if (list == null || list.Count < 2)
        {
            callback?.Invoke(null, com);
            return;
        }
        // A missing component or a non-numeric componentID falls back to
        // DefaultDWComponentModelID.
        var component_id = (long)(-1);
        if (com == null || false == long.TryParse(com.componentID, out component_id))
            component_id = DefaultDWComponentModelID();
        CreateModel(com, component_id, list, callback);
    }

    private void CreateModel(ModelClass.ComponentModel com,long componentID, List<Vector2> list, Action<ModelGroupCtl, ModelClass.ComponentModel> callback)
    {
        // With no config for the id, the callback gets a null model and the component unchanged.
        var config = SceneInterfaceFunHelper.GetBasicComponent(componentID);
        if (config == null)
        {
            callback?.Invoke(null, com);
            return;
        }
        // Without a stored component, the model is created from the config alone. Otherwise the
        // stored component is passed along with it. Both branches re-serialize the created group,
        // fit it to the path and then call back.
        if (com == null)
        {
            SceneInterfaceFunHelper.CreateModelDW(config, (GameObject _obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null, com);
                    return;
                }
                var m = _obj.GetComponent<ModelGroupCtl>();
                com = ModelConvertJson.ConvertComponent(m);
                InitModel(m, list);
                callback?.Invoke(m, com);
            }, this.transform);
        }
        else
        {
            SceneInterfaceFunHelper.CreateModelDW(config, com, (GameObject _obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null, com);
                    return;
                }
                var m = _obj.GetComponent<ModelGroupCtl>();
                com = ModelConvertJson.ConvertComponent(m);
                InitModel(m, list);
                callback?.Invoke(m, com);
            }, this.transform);
        }
    }

    //调用InitModelLocalScale，InitModelPosition
    private void InitModel(ModelGroupCtl m, List<Vector2> list)
    {
        if (list == null || list.Count < 2)
            return;
        // The first and last points set the model's direction.
        var start = list[0];
        var end = list[list.Count - 1];
        //根据路径和路径长度修改数据
        var length = GeometryHelper.GetPathLength(list);
        var dir = (end - start).normalized;
        // The end is pushed along the straight start-to-end direction to the full path length, so
        // a bent path gets a model of its unfolded length before curving. For example, the path
        // (0,0),(1000,0),(1000,1000) has length 2000, so end becomes about (1414,1414).
        end = start + dir * length;

        if (m == null)
            return;
        // The model is parented before sizing and placement, so its transform is set under this
        // manager.
        m.transform.parent = this.transform;
        InitModelLocalScale(m, start, end);

        var old_x = 0f;
        var old_y = 0f;
        var old_z = 0f;
        var center = Vector3.zero;
        // The size and center are measured after SetSize, so placement uses the resized bounds.
        // Curving runs last, after the size and position are set.
        SceneInterfaceFunHelper.GetModelSize(m.gameObject, ref old_x, ref old_y, ref old_z, ref center);
        InitModelPosition(m, old_x, old_y, old_z, center, start, end);
        InitMeshCurveMode(m, list);
    }

    /// <summary>
    /// 初始化模型朝向和大小
    /// </summary>
    /// <param name="m"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    private void InitModelLocalScale(ModelGroupCtl m, Vector2 start, Vector2 end)
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return;
        }
        if (m == null)
        {
            return;
        }
        //计算高宽
        var x = Mathf.RoundToInt(Vector2.Distance(start, end));
        var y = data.high;
        var z = Mathf.RoundToInt(m.zoomThick);
        m.SetSize(new Vector3(x, y, z));
    }

    private void InitModelPosition(ModelGroupCtl m, float old_x, float old_y, float old_z, Vector3 center, Vector2 start, Vector2 end)
    {
        var layer_mng = this.FindMngByParents<NewHouseOneLayerMng>();
        if (layer_mng == null)
        {
            return;
        }
        var data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return;
        }
        if (m == null)
        {
            return;
        }
        //计算向上偏移
        var layer_start_height = layer_mng.GetLayerStartHeight();
        // The vertical center is the layer start plus start_high plus half of high. For example,
        // 3000 + 900 + 750 = 4650, which becomes 4.65 after the /1000 scale.
        var offset_height = data.start_high + data.high / 2;
        var man_h = layer_start_height + offset_height;//实际高度

        //计算向左移动（一半的门四块的厚度）
        var offset_width = Mathf.RoundToInt(m.zoomThick / 2);

        //计算平面上的偏移量=朝向*偏移长度
        var end_start_dir = end - start;
        end_start_dir.Normalize();
        // The edge midpoint is shifted by half the model thickness along the edge direction
        // rotated by 90 degrees. For an edge from (0,0) to (2000,0) with zoomThick 100, the point
        // moves 50 off (1000,0).
        var end_start_dir_90 = GeometryHelper.Rotate(end_start_dir, 90);
        var paths = (start + end) / 2f + end_start_dir_90.normalized * offset_width;//沿着外墙面顶而言向外的偏移

        //计算上墙面+墙厚度的偏移量
        var v = paths;
        var target = new Vector3(v.x, man_h, v.y);
        // The measured center is subtracted in plan units before the /1000 scale, so the bounds
        // center lands on the target point.
        target = target - center;
        target = target / 1000f;
        m.transform.position = target;

        //转换实际朝向
        var temp4 = new Vector3(end_start_dir.x, 0, end_start_dir.y);
        // The edge direction is lifted into XZ and turned -90 degrees about up. LookRotation then
        // points the model's forward axis across the edge.
        temp4 = GeometryHelper.RotateAngleAxis(temp4, -90, Vector3.up);
        m.transform.eulerAngles = Quaternion.LookRotation(temp4, Vector3.up).eulerAngles;
    }

    /// <summary>
    /// 根据位置匹配和墙体目标一样的路径
    /// </summary>
    /// <param name="target"></param>
    /// <param name="s_bl"></param>
    /// <param name="e_bl"></param>
    /// <returns></returns>
    private static List<UnityEngine.Vector2> FindModelPath(List<UnityEngine.Vector2> target, float s_bl, float e_bl)
    {
        // Static and stateless. It measures the edge in WallSubPoint form and returns the part
        // between round(length*s_bl) and round(length*e_bl). For example, length 3000 with
        // fractions 0.2 and 0.8 gives 600 to 2400. It returns null when the input has fewer than
        // two points.
        if (target == null || target.Count < 2)
        {
            return null;
        }
        var de_target = HelperClass.WallSubPoint.ToPoints(target);
        if (de_target == null)
            return null;
        var target_length = HelperClass.WallSubPoint.FindLength(de_target);
        var paths = HelperClass.WallSubPoint.ToPaths(HelperClass.WallSubPoint.FindLastPoints(de_target, Mathf.RoundToInt(target_length * s_bl), Mathf.RoundToInt(target_length * e_bl)));
        return paths;
    }

    public List<Vector2> GetModelPath(int index_bian)
    {
        // Returns null before InitDWPolygon has run.
        if (pc_polygon == null)
            return null;
        return pc_polygon.GetModelPath(index_bian);
    }

    /// <summary>
    /// 检测model
    /// </summary>
    private void CheckModel()
    {
        // The model lists are padded so that every data slot has a matching model slot. Lists are
        // only grown, never trimmed, so extra trailing entries survive.
        var data = GetDataRef<CWindowPC>();
        if (data == null)
            return;
        if (data.start_com != null) CheckModel(ref start_model, data.start_com.Count);
        if (data.end_com != null) CheckModel(ref end_model, data.end_com.Count);
        if (data.man_com != null) CheckModel(ref man_model, data.man_com.Count);
        for (int i = 0; data.man_com != null && i < data.man_com.Count; i++)
        {
            // man_model[i] exists because the outer list was padded to man_com.Count just above.
            // The copy, ref call and write-back are needed because a list element cannot be passed
            // by ref.
            var tmp = man_model[i];
            CheckModel(ref tmp, data.man_com[i].Count);
            man_model[i] = tmp;
        }
        if (data.repair_com != null) CheckModel(ref repair_model, data.repair_com.Count);
        for (int i = 0; data.repair_com != null && i < data.repair_com.Count; i++)
        {
            var tmp = repair_model[i];
            CheckModel(ref tmp, data.repair_com[i].Count);
            repair_model[i] = tmp;
        }
    }

    /// <summary>
    /// Appends nulls until Count reaches num and keeps existing entries. A num of 0 or less only
    /// guarantees a non-null list.
    /// </summary>
    private void CheckModel(ref List<ModelGroupCtl> com, int num)
    {
        if (com == null)
        {
            com = new List<ModelGroupCtl>();
        }
        for (int i = 0; i < num; i++)
        {
            if (i >= com.Count)
                com.Add(null);
        }
    }

    private void CheckModel(ref List<List<ModelGroupCtl>> com, int num)
    {
        if (com == null)
        {
            com = new List<List<ModelGroupCtl>>();
        }
        for (int i = 0; i < num; i++)
        {
            if (i >= com.Count)
            {
                // Each new inner list starts with one null slot.
                List<ModelGroupCtl> com1 = null;
                CheckModel(ref com1, 1);
                com.Add(com1);
            }
        }
    }

    /// <summary>
    /// 获取移动组件
    /// </summary>
    /// <param name="index_bian"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private ModelGroupCtl GetModelGroupCtl(int index_bian, int index)
    {
        // Dispatches on index_bian: Start, End, the Man..AMan range, then the Repair..DRepair
        // range. The target lists grow first, so any non-negative index is valid. Values outside
        // these cases return null.
        if (index_bian == (int)DoorWindowRoundType.Start)
        {
            CheckModel(ref start_model, index + 1);
            return start_model[index];
        }
        else
        if (index_bian == (int)DoorWindowRoundType.End)
        {
            CheckModel(ref end_model, index + 1);
            return end_model[index];
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Man && index_bian <= (int)DoorWindowRoundType.AMan)
        {
            CheckModel(ref man_model, index_bian + 1);
            var tmp = man_model[index_bian];
            CheckModel(ref tmp, index + 1);
            man_model[index_bian] = tmp;
            return tmp[index];
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Repair && index_bian <= (int)DoorWindowRoundType.DRepair)
        {
            CheckModel(ref repair_model, index_bian + 1 - (int)DoorWindowRoundType.Repair);
            var tmp = repair_model[index_bian - (int)DoorWindowRoundType.Repair];
            CheckModel(ref tmp, index + 1);
            repair_model[index_bian - (int)DoorWindowRoundType.Repair] = tmp;
            return tmp[index];
        }
        return null;
    }
    /// <summary>
    /// 设置组件位置
    /// </summary>
    /// <param name="spm"></param>
    /// <param name="index_bian"></param>
    /// <param name="index"></param>
    private void SetModelGroupCtl(ModelGroupCtl spm, int index_bian, int index)
    {
        // Overwrites the slot without destroying the previous object, so callers destroy the old
        // model first.
        if (index_bian == (int)DoorWindowRoundType.Start)
        {
            CheckModel(ref start_model, index + 1);
            start_model[index] = spm;
        }
        else
        if (index_bian == (int)DoorWindowRoundType.End)
        {
            CheckModel(ref end_model, index + 1);
            end_model[index] = spm;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Man && index_bian <= (int)DoorWindowRoundType.AMan)
        {
            CheckModel(ref man_model, index_bian + 1);
            var tmp = man_model[index_bian];
            CheckModel(ref tmp, index + 1);
            man_model[index_bian] = tmp;
            man_model[index_bian][index] = spm;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Repair && index_bian <= (int)DoorWindowRoundType.DRepair)
        {
            CheckModel(ref repair_model, index_bian + 1 - (int)DoorWindowRoundType.Repair);
            var tmp = repair_model[index_bian - (int)DoorWindowRoundType.Repair];
            CheckModel(ref tmp, index + 1);
            repair_model[index_bian - (int)DoorWindowRoundType.Repair] = tmp;
            repair_model[index_bian - (int)DoorWindowRoundType.Repair][index] = spm;
        }
    }

    /// <summary>
    /// 获取位置数据
    /// </summary>
    /// <param name="index_bian"></param>
    /// <returns></returns>
    private List<ModelGroupCtl> GetModelGroupCtl(int index_bian)
    {
        // Start and End return the field as is, which may be null. The man and repair cases pad
        // the outer list first, so their inner lists exist.
        if (index_bian == (int)DoorWindowRoundType.Start)
        {
            return start_model;
        }
        else
        if (index_bian == (int)DoorWindowRoundType.End)
        {
            return end_model;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Man && index_bian <= (int)DoorWindowRoundType.AMan)
        {
            CheckModel(ref man_model, index_bian + 1);
            return man_model[index_bian];
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Repair && index_bian <= (int)DoorWindowRoundType.DRepair)
        {
            CheckModel(ref repair_model, index_bian + 1 - (int)DoorWindowRoundType.Repair);
            return repair_model[index_bian - (int)DoorWindowRoundType.Repair];
        }
        return null;
    }
    /// <summary>
    /// 设置位置数据
    /// </summary>
    /// <param name="spm"></param>
    /// <param name="index_bian"></param>
    private void SetModelGroupCtl(List<ModelGroupCtl> spm, int index_bian)
    {
        // Replaces the whole list for the edge rather than a single slot.
        if (index_bian == (int)DoorWindowRoundType.Start)
        {
            start_model = (spm);
        }
        else
        if (index_bian == (int)DoorWindowRoundType.End)
        {
            end_model = (spm);
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Man && index_bian <= (int)DoorWindowRoundType.AMan)
        {
            CheckModel(ref man_model, index_bian + 1);
            man_model[index_bian] = spm;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Repair && index_bian <= (int)DoorWindowRoundType.DRepair)
        {
            CheckModel(ref repair_model, index_bian + 1 - (int)DoorWindowRoundType.Repair);
            repair_model[index_bian - (int)DoorWindowRoundType.Repair] = spm;
        }
    }
    /// <summary>
    /// 设置默认窗模型id
    /// </summary>
    /// <returns></returns>
    private long DefaultDWComponentModelID()
    {
        // Used when a component has no numeric id.
        return 8799;
    }

    /// <summary>
    /// The curve map is reset here, which is what makes dic_curves non-null for InitMeshCurveMode.
    /// Each model list is then passed to the base DestroyGameObject helper.
    /// </summary>
    private void DestroyModels()
    {
        if (dic_curves == null)
        {
            dic_curves = new Dictionary<ModelGroupCtl, CurvedData>();
        }
        else
        {
            dic_curves.Clear();
        }
        DestroyGameObject(ref start_model, true);
        DestroyGameObject(ref end_model, true);
        DestroyGameObject(ref man_model, true);
        DestroyGameObject(ref repair_model, true);
    }

    /// <summary>
    /// 查找并创建墙面圆形
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    protected CDWMesh FindCreateCDWMesh(DoorWindowRoundPlaneType type)
    {
        // Delegates to the data record and returns null when no data is attached.
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return null;
        }
        return data.FindCreateCDWMesh(type);
    }

    /// <summary>
    /// Returns the rectangular cut-out this window makes in a wall plane. It requires the target to
    /// belong to a wall, this manager to belong to a wall, and a parent layer. The x span comes
    /// from the polygon, and a zero-width span yields null. The height runs from the start height
    /// to start plus height, so x 1200..2400, start 900 and height 1500 give a rectangle 1200..2400
    /// by 900..2400.
    /// </summary>
    public override List<Vector2> FindHole(NewWallPlaneMng target)
    {
        if (target == null)
        {
            return null;
        }
        var layer_mng = this.FindMngByParents<NewHouseOneLayerMng>();
        if (layer_mng == null)
        {
            return null;
        }
        if (target.GetBelong<NewWallMng>() == null)
        {
            return null;
        }
        if (this.GetBelong<NewWallMng>() == null)
        {
            return null;
        }
        var height = GetPCHeight();
        var offset_height = GetPCStartHeight() ;
        if (pc_polygon == null)
            return null;
        float x_min = 0;
        float x_max = 0;
        pc_polygon.FindHoleStartEndX(target, ref x_min, ref x_max);
        if (x_max == x_min)
            return null;
        return ToRectHole(x_min, x_max, offset_height, offset_height + height);
    }
    public SpaceInfo GetSpaceInfo()
    {
        return spaceInfo;
    }

    /// <summary>
    /// These getters delegate to the data record and fall back to null, 0, false or the enum's
    /// default when no data is attached.
    /// </summary>
    public CPCModel GetSPCModel(int index_bian, int index)
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return null;
        }
        return data.GetSPCModel(index_bian, index);
    }

    public DWGJType GetPCType()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return default(DWGJType);
        }
        return data.GetPCType();
    }

    public List<int> GetLens()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return null;
        }
        return data.GetLens();
    }

    public List<int> GetWidths()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return null;
        }
        return data.GetWidths();
    }

    public byte GetForwardType()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetForwardType();
    }

    public bool GetIsStartToEnd()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return false;
        }
        return data.GetIsStartToEnd();
    }

    /// <summary>
    /// 房间相对偏移高度
    /// </summary>
    /// <returns></returns>
    public virtual int GetPCStartHeight()
    {
        // Virtual, so subclasses can change the values FindHole uses.
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetStartHight();
    }
    /// <summary>
    /// 房间里相对高度
    /// </summary>
    /// <returns></returns>
    public virtual int GetPCHeight()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetHight();
    }

    public int GetCoctOffsetLen()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetCoctOffsetLen();
    }

    public int GetCoctOffsetWidth()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetCoctOffsetWidth();
    }

    public int GetCoctOffsetHD()
    {
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return 0;
        }
        return data.GetCoctOffsetHD();
    }

    public int GetLayerStartHeight()
    {
        // Reads from the nearest parent layer manager and returns 0 when there is none.
        var layer_mng = this.FindMngByParents<NewHouseOneLayerMng>();
        if (layer_mng == null)
        {
            return 0;
        }
        return layer_mng.GetLayerStartHeight();
    }

    public int GetLayerHeight()
    {
        var layer_mng = this.FindMngByParents<NewHouseOneLayerMng>();
        if (layer_mng == null)
        {
            return 0;
        }
        return layer_mng.GetLayerHeight();
    }


    public HelperClass.PCPolygon GetPCPolygon()
    {
        return pc_polygon;
    }

    /// <summary>
    /// These accessors return the fields themselves, so changes made through them alter this
    /// manager's state.
    /// </summary>
    public List<ModelGroupCtl> GetStartModels()
    {
        return start_model;
    }

    public List<ModelGroupCtl> GetEndModels()
    {
        return end_model;
    }

    public List<List<ModelGroupCtl>> GetManModels()
    {
        return man_model;
    }

    public List<List<ModelGroupCtl>> GetRepairModels()
    {
        return repair_model;
    }

    public NewPCUpPlateMesh GetUpMng()
    {
        return up;
    }

    public NewPCDownPlateMesh GetDownMng()
    {
        return down;
    }

    public NewPCPlaneStraightMng GetLeftMng()
    {
        return left;
    }

    public NewPCPlaneStraightMng GetRightMng()
    {
        return right;
    }

    /// <summary>
    /// Writes a component into the data lists using the same index_bian dispatch as
    /// SetModelGroupCtl. The CheckData overloads grow the lists first.
    /// </summary>
    private void SetSPCModel(CPCModel spm, int index_bian, int index)
    {
        var data = GetDataRef<CWindowPC>();
        if (data == null)
            return;
        if (data == null)
        {
            return;
        }
        if (index_bian == (int)DoorWindowRoundType.Start)
        {
            // The data's list field is passed by ref so CheckData can replace or extend it in
            // place.
            CheckData(ref data.start_com, index + 1);
            data.start_com[index] = spm;
        }
        else
        if (index_bian == (int)DoorWindowRoundType.End)
        {
            CheckData(ref data.end_com, index + 1);
            data.end_com[index] = spm;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Man && index_bian <= (int)DoorWindowRoundType.AMan)
        {
            // For a man edge, the outer list is grown to index_bian + 1, and the inner list is
            // then grown to index + 1 by copy-out and write-back.
            CheckData(ref data.man_com, index_bian + 1);
            var tmp = data.man_com[index_bian];
            CheckData(ref tmp, index + 1);
            data.man_com[index_bian] = tmp;
            data.man_com[index_bian][index] = spm;
        }
        else
        if (index_bian >= (int)DoorWindowRoundType.Repair && index_bian <= (int)DoorWindowRoundType.DRepair)
        {
            CheckData(ref data.repair_com, index_bian + 1 - (int)DoorWindowRoundType.Repair);
            var tmp = data.repair_com[index_bian - (int)DoorWindowRoundType.Repair];
            CheckData(ref tmp, index + 1);
            data.repair_com[index_bian - (int)DoorWindowRoundType.Repair] = tmp;
            data.repair_com[index_bian - (int)DoorWindowRoundType.Repair][index] = spm;
        }
    }

    /// <summary>
    /// 旋转controllers中物体
    /// </summary>
    /// <param name="c"></param>
    /// <param name="angle"></param>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
    }
    /// <summary>
    /// 整体镜像
    /// </summary>
    public void CtrlMirrorXHouse(int alllen)
    {
        // Mirroring changes only the data, with no rebuild here. Type 102 re-measures the first
        // length from the other end. Type 103 swaps forward_type 1 and 2 and flips b_s_to_e. Type
        // 104 swaps the two lengths. Other types are left unchanged.
        CWindowPC data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return;
        }
        if (data.type == 102)
        {
            if (data.lens != null && data.lens.Count == 2)
            {
                // For example, alllen 3000 with lens [500, 1200] gives 3000 - 500 - 1200 = 1300.
                // The result is then clamped to 0..alllen.
                data.lens[0] = alllen - data.lens[0] - data.lens[1];
                if (data.lens[0] < 0)
                {
                    data.lens[0] = 0;
                }
                else
                if (data.lens[0] > alllen)
                {
                    data.lens[0] = alllen;
                }
            }
        }
        else if (data.type == 103)
        {
            if (data.forward_type == 1)
            {
                data.forward_type = 2;
            }
            else if (data.forward_type == 2)
            {
                data.forward_type = 1;
            }
            data.b_s_to_e = !data.b_s_to_e;
        }
        else if (data.type == 104)
        {
            if (data.lens != null && data.lens.Count == 2)
            {
                var temp = data.lens[0];
                data.lens[0] = data.lens[1];
                data.lens[1] = temp;
            }
        }
    }
    /// <summary>
    /// 整体镜像
    /// </summary>
    public void CtrlMirrorYHouse(int alllen)
    {
        // Mirroring on Y performs the same data change as on X.
        CtrlMirrorXHouse(alllen);
    }

    /// <summary>
    /// 删除当前模型
    /// </summary>
    public bool CtrlDelete()
    {
        // The owning wall manager performs the deletion with this data record. The method returns
        // false when there is no wall or no data.
        var tmng = GetBelong<NewWallMng>();
        if (tmng == null)
        {
            return false;
        }
        var data = GetDataRef<CWindowPC>();
        if (data == null)
        {
            return false;
        }
        return tmng.CtrlDelete(data);
    }
    /// <summary>
    /// 修改组件模型
    /// </summary>
    /// <param name="componentID"></param>
    /// <param name="index_bian"></param>
    /// <param name="index"></param>
    public void ChangeDoorWindowModel(long componentID, int index_bian, int index, Action<bool> action)
    {
        // Replaces one component's model with the given component id. The old object is destroyed
        // only after a new model exists, so a failed creation leaves the old model in place.
        // action receives false for a missing path or component and for a failed creation.
        CheckModel();
        var b_path = GetModelPath(index_bian);
        var com = GetSPCModel(index_bian, index);
        if (b_path == null || b_path.Count < 2 || com == null)
        {
            action?.Invoke(false);
            return;
        }

        // The stored component's fractions cut the same edge slice that the initial build used.
        var path = FindModelPath(b_path, com.sbl, com.ebl);
        CreateModel(com.com, componentID, path, (m, c) =>
        {
            if (m == null)
            {
                action?.Invoke(false);
                return;
            }
            //旧模型删除
            var old = GetModelGroupCtl(index_bian, index);
            if (old != null)
            {
                GameObject.Destroy(old.gameObject);
            }
            //新模型配置
            SetModelGroupCtl(m, index_bian, index);
            com.com = c;
            SetSPCModel(com, index_bian, index);
            action?.Invoke(true);
        });
    }
    /// <summary>
    /// 修改组件贴图
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="fier"></param>
    public void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        var data = GetDataRef<CWindowPC>();
        if (data == null || compontentConfig == null)
        {
            action?.Invoke(false);
            return;
        }
        // The texture is fetched by the config id, and only the first texture is used. The four
        // groups are updated in turn, and changed becomes true if any reported success. action
        // fires once, inside the fetch callback, and gets false when no texture arrived.
        MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex_list) =>
        {
            var changed = false;
            if (tex_list != null && tex_list.Count > 0 && tex_list[0] != null)
            {
                ChangeDoorWindowTexture(compontentConfig, data.start_com, start_model, fier, tex_list[0], (b) =>
                {
                    if (b)
                    {
                        changed = true;
                    }
                });
                ChangeDoorWindowTexture(compontentConfig, data.end_com, end_model, fier, tex_list[0], (b) =>
                {
                    if (b)
                    {
                        changed = true;
                    }
                });
                ChangeDoorWindowTexture(compontentConfig, data.man_com, man_model, fier, tex_list[0], (b) =>
                {
                    if (b)
                    {
                        changed = true;
                    }
                });
                ChangeDoorWindowTexture(compontentConfig, data.repair_com, repair_model, fier, tex_list[0], (b) =>
                {
                    if (b)
                    {
                        changed = true;
                    }
                });
            }
            action?.Invoke(changed);
        }, true, true);
    }

    /// <summary>
    /// coms and groups must be parallel lists of equal length, or the method reports false. With no
    /// fier, every non-null group gets the texture on all its child modifiers. With a fier, only
    /// the group matching the fier's owning group is changed, and the loop stops after its first
    /// success. A changed group is re-serialized into coms[i].com. action can fire several times.
    /// </summary>
    private void ChangeDoorWindowTexture(BasicComponent compontentConfig, List<CPCModel> coms, List<ModelGroupCtl> groups, ModelAttrModifier fier, ZalrerenTexture2D tex, Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        var b = false;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i] == null)
                continue;
            // The fier's owning group is resolved through GetHaveIDModelGroupCtl and compared by
            // reference with each group.
            var modelGroupCtl = fier?.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (groups[i] == modelGroupCtl || fier == null)
            {
                b = true;
                List<ModelAttrModifier> mams = null;
                if (fier == null)
                {
                    mams = groups[i].childMAMs;
                }
                else
                {
                    mams = groups[i].GetMAMGroup(fier);
                }
                if (FCLComm.ChangTexture(tex, compontentConfig, mams))
                {
                    coms[i].com = ModelConvertJson.ConvertComponent(groups[i]);
                    action?.Invoke(true);
                    if (fier != null)
                        return;
                }
                else
                {
                    action?.Invoke(false);
                }
            }
        }
        if (!b)
        {
            action?.Invoke(false);
        }
    }

    /// <summary>
    /// Forwards each inner success as true and then always reports false at the end. The outer
    /// lambda records only true values, so the trailing false does not undo an earlier success.
    /// </summary>
    private void ChangeDoorWindowTexture(BasicComponent compontentConfig, List<List<CPCModel>> coms, List<List<ModelGroupCtl>> groups, ModelAttrModifier fier, ZalrerenTexture2D tex, Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        for (int i = 0; i < coms.Count; i++)
        {
            ChangeDoorWindowTexture(compontentConfig, coms[i], groups[i], fier, tex, (b) =>
            {
                if (b)
                {
                    action?.Invoke(true);
                }
            });
        }
        action?.Invoke(false);
    }

    /// <summary>
    /// 修改组件材质
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="fier"></param>
    public void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        // Works like the texture change but without a texture fetch. The four groups are processed
        // in turn, and action fires once with whether any reported success.
        var data = GetDataRef<CWindowPC>();
        if (data == null || compontentConfig == null)
        {
            action?.Invoke(false);
            return;
        }
        var changed = false;
        ChangeDoorWindowMaterial(compontentConfig, data.start_com, start_model, fier, (b) =>
        {
            if (b)
            {
                changed = true;
            }
        });
        ChangeDoorWindowMaterial(compontentConfig, data.end_com, end_model, fier, (b) =>
        {
            if (b)
            {
                changed = true;
            }
        });
        ChangeDoorWindowMaterial(compontentConfig, data.man_com, man_model, fier, (b) =>
        {
            if (b)
            {
                changed = true;
            }
        });
        ChangeDoorWindowMaterial(compontentConfig, data.repair_com, repair_model, fier, (b) =>
        {
            if (b)
            {
                changed = true;
            }
        });
        action?.Invoke(changed);
    }

    /// <summary>
    /// Follows the same matching and re-serialization rules as the flat texture overload, using
    /// ChangMaterials instead of ChangTexture.
    /// </summary>
    private void ChangeDoorWindowMaterial(BasicComponent compontentConfig, List<CPCModel> coms, List<ModelGroupCtl> groups, ModelAttrModifier fier, Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        var b = false;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i] == null)
                continue;
            var modelGroupCtl = fier?.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (groups[i] == modelGroupCtl || fier == null)
            {
                b = true;
                List<ModelAttrModifier> mams = null;
                if (fier == null)
                {
                    mams = groups[i].childMAMs;
                }
                else
                {
                    mams = groups[i].GetMAMGroup(fier);
                }
                if (FCLComm.ChangMaterials(compontentConfig, mams))
                {
                    coms[i].com = ModelConvertJson.ConvertComponent(groups[i]);
                    action?.Invoke(true);
                    if (fier != null)
                        return;
                }
                else
                {
                    action?.Invoke(false);
                }
            }
        }
        if (!b)
        {
            action?.Invoke(false);
        }
    }

    /// <summary>
    /// Forwards inner successes and ends with false, which is safe for the same reason as in the
    /// nested texture overload.
    /// </summary>
    private void ChangeDoorWindowMaterial(BasicComponent compontentConfig, List<List<CPCModel>> coms, List<List<ModelGroupCtl>> groups, ModelAttrModifier fier, Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        for (int i = 0; i < coms.Count; i++)
        {
            ChangeDoorWindowMaterial(compontentConfig, coms[i], groups[i], fier, (b) =>
            {
                if (b)
                {
                    action?.Invoke(true);
                }
            });
        }
        action?.Invoke(false);
    }
    /// <summary>
    /// 修改组件uv旋转
    /// </summary>
    /// <param name="fier"></param>
    public void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
    {
    }
    /// <summary>
    /// 修改组件uv缩放
    /// </summary>
    /// <param name="fier"></param>
    public void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
    {
    }



    /// <summary>
    /// 模型添加弯曲模式
    /// </summary>
    /// <param name="m"></param>
    /// <param name="list"></param>
    private void InitMeshCurveMode(ModelGroupCtl m, List<Vector2> list)
    {
        if (m == null)
            return;
        if (list == null || list.Count < 2)
            return;
        // The path is scaled by 0.001 to match the placement scale before the curve data is built
        // from it.
        var curve_data = new CurvedData(GeometryHelper.Zoom(list, 0.001f), 0, 0.2f);
        m.CurveModel(curve_data.CurvedMesh);
        // One entry per model. A model curved again replaces its earlier curve data.
        if (dic_curves.ContainsKey(m))
        {
            dic_curves[m] = curve_data;
        }
        else
        {
            dic_curves.Add(m, curve_data);
        }
    }

    public CurvedData FindCurvedData(ModelGroupCtl m)
    {
        // Returns null for a null model, before any DestroyModels call, or for a model that was
        // never curved.
        if (m == null)
            return null;
        if (dic_curves == null || (false == dic_curves.ContainsKey(m)))
            return null;
        return dic_curves[m];
    }
}
