/*
 * Builds the scene objects for one WindowPCInfo inside its wall: four plate or plane children (up,
 * down, left, right) and component models placed along spans taken from the info. SetData must run
 * before Init. Init rebuilds or refreshes each child, then destroys and recreates the models.
 * Models sit in slot lists keyed by an index_bian code (-1 start, -2 end, 0–2 man rows, 3–4 repair
 * rows); these lists mirror the component lists in info.data and are padded with nulls on demand.
 * Creation is asynchronous: callbacks store each built ModelGroupCtl in its slot and write rebuilt
 * component data back to info. Texture and material changes walk the slot lists and refresh the
 * stored data of the models they change.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using ModelClass;
using BelraDor;
using System;

public class WindowPCMng : HouseComBase
{
    public WindowPCInfo info { get; private set; }
    public PCUpPlateMesh up { get; private set; }
    public PCDownPlateMesh down { get; private set; }
    public PCPlaneStraightMng left { get; private set; }
    public PCPlaneStraightMng right { get; private set; }
    public WallMng _belong { get; private set; }

    /// <summary>
    /// One slot per entry of info.data.start_com, in the same order; a slot holds null until its
    /// model is created.
    /// </summary>
    public List<ModelGroupCtl> start_model;
    /// <summary>
    /// Slots for info.data.end_com, kept the same way as start_model.
    /// </summary>
    public List<ModelGroupCtl> end_model;
    /// <summary>
    /// One row per info.data.man_com list, with one slot per component in that row; rows are
    /// reached through index_bian 0 to 2.
    /// </summary>
    public List<List<ModelGroupCtl>> man_model;
    /// <summary>
    /// Rows for info.data.repair_com, reached through index_bian 3 and 4, so repair row r is code r
    /// + 3.
    /// </summary>
    public List<List<ModelGroupCtl>> repair_model;

    /// <summary>
    /// Stores the info and the owning wall, and starts with empty slot lists that CheckModel later
    /// pads to match info.data.
    /// </summary>
    public void SetData(WindowPCInfo info, WallMng _belong)
    {
        this.info = info;
        SetBelong(_belong);
        this._belong = _belong;
        start_model = new List<ModelGroupCtl>();
        end_model = new List<ModelGroupCtl>();
        man_model = new List<List<ModelGroupCtl>>();
        repair_model = new List<List<ModelGroupCtl>>();
    }

    public override void Init()
    {
        // When b_update_mng is set, ClearChildMng first destroys all four children and every
        // model, so each InitXxxMng below builds anew instead of reusing.
        if (b_update_mng) ClearChildMng();
        InitUpMng();
        InitDownMng();
        InitLeftMng();
        InitRightMng();
        // Models are placed after the plates and planes; CreateModel itself destroys all existing
        // models before creating new ones.
        CreateModel();
        OnUpdateFinish();
    }

    private void InitUpMng()
    {
        // The child is rebuilt when info is gone, the child is missing, or its info differs (by
        // !=) from info.up_info; otherwise it is only re-initialised. With null info the old child
        // is destroyed and up stays null.
        if (info == null || up == null || up.info != info.up_info)
        {
            DestroyMeshsUp();
            if (info == null) return;
            up = CreateGameObject().AddComponent<PCUpPlateMesh>();
            up.SetData(info.up_info, this);
            up.Init();
        }
        else
        {
            up.Init();
        }
    }

    private void InitDownMng()
    {
        // Same rebuild-or-refresh rule as InitUpMng, applied to down_info.
        if (info == null || down == null || down.info != info.down_info)
        {
            DestroyMeshsDown();
            if (info == null) return;
            down = CreateGameObject().AddComponent<PCDownPlateMesh>();
            down.SetData(info.down_info, this);
            down.Init();
        }
        else
        {
            down.Init();
        }
    }

    private void InitLeftMng()
    {
        // Same rule again, for the left plane and left_info.
        if (info == null || left == null || left.info != info.left_info)
        {
            DestroyMeshsLeft();
            if (info == null) return;
            left = CreateGameObject().AddComponent<PCPlaneStraightMng>();
            left.SetData(info.left_info, this);
            left.Init();
        }
        else
        {
            left.Init();
        }
    }

    private void InitRightMng()
    {
        // Same rule again, for the right plane and right_info.
        if (info == null || right == null || right.info != info.right_info)
        {
            DestroyMeshsRight();
            if (info == null) return;
            right = CreateGameObject().AddComponent<PCPlaneStraightMng>();
            right.SetData(info.right_info, this);
            right.Init();
        }
        else
        {
            right.Init();
        }
    }

    private void CreateModel()
    {
        // Destroying first empties the slot lists. CheckModel then pads them back with nulls to
        // the component counts, so later slot lookups find either null or a fresh model.
        DestroyModels();
        if (info == null) return;
        if (info.data == null) return;
        CheckModel();
        if (info.data.start_com != null)
        {
            // Start and end use the fixed codes -1 and -2.
            CreateModel(-1);
        }
        if (info.data.end_com != null)
        {
            CreateModel(-2);
        }
        if (info.data.man_com != null)
        {
            for (int i = 0; i < info.data.man_com.Count; i++)
            {
                // Each man row index is used directly as its code: 0, 1 or 2.
                CreateModel(i);
            }
        }
        if (info.data.repair_com != null)
        {
            for (int i = 0; i < info.data.repair_com.Count; i++)
            {
                // Repair rows are shifted by 3, so repair row 0 becomes code 3 and row 1 becomes
                // code 4.
                CreateModel(i + 3);
            }
        }
    }

    //默认门窗组件
    private long DefaultDWComponentModelID()
    {
        // Fallback component id, used when a slot has no component data or its componentID does
        // not parse as a long.
        return 8799;
    }

    private void CreateModel(int index_bian)
    {
        if (info == null) return;
        // The span and the component list both come from info for this code. A missing span, a
        // span with fewer than two points, or an empty component list means nothing is built.
        List<Vector2> model_path = info.GetModelPath(index_bian);
        List<CPCModel> coms = info.GetSPCModel(index_bian);
        // The result is discarded. For the man and repair codes, this call pads the outer row list
        // so the row for index_bian exists.
        GetModelGroupCtl(index_bian);

        if (model_path == null) return;
        if (model_path.Count < 2) return;
        if (coms == null) return;
        if (coms.Count == 0) return;
        // The span runs from model_path[0] along v = model_path[1] - model_path[0], and sbl and
        // ebl are fractions of it. For a path (0,0)-(1000,0) with sbl 0.2 and ebl 0.6, the model
        // runs from (200,0) to (600,0).
        Vector2 b = model_path[0];
        Vector2 v = model_path[1] - b;
        for (int i = 0; i < coms.Count; i++)
        {
            CPCModel com = coms[i];
            // Copied so each callback keeps its own slot index; otherwise the lambda would share
            // the single loop variable.
            int index = i;
            Vector2 c; Vector2 e;
            if (com != null)
            {
                c = b + v * com.sbl;
                e = b + v * com.ebl;
                // Runs when creation finishes. It destroys whatever model holds the slot, stores
                // the new one (null when nothing was built) and writes the returned component data
                // back to info.
                CreateModel(com.com, c, e, (ModelGroupCtl m, ComponentModel c) =>
                {
                    ModelGroupCtl model = GetModelGroupCtl(index_bian, index);
                    if (model != null) GameObject.Destroy(model.gameObject);
                    SetModelGroupCtl(m, index_bian, index);
                    com.com = c;
                    info.SetSPCModel(com, index_bian, index);
                });
            }
        }
    }

    private void CreateModel(ComponentModel com, Vector2 start, Vector2 end, Action<ModelGroupCtl, ComponentModel> callback)
    {
        // A zero-length span builds nothing, but the callback still fires with a null model and
        // the component unchanged.
        if (GeometryHelper.CheckEqual(start, end) == true)
        {
            callback?.Invoke(null, com);
            return;
        }
        long componentID = -1;
        // With no component data, or a componentID that is not a long, the id from
        // DefaultDWComponentModelID is used.
        if (com == null)
        {
            componentID = DefaultDWComponentModelID();
        }
        else
        {
            long k = -1;
            if (!long.TryParse(com.componentID, out k))
            {
                componentID = DefaultDWComponentModelID();
            }
            else
            {
                componentID = k;
            }
        }
        CreateModel(com, componentID, start, end, callback);
    }

    private void CreateModel(ComponentModel com, long componentID, Vector2 start, Vector2 end, Action<ModelGroupCtl, ComponentModel> callback)
    {
        // An id with no BasicComponent also ends with a null model passed to the callback.
        BasicComponent ctl = SceneInterfaceFunHelper.GetBasicComponent(componentID);
        if (ctl == null)
        {
            callback?.Invoke(null, com);
            return;
        }
        // Without component data the model is created from the BasicComponent alone; otherwise the
        // existing component data is passed in as well.
        if (com == null)
        {
            SceneInterfaceFunHelper.CreateModelDW(ctl, (GameObject _obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null, com);
                    return;
                }
                // The callback receives component data rebuilt from the created ModelGroupCtl, not
                // the data passed in, and the model is placed before the callback runs.
                ModelGroupCtl c = _obj.GetComponent<ModelGroupCtl>();
                com = ModelConvertJson.ConvertComponent(c);
                InitModel(c, start, end);
                callback?.Invoke(c, com);
            }, transform);
        }
        else
        {
            SceneInterfaceFunHelper.CreateModelDW(ctl, com, (GameObject _obj) =>
            {
                if (_obj == null)
                {
                    callback?.Invoke(null, com);
                    return;
                }
                ModelGroupCtl c = _obj.GetComponent<ModelGroupCtl>();
                com = ModelConvertJson.ConvertComponent(c);
                InitModel(c, start, end);
                callback?.Invoke(c, com);
            }, transform);
        }
    }

    private void InitModel(ModelGroupCtl m, Vector2 start, Vector2 end)
    {
        if (m == null) return;
        // The order is parent, then size, then measure: size and center are read after SetSize, so
        // placement uses the resized model's bounds.
        m.transform.parent = transform;
        InitModelLocalScale(m, start, end);
        float old_x = 0, old_y = 0, old_z = 0; Vector3 center = Vector3.zero;
        SceneInterfaceFunHelper.GetModelSize(m.gameObject, ref old_x, ref old_y, ref old_z, ref center);
        InitModelPosition(m, old_x, old_y, old_z, center, start, end);
    }

    private void InitModelLocalScale(ModelGroupCtl m, Vector2 start, Vector2 end)
    {
        if (m == null) return;
        if (info == null) return;
        if (info.data == null) return;
        // Length is the span length rounded to an integer, height is info.data.high and depth is
        // the model's zoomThick rounded. A 400-long span with high 1200 and zoomThick 60.4 gives
        // size (400, 1200, 60).
        int x = Mathf.RoundToInt(Vector2.Distance(start, end));
        int y = info.data.high;
        int z = Mathf.RoundToInt(m.zoomThick);
        m.SetSize(new Vector3(x, y, z));
    }

    private void InitModelPosition(ModelGroupCtl m, float old_x, float old_y, float old_z, Vector3 center, Vector2 start, Vector2 end)
    {
        if (m == null) return;
        if (info == null) return;
        if (info.parent == null) return;
        if (info.parent.data == null) return;
        if (info.parent.data.line == null) return;
        if (info.data == null) return;
        // Vertical center is the layer start height plus start_high plus half of high, using
        // integer division. With 3000, 900 and 1200 this gives 3000 + 900 + 600 = 4500.
        int y = GetLayerStartHigh() + info.data.start_high + info.data.high / 2;
        int half_thick = Mathf.RoundToInt(m.zoomThick / 2);
        Vector2 dir = end - start;
        dir.Normalize();
        // The midpoint is moved sideways by half the thickness along the span's normal, so the
        // model sits to one side of the span line rather than centred on it.
        Vector2 normal = GeometryHelper.Rotate(dir, 90f);
        Vector2 mid = (start + end) / 2f + normal.normalized * half_thick;
        // The plan point becomes (x, z), the height becomes y, the measured center is subtracted
        // and the result is divided by 1000. In the example above, y ends as (4500 - center.y) /
        // 1000.
        Vector3 pos = (new Vector3(mid.x, y, mid.y) - center) / 1000f;
        m.transform.position = pos;
        Vector3 forward = new Vector3(dir.x, 0, dir.y);
        // The span direction is turned -90 degrees about the up axis and used as the look
        // direction, which sets the model's yaw.
        forward = GeometryHelper.RotateAngleAxis(forward, -90f, Vector3.up);
        m.transform.eulerAngles = Quaternion.LookRotation(forward, Vector3.up).eulerAngles;
    }

    public void ChangeDoorWindowModel(long componentID, int index_bian, int index, Action<bool> action)
    {
        // The change is refused unless info, its data and start_com are all present, whichever
        // index_bian is asked for.
        if (info == null || info.data == null || info.data.start_com == null)
        {
            action?.Invoke(false);
            return;
        }
        // Padding first keeps the slot lookups made in the callback in range.
        CheckModel();
        List<Vector2> model_path = info.GetModelPath(index_bian);
        CPCModel com = info.GetSPCModel(index_bian, index);

        if (model_path == null || model_path.Count < 2 || com == null)
        {
            action?.Invoke(false);
            return;
        }
        Vector2 b = model_path[0];
        Vector2 v = model_path[1] - b;
        Vector2 c = b + v * com.sbl;
        Vector2 e = b + v * com.ebl;

        // The span is recomputed from sbl and ebl as in CreateModel(int). Unlike that path, a
        // failed creation reports false and leaves the existing model and data in place.
        CreateModel(com.com, componentID, c, e, (ModelGroupCtl m, ComponentModel c) =>
        {
            if (m == null)
            {
                action?.Invoke(false);
                return;
            }
            ModelGroupCtl model = GetModelGroupCtl(index_bian, index);
            if (model != null) GameObject.Destroy(model.gameObject);
            SetModelGroupCtl(m, index_bian, index);
            com.com = c;
            info.SetSPCModel(com, index_bian, index);
            action?.Invoke(true);
        });
    }

    public void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        if (compontentConfig == null)
        {
            action?.Invoke(false);
            return;
        }
        // The texture arrives through a MaterialManager callback and only its first entry is used;
        // with no usable texture the call reports false.
        MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
        {
            bool changed = false;
            if (tex != null && tex.Count > 0 && tex[0] != null)
            {
                ChangeDoorWindowTexture(compontentConfig, info.data.start_com, start_model, fier, tex[0], (b) =>
                {
                    if (b) changed = true;
                });
                ChangeDoorWindowTexture(compontentConfig, info.data.end_com, end_model, fier, tex[0], (b) =>
                {
                    if (b) changed = true;
                });
                ChangeDoorWindowTexture(compontentConfig, info.data.man_com, man_model, fier, tex[0], (b) =>
                {
                    if (b) changed = true;
                });
                ChangeDoorWindowTexture(compontentConfig, info.data.repair_com, repair_model, fier, tex[0], (b) =>
                {
                    if (b) changed = true;
                });
            }
            // Reports once, true when any model changed.
            action?.Invoke(changed);
        });
    }

    private void ChangeDoorWindowTexture(BasicComponent compontentConfig,
        List<CPCModel> coms, List<ModelGroupCtl> groups,
        ModelAttrModifier fier,
        ZalrerenTexture2D tex,
        Action<bool> action)
    {
        // Component and model lists must be the same length, since entry i of one is paired with
        // slot i of the other.
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        bool matched = false;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i] == null) continue;
            // With a fier, only the group that its modelGroupCtl resolves to through
            // GetHaveIDModelGroupCtl matches. With no fier, every non-null group matches and all
            // of its child modifiers are changed.
            ModelGroupCtl ss = fier?.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (groups[i] == ss || fier == null)
            {
                matched = true;
                List<ModelAttrModifier> attrs = null;
                if (fier == null) attrs = groups[i].childMAMs;
                else attrs = groups[i].GetMAMGroup(fier);
                // The callback can fire more than once per call, with both true and false. Callers
                // only OR the results, so a later false does not undo an earlier true.
                if (FCLComm.ChangTexture(tex, compontentConfig, attrs))
                {
                    // On success the stored data is rebuilt from the changed model. With a fier
                    // only its own group is changed; without one every group is.
                    coms[i].com = ModelConvertJson.ConvertComponent(groups[i]);
                    action?.Invoke(true);
                    if (fier != null) return;
                }
                action?.Invoke(false);
            }
        }
        // When nothing matched, for example when fier's group is not in this list, one false is
        // still reported.
        if (!matched) action?.Invoke(false);
    }

    private void ChangeDoorWindowTexture(BasicComponent compontentConfig,
        List<List<CPCModel>> coms, List<List<ModelGroupCtl>> groups,
        ModelAttrModifier fier,
        ZalrerenTexture2D tex,
        Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        // Row i of components pairs with row i of models. Any true from a row is forwarded, and
        // the closing false does not clear it for callers that OR the results.
        for (int i = 0; i < coms.Count; i++)
        {
            ChangeDoorWindowTexture(compontentConfig, coms[i], groups[i], fier, tex, (b) =>
            {
                if (b) action?.Invoke(true);
            });
        }
        action?.Invoke(false);
    }

    public void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {
        if (compontentConfig == null)
        {
            action?.Invoke(false);
            return;
        }
        // No texture is fetched here, so the combined result is reported before this method
        // returns.
        bool changed = false;
        ChangeDoorWindowMaterial(compontentConfig, info.data.start_com, start_model, fier, (b) =>
        {
            if (b) changed = true;
        });
        ChangeDoorWindowMaterial(compontentConfig, info.data.end_com, end_model, fier, (b) =>
        {
            if (b) changed = true;
        });
        ChangeDoorWindowMaterial(compontentConfig, info.data.man_com, man_model, fier, (b) =>
        {
            if (b) changed = true;
        });
        ChangeDoorWindowMaterial(compontentConfig, info.data.repair_com, repair_model, fier, (b) =>
        {
            if (b) changed = true;
        });
        // Reports once, as the texture path does.
        action?.Invoke(changed);
    }

    private void ChangeDoorWindowMaterial(BasicComponent compontentConfig,
        List<CPCModel> coms, List<ModelGroupCtl> groups,
        ModelAttrModifier fier,
        Action<bool> action)
    {
        // Same pairing and matching rules as the texture version; only the change call differs.
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        bool matched = false;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i] == null) continue;
            ModelGroupCtl ss = fier?.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (groups[i] == ss || fier == null)
            {
                matched = true;
                List<ModelAttrModifier> attrs = null;
                if (fier == null) attrs = groups[i].childMAMs;
                else attrs = groups[i].GetMAMGroup(fier);
                if (FCLComm.ChangMaterials(compontentConfig, attrs))
                {
                    // Rebuilds the stored component data from the changed model so that info keeps
                    // the new material.
                    coms[i].com = ModelConvertJson.ConvertComponent(groups[i]);
                    action?.Invoke(true);
                    if (fier != null) return;
                }
                action?.Invoke(false);
            }
        }
        if (!matched) action?.Invoke(false);
    }


    private void ChangeDoorWindowMaterial(BasicComponent compontentConfig,
        List<List<CPCModel>> coms, List<List<ModelGroupCtl>> groups,
        ModelAttrModifier fier,
        Action<bool> action)
    {
        if (coms == null || groups == null || coms.Count != groups.Count)
        {
            action?.Invoke(false);
            return;
        }
        for (int i = 0; i < coms.Count; i++)
        {
            // Each row pair goes through the flat overload, and its true results are forwarded.
            ChangeDoorWindowMaterial(compontentConfig, coms[i], groups[i], fier, (b) =>
            {
                if (b) action?.Invoke(true);
            });
        }
        action?.Invoke(false);
    }

    public void SetCom(int index_bian, int index, ComponentModel coms)
    {
        // Replaces only the stored component data for the slot; the built model is not touched,
        // and a missing slot is ignored.
        CPCModel com = info.GetSPCModel(index_bian, index);
        if (com == null) return;
        com.com = coms;
    }

    private void CheckModel()
    {
        // Brings the slot lists up to the sizes of the component lists. Lists only grow, so slots
        // beyond the current component count remain.
        if (info == null || info.data == null) return;
        // A null component list leaves its slot list untouched.
        if (info.data.start_com != null) CheckModel(ref start_model, info.data.start_com.Count);
        if (info.data.end_com != null) CheckModel(ref end_model, info.data.end_com.Count);
        if (info.data.man_com != null) CheckModel(ref man_model, info.data.man_com.Count);
        // Each man row is then padded to its own component count; the outer padding above
        // guarantees man_model[i] exists.
        for (int i = 0; info.data.man_com != null && i < info.data.man_com.Count; i++)
        {
            List<ModelGroupCtl> mm = man_model[i];
            CheckModel(ref mm, info.data.man_com[i].Count);
            man_model[i] = mm;
        }
        if (info.data.repair_com != null) CheckModel(ref repair_model, info.data.repair_com.Count);
        // Repair rows are padded the same way, after the outer list has been grown.
        for (int i = 0; info.data.repair_com != null && i < info.data.repair_com.Count; i++)
        {
            List<ModelGroupCtl> mm = repair_model[i];
            CheckModel(ref mm, info.data.repair_com[i].Count);
            repair_model[i] = mm;
        }
    }

    private void CheckModel(ref List<ModelGroupCtl> com, int num)
    {
        // Creates the list when null and appends nulls until it holds num entries; a longer list
        // is left as it is. Padding a one-entry list to 3 appends two nulls.
        if (com == null) com = new List<ModelGroupCtl>();
        for (int i = 0; i < num; i++)
        {
            if (i >= com.Count)
            {
                com.Add(null);
            }
        }
    }

    private void CheckModel(ref List<List<ModelGroupCtl>> com, int num)
    {
        // Missing rows are added as new lists, each holding a single null slot.
        if (com == null) com = new List<List<ModelGroupCtl>>();
        for (int i = 0; i < num; i++)
        {
            if (i >= com.Count)
            {
                List<ModelGroupCtl> mm = null;
                CheckModel(ref mm, 1);
                com.Add(mm);
            }
        }
    }

    public ModelGroupCtl GetModelGroupCtl(int index_bian, int index)
    {
        // Code map: -1 start, -2 end, 0 to 2 man rows, 3 to 4 repair rows at row index_bian - 3;
        // any other code returns null. Reading grows the lists, so code 4 with index 2 pads
        // repair_model to two rows and row 1 to three slots, then returns repair_model[1][2].
        if (index_bian == -1)
        {
            CheckModel(ref start_model, index + 1);
            return start_model[index];
        }
        if (index_bian == -2)
        {
            CheckModel(ref end_model, index + 1);
            return end_model[index];
        }
        if (index_bian >= 0 && index_bian <= 2)
        {
            CheckModel(ref man_model, index_bian + 1);
            List<ModelGroupCtl> models = man_model[index_bian];
            CheckModel(ref models, index + 1);
            // Written back because CheckModel may have replaced a null row with a new list.
            man_model[index_bian] = models;
            return models[index];
        }
        if (index_bian >= 3 && index_bian <= 4)
        {
            CheckModel(ref repair_model, index_bian + 1 - 3);
            List<ModelGroupCtl> models = repair_model[index_bian - 3];
            CheckModel(ref models, index + 1);
            repair_model[index_bian - 3] = models;
            return models[index];
        }
        return null;
    }

    public void SetModelGroupCtl(ModelGroupCtl spm, int index_bian, int index)
    {
        // Uses the same code map and padding as the getter, then overwrites the slot; an unknown
        // code changes nothing.
        if (index_bian == -1)
        {
            CheckModel(ref start_model, index + 1);
            start_model[index] = spm;
            return;
        }
        if (index_bian == -2)
        {
            CheckModel(ref end_model, index + 1);
            end_model[index] = spm;
            return;
        }
        if (index_bian >= 0 && index_bian <= 2)
        {
            CheckModel(ref man_model, index_bian + 1);
            List<ModelGroupCtl> models = man_model[index_bian];
            CheckModel(ref models, index + 1);
            man_model[index_bian] = models;
            man_model[index_bian][index] = spm;
            return;
        }
        if (index_bian >= 3 && index_bian <= 4)
        {
            CheckModel(ref repair_model, index_bian + 1 - 3);
            List<ModelGroupCtl> models = repair_model[index_bian - 3];
            CheckModel(ref models, index + 1);
            repair_model[index_bian - 3] = models;
            repair_model[index_bian - 3][index] = spm;
            return;
        }
    }

    public List<ModelGroupCtl> GetModelGroupCtl(int index_bian)
    {
        // Start and end lists are returned as they are, possibly shorter than their component
        // lists; man and repair rows are padded into existence first.
        if (index_bian == -1)
        {
            return start_model;
        }
        if (index_bian == -2)
        {
            return end_model;
        }
        if (index_bian >= 0 && index_bian <= 2)
        {
            CheckModel(ref man_model, index_bian + 1);
            return man_model[index_bian];
        }
        if (index_bian >= 3 && index_bian <= 4)
        {
            CheckModel(ref repair_model, index_bian + 1 - 3);
            return repair_model[index_bian - 3];
        }
        return null;
    }

    public void SetModelGroupCtl(List<ModelGroupCtl> spm, int index_bian)
    {
        // Replaces a whole slot list or row without destroying the models it held.
        if (index_bian == -1)
        {
            start_model = spm;
            return;
        }
        if (index_bian == -2)
        {
            end_model = spm;
            return;
        }
        if (index_bian >= 0 && index_bian <= 2)
        {
            CheckModel(ref man_model, index_bian + 1);
            man_model[index_bian] = spm;
            return;
        }
        if (index_bian >= 3 && index_bian <= 4)
        {
            CheckModel(ref repair_model, index_bian + 1 - 3);
            repair_model[index_bian - 3] = spm;
            return;
        }
    }

    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }

    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }

    private void DestroyObjs()
    {
        // Both ClearChildMng and OnDestroyDo remove the four children and all models through this
        // method.
        DestroyMeshs();
        DestroyModels();
    }

    private void DestroyMeshs()
    {
        DestroyMeshsUp();
        DestroyMeshsDown();
        DestroyMeshsLeft();
        DestroyMeshsRight();
    }

    private void DestroyMeshsUp()
    {
        // Destroy is called and the reference cleared, so the next Init builds a new child.
        if (up != null)
        {
            up.Destroy();
            up = null;
        }
    }

    private void DestroyMeshsDown()
    {
        if (down != null)
        {
            down.Destroy();
            down = null;
        }
    }

    private void DestroyMeshsLeft()
    {
        if (left != null)
        {
            left.Destroy();
            left = null;
        }
    }

    private void DestroyMeshsRight()
    {
        if (right != null)
        {
            right.Destroy();
            right = null;
        }
    }

    private void DestroyModels()
    {
        // The lists are emptied but kept, so CheckModel can pad them again afterwards.
        Destroy(ref start_model);
        Destroy(ref end_model);
        Destroy(ref man_model);
        Destroy(ref repair_model);
    }

    private void Destroy(ref List<ModelGroupCtl> ms)
    {
        if (ms != null)
        {
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] != null)
                {
                    // Only the scene objects are destroyed; the list is emptied afterwards.
                    GameObject.Destroy(ms[i].gameObject);
                }
            }
            ms.Clear();
        }
    }

    private void Destroy(ref List<List<ModelGroupCtl>> ms)
    {
        if (ms != null)
        {
            for (int i = 0; i < ms.Count; i++)
            {
                // Each row's models are destroyed and the row cleared before the outer list is
                // emptied.
                List<ModelGroupCtl> model = ms[i];
                if (model != null)
                {
                    Destroy(ref model);
                    ms[i] = model;
                }
            }
            ms.Clear();
        }
    }

    public override void FindChildBorthersMesh<T>(ref List<CustomMesh> ms)
    {
        // Creates the list when null; entries are appended and existing ones kept.
        if (ms == null) ms = new List<CustomMesh>();
        // Takes the up and down plates directly and, for each side plane, the root mesh of its
        // kit, keeping only those of type T.
        if (up != null && up is T) ms.Add(up);
        if (down != null && down is T) ms.Add(down);
        if (left != null && left.kit != null && left.kit.root != null && left.kit.root is T)
            ms.Add(left.kit.root);
        if (right != null && right.kit != null && right.kit.root != null && right.kit.root is T)
            ms.Add(right.kit.root);
    }
}
