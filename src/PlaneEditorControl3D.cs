/*
 * Drives a plane-editing 3D view. It wraps the scene's NewPlanePathMesh, NewCustomPlaneMesh and
 * NewPlaneMeshKit components in GL draw objects, turns touch and mouse input into selection or
 * camera movement, and forwards editing commands on the current selection to a
 * PlaneEditorControlMng. RefreshDrawObjs rebuilds three wrapper lists from controlmng.mngs. The
 * find, selection-remap and all/other-choose helpers then map scene components back to those
 * wrappers. A single drawstate value gates input routing, the toolbar entries that are offered and
 * the side panels that are shown; SetState is the one place it changes, and it triggers a UI
 * refresh. Each toolbar action's availability is written into a shared dictionary only when no
 * earlier check has already filled that action's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Data.House.Client;
using Data.Common;
using static Mng.Plane;
using GLDraw;
using ModelClass;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using System.Security.Cryptography;
using NPOI.HSSF.Record;
using LitJson;
using BelraDor;

public class PlaneEditorControl3D : EditorControl3D
{
    /// <summary>
    /// Set in Init by casting the manager that is passed in. If that manager is not a
    /// PlaneEditorControlMng, this stays null and every command method that tests it does nothing.
    /// </summary>
    private PlaneEditorControlMng controlmng
    {
        get;
        set;
    }
    /// <summary>
    /// Current interaction mode: free, ctrl_camera, fill_screen or fill_screen_ui. Pointer routing,
    /// OnClick, the toolbar checks and the left and right panel checks all branch on it. Change it
    /// only through SetState so the UI is told to refresh.
    /// </summary>
    public Custom3DState drawstate
    {
        get;protected set;
    }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        // tab_type is read back by ToHistoryData and by CheckShowUI_Right_CatalogueListGroup,
        // which shows the catalogue list only for the zaoxing and jigsaw plane tabs.
        tab_type = EditorTabType.e_plane_zaoxing;
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p as PlaneEditorControlMng;
    }
    
    /// <summary>
    /// Writes the given model type, this control's tab_type and drawstate (stored as an int) into
    /// the history record and returns that same instance. A null record is returned unchanged and
    /// nothing is written.
    /// </summary>
    public PlaneData ToHistoryData(EditorModelType m_type,PlaneData data)
    {
        if (data == null)
        {
            return data;
        }
        data.m_type = m_type;
        data.tab_type = tab_type;
        // Stored as the enum's integer value, so the numbering of Custom3DState must stay stable
        // for saved records to read back as the same mode.
        data.drawstate = (int)drawstate;
        return data;
    }
    public void ParsingHistoryData(PlaneData data)
    {

    }

    /// <summary>
    /// Wrapper lists rebuilt by RefreshDrawObjs. gl_meshs wraps path meshes, gl_hqbs wraps plane
    /// meshes that carry a business model, and gl_kits wraps kits. FindDrawObj3D, CheckChooseState
    /// and the selection helpers read these lists, so they are only as current as the last refresh.
    /// </summary>
    public List<GLDrawObj3DHouseMesh> gl_meshs
    {
        get;
        private set;
    }
    public List<GLDrawObj3DHouseHQB> gl_hqbs
    {
        get;
        protected set;
    }
    public List<GLDrawObj3DHouseKit> gl_kits
    {
        get;
        protected set;
    }
    /// <summary>
    /// Rebuilds all three wrapper lists from the scene; the three passes do not depend on each
    /// other. The wrappers are new objects each time, so a selection taken earlier refers to
    /// instances that are no longer in the lists. CheckChooseState looks up their replacements.
    /// </summary>
    public override void RefreshDrawObjs()
    {
        RefreshMeshDrawObjs();
        RefreshHQBsDrawObjs();
        RefreshKitsDrawObjs();
    }
    void RefreshMeshDrawObjs()
    {
        // An existing list instance is kept and emptied rather than replaced, so a reference taken
        // to gl_meshs stays the same object across refreshes.
        if (gl_meshs == null)
        {
            gl_meshs = new List<GLDrawObj3DHouseMesh>();
        }
        else
        {
            gl_meshs.Clear();
        }
        // With no manager or no mngs the list is left empty. Lookups then find nothing, and no
        // exception is raised.
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0)
        {
            return;
        }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var mng = controlmng.mngs[i];
            if (mng == null)
            {
                continue;
            }
            // Passing true includes components on inactive GameObjects, so hidden meshes still get
            // wrappers and can still be matched by lookups and by selection remapping.
            var meshs = mng.gameObject.GetComponentsInChildren<NewPlanePathMesh>(true);
            if (meshs != null)
            {
                for (int k = 0; k < meshs.Length; k++)
                {
                    var mesh = meshs[k];
                    if (mesh == null || mesh.transform.gameObject == null)
                    {
                        continue;
                    }
                    var obj = new GLDrawObj3DHouseMesh(this, mesh);
                    gl_meshs.Add(obj);
                }
            }
        }
    }
    void RefreshHQBsDrawObjs()
    {
        if (gl_hqbs == null)
        {
            gl_hqbs = new List<GLDrawObj3DHouseHQB>();
        }
        else
        {
            gl_hqbs.Clear();
        }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0)
        {
            return;
        }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var mng = controlmng.mngs[i];
            if (mng == null)
            {
                continue;
            }
            // Same walk as for meshes, but a plane mesh is wrapped only when
            // CheckHaveBusinessModel is true. Plane meshes without one never appear in gl_hqbs and
            // so can never be picked as HQBs.
            var meshs = mng.gameObject.GetComponentsInChildren<NewCustomPlaneMesh>(true);
            if (meshs != null)
            {
                for (int k = 0; k < meshs.Length; k++)
                {
                    var mesh = meshs[k];
                    if (mesh == null || mesh.CheckHaveBusinessModel() == false)
                    {
                        continue;
                    }
                    var obj = new GLDrawObj3DHouseHQB(this, mesh);
                    gl_hqbs.Add(obj);
                }
            }
        }
    }
    void RefreshKitsDrawObjs()
    {
        if (gl_kits == null)
        {
            gl_kits = new List<GLDrawObj3DHouseKit>();
        }
        else
        {
            gl_kits.Clear();
        }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0)
        {
            return;
        }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var mng = controlmng.mngs[i];
            if (mng == null)
            {
                continue;
            }
            // Every NewPlaneMeshKit under each manager is wrapped, inactive ones included, and
            // nested kits are wrapped separately from the kits that contain them.
            var kits = mng.gameObject.GetComponentsInChildren<NewPlaneMeshKit>(true);
            if (kits != null)
            {
                for (int k = 0; k < kits.Length; k++)
                {
                    var kit = kits[k];
                    if (kit == null)
                    {
                        continue;
                    }
                    var obj = new GLDrawObj3DHouseKit(this, kit);
                    gl_kits.Add(obj);
                }
            }
        }
        // Sorts kits by nesting depth, deepest first, and replaces the list with a new instance;
        // the mesh and HQB lists instead keep their instances. For example, a kit with no kit
        // above it has level 1 and a kit inside it has level 2, so the inner kit comes earlier.
        // LINQ's OrderByDescending is stable, so kits at the same depth keep their scene-walk
        // order.
        gl_kits = gl_kits.OrderByDescending((k)=> { return GetKitLevel(k.mng); }).ToList();
    }
    /// <summary>
    /// Counts the NewPlaneMeshKit components on the kit's own GameObject and on its ancestors,
    /// inactive ones included. Unity's GetComponentsInParent includes the object itself, so a kit
    /// with no kit above it scores 1. A null kit scores -1 and therefore sorts last.
    /// </summary>
    static int GetKitLevel(NewPlaneMeshKit kit)
    {
        if(kit == null)
        {
            return  -1;
        }
        var parents = kit.gameObject.GetComponentsInParent<NewPlaneMeshKit>(true);
        if (parents == null)
        {
            return -1;
        }
        return parents.Length;
    }
    /// <summary>
    /// Maps a hit transform to a wrapper, but only while the manager is in e_editor mode; in any
    /// other mode, or for a null transform, it returns null. The lists are tried in the order HQB,
    /// mesh, kit, and the first non-null result wins, so a transform matched by both an HQB and a
    /// mesh resolves to the HQB.
    /// </summary>
    public override GLDrawObj3D FindDrawObj3D(Transform m)
    {

        bool IsEditor = controlmng.editor_editor_type == EditorEditorType.e_editor;
        if(IsEditor == false)
        {
            return null;
        }
        if (m == null)
        {
            return null;
        }
        GLDrawObj3D obj = null;
        if (IsEditor) obj = FindDrawObj3D<GLDrawObj3DHouseHQB>(gl_hqbs, m);
        if (obj != null)
        {
            return obj;
        }
        if (IsEditor) obj = FindDrawObj3D<GLDrawObj3DHouseMesh>(gl_meshs, m);
        if (obj != null)
        {
            return obj;
        }
        if (IsEditor) obj = FindDrawObj3D<GLDrawObj3DHouseKit>(gl_kits, m);
        if (obj != null)
        {
            return obj;
        }
        return null;
    }
    /// <summary>
    /// Returns the gl_meshs wrappers whose mesh is in the given list, ordered by that mesh's
    /// position in the list rather than by gl_meshs order. A null list yields an empty list, not
    /// null. Each wrapper is visited once, so duplicates in the input never produce duplicate
    /// results.
    /// </summary>
    List<GLDrawObj3D> FindDrawObj3DMesh(List<NewCustomMesh> meshs)
    {
        List<GLDrawObj3D> drawobjs = new List<GLDrawObj3D>();
        if (meshs == null)
        {
            return drawobjs;
        }       
        for (int i = 0; i < gl_meshs.Count; i++)
        {
            var draw = gl_meshs[i];
            if (draw == null || draw.mesh == null)
            {
                continue;
            }
            if (meshs.Contains(draw.mesh))
            {
                drawobjs.Add(draw);
            }
        }
        // Example: input [B, A] with gl_meshs holding A then B first gives matches [A, B]. Their
        // keys are A=1 and B=0, so the result becomes [B, A]. Each key costs one IndexOf scan of
        // the input list.
        drawobjs = drawobjs.OrderBy((v) => { return FindDrawObj3DMeshIndex(v, meshs); }).ToList();
        return drawobjs;
    }
    /// <summary>
    /// Sort key for FindDrawObj3DMesh: the wrapped mesh's index in the list. A null target, a
    /// wrapper that is not a mesh wrapper, or a mesh that is absent from the list gets
    /// int.MaxValue, which moves the entry to the end.
    /// </summary>
    static int FindDrawObj3DMeshIndex(GLDrawObj3D target, List<NewCustomMesh> meshs)
    {
        if (target == null || meshs == null)
        {
            return int.MaxValue;
        }
        var drawobj3dhousemesh = target as GLDrawObj3DHouseMesh;
        if (drawobj3dhousemesh == null || drawobj3dhousemesh.mesh == null)
        {
            return int.MaxValue;
        }
        int index = meshs.IndexOf(drawobj3dhousemesh.mesh);
        if (index == -1)
        {
            return int.MaxValue;
        }
        return index;
    }
    /// <summary>
    /// Kit counterpart of FindDrawObj3DMesh. It matches on the wrapper's mng component, returns an
    /// empty list for null input, and orders the result by each kit's position in the given list.
    /// </summary>
    List<GLDrawObj3D> FindDrawObj3DKits(List<NewPlaneMeshKit> kits)
    {
        List<GLDrawObj3D> drawobjs = new List<GLDrawObj3D>();
        if (kits == null)
        {
            return drawobjs;
        }
        for (int i = 0; i < gl_kits.Count; i++)
        {
            var draw = gl_kits[i];
            if (draw == null || draw.mng == null)
            {
                continue;
            }
            if (kits.Contains(draw.mng))
            {
                drawobjs.Add(draw);
            }
        }
        drawobjs = drawobjs.OrderBy((v) => { return FindDrawObj3DKitsIndex(v, kits); }).ToList();
        return drawobjs;
    }
    /// <summary>
    /// Sort key: the index of the wrapper's mng in the list. Anything that cannot be matched gets
    /// int.MaxValue and sorts last, where the stable sort keeps its gl_kits order.
    /// </summary>
    static int FindDrawObj3DKitsIndex(GLDrawObj3D target, List<NewPlaneMeshKit> kits)
    {
        if (target == null || kits == null)
        {
            return int.MaxValue;
        }
        var drawobj3dhousekit = target as GLDrawObj3DHouseKit;
        if (drawobj3dhousekit == null || drawobj3dhousekit.mng == null)
        {
            return int.MaxValue;
        }
        int index = kits.IndexOf(drawobj3dhousekit.mng);
        if (index == -1)
        {
            return int.MaxValue;
        }
        return index;
    }
    /// <summary>
    /// Overload that matches kits by their CPlane data instead of by component. The 造型 component
    /// callbacks use it, because they report the affected planes as CPlane values.
    /// </summary>
    List<GLDrawObj3D> FindDrawObj3DKits(List<CPlane> kits)
    {
        List<GLDrawObj3D> drawobjs = new List<GLDrawObj3D>();
        if (kits == null)
        {
            return drawobjs;
        }
        for (int i = 0; i < gl_kits.Count; i++)
        {
            var draw = gl_kits[i];
            if (draw == null || draw.data == null)
            {
                continue;
            }
            if (kits.Contains(draw.data))
            {
                drawobjs.Add(draw);
            }
        }
        drawobjs = drawobjs.OrderBy((v) => { return FindDrawObj3DKitsIndex(v, kits); }).ToList();
        return drawobjs;
    }
    /// <summary>
    /// Same index rule as the component overload, keyed on the wrapper's data.
    /// </summary>
    static int FindDrawObj3DKitsIndex(GLDrawObj3D target, List<CPlane> kits)
    {
        if (target == null || kits == null)
        {
            return int.MaxValue;
        }
        var drawobj3dhousekit = target as GLDrawObj3DHouseKit;
        if (drawobj3dhousekit == null || drawobj3dhousekit.data == null)
        {
            return int.MaxValue;
        }
        int index = kits.IndexOf(drawobj3dhousekit.data);
        if (index == -1)
        {
            return int.MaxValue;
        }
        return index;
    }
    /// <summary>
    /// Returns the gl_hqbs wrappers whose CMeshModel is in mm, ordered by that model's index in mm.
    /// Wrappers whose model is null are skipped, so a null entry in mm never matches anything.
    /// </summary>
    List<GLDrawObj3D> FindDrawObj3DHQB(List<CMeshModel> mm)
    {
        List<GLDrawObj3D> drawobjs = new List<GLDrawObj3D>();
        if (mm == null)
        {
            return drawobjs;
        }
        for (int i = 0; i < gl_hqbs.Count; i++)
        {
            var draw = gl_hqbs[i];
            if(draw == null)
            {
                continue;
            }
            var m = draw.GetCMeshModel();
            if (m == null)
            {
                continue;
            }

            if (mm.Contains(m))
            {
                drawobjs.Add(draw);
            }
        }
        drawobjs = drawobjs.OrderBy((v) => { return FindDrawObj3DHQBIndex(v, mm); }).ToList();
        return drawobjs;
    }
    static int FindDrawObj3DHQBIndex(GLDrawObj3D target, List<CMeshModel> kits)
    {
        if (target == null || kits == null)
        {
            return int.MaxValue;
        }
        var drawobj3dhqb = target as GLDrawObj3DHouseHQB;
        if(drawobj3dhqb == null)
        {
            return int.MaxValue;
        }
        var m = drawobj3dhqb.GetCMeshModel();
        if(m == null)
        {
            return int.MaxValue;
        }
        int index = kits.IndexOf(m);
        if (index == -1)
        {
            return int.MaxValue;
        }
        return index;
    }
    /// <summary>
    /// Re-binds the selection to the current wrapper lists after a refresh. Each old entry is
    /// looked up with FindOldChoose in gl_hqbs, then gl_meshs, then gl_kits. Entries with no
    /// replacement are dropped, and two old entries that resolve to the same wrapper yield one. A
    /// null selection stays null. OnChangeChoose runs in every case, with b_init_ui passed through.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {

        List<GLDrawObj3D> new_choose = null;
        if (curent_choose != null)
        {
            new_choose = new List<GLDrawObj3D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                var choose = curent_choose[i];
                if (choose == null)
                {
                    continue;
                }
                GLDrawObj3D set_choose = null;
                if(set_choose == null)set_choose = FindOldChoose(gl_hqbs, choose) as GLDrawObj3D;
                if (set_choose == null) set_choose = FindOldChoose(gl_meshs, choose) as GLDrawObj3D;
                if (set_choose == null) set_choose = FindOldChoose(gl_kits, choose) as GLDrawObj3D;
                if (set_choose != null && new_choose.Contains(set_choose) == false)
                {
                    new_choose.Add(set_choose);
                }
            }
        }
        curent_choose = new_choose;
        OnChangeChoose(b_init_ui);
    }
    public void SetState(Custom3DState state)
    {
        drawstate = state;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Touch, left-mouse and right-mouse events are folded into three handlers tagged with the
    /// input kind, so the current mode and the input kind alone decide what happens.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch);
    }
    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.right_mouse);
    }
    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.right_mouse);
    }
    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.right_mouse);
    }
    /// <summary>
    /// In free mode a touch or left press begins a possible selection. Right presses, and presses
    /// in any other mode, do nothing here.
    /// </summary>
    void OnSingePointerDown(List<int> touch_ids,SingePointType t)
    {
        switch (drawstate)
        {
            case Custom3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerDown();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// In free mode, a touch or left-button drag switches to ctrl_camera through
    /// OnFreeFirstPointerDrag, so later drag events of the same gesture take the camera branch
    /// below. A right-button drag in free mode rotates the camera without leaving free. In
    /// ctrl_camera and both full-screen modes, touch and right-button drags rotate the camera and a
    /// left-button drag pans it.
    /// </summary>
    void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Custom3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerDrag();
                    }
                    else if(t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
            case Custom3DState.ctrl_camera:
            case Custom3DState.fill_screen_ui:
            case Custom3DState.fill_screen:
                {
                    if (t == SingePointType.touch)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                    else if(t == SingePointType.left_mouse)
                    {
                        OnCtrlCameraMoveDrag();
                    }
                    else if(t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateDrag();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// A release returns free and ctrl_camera to free. Because any touch or left drag has already
    /// switched to ctrl_camera, only a press and release with no drag reaches OnFreeFirstPointerUp
    /// and its selection step. Releases in the two full-screen modes are ignored, so those modes
    /// persist.
    /// </summary>
    void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Custom3DState.free:
                {
                    if (t == SingePointType.touch || t == SingePointType.left_mouse)
                    {
                        OnFreeFirstPointerUp();
                    }
                }
                break;
            case Custom3DState.ctrl_camera:
                {
                    if (t == SingePointType.touch)
                    {
                        OnCtrlCameraRotateUp();
                    }
                    else if (t == SingePointType.left_mouse)
                    {
                        OnCtrlCameraMoveUp();
                    }
                    else if (t == SingePointType.right_mouse)
                    {
                        OnCtrlCameraRotateUp();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// A click toggles between fill_screen and fill_screen_ui; in free or ctrl_camera it has no
    /// effect here.
    /// </summary>
    protected override void OnClick()
    {
        if(drawstate == Custom3DState.fill_screen)
        {
            SetState(Custom3DState.fill_screen_ui);
        }
        else if(drawstate == Custom3DState.fill_screen_ui)
        {
            SetState(Custom3DState.fill_screen);
        }
    }
    #region draw state issing
    /// <summary>
    /// Records what was pressed. A control sub-object is checked first and stored in ctlsub; only
    /// when none was hit is the scene object under the pointer stored in down_obj.
    /// </summary>
    void OnFreeFirstPointerDown()
    {
        ctlsub = CheckRayCtrlObj();
        if (ctlsub == null)
        {
            down_obj = CheckRayObj();
        }
    }
    /// <summary>
    /// Both branches switch to ctrl_camera. When no control sub-object was pressed, ctrl_target is
    /// cleared first.
    /// </summary>
    void OnFreeFirstPointerDrag()
    {
        if(ctlsub != null)
        {
            SetState(Custom3DState.ctrl_camera);
        }
        else
        {
            ctrl_target = null;
            SetState(Custom3DState.ctrl_camera);
        }
    }
    /// <summary>
    /// No selection is made when the press hit a control sub-object. Otherwise down_obj is added to
    /// the selection only if touch_first.CheckChoose() agrees. If nothing was under the pointer,
    /// down_obj is null and the call matches the AddCurentChoose(null) that Cancel issues. Both
    /// press fields are reset at the end, so a later release without a fresh press selects nothing.
    /// </summary>
    void OnFreeFirstPointerUp()
    {
        if (ctlsub != null)
        {
            SetState(Custom3DState.free);
        }
        else
        {
            if (touch_first != null && touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            SetState(Custom3DState.free);
        }
        down_obj = null;
        ctlsub = null;
    }
    /// <summary>
    /// Pans using the pointer's previous and current screen positions, so each drag event moves by
    /// the increment since the last event. Without touch_first it does nothing.
    /// </summary>
    void OnCtrlCameraMoveDrag()
    {
        if (touch_first == null)
        {
            return;
        }
        Vector2 prvepos = touch_first.prvepos;
        Vector2 endpos = touch_first.GetTouchPosition();
        MoveCamera(prvepos, endpos);
    }
    void OnCtrlCameraMoveUp()
    {
        SetState(Custom3DState.free);
    }
    /// <summary>
    /// Same incremental scheme as the pan, with the two positions fed to CameraRotate.
    /// </summary>
    void OnCtrlCameraRotateDrag()
    {
        if (touch_first == null)
        {
            return;
        }
        Vector2 prvepos = touch_first.prvepos;
        Vector2 endpos = touch_first.GetTouchPosition();
        CameraRotate(prvepos, endpos);
    }
    void OnCtrlCameraRotateUp()
    {
        SetState(Custom3DState.free);
    }
    #endregion
    #region action cmds
    /// <summary>
    /// Most commands below pass the current selection straight to the matching
    /// PlaneEditorControlMng method and do nothing when controlmng is null. New is the exception:
    /// it passes no selection.
    /// </summary>
    protected override void FunActionCmd_New(List<object> pars)
    {
        if(controlmng != null)controlmng.FunActionCmd_New();        
    }
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_Clear(curent_choose);
    }
    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_MirrorX(curent_choose);
    }
    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_MirrorY(curent_choose);
    }   
    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        AddCurentChoose(null);
    }
    /// <summary>
    /// Replaces the selection with the kits that own it. The type of the first entry picks the
    /// rule: HQB and mesh wrappers map through GetKit, and kit wrappers map to an outer kit found
    /// from their NewMngBase owner. Owners are de-duplicated and then turned back into kit
    /// wrappers, ordered as they were collected. An empty selection or a null first entry leaves
    /// everything unchanged.
    /// </summary>
    protected override void FunActionCmd_Belong(List<object> pars)
    {
        var choose = curent_choose;
        if (choose == null || choose.Count == 0)
        {
            return;
        }
        GLDrawObj3D gl3d = choose[0];
        if (gl3d == null)
        {
            return;
        }
        List<GLDrawObj3D> new_choose = null;
        if (gl3d is GLDrawObj3DHouseHQB)
        {
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                var hqb = choose[i] as GLDrawObj3DHouseHQB;
                if (hqb == null)
                {
                    continue;
                }
                var kit = hqb.GetKit();
                if (kit == null)
                {
                    continue;
                }
                if (kits.Contains(kit) == false)
                {
                    kits.Add(kit);
                }
            }
            // Wrappers are looked up in gl_kits, so an owning kit with no wrapper from the last
            // refresh is silently left out of the new selection.
            new_choose = FindDrawObj3DKits(kits);
            SetCurentChoose(new_choose, true);
        }
        if (gl3d is GLDrawObj3DHouseMesh)
        {
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                var m = choose[i] as GLDrawObj3DHouseMesh;
                if (m == null || m.mesh == null)
                {
                    continue;
                }
                var kit = m.GetKit();
                if (kit == null)
                {
                    continue;
                }
                if (kits.Contains(kit) == false)
                {
                    kits.Add(kit);
                }
            }
            new_choose = FindDrawObj3DKits(kits);
            SetCurentChoose(new_choose, true);
        }
        if (gl3d is GLDrawObj3DHouseKit)
        {
            var kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                var kit = choose[i] as GLDrawObj3DHouseKit;
                if (kit == null || kit.mng == null)
                {
                    continue;
                }
                // For a kit wrapper, the kit found by FindMngByParents from the kit's NewMngBase
                // owner becomes the target. When none is found, the kit itself is kept, so the
                // selection can map back onto itself. A kit with no NewMngBase owner is skipped.
                var mngbase = kit.mng.GetBelong<NewMngBase>();
                if(mngbase == null)
                {
                    continue;
                }
                var setkit = mngbase.FindMngByParents<NewPlaneMeshKit>();
                if(setkit == null)
                {
                    setkit = kit.mng;
                }
                if (setkit == null)
                {
                    continue;
                }
                if (kits.Contains(setkit) == false)
                {
                    kits.Add(setkit);
                }
            }
            new_choose = FindDrawObj3DKits(kits);
            SetCurentChoose(new_choose, true);
        }
    }
    protected override void FunActionCmd_TiQu(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_TiQu(curent_choose);
    }
    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_TongKuan(curent_choose);
    }
    protected override void FunActionCmd_FillUV(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_FillUV(curent_choose);
    }
    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_UnFillUV(curent_choose);
    }
    /// <summary>
    /// Expands a selection to its sibling group. It returns null for an empty input, or when the
    /// first entry is none of the three wrapper types. The first entry's type picks the rule, and
    /// entries of other types are ignored. The result lists the selected items first, in their own
    /// order, followed by the siblings that were added, with no item appearing twice.
    /// </summary>
    List<GLDrawObj3D> FunActionCmd_AllChoose(List<GLDrawObj3D> choose)
    {
        List<GLDrawObj3D> new_choose = null;
        if (choose == null || choose.Count == 0)
        {
            return new_choose;
        }
        GLDrawObj3D gl3d = choose[0];
        if (gl3d is GLDrawObj3DHouseMesh)
        {
            List<NewCustomMesh> ms = new List<NewCustomMesh>();
            for (int i = 0; i < choose.Count; i++)
            {
                var m = choose[i] as GLDrawObj3DHouseMesh;
                if (m == null || m.mesh == null)
                {
                    continue;
                }
                ms.Add(m.mesh);
            }
            // Selected meshes come first, then their FindBortherMesh siblings. Siblings that are
            // null or already selected are removed before mapping, so the two parts never overlap.
            // Example: selecting A, whose siblings are B and C, gives [A] followed by [B, C].
            new_choose = FindDrawObj3DMesh(ms);
            List<NewCustomMesh> childs = new List<NewCustomMesh>();
            for (int i = 0; i < choose.Count; i++)
            {
                var m = choose[i] as GLDrawObj3DHouseMesh;
                if (m == null || m.mesh == null)
                {
                    continue;
                }
                // Two selected meshes can share siblings, so this list may hold duplicates.
                // FindDrawObj3DMesh still yields each wrapper only once.
                childs.AddRange(m.mesh.FindBortherMesh());
            }
            for (int i = 0; i < childs.Count; i++)
            {
                // RemoveAt followed by i-- re-examines the element that slid into slot i, so
                // adjacent entries that both need removing are each caught.
                if (childs[i] == null || ms.Contains(childs[i]))
                {
                    childs.RemoveAt(i);
                    i--;
                }
            }
            new_choose.AddRange(FindDrawObj3DMesh(childs));
            ms.Clear();
            childs.Clear();
            ms = null;
            childs = null;
        }
        else if (gl3d is GLDrawObj3DHouseKit)
        {
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                var kit = choose[i] as GLDrawObj3DHouseKit;
                if (kit == null || kit.mng == null)
                {
                    continue;
                }
                kits.Add(kit.mng);
            }
            new_choose = FindDrawObj3DKits(kits);
            List<NewPlaneMeshKit> others = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                var kit = choose[i] as GLDrawObj3DHouseKit;
                if (kit == null || kit.mng == null)
                {
                    continue;
                }
                // Each selected kit contributes its FindBortherKit siblings, de-duplicated as they
                // are gathered.
                var bros = kit.mng.FindBortherKit();
                if (bros != null)
                {
                    for (int b = 0; b < bros.Count; b++)
                    {
                        var bro = bros[b];
                        if (bro == null)
                        {
                            continue;
                        }
                        if (others.Contains(bro) == false)
                        {
                            others.Add(bro);
                        }
                    }
                }
                // A kit that is one of the manager's top-level mngs widens the set to every
                // top-level mng. A nested kit instead adds every sub-kit of the kit it belongs to,
                // if it has one.
                if (controlmng != null && controlmng.mngs != null && controlmng.mngs.Contains(kit.mng))
                {
                    for (int f = 0; f < controlmng.mngs.Count; f++)
                    {
                        var oo = controlmng.mngs[f];
                        if (oo == null)
                        {
                            continue;
                        }
                        if (others.Contains(oo) == false)
                        {
                            others.Add(oo);
                        }
                    }
                }
                else
                {
                    var belong = kit.mng.GetBelong<NewPlaneMeshKit>();
                    if(belong != null)
                    {
                        var cs = belong.GetSubKit();
                        if (cs != null)
                        {
                            for (int f = 0; f < cs.Count; f++)
                            {
                                var c = cs[f];
                                if (c == null)
                                {
                                    continue;
                                }
                                if (others.Contains(c) == false)
                                {
                                    others.Add(c);
                                }
                            }
                        }
                    }
                    
                }
            }
            for (int i = 0; i < others.Count; i++)
            {
                if (others[i] == null || kits.Contains(others[i]))
                {
                    others.RemoveAt(i);
                    i--;
                }
            }
            // Selected kits have already been removed from others, so the appended siblings never
            // repeat the leading part of new_choose.
            new_choose.AddRange(FindDrawObj3DKits(others));
            kits.Clear();
            others.Clear();
            kits = null;
            others = null;
        }
        else if (gl3d is GLDrawObj3DHouseHQB)
        {
            // For HQBs, the group is built through meshes. First come each selected HQB's belong
            // mesh and that mesh's siblings. Then come the selected HQBs' own models plus every
            // CMeshModel key from those meshes' GetModelsDic. Because the selected models enter mm
            // first, they lead the result.
            List<NewCustomMesh> ms = new List<NewCustomMesh>();
            List<CMeshModel> mm = new List<CMeshModel>();
            for (int i = 0; i < choose.Count; i++)
            {
                var hqb = choose[i] as GLDrawObj3DHouseHQB;
                if (hqb == null || hqb.belong == null)
                {
                    continue;
                }
                ms.Add(hqb.belong);
                // A null model may be added here. It matches nothing, because FindDrawObj3DHQB
                // skips wrappers whose model is null.
                mm.Add(hqb.GetCMeshModel());
                var bms = hqb.belong.FindBortherMesh();
                if(bms != null)
                {
                    for (int j = 0; j < bms.Count; j++)
                    {
                        var bm = bms[j];
                        if (bm == null)
                        {
                            continue;
                        }
                        if (ms.Contains(bm) == false)
                        {
                            ms.Add(bm);
                        }
                    }
                }
            }
            // Only entries that are NewCustomPlaneMesh can contribute models; other sibling mesh
            // types are skipped.
            for (int i = 0; i < ms.Count; i++)
            {
                var m = ms[i] as NewCustomPlaneMesh;
                if (m == null)
                {
                    continue;
                }
                var g = m.GetModelsDic();
                if (g != null)
                {
                    foreach (var v in g)
                    {
                        var mm1 = v.Key;
                        if (mm1 != null)
                        {
                            if (mm.Contains(mm1) == false)
                            {
                                mm.Add(mm1);
                            }
                        }
                    }
                }
            }
            new_choose = FindDrawObj3DHQB(mm);
            ms.Clear();
            mm.Clear();
            ms = null;
            mm = null;
        }
        return new_choose;
    }
    /// <summary>
    /// Replaces the selection with its full sibling group; with no selection it does nothing.
    /// </summary>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        var new_choose = FunActionCmd_AllChoose(curent_choose);
        SetCurentChoose(new_choose, true);
    }
    /// <summary>
    /// Selects the sibling group minus everything that is currently selected. Example: a selection
    /// of [A] with a group of [A, B, C] becomes [B, C].
    /// </summary>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        var new_choose = FunActionCmd_AllChoose(curent_choose);
        for (int i = 0; i < new_choose.Count; i++)
        {
            var n = new_choose[i];
            if (n != null && curent_choose.Contains(n))
            {
                new_choose.RemoveAt(i);
                i--;
            }
        }
        SetCurentChoose(new_choose, true);
    }
    protected override void FunActionCmd_LieFill(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_LieFill(curent_choose);
    }
    protected override void FunActionCmd_HangFill(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_HangFill(curent_choose);
    }
    protected override void FunActionCmd_Union(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_Union(curent_choose);
    }
    protected override void FunActionCmd_Split(List<object> pars)
    {
        // Once the split finishes, the callback passes null to AddCurentChoose, the same call that
        // Cancel makes.
        if (controlmng != null) controlmng.FunActionCmd_Split(curent_choose, () => { AddCurentChoose(null); });
    }
    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_JunFenH(curent_choose);
    }
    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_JunFenV(curent_choose);
    }
    protected override void FunActionCmd_Delete(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_Delete(curent_choose);
    }
    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        if (controlmng != null) controlmng.FunActionCmd_Rotate(curent_choose);
    }
    protected override void FunActionCmd_Copy(List<object> pars)
    {
        // This control does nothing with the copy result in the callback.
        if (controlmng != null) controlmng.FunActionCmd_Copy(curent_choose, (copy) => { });
    }
    protected override void FunActionCmd_Quality(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Set(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Render(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_DiTu(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Editor(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Group(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_TeXie(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Record(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_Animation(List<object> pars)
    {
        
    }
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {
        
    }
    #region 模型UV调整
    /// <summary>
    /// UV rotation: a click applies to the current selection, while a drag-end applies at the
    /// screen position v where the drag ended. The base handler runs first in each case.
    /// </summary>
    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();

        if (controlmng != null) controlmng.MngRotateMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);

        if (controlmng != null) controlmng.MngRotateMeshUV(v);
    }
    /// <summary>
    /// UV zoom follows the same split as rotation: a click uses the selection and a drag-end uses
    /// the drop position.
    /// </summary>
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();

        if (controlmng != null) controlmng.MngZoomMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);

        if (controlmng != null) controlmng.MngZoomMeshUV(v);
    }
    #endregion
    #region 组件
    /// <summary>
    /// Applies a clicked catalogue component to the current selection. 纹理 and 拼砖 share
    /// ApplyComponentTexture, with the flag true only for 拼砖. Classify types not listed here are
    /// ignored.
    /// </summary>
    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);

        switch (arg2)
        {
            case ClassifyType.纹理:
            case ClassifyType.拼砖:
                controlmng.ApplyComponentTexture(curent_choose, arg1, arg2 == ClassifyType.拼砖);
                break;
            case ClassifyType.模型:
                controlmng.ApplyComponentModel(curent_choose, arg1);
                break;
            case ClassifyType.材质:
                controlmng.ApplyComponentMaterial(curent_choose, arg1);
                break;
            case ClassifyType.造型:
                {
                    // When the manager reports affected planes, the matching kit wrappers become
                    // the new selection. A null or empty report leaves the selection as it was.
                    controlmng.ApplyComponentZaoXing(curent_choose, arg1, (choose) => {
                        if (choose != null && choose.Count > 0)
                        {
                            var m = FindDrawObj3DKits(choose);
                            SetCurentChoose(m, true);
                        }
                    });
                }
                break;
            case ClassifyType.线条_平线:
                {
                    controlmng.ApplyComponentProfilePX(curent_choose, arg1);
                }
                break;
            case ClassifyType.线条_阴角线:
                {
                    controlmng.ApplyComponentProfileJX(curent_choose, arg1);
                }
                break;
            case ClassifyType.拼砖模板:
                {
                    controlmng.ApplyComponentJigsaw(curent_choose, arg1);
                }
                break;
        }
    }
    /// <summary>
    /// Drag-and-drop version of the click handler. The dispatch is the same, but each Apply call
    /// targets the screen point arg3 where the drag ended instead of the current selection.
    /// </summary>
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);

        switch (arg2)
        {
            case ClassifyType.纹理:
            case ClassifyType.拼砖:
                controlmng.ApplyComponentTexture(arg3, arg1, arg2 == ClassifyType.拼砖);
                break;
            case ClassifyType.模型:
                controlmng.ApplyComponentModel(arg3, arg1);
                break;
            case ClassifyType.材质:
                controlmng.ApplyComponentMaterial(arg3, arg1);
                break;
            case ClassifyType.造型:
                {
                    controlmng.ApplyComponentZaoXing(arg3, arg1, (choose) => {
                        if (choose != null && choose.Count > 0)
                        {
                            var m = FindDrawObj3DKits(choose);
                            SetCurentChoose(m, true);
                        }
                    });
                }
                break;
            case ClassifyType.线条_平线:
                {
                    controlmng.ApplyComponentProfilePX(arg3, arg1);
                }
                break;
            case ClassifyType.线条_阴角线:
                {
                    controlmng.ApplyComponentProfileJX(arg3, arg1);
                }
                break;
            case ClassifyType.拼砖模板:
                {
                    controlmng.ApplyComponentJigsaw(arg3, arg1);
                }
                break;
        }
    }
    #endregion
    /// <summary>
    /// The icon cycles view modes: either full-screen mode returns to free, and free enters
    /// fill_screen. In ctrl_camera nothing changes.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if (drawstate == Custom3DState.fill_screen || drawstate == Custom3DState.fill_screen_ui)
        {
            SetState(Custom3DState.free);
        }
        else if(drawstate == Custom3DState.free)
        {
            SetState(Custom3DState.fill_screen);
        }
    }
    #endregion
    #region draw show
    
    /// <summary>
    /// Capture hooks passed to ChutuScreenShot. They only delegate to the TakeCameraOnSaveBefore
    /// and TakeCameraOnSaveAfter pair.
    /// </summary>
    void TakeUIOnCaptureScreenBeforeChutu()
    {
        TakeCameraOnSaveBefore();
    }
    void TakeUIOnCaptureScreenAfterChuTu()
    {
        TakeCameraOnSaveAfter();
    }

    /// <summary>
    /// Produces the drawing output. If the manager, its mngs or its label is missing, it calls
    /// oncomplete at once and stops. Otherwise the manager takes a screenshot from camera23D, using
    /// hooks that move the camera to the default view and back. A loading view then opens, and
    /// DrawCADCustomPlaneView is opened and initialised with the texture, the screen size and the
    /// plane draw info. That view closes the loading view through its callback and receives
    /// oncomplete instead of it being called here.
    /// </summary>
    public override void FunActionChutu(Action oncomplete)
    {
        if (controlmng == null || controlmng.mngs == null || controlmng.label == null)
        {
            oncomplete?.Invoke();
            return;
        }
        var onbefore = new System.Action(() => {
            TakeUIOnCaptureScreenBeforeChutu();
        });
        var onafter = new System.Action(() => {
            TakeUIOnCaptureScreenAfterChuTu();
        });
        controlmng.ChutuScreenShot(camera23D, onbefore, onafter, (texture) => {
            UIMgr.Instance.Open("LoadingView", false);
            UIMgr.Instance.Open("DrawCADCustomPlaneView", false, (obj) => {
                var info = NewPlaneMeshKit.FindCustomPlaneDrawInfo(controlmng.mngs);
                obj.GetComponent<DrawCADCustomPlaneView>().Init(texture, new Vector2(Screen.width, Screen.height), info, () => {
                    UIMgr.Instance.Close("LoadingView");
                }, oncomplete);

            });
        });
    }
    #endregion
    #region top ui
    /// <summary>
    /// The toolbar checks share one pattern. If last already holds the action's key, they return;
    /// otherwise they add ToTopCtrlState(bool) for that action or add nothing. The empty overrides
    /// add nothing for their action.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {

    }
    /// <summary>
    /// In e_liulan mode the screenshot entry is withheld in both full-screen modes. Otherwise it is
    /// added as enabled in free or fill_screen_ui, and not added at all in ctrl_camera or
    /// fill_screen.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == Custom3DState.fill_screen || drawstate == Custom3DState.fill_screen_ui)
            {
                return;
            }
        }
        var type = EditorActionType.e_jietu;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            last.Add(type, ToTopCtrlState(true));
        }
        else if(drawstate == Custom3DState.fill_screen_ui)
        {
            last.Add(type, ToTopCtrlState(true));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    /// <summary>
    /// Undo is offered only in free mode, enabled according to CheckCanChexiao.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_chexiao;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }
    /// <summary>
    /// Redo is offered only in free mode, enabled according to CheckCanHuanyuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_huanyuan;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            last.Add(type, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }

    }
    /// <summary>
    /// With nothing selected, mirroring applies to the whole layout and is enabled when the manager
    /// is not clear and CheckIsSingeRect holds. With a selection, it is enabled only when the
    /// selection contains at least one kit wrapper. Outside free mode no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_mirror_x;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false && controlmng.CheckIsSingeRect()));
                return;
            }
            if (CheckChooseCanMirrorX())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }

        }
    }
    bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorXKit())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// FindChoose gathers the selected wrappers of the given type; a single kit wrapper anywhere in
    /// the selection is enough.
    /// </summary>
    bool CheckChooseCanMirrorXKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if(kits == null || kits.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same rules as mirror X, using the Y-direction checks on the manager.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_mirror_y;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false && controlmng.CheckIsSingeRect()));
                return;
            }
            if (CheckChooseCanMirrorY())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }
    }
    bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorYKit())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanMirrorYKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if (kits == null || kits.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Rotation follows the mirror rules: the whole-layout test when nothing is selected, and kit
    /// presence otherwise.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_rotate;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false && controlmng.CheckIsSingeRect()));
                return;
            }
            if (CheckChooseCanRotate())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }
    }
    bool CheckChooseCanRotate()
    {
        if (CheckChooseCanRotateKit())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanRotateKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if (kits == null || kits.Count == 0)
        {
            return false;
        }
        return true;
    }
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    /// <summary>
    /// Added, and enabled, only in free mode when CheckChooseCanTongKuan passes; otherwise no entry
    /// is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_tongkuan;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free && CheckChooseCanTongKuan())
        {
            last.Add(type, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanTongKuan()
    {
        if (CheckChooseCanTongKuanAre())
        {
            return true;
        }
        if (CheckChooseCanTongKuanKit())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Two or more selected mesh wrappers qualify, whatever their kit or shape.
    /// </summary>
    bool CheckChooseCanTongKuanAre()
    {
        var areas = FindChoose<GLDrawObj3DHouseMesh>();
        if (areas == null)
        {
            return false;
        }
        if (areas.Count >= 2)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Kit rule: at least two selected kits with a non-null mng are required, and the first one
    /// decides the test. If it passes CheckIsClearChild, the count alone is enough. If it passes
    /// CheckIsRect, CheckRemoveNoRect and CheckRemoveChildsKits prune the list and at least two
    /// kits must remain. Any other first kit rejects the selection.
    /// </summary>
    bool CheckChooseCanTongKuanKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if (kits == null || kits.Count <= 1)
        {
            return false;
        }
        var mngs = new List<NewPlaneMeshKit>();
        for (int i = 0; i < kits.Count; i++)
        {
            var kit = kits[i];
            if (kit == null || kit.mng == null)
            {
                continue;
            }
            mngs.Add(kit.mng);
        }
        if (mngs == null || mngs.Count <= 1)
        {
            return false;
        }
        var holder = mngs[0];
        if (holder == null)
        {
            return false;
        }
        if(holder.CheckIsClearChild())
        {
            return mngs.Count > 1;
        }
        else if (holder.CheckIsRect())
        {
            NewPlaneMeshKit.CheckRemoveNoRect(ref mngs);
            NewPlaneMeshKit.CheckRemoveChildsKits(ref mngs);
            if(mngs == null || mngs.Count <= 1)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// UV fill is offered when the first selected wrapper is a mesh wrapper; later entries are not
    /// checked.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_uvfill;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (CheckChooseCanFillUV())
            {
                last.Add(type, ToTopCtrlState(true));
            }
        }
    }
    bool CheckChooseCanFillUV()
    {
        if(curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if(curent_choose[0] is GLDrawObj3DHouseMesh)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// UV unfill uses exactly the same condition as fill, so the two entries appear together.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_un_uvfill;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (CheckChooseCanUnFillUV())
            {
                last.Add(type, ToTopCtrlState(true));
            }
        }
    }
    bool CheckChooseCanUnFillUV()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseMesh)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Select-all is offered when the first selected wrapper is a mesh, kit or HQB wrapper,
    /// matching the three branches of FunActionCmd_AllChoose.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_choose_all;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (CheckChooseCanChooseAll())
            {
                last.Add(type, ToTopCtrlState(true));
            }
        }
    }
    bool CheckChooseCanChooseAll()
    {
        if (CheckChooseCanChooseAllMesh())
        {
            return true;
        }
        if (CheckChooseCanChooseAllKit())
        {
            return true;
        }
        if (CheckChooseCanChooseAllHQB())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseAllMesh()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseMesh)
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseAllKit()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseKit)
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseAllHQB()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseHQB)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Select-other uses the same first-entry type test as select-all.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_choose_other;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (CheckChooseCanChooseOther())
            {
                last.Add(type, ToTopCtrlState(true));
            }
        }
    }

    bool CheckChooseCanChooseOther()
    {
        if (CheckChooseCanChooseOtherMesh())
        {
            return true;
        }
        if (CheckChooseCanChooseOtherKit())
        {
            return true;
        }
        if (CheckChooseCanChooseOtherHQB())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseOtherMesh()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseMesh)
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseOtherKit()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseKit)
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanChooseOtherHQB()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj3DHouseHQB)
        {
            return true;
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_union;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free && CheckChooseCanUnion() )
        {
            last.Add(type, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanUnion()
    {
        if(CheckChooseCanUnionArea())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Union needs at least two entries. Every non-null entry must be a NewCustomCutLinePlaneMesh
    /// whose GetKit returns the same kit. A single mesh of another kind, a missing kit or a second
    /// kit rejects the whole selection.
    /// </summary>
    bool CheckChooseCanUnionArea()
    {
        var areas = FindChoose<GLDrawObj3DHouseMesh>();
        if(areas == null)
        {
            return false;
        }
        NewPlaneMeshKit holder = null;
        for (int i = 0; i < areas.Count; i++)
        {
            if(areas[i] != null)
            {
                if ((areas[i].mesh is NewCustomCutLinePlaneMesh) == false)
                {
                    return false;
                }
                var underkit = areas[i].GetKit();
                if(underkit == null)
                {
                    return false;
                }
                if (holder == null)
                {
                    holder = underkit;
                }
                else if(holder != underkit)
                {
                    return false;
                }
            }
        }
        if (areas.Count >= 2)
        {
            return true;
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_split;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free && CheckChooseCanSplit())
        {
            last.Add(type, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanSplit()
    {
        if(CheckChooseCanSplitArea())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unlike union, split accepts a single mesh. Each non-null entry must be a NewCustomPlaneMesh
    /// whose template outline passes Check.CheckIsRect(outs, 4), whose rounded template size is
    /// within 2 of the first entry's, which is a cut-line mesh, and which shares the first entry's
    /// kit.
    /// </summary>
    bool CheckChooseCanSplitArea()
    {
        var areas = FindChoose<GLDrawObj3DHouseMesh>();
        if(areas == null || areas.Count == 0)
        {
            return false;
        }
        NewPlaneMeshKit holder = null;
        int width = 0;
        int height = 0;
        for (int i = 0; i < areas.Count; i++)
        {
            var area = areas[i];
            if(area == null)
            {
                continue;
            }
            var mesh = area.mesh as NewCustomPlaneMesh;
            if(mesh == null)
            {
                return false;
            }
            var outs = mesh.GetTemplateOuts2();
            if (outs == null)
            {
                return false;
            }
            if (Check.CheckIsRect(outs, 4) == false)
            {
                return false;
            }
            if (i == 0)
            {
                width = Mathf.RoundToInt(mesh.GetTemplateX());
                height = Mathf.RoundToInt(mesh.GetTemplateY());
            }
            else
            {
                int temp_w= Mathf.RoundToInt(mesh.GetTemplateX());
                int temp_h = Mathf.RoundToInt(mesh.GetTemplateY());
                // Tolerance after rounding: a first entry of 100 by 60 and a later 101.4 by 59.6,
                // which rounds to 101 by 60, differ by 1 and 0 and are accepted; 103 by 60 differs
                // by 3 and rejects the selection.
                if (Mathf.Abs(width - temp_w) > 2 || Mathf.Abs(height - temp_h) > 2)
                {
                    return false;
                }
            }
            if((mesh is NewCustomCutLinePlaneMesh) == false)
            {
                return false;
            }
            var con = area.GetKit();
            if(con == null)
            {
                return false;
            }
            if(holder == null)
            {
                holder = con;
            }
            else
            {
                if(holder != con)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// One handler serves both even-split directions. CheckChooseCanJunFen returning 1 adds
    /// e_junfen_shuiping, 2 adds e_junfen_chuizhi, and 0 adds nothing; only the chosen key is
    /// checked against last.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
        if (drawstate == Custom3DState.free)
        {
            int m = CheckChooseCanJunFen();
            if (m == 0)
            {
                return;
            }
            else if (m == 1)
            {
                var type = EditorActionType.e_junfen_shuiping;
                if (last.ContainsKey(type))
                {
                    return;
                }
                last.Add(type, ToTopCtrlState(true));
            }
            else if (m == 2)
            {
                var type = EditorActionType.e_junfen_chuizhi;
                if (last.ContainsKey(type))
                {
                    return;
                }
                last.Add(type, ToTopCtrlState(true));
            }
        }      
    }
    /// <summary>
    /// Returns 0, 1 or 2. It needs at least two selected entries with a mesh wrapper first. Every
    /// mesh entry must be a cut-line mesh with a rect outline and no child cut, otherwise the
    /// answer is 0. Meshes are grouped by kit, skipping any without one. A group counts only when
    /// it has two or more meshes and passes CheckHaveOneGroups. Any counting group that passes
    /// CheckIsRectEqualX or CheckIsRectEqualY sets the matching flag.
    /// </summary>
    int CheckChooseCanJunFen()
    {
        var choose = curent_choose;
        if(choose == null || choose.Count < 2)
        {
            return 0;
        }
        GLDrawObj3D gl3d = choose[0];
        if (gl3d is GLDrawObj3DHouseMesh == false)
        {
            return 0;
        }
        Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> v = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
        for (int i = 0; i < choose.Count; i++)
        {
            var my = choose[i] as GLDrawObj3DHouseMesh;
            if (my == null)
            {
                continue;
            }
            var m = my.mesh as NewCustomCutLinePlaneMesh;
            if(m == null)
            {
                return 0;
            }
            var outs = m.GetTemplateOuts2();
            if(outs == null)
            {
                return 0;
            }
            if (Check.CheckIsRect(outs, 4) == false)
            {
                return 0;
            }
            if (m.CheckNotHaveChildCut() == false)
            {
                return 0;
            }
            var kit = my.GetKit();
            if (kit == null)
            {
                continue;
            }
            if(v.ContainsKey(kit))
            {
                v[kit].Add(m);
            }
            else
            {
                v.Add(kit, new List<NewCustomCutLinePlaneMesh>() { m });
            }           
        }
        if(v.Count == 0)
        {
            return 0;
        }
        bool b_can_equal_x = false;
        bool b_can_equal_y = false;
        foreach (var iv in v)
        {
            var sk = iv.Key;
            var ss = iv.Value;
            // A kit with only one selected mesh is ignored rather than rejected, so other groups
            // can still enable the action.
            if (sk == null || ss == null || ss.Count < 2)
            {
                continue;
            }
            if (sk.CheckHaveOneGroups(ss) == false)
            {
                continue;
            }
            if (b_can_equal_x == false)
            {
                if (controlmng.CheckIsRectEqualX(ss))
                {
                    b_can_equal_x = true;
                }
            }
            if (b_can_equal_y == false)
            {
                if (controlmng.CheckIsRectEqualY(ss))
                {
                    b_can_equal_y = true;
                }
            }
        }
        // Exactly one flag must be set: only Y gives 1 and only X gives 2. Neither or both give 0,
        // so an ambiguous selection offers no even split.
        if (b_can_equal_x == false && b_can_equal_y == false)
        {
            return 0;
        }
        else if (b_can_equal_x && b_can_equal_y)
        {
            return 0;
        }
        else if (b_can_equal_y)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    /// <summary>
    /// Delete is added, as enabled, when the area, HQB or kit rule passes; otherwise no entry is
    /// added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_delete;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (CheckChooseCanDelete() == false)
            {
                return;
            }
            last.Add(type, ToTopCtrlState(true));
        }
    }
    bool CheckChooseCanDelete()
    {
        if (CheckChooseCanDeleteArea())
        {
            return true;
        }
        if (CheckChooseCanDeleteHQB())
        {
            return true;
        }
        if (CheckChooseCanDeleteKit())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Area rule: a NewCustomPlaneMesh that has a business model, or that is not a
    /// NewCustomRootPlaneMesh, qualifies at once. An entry that is not a NewCustomPlaneMesh rejects
    /// at once. A root mesh without a business model moves the check on to the next entry.
    /// </summary>
    bool CheckChooseCanDeleteArea()
    {
        var areas = FindChoose<GLDrawObj3DHouseMesh>();
        if(areas == null || areas.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < areas.Count; i++)
        {
            var area = areas[i];
            if(area == null)
            {
                continue;
            }
            var mesh = area.mesh as NewCustomPlaneMesh;
            if(mesh == null)
            {
                return false;
            }
            if(mesh.CheckHaveBusinessModel())
            {
                return true;
            }
            else
            {
                if ((mesh is NewCustomRootPlaneMesh) == false)
                {
                    return true;
                }
            }
        }
        return false;
    }
    bool CheckChooseCanDeleteHQB()
    {
        var hqbs = FindChoose<GLDrawObj3DHouseHQB>();
        if(hqbs == null || hqbs.Count ==0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A kit qualifies when CheckHaveBelongKit is true for any selected kit wrapper; the Belong
    /// check uses the same test.
    /// </summary>
    bool CheckChooseCanDeleteKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if (kits == null || kits.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < kits.Count; i++)
        {
            var kit = kits[i];
            if (kit != null && kit.CheckHaveBelongKit())
            {
                return true;
            }
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {

    }
    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    /// <summary>
    /// With nothing selected, clearing applies to the whole layout and is enabled when the manager
    /// is not already clear. With a selection, it follows CheckChooseCanClear. Outside free mode
    /// nothing is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_clear;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, ToTopCtrlState(controlmng.CheckIsClear() == false));
                return;
            }
            if (CheckChooseCanClear())
            {
                last.Add(type, ToTopCtrlState(true));
            }
            else
            {
                last.Add(type, ToTopCtrlState(false));
            }
        }

    }
    bool CheckChooseCanClear()
    {
        if (CheckChooseCanClearKit())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Collects owning kits according to the first entry's type: a mesh's GetKit, an HQB's belong
    /// mesh through FindBelongPlaneMeshKitByParents(true), or a kit's own mng. Duplicates are
    /// skipped, and CheckRemoveChildsKits then prunes the list. It is enabled when any remaining
    /// kit is not clear; an empty list disables it.
    /// </summary>
    bool CheckChooseCanClearKit()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        var choose = curent_choose;
        var gl3d = choose[0];
        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        if (gl3d is GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                var m = choose[i] as GLDrawObj3DHouseMesh;
                if (m == null || m.mesh == null)
                {
                    continue;
                }
                var kit = m.GetKit();
                if (kit == null)
                {
                    continue;
                }
                if (kits.Contains(kit) == false)
                {
                    kits.Add(kit);
                }
            }
        }
        else if (gl3d is GLDrawObj3DHouseHQB)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                var hqb = choose[i] as GLDrawObj3DHouseHQB;
                if (hqb == null || hqb.belong == null)
                {
                    continue;
                }
                var kit = hqb.belong.FindBelongPlaneMeshKitByParents(true);
                if (kit == null)
                {
                    continue;
                }
                if (kits.Contains(kit) == false)
                {
                    kits.Add(kit);
                }
            }
        }
        else if (gl3d is GLDrawObj3DHouseKit)
        {
            for (int i = 0; i < choose.Count; i++)
            {
                var kit = choose[i] as GLDrawObj3DHouseKit;
                if (kit == null)
                {
                    continue;
                }
                var ck = kit.mng;
                if(ck == null)
                {
                    continue;
                }
                if (kits.Contains(ck) == false)
                {
                    kits.Add(ck);
                }
            }
        }
        NewPlaneMeshKit.CheckRemoveChildsKits(ref kits);
        if (kits.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < kits.Count; i++)
        {
            if (kits[i] == null)
            {
                continue;
            }
            if (kits[i].CheckIsClear() == false)
            {
                return true;
            }
        }
        return false;       
    }
    /// <summary>
    /// Cancel is offered, enabled, in free mode whenever something is selected.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_cancel;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            last.Add(type, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Belong is considered only when the first entry is one of the three wrapper types. The
    /// enabled state comes from CheckChooseCanBelong, which tests all selected wrappers of each
    /// type, not just the first.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Belong(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_belong;
        if (last.ContainsKey(type))
        {
            return;
        }
        if (drawstate == Custom3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            var v = curent_choose[0];
            if (v is GLDrawObj3DHouseHQB || v is GLDrawObj3DHouseMesh || v is GLDrawObj3DHouseKit)
            {
                last.Add(type, ToTopCtrlState(CheckChooseCanBelong()));
            }
        }
    }
    bool CheckChooseCanBelong()
    {
        if(CheckChooseCanBelongHQB())
        {
            return true;
        }
        if (CheckChooseCanBelongMesh())
        {
            return true;
        }
        if (CheckChooseCanBelongKit())
        {
            return true;
        }
        return false;
    }
    bool CheckChooseCanBelongHQB()
    {
        var kits = FindChoose<GLDrawObj3DHouseHQB>();
        if (kits == null || kits.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A mesh qualifies when FindMngByParents finds some NewPlaneMeshKit among its parents.
    /// </summary>
    bool CheckChooseCanBelongMesh()
    {
        var meshs = FindChoose<GLDrawObj3DHouseMesh>();
        if (meshs == null || meshs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < meshs.Count; i++)
        {
            var mesh = meshs[i];
            if (mesh != null)
            {
                var m = mesh.mesh;
                if (m != null && m.FindMngByParents<NewPlaneMeshKit>() != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
    bool CheckChooseCanBelongKit()
    {
        var kits = FindChoose<GLDrawObj3DHouseKit>();
        if (kits == null || kits.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < kits.Count; i++)
        {
            var kit = kits[i];
            if (kit != null && kit.CheckHaveBelongKit())
            {
                return true;
            }
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {
        
    }
    #endregion
    #region left ui
    /// <summary>
    /// Every panel check hides its panel while CheckTwoTouch is true.
    /// </summary>
    public override bool CheckShowUI_Left()
    {
        if(CheckTwoTouch())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The UV rotate and zoom groups show only in free mode, so they are hidden during camera drags
    /// and in full-screen modes.
    /// </summary>
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != Custom3DState.free)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != Custom3DState.free)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region right ui
    /// <summary>
    /// The right panel is hidden in both full-screen modes and in ctrl_camera, so it disappears
    /// while a touch or left drag has switched the mode to ctrl_camera.
    /// </summary>
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == Custom3DState.fill_screen 
            || drawstate == Custom3DState.fill_screen_ui
            || drawstate == Custom3DState.ctrl_camera)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == Custom3DState.free)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The catalogue list depends only on tab_type, not on drawstate; it shows for the zaoxing and
    /// jigsaw plane tabs.
    /// </summary>
    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (tab_type == EditorTabType.e_plane_zaoxing || tab_type == EditorTabType.e_plane_jigsaw)
        {
            return true;
        }
        return false;
    }
    public override bool CheckShowUI_Right_StateListGroup()
    {
        CheckTwoTouch();
        return false;
    }
    /// <summary>
    /// show_ts is set to null, so this control lists no submit buttons.
    /// </summary>
    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        show_ts = null;
        CheckTwoTouch();
    }
    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (drawstate == Custom3DState.free)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == Custom3DState.free)
        {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Selection highlighting is drawn only when this control is the manager's current control, the
    /// manager is in the ui state, and the view is in neither full-screen mode.
    /// </summary>
    public override bool CheckCanDrawChoose()
    {
        if (controlmng == null)
        {
            return false;
        }
        if (controlmng.curent_control != this)
        {
            return false;
        }
        if (controlmng.state != EditorState.ui)
        {
            return false;
        }
        if (drawstate == Custom3DState.fill_screen_ui || drawstate == Custom3DState.fill_screen)
        {
            return false;
        }
        return true;
    }    
    /// <summary>
    /// Saves camera23D's pose in old_pos and old_eulerAngles, then moves the camera to the default
    /// view for capture. The offset from target_center_m is added back to it, so the position
    /// equals default_camera_info.camera_pos: a centre of (1,0,2) and a default of (1,5,2) give an
    /// offset of (0,5,0) and a position of (1,5,2). Setting forward last overrides the zeroed
    /// angles.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        old_pos = camera23D.transform.position;
        old_eulerAngles = camera23D.transform.eulerAngles;
        var v = default_camera_info.camera_pos.ToVector3() - controlmng.target_center_m;
        camera23D.transform.position = controlmng.target_center_m + v;
        camera23D.transform.eulerAngles = Vector3.zero;
        camera23D.transform.forward = default_camera_info.camera_dir.ToVector3();
    }
    /// <summary>
    /// Restores the pose saved by TakeCameraOnSaveBefore and must follow that call. The fields hold
    /// only one snapshot, so a second Before call without an After in between would overwrite it.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }
    /// <summary>
    /// The single saved camera pose shared by the before and after capture pair.
    /// </summary>
    Vector3 old_pos = Vector3.zero;
    Vector3 old_eulerAngles = Vector3.zero;
}
