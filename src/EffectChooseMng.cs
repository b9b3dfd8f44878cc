/*
 * Keeps HighlightPlus outlines on the objects an editor controller has selected or is hovering
 * with a drag ray. Each CheckLoop call first asks the controller for its ray objects, and if there
 * are any they replace the selection highlights. Otherwise the selection of a 3D controller is
 * collected from its drawn house objects. CheckLoopRay compares the new list with the tracked one,
 * strips outlines from objects that dropped out and adds them on the rest. A null controller or
 * SetChooseActive(false) clears both tracked lists, and objects with a custom light keep their
 * HighlightEffect untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectChooseMng : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. If several instances awaken the last one wins, and it is null until one has.
    /// </summary>
    public static EffectChooseMng Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }

    public enum EffectState
    {
        add,
        remove,
    }

    [SerializeField]
    private Material mat;

    /// <summary>
    /// While false, every CheckLoop call only strips highlights and tracks nothing.
    /// </summary>
    bool b_active = true;
    /// <summary>
    /// Outline color passed to every add and remove call made by CheckLoop and CheckLoopRay.
    /// </summary>
    [SerializeField]
    private Color color = Color.white;

    /// <summary>
    /// Transforms currently outlined as the selection. After each CheckLoop, at most one of this
    /// list and curents_ray holds entries.
    /// </summary>
    List<Transform> curents_choose = new List<Transform>();
    List<Transform> curents_ray = new List<Transform>();

    /// <summary>
    /// The effect data is ignored; this just strips every tracked highlight.
    /// </summary>
    public void Remove(RP_Effect.EffectData data)
    {
        CheckLoop(null);
    }

    /// <summary>
    /// Turns highlighting off and strips every outline. JieTuAfterDo only re-enables it, so
    /// outlines return on the next CheckLoop that receives a controller.
    /// </summary>
    public void JieTuBeforeDo()
    {
        SetChooseActive(false);
    }

    public void JieTuAfterDo()
    {
        SetChooseActive(true);
    }

    /// <summary>
    /// Returns true when the target has any of four components that reports a custom light or light
    /// effect. Such objects are skipped both when adding and when removing outlines.
    /// </summary>
    static private bool CheckHaveCustomLight(GameObject target)
    {
        if (target == null)
        {
            return false;
        }

        NewCustomMesh ncm = target.GetComponent<NewCustomMesh>();
        if (ncm != null && ncm.CheckHaveCustomLight())
        {
            return true;
        }

        SpellPlateAreaMng spam = target.GetComponent<SpellPlateAreaMng>();
        if (spam != null && spam.CheckHaveCustomLight())
        {
            return true;
        }

        SpellPlateLineCutGTMng splgm = target.GetComponent<SpellPlateLineCutGTMng>();
        if (splgm != null && splgm.CheckHaveCustomLight())
        {
            return true;
        }

        ModelAttrModifier mam = target.GetComponent<ModelAttrModifier>();
        if (mam != null && mam.IsLightEffect())
        {
            return true;
        }
        return false;
    }

    static private void RemoveChooseEffect(GameObject target)
    {
        if (target == null)
        {
            return;
        }

        // Collects effects on the target and its active descendants, so stripping a parent also
        // strips outlines that were added to its children separately.
        HighlightPlus.HighlightEffect[] sets = target.GetComponentsInChildren<HighlightPlus.HighlightEffect>();
        if (sets==null)
        {
            return;
        }
        for (int i = 0; i < sets.Length; i++)
        {
            var set = sets[i];

            if (set == null)
            {
                continue;
            }
            if (CheckHaveCustomLight(set.gameObject))
            {
                continue;
            }

            // DestroyImmediate removes the component at once rather than at the end of the frame,
            // so a lookup later in the same pass no longer finds it.
            GameObject.DestroyImmediate(sets[i]);
        }
    }

    /// <summary>
    /// If the target has a MeshRenderer, it is skipped when that renderer is disabled, inactive in
    /// the hierarchy, or carries NewMeshOther or NewRoundLightMesh; targets without one go straight
    /// to the custom-light check. The settings below give an outline-only highlight: width 0.4 kept
    /// constant, always drawn on top, no fade, and glow, overlay and inner glow at 0.
    /// </summary>
    static private void AddChooseEffect(GameObject target, Material mat, Color c)
    {
        if (target == null)
        {
            return;
        }
        MeshRenderer mr = target.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            if (!mr.enabled)
            {
                return;
            }
            if (!mr.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mr.GetComponent<NewMeshOther>()!=null)
            {
                return;
            }
            if (mr.GetComponent<NewRoundLightMesh>() != null)
            {
                return;
            }
        }

        if (CheckHaveCustomLight(target))
        {
            return;
        }

        HighlightPlus.HighlightEffect set = ZalreRen.UITools.AddMissingComponent<HighlightPlus.HighlightEffect>(target.gameObject);

        set.previewInEditor = true;
        set.ignoreObjectVisibility = false;
        set.reflectionProbes = false;
        set.normalsOption = HighlightPlus.NormalsOption.Smooth;
        set.subMeshMask = -1;
        set.GPUInstancing = true;
        set.ignore = false;
        set.highlighted = true;
        set.alphaCutOff = 0f;
        set.cullBackFaces = true;
        set.fadeInDuration = 0f;
        set.fadeOutDuration = 0f;
        set.constantWidth = true;
        set.outline = 1f;
        set.outlineWidth = 0.4f;
        set.outlineColor = c;
        set.outlineQuality = HighlightPlus.QualityLevel.High;
        set.outlineVisibility = HighlightPlus.Visibility.AlwaysOnTop;
        set.outlineIndependent = false;
        set.overlay = 0f;
        set.glow = 0f;
        set.glowWidth = 1f;
        set.glowQuality = HighlightPlus.QualityLevel.Medium;
        set.glowVisibility = HighlightPlus.Visibility.Normal;
        set.glowDithering = true;
        set.glowMagicNumber1 = 0.75f;
        set.glowMagicNumber2 = 0.5f;
        set.glowBlendPasses = true;
        set.innerGlow = 0f;
        set.innerGlowColor = Color.white;
        set.innerGlowWidth = 1f;
        set.innerGlowVisibility = HighlightPlus.Visibility.Normal;
    }

    /// <summary>
    /// Dispatches on each element's runtime type. GameObjects are used directly, MeshRenderers and
    /// any other Component (including the Transforms CheckLoop passes) act on their GameObject, and
    /// anything else is skipped. A null list does nothing.
    /// </summary>
    public void StateChooseEffect<T>(EffectState state, List<T> choose, Color color) where T : class
    {
        if (choose == null)
        {
            return;
        }

        for (int i = 0; i < choose.Count; i++)
        {
            var obj = choose[i];
            if (obj is GameObject)
            {
                GameObject go = obj as GameObject;
                // An element that passes the type test but has been destroyed compares equal to
                // null through UnityEngine.Object's equality operator, so it is skipped.
                if (go == null)
                {
                    continue;
                }

                switch (state)
                {
                    case EffectState.add:
                        AddChooseEffect(go, mat, color);
                        break;
                    case EffectState.remove:
                        RemoveChooseEffect(go);
                        break;
                }
            }
            else if (obj is MeshRenderer)
            {
                var mr = obj as MeshRenderer;
                if (mr == null)
                {
                    continue;
                }

                switch (state)
                {
                    case EffectState.add:
                        AddChooseEffect(mr.gameObject, mat, color);
                        break;
                    case EffectState.remove:
                        RemoveChooseEffect(mr.gameObject);
                        break;
                }
            }
            else if(obj is Component)
            {
                var comp = obj as Component;
                if (comp == null)
                    continue;

                switch (state)
                {
                    case EffectState.add:
                        AddChooseEffect(comp.gameObject, mat, color);
                        break;
                    case EffectState.remove:
                        RemoveChooseEffect(comp.gameObject);
                        break;
                }
            }
        }
    }

    public void SetChooseActive(bool b)
    {
        b_active = b;

        // Turning off strips all outlines immediately; turning on has no effect until the next
        // CheckLoop.
        if (!b)
        {
            CheckLoop(null);
        }
    }

    /// <summary>
    /// Shared buffer returned by GetCurentsChoose. Its contents are replaced on each call, so
    /// callers copy it, as CheckLoopRay does with AddRange.
    /// </summary>
    private List<Transform> temp_ts = new List<Transform>();
    /// <summary>
    /// Returns null when there is no controller, when the controller refuses to draw choices, or
    /// when it is a 2D controller. For a 3D controller each selected draw object adds transforms by
    /// type: a house model adds every non-null entry of its list, and mesh, kit, HQB, window and PC
    /// objects add one transform each. Other types add nothing.
    /// </summary>
    List<Transform> GetCurentsChoose(EditorControlMng con)
    {
        if (con == null || con.curent_control == null)
        {
            return null;
        }

        if (!con.curent_control.CheckCanDrawChoose())
        {
            return null;
        }

        if (con.curent_control is EditorControl2D)
        {
            return null;
        }
        else if (con.curent_control is EditorControl3D)
        {
            var c3d = con.curent_control as EditorControl3D;
            if (c3d == null)
            {
                return null;
            }

            var choose = c3d.curent_choose;
            if (choose == null)
            {
                return null;
            }

            temp_ts.Clear();
            for (int i = 0; i < choose.Count; i++)
            {
                var ggo3d = choose[i];
                if (ggo3d==null)
                {
                    continue;
                }
                if (ggo3d is GLDraw.GLDrawObj3DHouseModel)
                {
                    var ghm = ggo3d as GLDraw.GLDrawObj3DHouseModel;
                    if (ghm == null || ghm.list == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < ghm.list.Count; j++)
                    {
                        var mg = ghm.list[j];
                        if (mg == null)
                        {
                            continue;
                        }
                        temp_ts.Add(mg.transform);
                    }
                }
                else if (ggo3d is GLDraw.GLDrawObj3DHouseMesh)
                {
                    var gm = ggo3d as GLDraw.GLDrawObj3DHouseMesh;
                    if (gm == null || gm.mesh == null)
                    {
                        continue;
                    }
                    temp_ts.Add(gm.mesh.transform);
                }
                else if (ggo3d is GLDraw.GLDrawObj3DHouseKit)
                {
                    var gk = ggo3d as GLDraw.GLDrawObj3DHouseKit;
                    if (gk == null || gk.mng == null)
                    {
                        continue;
                    }
                    temp_ts.Add(gk.mng.transform);
                }
                else if (ggo3d is GLDraw.GLDrawObj3DHouseHQB)
                {
                    var gh = ggo3d as GLDraw.GLDrawObj3DHouseHQB;
                    if (gh != null)
                    {
                        var model = gh.GetMoldel();
                        if (model == null)
                        {
                            continue;
                        }
                        temp_ts.Add(model.transform);
                    }
                }
                else if (ggo3d is GLDraw.GLDrawObj3DHouseWindow)
                {
                    var gw = ggo3d as GLDraw.GLDrawObj3DHouseWindow;
                    if (gw != null)
                    {
                        var model = gw.model;
                        if (model == null)
                        {
                            continue;
                        }
                        temp_ts.Add(model.transform);
                    }
                }
                else if (ggo3d is GLDraw.GLDrawObj3DHousePC)
                {
                    var gw = ggo3d as GLDraw.GLDrawObj3DHousePC;
                    if (gw != null)
                    {
                        var model = gw.model;
                        if (model == null)
                        {
                            continue;
                        }
                        temp_ts.Add(model.transform);
                    }
                }
            }
            return temp_ts;
        }

        return null;
    }

    /// <summary>
    /// Returns the list from the 2D or 3D controller's GetDragRayObjs, or null under the same
    /// controller checks as GetCurentsChoose. Unlike the selection, ray objects are also taken from
    /// 2D controllers.
    /// </summary>
    List<Transform> GetCurentsRay(EditorControlMng con)
    {
        if (con == null || con.curent_control == null)
        {
            return null;
        }

        if (!con.curent_control.CheckCanDrawChoose())
        {
            return null;
        }

        if (con.curent_control is EditorControl2D)
        {
            var c2d = con.curent_control as EditorControl2D;
            if (c2d == null)
            {
                return null;
            }

            return c2d.GetDragRayObjs();
        }
        else if (con.curent_control is EditorControl3D)
        {
            var c3d = con.curent_control as EditorControl3D;
            if (c3d == null)
            {
                return null;
            }

            return c3d.GetDragRayObjs();
        }

        return null;
    }

    public void CheckLoop(EditorControlMng con)
    {
        if (con == null || !b_active)
        {
            StateChooseEffect(EffectState.remove, curents_choose, color);
            curents_choose.Clear();
            StateChooseEffect(EffectState.remove, curents_ray, color);
            curents_ray.Clear();
            return;
        }

        // Ray objects take priority: while any exist, selection outlines are removed and only the
        // ray set is tracked.
        List<Transform> ray = GetCurentsRay(con);
        if (ray != null && ray.Count > 0)
        {
            StateChooseEffect(EffectState.remove, curents_choose, color);
            curents_choose.Clear();

            CheckLoopRay(ray, ref curents_ray);
            return;
        }
        else
        {
            StateChooseEffect(EffectState.remove, curents_ray, color);
            curents_ray.Clear();
        }

        // With no ray objects the selection is tracked instead. A null selection strips all
        // selection outlines inside CheckLoopRay.
        List<Transform> choose = GetCurentsChoose(con);
        CheckLoopRay(choose, ref curents_choose);
    }


    /// <summary>
    /// Reused buffer for tracked transforms that are absent from the new list.
    /// </summary>
    List<Transform> temp_diff_remove = new List<Transform>();
    /// <summary>
    /// Example: curents holds A and B and ts holds B and C. A is stripped, B and C get the add
    /// call, and curents becomes B, C. A null ts strips everything tracked, and null entries in
    /// curents are skipped rather than stripped. Contains makes the cost grow with the product of
    /// both list sizes.
    /// </summary>
    private void CheckLoopRay(List<Transform> ts, ref List<Transform> curents)
    {
        if (ts == null)
        {
            StateChooseEffect(EffectState.remove, curents, color);
            curents.Clear();
            return;
        }

        temp_diff_remove.Clear();
        for (int i = 0; i < curents.Count; i++)
        {
            var diff = curents[i];
            if (diff == null)
            {
                continue;
            }
            if (ts.Contains(diff))
            {
                continue;
            }
            temp_diff_remove.Add(diff);
        }

        // Removals run before adds. An outline stripped from a parent's descendants is therefore
        // restored when that descendant is itself in ts.
        StateChooseEffect(EffectState.remove, temp_diff_remove, color);

        StateChooseEffect(EffectState.add, ts, color);
        curents.Clear();
        curents.AddRange(ts);
    }
}
