/*
 * Drives a cabinet design overlay: it groups active top-level 外框 models into footprint-connected
 * clusters, draws dimension markings through sizeMarkingCtl, and runs a three-plane move-and-zoom
 * gizmo (V for x/y, H for x/z, Z for z/y) over one ModelGroupCtl. Awake caches the canvas groups;
 * Init must then instantiate the prefabs and forward gizmo input to the active viewer's camera;
 * Close undoes both. SetColumnArks, also run by SetSizeMark, fills the cluster data that
 * GetFCLPageForArk and the averaging and neighbour checks read. While the gizmo is open, Update
 * follows the main camera and swaps the shown face when the facing side changes.
 */
using System;
using System.Collections.Generic;
using DrawCAD;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene-level controller for the design overlay, reached through the static Instance. Besides the
/// marking and gizmo work it offers split, merge, join and even-spacing operations on panels and
/// cabinets, which it delegates to FCLComm for the actual resizing and copying.
/// </summary>
public class UIDesignCtl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened component is the one every caller reaches
    /// through this field.
    /// </summary>
    public static UIDesignCtl Instance;
    /// <summary>
    /// The gizmo and scheme root. Init creates it from a prefab and Close destroys it and sets it
    /// to null, which is why most methods test it for null before touching the mazControl members.
    /// </summary>
    public UIDesignScheme activateScheme;
    /* 尺寸标注 */
    public SizeMarkingCtl sizeMarkingCtl;
    /* UI面板 */
    public UIDesignSchemePanel uiSchemePanel;
    /// <summary>
    /// Backing field for uibendCtl; it stays null until the getter first runs or a caller assigns
    /// it.
    /// </summary>
    private UIBendCtl _uibendCtl = null;
    /// <summary>
    /// The getter loads and instantiates the UIDesign/UIBendCtl prefab under canvas on the first
    /// read while the backing field is null, so any read, including a null test, can create the
    /// object.
    /// </summary>
    public UIBendCtl uibendCtl
    {
        get
        {
            if (_uibendCtl == null)
            {
                _uibendCtl = (Instantiate(Resources.Load("UIDesign/UIBendCtl"), canvas.transform) as GameObject).GetComponent<UIBendCtl>();
            }
            return _uibendCtl;
        }
        set
        {
            _uibendCtl = value;
        }
    }
    /// <summary>
    /// Hosts the design panel, the scheme and the bend control created by Init and the uibendCtl
    /// getter.
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// Hosts only the size-marking root, so markings can be hidden by alpha without touching the
    /// gizmo canvas.
    /// </summary>
    public Canvas markCanvas;
    /// <summary>
    /// Cached in Awake from canvas; SetCanvasGroupActivate drives its alpha and raycast blocking.
    /// </summary>
    [HideInInspector]
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Cached in Awake from markCanvas; SetMarkCanvasShow changes only its alpha.
    /// </summary>
    [HideInInspector]
    private CanvasGroup markGroup;
    /* 外部解锁方法*/
    public Action UnClick_Act;
    /// <summary>
    /// Created by Init as a bare GameObject when none is assigned, and destroyed in Close.
    /// </summary>
    [HideInInspector]
    public Transform originPoint;
    /* 列柜数据和拆分列柜的数据 */
    public Dictionary<int, FullFCL> dicArk = new Dictionary<int, FullFCL>();
    /// <summary>
    /// The 外框 models found under the Root node by SetColumnArks, including inactive ones;
    /// RefreshDicArk filters out the inactive ones before clustering.
    /// </summary>
    public List<ModelGroupCtl> columnArks = new List<ModelGroupCtl>();
    /* 尺寸标注数据 */
    private bool isShowSizeMark = false;
    /// <summary>
    /// The model the gizmo currently edits, set by SetMoveAndZoomCtl and read by Update; null means
    /// Update does nothing.
    /// </summary>
    private ModelGroupCtl target;
    /// <summary>
    /// Last camera position Update acted on. It starts null so the first qualifying frame always
    /// evaluates the facing side.
    /// </summary>
    private Vector3? cameraPos;
    /// <summary>
    /// Within this class posV, posH and posZ are only ever assigned Vector3.zero, when
    /// SetMoveAndZoomCtl receives the matching callback; their null or non-null state steers
    /// SetActivateMoveAndZoom and the zero value offsets the control placement in MoveAndZoomCtl.
    /// </summary>
    private Vector3? posV;
    private Vector3? posH;
    private Vector3? posZ;
    /// <summary>
    /// none marks a closed gizmo; SetMoveAndZoomCtl(false) resets it and Update skips all work
    /// while it holds.
    /// </summary>
    private MoveAndZoomDirection currentDir = MoveAndZoomDirection.none;
    /// <summary>
    /// True when either the scheme or the marking controller exists; Init creates both and Close
    /// destroys both, so in normal use this reports whether Init has run without a later Close.
    /// </summary>
    public bool Exist3DUI
    {
        get
        {
            if (activateScheme == null && sizeMarkingCtl == null)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Runs before Init. The final SetMoveAndZoomCtl(false) clears target, and if activateScheme
    /// has not been assigned yet the call returns right after that, leaving gizmo state untouched.
    /// </summary>
    void Awake()
    {
        Instance = this;
        canvasGroup = canvas.GetComponent<CanvasGroup>();
        markGroup = markCanvas.GetComponent<CanvasGroup>();
        SetMoveAndZoomCtl(false);
    }
    /// <summary>
    /// Only alpha changes, so a hidden marking canvas keeps whatever raycast and interaction
    /// settings its CanvasGroup already has.
    /// </summary>
    public void SetMarkCanvasShow(bool show)
    {
        if (show)
        {
            markGroup.alpha = 1;
        }
        else
        {
            markGroup.alpha = 0;
        }
    }
    /// <summary>
    /// Raycast blocking follows visibility so an invisible canvas does not swallow clicks meant for
    /// the 3D view.
    /// </summary>
    public void SetCanvasGroupActivate(bool activate)
    {
        canvasGroup.blocksRaycasts = activate;
        if (activate)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Rebuilds columnArks and then the cluster dictionary. If no child named after
    /// ComponentType.Root exists under the active viewer's model parent, columnArks ends empty but
    /// dicArk is not rebuilt and keeps its previous clusters.
    /// </summary>
    public void SetColumnArks()
    {
        Debug.Log("设置列柜数据");
        columnArks.Clear();
        // The lookup is by child name, so the root model object must be named exactly as the Root
        // enum member prints.
        Transform thisTF = ModelViewer.ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());

        if (thisTF != null)
        {
            // Collects the 外框 descendants of the root group; the boolean flags are passed through
            // to ModelGroupCtl unchanged.
            List<ModelGroupCtl> MGCList = thisTF.GetComponent<ModelGroupCtl>().GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false);

            if (MGCList.Count > 0)
            {
                columnArks.AddRange(MGCList);
            }
            // Runs only when the root was found, so clustering always uses the list gathered just
            // above.
            RefreshDicArk();
        }
    }
    /// <summary>
    /// 获取列柜对于的FCLPage数据
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public FCLPage GetFCLPageForArk(ModelGroupCtl target)
    {
        // Two-level search: first the cluster whose mgcs contain target, then the page inside that
        // cluster that lists it. Returns the first page found, or null when dicArk is empty
        // (SetColumnArks never ran) or target was not an active 外框 at the last refresh.
        foreach (var group in dicArk)
        {
            if (group.Value.mgcs.Contains(target))
            {
                foreach (var FCLPagegroup in group.Value.dicMgc)
                {
                    if (FCLPagegroup.Value.mgcs.Contains(target))
                    {
                        return FCLPagegroup.Value;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 把当前场景标记为FCL的列柜拆分为FCLPage
    /// </summary>
    private void RefreshDicArk()
    {
        // Clusters only active cabinets: inactive ones are dropped here so hidden models never
        // join or bridge a cluster.
        Debug.Log("刷新列柜数据");
        dicArk.Clear();

        if (columnArks.Count > 0)
        {
            // A separate list is built because DetachArk removes entries as it assigns them, and
            // columnArks must stay intact for later refreshes.
            List<ModelGroupCtl> temps = new List<ModelGroupCtl>();
            foreach (ModelGroupCtl item in columnArks)
            {
                if (item.gameObject.activeSelf)
                {
                    temps.Add(item);
                }
            }
            DetachArk(temps);
        }
    }

    /// <summary>
    /// Greedy clustering: seed a cluster with the first remaining cabinet, keep absorbing any
    /// cabinet whose plan footprint relates to the cluster's current bounds, and start a new
    /// cluster when none does. Empty or null input leaves dicArk empty. Example: with A, B, C where
    /// only B touches A and only C touches B, A seeds, B joins on the first pass, C joins on the
    /// retry, giving one cluster.
    /// </summary>
    private void DetachArk(List<ModelGroupCtl> mgcArks)
    {
        if (mgcArks == null || mgcArks.Count == 0)
        {
            return;
        }
        // Each outer pass produces exactly one FullFCL and consumes at least its seed, so the loop
        // ends once the list is empty.
        while (mgcArks.Count > 0)
        {
            FullFCL fullFCL = new FullFCL();
            fullFCL.AddMGC(mgcArks[0]);
            // The seed is removed before absorption starts so it is never tested against its own
            // cluster.
            mgcArks.Remove(mgcArks[0]);

            while (DetachArk(mgcArks, fullFCL)) ;
            // Keying by the current count numbers clusters consecutively in creation order.
            dicArk.Add(dicArk.Count, fullFCL);
        }
    }
    /// <summary>
    /// 尝试添加一个柜体到fullFCL中
    /// </summary>
    /// <param name="mgcArks">所有未分配的柜体们</param>
    /// <param name="fullFCL">大FCL</param>
    /// <returns></returns>
    private bool DetachArk(List<ModelGroupCtl> mgcArks, FullFCL fullFCL)
    {
        // Tries to add one cabinet to fullFCL and reports whether it did; the caller loops until
        // false, so after every addition the whole remaining list is retested against the cluster
        // as updated by AddMGC.
        if (mgcArks == null || mgcArks.Count == 0)
        {
            return false;
        }
        // Iterates from the end; because the method returns right after a removal, index shifting
        // from Remove never affects the loop.
        for (int i = mgcArks.Count - 1; i >= 0; i--)
        {
            // Null entries are skipped here and stay in the list.
            if (mgcArks[i] == null)
            {
                continue;
            }
            // GetMinAndMaxPoint yields [min, max]; scaling by 1000 brings them to the millimetre
            // scale of fullFCL's min and max points, and only x and z are compared, so the test
            // works on plan footprints and ignores height. FCLComm.MaxBoardThickness and 1f go in
            // as the tolerance arguments.
            List<Vector3> mm = mgcArks[i].GetMinAndMaxPoint(false, true);
            /*二维包围盒*/
            int relation = FCLComm.GetTwoRectangleRelation(new Vector2(fullFCL.minPoint.Value.x, fullFCL.minPoint.Value.z), new Vector2(fullFCL.maxPoint.Value.x, fullFCL.maxPoint.Value.z)
                , new Vector2(mm[0].x * 1000, mm[0].z * 1000), new Vector2(mm[1].x * 1000, mm[1].z * 1000), FCLComm.MaxBoardThickness, 1f);

            // Any positive relation code from FCLComm counts as adjacency; only zero keeps the
            // cabinet out.
            if (relation > 0)
            {
                fullFCL.AddMGC(mgcArks[i]);
                mgcArks.Remove(mgcArks[i]);

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 清除掉尺寸标注
    /// </summary>
    public void ClearSizeMarking()
    {
        // Requires Init to have created sizeMarkingCtl; both SetSizeMark variants call this first
        // so each refresh replaces the previous markings instead of stacking on them.
        sizeMarkingCtl.ClearSizeMarking();
    }
    /// <summary>
    /// Front-face rectangle: the model's own position, width by height, and its local Euler angles
    /// as the rotation. The Get…_R/_L/_D variants below build the other faces.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP);
        data.SetSize(new Vector2(mgc.zoomWidth, mgc.zoomHigh));
        data.SetRotation(mgc.thisTran.localEulerAngles);

        return data;
    }
    /// <summary>
    /// Right side face: the position moves by half the width along local x and half the thickness
    /// along local z, the size becomes thickness by height, and LookRotation(-right, up) turns the
    /// rectangle's normal to -right with its up along the model's up. Example: width 600, thickness
    /// 560 gives a local offset of (300, 0, 280) before TransformVector.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_R(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP + mgc.thisTran.TransformVector(new Vector3(mgc.zoomWidth / 2, 0, mgc.zoomThick / 2)));
        data.SetSize(new Vector2(mgc.zoomThick, mgc.zoomHigh));
        Vector3 forward = mgc.thisTran.up;
        Vector3 up = -mgc.thisTran.right;
        // LookRotation takes (forward, upwards); the locals named up and forward are passed in
        // swapped order, so "up" here is the rectangle's normal and "forward" its vertical axis.
        // The same pattern holds in every helper below.
        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }
    /// <summary>
    /// Right side laid flat: same anchor as the right face, size thickness by width, normal
    /// pointing down (-up) and vertical axis along -right.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_RD(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP + mgc.thisTran.TransformVector(new Vector3(mgc.zoomWidth / 2, 0, mgc.zoomThick / 2)));
        data.SetSize(new Vector2(mgc.zoomThick, mgc.zoomWidth));
        Vector3 forward = -mgc.thisTran.right;
        Vector3 up = -mgc.thisTran.up;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }
    /// <summary>
    /// Left side face: mirror of the right face, anchored half the width along -x and half the
    /// thickness along +z, normal along +right.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_L(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP + mgc.thisTran.TransformVector(new Vector3(-mgc.zoomWidth / 2, 0, mgc.zoomThick / 2)));
        data.SetSize(new Vector2(mgc.zoomThick, mgc.zoomHigh));
        Vector3 forward = mgc.thisTran.up;
        Vector3 up = mgc.thisTran.right;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }
    /// <summary>
    /// Left side laid flat: same anchor as the left face, normal pointing down and vertical axis
    /// along +right, size thickness by width.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_LD(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP + mgc.thisTran.TransformVector(new Vector3(-mgc.zoomWidth / 2, 0, mgc.zoomThick / 2)));
        data.SetSize(new Vector2(mgc.zoomThick, mgc.zoomWidth));
        Vector3 forward = mgc.thisTran.right;
        Vector3 up = -mgc.thisTran.up;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);
        return data;
    }

    /// <summary>
    /// Bottom rectangle at the model's own position, width by thickness, normal pointing down and
    /// vertical axis along forward.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_D(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos(mgc.GetP);
        data.SetSize(new Vector2(mgc.zoomWidth, mgc.zoomThick));
        Vector3 forward = mgc.thisTran.forward;
        Vector3 up = -mgc.thisTran.up;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }

    /// <summary>
    /// Bottom rectangle shifted a full thickness along local z, with the vertical axis along
    /// -forward so its text reads from the opposite side compared with the _D variant.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForModel_DB(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();
        data.SetPos((mgc.GetP + mgc.thisTran.TransformVector(new Vector3(0, 0, mgc.zoomThick))));
        data.SetSize(new Vector2(mgc.zoomWidth, mgc.zoomThick));

        Vector3 forward = -mgc.thisTran.forward;
        Vector3 up = -mgc.thisTran.up;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }
    /// <summary>
    /// 设置为目标添加尺寸标注
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="target"></param>
    public void SetSizeMarkForTargets(bool isOpen, ModelGroupCtl target)
    {
        // Sets the flag and clears old markings before anything else, so closing (isOpen false) or
        // a null target simply leaves no markings.
        isShowSizeMark = isOpen;

        ClearSizeMarking();

        // Adds five markings for a single model: front bottom width, back bottom width, back
        // height (Left and Right), and the right and left side bottoms. Every anchor starts from
        // the model centre in millimetres and drops half the height along the model's up.
        if (isOpen && target != null)
        {
            List<UIClass.Direction> dirs = new List<UIClass.Direction>();
            UIClass.RectTransfromData data = new UIClass.RectTransfromData();

            data = GetRectTransfromDataForModel(target);
            // Front bottom edge: centre minus half the thickness along forward minus half the
            // height along up. Example with an unrotated model centred at (0, 1, 0) m, thickness
            // 560 and height 2000: (0, 1000, 0) − (0, 0, 280) − (0, 1000, 0) = (0, 0, −280).
            data.SetPos(target.GetCenterPositon(false) * 1000 - target.thisTran.forward * target.zoomThick / 2 - target.thisTran.up * target.zoomHigh / 2);
            dirs = new List<UIClass.Direction>();
            dirs.Add(UIClass.Direction.Down);
            data.SetRotation(new Vector3(0, 0, 0));
            sizeMarkingCtl.AddSizeMarkingTemp(data, target.name, dirs, 100);

            data = GetRectTransfromDataForModel(target);
            // Same edge on the +forward side, turned 180 degrees about y so the text faces the
            // other way.
            data.SetPos(target.GetCenterPositon(false) * 1000 + target.thisTran.forward * target.zoomThick / 2 - target.thisTran.up * target.zoomHigh / 2);
            dirs = new List<UIClass.Direction>();
            dirs.Add(UIClass.Direction.Down);
            data.SetRotation(new Vector3(0, 180, 0));
            sizeMarkingCtl.AddSizeMarkingTemp(data, target.name, dirs, 100);

            // Reuses the back anchor but with zero rotation and Left and Right directions, so this
            // marking shows the height rather than the width.
            data = GetRectTransfromDataForModel(target);
            data.SetPos(target.GetCenterPositon(false) * 1000 + target.thisTran.forward * target.zoomThick / 2 - target.thisTran.up * target.zoomHigh / 2);
            dirs = new List<UIClass.Direction>();
            dirs.Add(UIClass.Direction.Left);
            dirs.Add(UIClass.Direction.Right);
            data.SetRotation(new Vector3(0, 0, 0));
            sizeMarkingCtl.AddSizeMarkingTemp(data, target.name, dirs, 100);

            // Right side face: the _R helper supplies size and rotation, and only the anchor is
            // replaced with the bottom of the +right face.
            data = GetRectTransfromDataForModel_R(target);
            data.SetPos(target.GetCenterPositon(false) * 1000 + target.thisTran.right * target.zoomWidth / 2 - target.thisTran.up * target.zoomHigh / 2);
            dirs = new List<UIClass.Direction>();
            dirs.Add(UIClass.Direction.Down);
            sizeMarkingCtl.AddSizeMarkingTemp(data, target.name, dirs, 100);

            // Left side face, anchored at the bottom of the −right face with size and rotation
            // from the _L helper.
            data = GetRectTransfromDataForModel_L(target);
            data.SetPos(target.GetCenterPositon(false) * 1000 - target.thisTran.right * target.zoomWidth / 2 - target.thisTran.up * target.zoomHigh / 2);
            dirs = new List<UIClass.Direction>();
            dirs.Add(UIClass.Direction.Down);
            sizeMarkingCtl.AddSizeMarkingTemp(data, target.name, dirs, 100);
        }
    }
    /// <summary>
    /// 设置整体标注
    /// </summary>
    public void SetSizeMark(bool isOpen, int lv = 0, bool showWall = false)
    {
        // lv 0 marks cluster totals only; any other lv adds per-cabinet dimensions, and lv 1 also
        // marks door and drawer fronts. showWall switches several markings to a flat plan view
        // lifted 0.002 m (2 mm after scaling) so they do not sit exactly on the floor.
        isShowSizeMark = isOpen;

        ClearSizeMarking();
        if (isOpen)
        {
            // Clusters are rebuilt on every call, so the markings always reflect the currently
            // active cabinets.
            SetColumnArks();
            List<UIClass.Direction> dirs = new List<UIClass.Direction>();

            UIClass.RectTransfromData data = new UIClass.RectTransfromData();
            Vector3 temp, tempSize;
            // The snapping-style value handed to every cluster total: 250 by default, 100 when lv
            // is 0.
            int adsorbValue = 250;
            List<Vector3> arkminAndmax = new List<Vector3>();
            if (lv == 0)
            {
                adsorbValue = 100;
            }
            // One pass per cluster. A cluster with more than one cabinet always gets totals; at lv
            // 0 a single-cabinet cluster does too; an empty one never does.
            foreach (var item in dicArk)
            {
                FullFCL arkItem = item.Value;

                //检测这个柜体是否多面
                if (arkItem.mgcs.Count > 1 || (lv == 0 && arkItem.mgcs.Count > 0))
                {
                    // Cluster bounds are stored in millimetres, so they are divided by 1000 before
                    // FCLComm.GetMiniAndMaxPoint, and every position below is multiplied by 1000
                    // again.
                    arkminAndmax = FCLComm.GetMiniAndMaxPoint(arkItem.minPoint.Value / 1000f, arkItem.maxPoint.Value / 1000f);

                    //绘制正面的总尺寸

                    dirs = new List<UIClass.Direction>();
                    dirs.Add(UIClass.Direction.Left);
                    dirs.Add(UIClass.Direction.Right);

                    // Front total: centred on x at the bottom of the max-z face. In wall mode it
                    // is pulled 0.002 back along z; example: z max 0.6 m gives 600 mm normally and
                    // 598 mm in wall mode.
                    if (!showWall)
                        temp = new Vector3((arkminAndmax[1].x + arkminAndmax[0].x) / 2, arkminAndmax[0].y, arkminAndmax[1].z) * 1000;//这个是正面是文字
                    else
                        temp = new Vector3((arkminAndmax[1].x + arkminAndmax[0].x) / 2, arkminAndmax[0].y, arkminAndmax[1].z - 0.002f) * 1000;//这个是正面是文字

                    data.SetPos(temp);
                    // The total shows the cluster's x extent by its y extent; Abs guards against
                    // any sign flip in the returned points.
                    tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                    data.SetSize(new Vector2(Mathf.Abs(tempSize.x), Mathf.Abs(tempSize.y)));
                    data.SetRotation(Vector3.zero);
                    sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);


                    // Second total on the min-z face; in wall mode it is instead laid flat (90
                    // degrees about x), lifted 2 mm and sized x by z, giving a plan-view
                    // footprint.
                    if (!showWall)
                    {
                        dirs = new List<UIClass.Direction>();
                        dirs.Add(UIClass.Direction.Down);
                        temp = new Vector3((arkminAndmax[1].x + arkminAndmax[0].x) / 2, arkminAndmax[0].y, arkminAndmax[0].z) * 1000;
                        data.SetPos(temp);
                        tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                        data.SetSize(new Vector2(Mathf.Abs(tempSize.x), Mathf.Abs(tempSize.y)));
                        data.SetRotation(Vector3.zero);
                        sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                    }
                    else
                    {
                        dirs = new List<UIClass.Direction>();
                        dirs.Add(UIClass.Direction.Down);
                        temp = new Vector3((arkminAndmax[1].x + arkminAndmax[0].x) / 2, arkminAndmax[0].y + 0.002f, arkminAndmax[0].z) * 1000;
                        data.SetPos(temp);
                        tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                        data.SetSize(new Vector2(Mathf.Abs(tempSize.x), Mathf.Abs(tempSize.z)));
                        data.SetRotation(Vector3.right * 90);
                        sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                    }

                    //绘制侧面的尺寸

                    if (arkItem.topFCLPage != null || arkItem.topFCLPage != null)
                    {
                        // Side totals come from the bottom page when one exists: one marking at
                        // each x end of its bounds, turned ±90 degrees about y so each faces
                        // outward, sized depth by height.
                        if (arkItem.downFCLPage != null)
                        {
                            if (!showWall)
                            {
                                // arkminAndmax and tempSize are overwritten with the bottom page's
                                // bounds; later branches of this cluster read these new values.
                                arkminAndmax = FCLComm.GetMiniAndMaxPoint(arkItem.downFCLPage.minPoint.Value / 1000f, arkItem.downFCLPage.maxPoint.Value / 1000f);
                                tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                                dirs = new List<UIClass.Direction>();
                                dirs.Add(UIClass.Direction.Down);
                                temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                                data.SetPos(temp);
                                data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                                data.SetRotation(new Vector3(0, 90, 0));
                                sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                                temp = new Vector3(arkminAndmax[1].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                                data.SetPos(temp);
                                data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                                data.SetRotation(new Vector3(0, -90, 0));
                                sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                            }
                            else
                            {
                                // Wall mode lays the side totals flat (x rotation 90) and sizes
                                // them depth by width, lifted 2 mm like the other plan-view
                                // markings.
                                arkminAndmax = FCLComm.GetMiniAndMaxPoint(arkItem.downFCLPage.minPoint.Value / 1000f, arkItem.downFCLPage.maxPoint.Value / 1000f);
                                tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                                dirs = new List<UIClass.Direction>();
                                dirs.Add(UIClass.Direction.Down);
                                temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y + 0.002f, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                                data.SetPos(temp);
                                data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.x)));
                                data.SetRotation(new Vector3(90, 90, 0));
                                sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                                temp = new Vector3(arkminAndmax[1].x, arkminAndmax[0].y + 0.002f, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                                data.SetPos(temp);
                                data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.x)));
                                data.SetRotation(new Vector3(90, -90, 0));
                                sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                            }
                        }
                        // The top page gets both side totals plus a front total on its min-z face,
                        // all with Up directions so they label the upper part.
                        if (arkItem.topFCLPage != null)
                        {
                            arkminAndmax = FCLComm.GetMiniAndMaxPoint(arkItem.topFCLPage.minPoint.Value / 1000f, arkItem.topFCLPage.maxPoint.Value / 1000f);

                            tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                            dirs = new List<UIClass.Direction>();
                            dirs.Add(UIClass.Direction.Up);
                            temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                            data.SetRotation(new Vector3(0, 90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                            temp = new Vector3(arkminAndmax[1].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                            data.SetRotation(new Vector3(0, -90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                            dirs = new List<UIClass.Direction>();
                            dirs.Add(UIClass.Direction.Up);
                            temp = new Vector3((arkminAndmax[1].x + arkminAndmax[0].x) / 2, arkminAndmax[0].y, arkminAndmax[0].z) * 1000;
                            data.SetPos(temp);
                            tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.x), Mathf.Abs(tempSize.y)));
                            data.SetRotation(Vector3.zero);
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                        }
                    }
                    else
                    {
                        // Without a top page the side totals reuse the cluster-wide arkminAndmax
                        // and tempSize computed for the front totals above.
                        if (!showWall)
                        {
                            dirs = new List<UIClass.Direction>();
                            dirs.Add(UIClass.Direction.Down);
                            temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                            data.SetRotation(new Vector3(0, 90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                            temp = new Vector3(arkminAndmax[1].x, arkminAndmax[0].y, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.y)));
                            data.SetRotation(new Vector3(0, -90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                        }
                        else
                        {
                            dirs = new List<UIClass.Direction>();
                            dirs.Add(UIClass.Direction.Down);
                            temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y + 0.002f, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.x)));
                            data.SetRotation(new Vector3(90, 90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);

                            temp = new Vector3(arkminAndmax[1].x, arkminAndmax[0].y + 0.002f, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                            data.SetPos(temp);
                            data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.x)));
                            data.SetRotation(new Vector3(90, -90, 0));
                            sizeMarkingCtl.AddSizeMarkingTemp(data, "总", dirs, adsorbValue);
                        }
                    }
                }

                // Per-cabinet dimensions for each page of the cluster; a cabinet only gets an
                // outer-edge marking when it is the extreme one on that side within its own page.
                if (lv != 0)
                {
                    /* 检测所有已经赋值了componentId的mgc*/
                    foreach (var subItem in arkItem.dicMgc)
                    {
                        FCLPage subFCLP = subItem.Value;

                        foreach (ModelGroupCtl mgc in subFCLP.mgcs)
                        {
                            // Null or inactive cabinets are skipped but still take part in the
                            // IsFar… tests of their neighbours, since those receive the full page
                            // list.
                            if (mgc == null || !mgc.gameObject.activeSelf)
                            {
                                continue;
                            }

                            // Leftmost non-corner cabinet: a Left-direction marking on its front
                            // face, moved forward by the full thickness from its position.
                            if ((IsFarLeft(mgc, subFCLP.mgcs)) && !mgc.IsCornerColumnArk())
                            {
                                /*正面是左边的文字*/
                                dirs = new List<UIClass.Direction>();
                                dirs.Add(UIClass.Direction.Left);

                                data = GetRectTransfromDataForModel(mgc);
                                data.SetPos(mgc.GetP + mgc.thisTran.forward * mgc.zoomThick);

                                // The front marking, and the top and bottom ones below, are added
                                // only when CheckAbnormalFrame returns false.
                                if (!mgc.CheckAbnormalFrame())
                                {
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                }
                                // A leftmost cabinet that is also topmost gets an Up marking on
                                // its left side face.
                                if ((IsFarTop(mgc, subFCLP.mgcs)) && !mgc.CheckAbnormalFrame())
                                {
                                    /*上面是左边的文字*/
                                    dirs = new List<UIClass.Direction>();
                                    dirs.Add(UIClass.Direction.Up);

                                    data = GetRectTransfromDataForModel_L(mgc);

                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                }
                                // A leftmost bottom cabinet gets a left side marking; in wall mode
                                // it is built from the world bounds instead, laid flat and lifted
                                // 2 mm.
                                if ((IsFarDown(mgc, subFCLP.mgcs)) && !mgc.CheckAbnormalFrame())
                                {
                                    /*下面是左边的文字*/
                                    if (!showWall)
                                    {
                                        dirs = new List<UIClass.Direction>();
                                        dirs.Add(UIClass.Direction.Down);

                                        data = GetRectTransfromDataForModel_L(mgc);

                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                    }
                                    else
                                    {
                                        // These bounds come back in metres, matching the ×1000
                                        // scaling used below.
                                        arkminAndmax = mgc.GetMinAndMaxPoint(false, true);
                                        tempSize = (arkminAndmax[1] - arkminAndmax[0]) * 1000;
                                        dirs = new List<UIClass.Direction>();
                                        dirs.Add(UIClass.Direction.Down);
                                        temp = new Vector3(arkminAndmax[0].x, arkminAndmax[0].y + 0.002f, (arkminAndmax[1].z + arkminAndmax[0].z) / 2) * 1000;
                                        data.SetPos(temp);
                                        data.SetSize(new Vector2(Mathf.Abs(tempSize.z), Mathf.Abs(tempSize.x)));
                                        data.SetRotation(new Vector3(90, 90, 0));
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                    }

                                }
                            }
                            // Rightmost non-corner cabinet: front marking placed one unit less
                            // than the full thickness forward. Example: thickness 560 puts it at
                            // 559.
                            if ((IsFarRight(mgc, subFCLP.mgcs)) && !mgc.IsCornerColumnArk())
                            {
                                /*正面是右边的文字*/
                                dirs = new List<UIClass.Direction>();
                                dirs.Add(UIClass.Direction.Right);

                                data = GetRectTransfromDataForModel(mgc);

                                data.SetPos(mgc.GetP + mgc.thisTran.forward * (mgc.zoomThick - 1));

                                if (!mgc.CheckAbnormalFrame())
                                {
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                }

                                if ((IsFarTop(mgc, subFCLP.mgcs)) && !mgc.CheckAbnormalFrame())
                                {
                                    /*上面是右边的文字*/
                                    dirs = new List<UIClass.Direction>();
                                    dirs.Add(UIClass.Direction.Up);

                                    data = GetRectTransfromDataForModel_R(mgc);

                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                }
                                if ((IsFarDown(mgc, subFCLP.mgcs)) && !mgc.CheckAbnormalFrame())
                                {
                                    /*下面是右边的文字*/
                                    if (!showWall)
                                    {
                                        dirs = new List<UIClass.Direction>();
                                        dirs.Add(UIClass.Direction.Down);

                                        data = GetRectTransfromDataForModel_R(mgc);
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                    }
                                    else
                                    {
                                        dirs = new List<UIClass.Direction>();
                                        dirs.Add(UIClass.Direction.Down);

                                        data = GetRectTransfromDataForModel_RD(mgc);
                                        // The flat right-side rectangle is lifted 2 units along
                                        // world y so it does not coincide with the floor plane.
                                        data.SetPos(data.GetPos() + Vector3.up * 2);
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                    }

                                }
                            }
                            // Topmost non-corner cabinets get an Up marking on the plain front
                            // rectangle, regardless of left or right position.
                            if ((IsFarTop(mgc, subFCLP.mgcs)) && !mgc.IsCornerColumnArk())
                            {
                                /*正面是上边的文字*/
                                data = GetRectTransfromDataForModel(mgc);

                                dirs = new List<UIClass.Direction>();
                                dirs.Add(UIClass.Direction.Up);

                                sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                            }
                            // Bottom-most non-corner cabinets: front rectangle normally, or the
                            // flat _D rectangle lifted 2 units in wall mode.
                            if ((IsFarDown(mgc, subFCLP.mgcs)) && !mgc.IsCornerColumnArk())
                            {
                                if (!showWall)
                                {
                                    /*下面是下边的文字*/
                                    data = GetRectTransfromDataForModel(mgc);
                                    dirs = new List<UIClass.Direction>();
                                    dirs.Add(UIClass.Direction.Down);

                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                }
                                else
                                {
                                    data = GetRectTransfromDataForModel_D(mgc);
                                    dirs = new List<UIClass.Direction>();
                                    dirs.Add(UIClass.Direction.Down);
                                    data.SetPos(data.GetPos() + Vector3.up * 2);
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);
                                }
                            }
                            // Corner cabinets are marked in pieces: the corner extension and the
                            // cabinet plus extension on the front, the same pair on the side, and
                            // the Front_CornerRoot panel if present.
                            if (mgc.IsCornerColumnArk())
                            {
                                if (!showWall)
                                {
                                    /*绘制转角尺寸*/
                                    dirs = new List<UIClass.Direction>();
                                    // Floor cabinets are dimensioned downward and others upward; a
                                    // topmost cabinet also gets Up, and the Contains test stops it
                                    // being added twice.
                                    if (mgc.IsFloorCabinet)
                                    {
                                        dirs.Add(UIClass.Direction.Down);
                                    }
                                    else
                                    {
                                        dirs.Add(UIClass.Direction.Up);
                                    }

                                    if (IsFarTop(mgc, subFCLP.mgcs) && !dirs.Contains(UIClass.Direction.Up))
                                    {
                                        dirs.Add(UIClass.Direction.Up);
                                    }

                                    // Left corner extension alone: shifted left by half of (front
                                    // width + corner width) so it butts onto the cabinet's left
                                    // edge. Example: width 600, corner 400 moves the centre 500
                                    // left and sizes it 400 wide.
                                    data = GetRectTransfromDataForModel(mgc);
                                    data.SetPos(data.GetPos() - mgc.thisTran.right * (data.Width + mgc.GetLeftCornerWidth()) / 2);
                                    data.SetSize(new Vector2(mgc.GetLeftCornerWidth(), data.Height));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                    // A copy is made so the extra Left direction applies only to
                                    // the combined marking and does not leak into the side
                                    // markings that reuse dirs.
                                    List<UIClass.Direction> tempdirs = new List<UIClass.Direction>();
                                    tempdirs.AddRange(dirs);
                                    if (IsFarLeft(mgc, subFCLP.mgcs) && !dirs.Contains(UIClass.Direction.Left))
                                    {
                                        tempdirs.Add(UIClass.Direction.Left);
                                    }
                                    data = GetRectTransfromDataForModel(mgc);
                                    // Combined front span: shifted left by half the corner width
                                    // and forward by the thickness, sized corner plus front width.
                                    // Example: 600 + 400 = 1000 wide, centred 200 left of the
                                    // cabinet.
                                    data.SetPos(data.GetPos() - mgc.thisTran.right * mgc.GetLeftCornerWidth() / 2 + mgc.thisTran.forward * mgc.zoomThick);
                                    data.SetSize(new Vector2(mgc.GetLeftCornerWidth() + data.Width, data.Height));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, tempdirs, 100);


                                    // Right corner extension on the left side face; the Width read
                                    // here is the thickness, because the _L helper sizes that face
                                    // thickness by height.
                                    data = GetRectTransfromDataForModel_L(mgc);
                                    data.SetPos(data.GetPos() - mgc.thisTran.forward * (data.Width + mgc.GetRightCornerWidth()) / 2);
                                    data.SetSize(new Vector2(mgc.GetRightCornerWidth(), data.Height));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                    tempdirs = new List<UIClass.Direction>();
                                    tempdirs.AddRange(dirs);
                                    if (IsFarRight(mgc, subFCLP.mgcs) && !dirs.Contains(UIClass.Direction.Right))
                                    {
                                        tempdirs.Add(UIClass.Direction.Right);
                                    }
                                    data = GetRectTransfromDataForModel_L(mgc);
                                    // Combined side span: moved a full width along right and back
                                    // along forward so it covers the side depth plus the right
                                    // corner width.
                                    data.SetPos(data.GetPos() + mgc.thisTran.right * mgc.zoomWidth - mgc.thisTran.forward * ((data.Width + mgc.GetRightCornerWidth()) / 2 - mgc.zoomThick / 2));
                                    data.SetSize(new Vector2(mgc.GetRightCornerWidth() + mgc.zoomThick, data.Height));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, tempdirs, 100);


                                    // The front corner panel is marked with its own size and
                                    // orientation, using the same LookRotation pattern as the face
                                    // helpers.
                                    if (mgc.Front_CornerRoot != null)
                                    {
                                        UIClass.RectTransfromData data2 = new UIClass.RectTransfromData();
                                        data2.SetPos(mgc.Front_CornerRoot.GetP);
                                        data2.SetSize(new Vector2(mgc.Front_CornerRoot.zoomWidth, mgc.Front_CornerRoot.zoomHigh));
                                        Vector3 forward = mgc.Front_CornerRoot.thisTran.up;
                                        Vector3 up = mgc.Front_CornerRoot.thisTran.forward;
                                        data2.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);
                                        sizeMarkingCtl.AddSizeMarkingTemp(data2, mgc.name, dirs, 100);
                                    }
                                }
                                else
                                {/*绘制转角尺寸*/
                                    // Wall-mode corners: elevation markings appear only when dirs
                                    // is non-empty, that is for non-floor cabinets or topmost
                                    // ones; plan markings follow afterwards.
                                    dirs = new List<UIClass.Direction>();
                                    if (!mgc.IsFloorCabinet)
                                    {
                                        dirs.Add(UIClass.Direction.Up);
                                    }

                                    if (IsFarTop(mgc, subFCLP.mgcs) && !dirs.Contains(UIClass.Direction.Up))
                                    {
                                        dirs.Add(UIClass.Direction.Up);
                                    }
                                    if (dirs.Count > 0)
                                    {
                                        data = GetRectTransfromDataForModel(mgc);
                                        data.SetPos(data.GetPos() - mgc.thisTran.right * (data.Width + mgc.GetLeftCornerWidth()) / 2);
                                        data.SetSize(new Vector2(mgc.GetLeftCornerWidth(), data.Height));
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                        data = GetRectTransfromDataForModel(mgc);
                                        data.SetPos(data.GetPos() - mgc.thisTran.right * mgc.GetLeftCornerWidth() / 2 + mgc.thisTran.forward * mgc.zoomThick);
                                        data.SetSize(new Vector2(mgc.GetLeftCornerWidth() + data.Width, data.Height));
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);


                                        data = GetRectTransfromDataForModel_L(mgc);
                                        data.SetPos(data.GetPos() - mgc.thisTran.forward * (data.Width + mgc.GetRightCornerWidth()) / 2);
                                        data.SetSize(new Vector2(mgc.GetRightCornerWidth(), data.Height));
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                        data = GetRectTransfromDataForModel_L(mgc);
                                        data.SetPos(data.GetPos() + mgc.thisTran.right * mgc.zoomWidth - mgc.thisTran.forward * ((data.Width + mgc.GetRightCornerWidth()) / 2 - mgc.zoomThick / 2));
                                        data.SetSize(new Vector2(mgc.GetRightCornerWidth() + mgc.zoomThick, data.Height));
                                        sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                        if (mgc.Front_CornerRoot != null)
                                        {
                                            UIClass.RectTransfromData data2 = new UIClass.RectTransfromData();
                                            data2.SetPos(mgc.Front_CornerRoot.GetP);
                                            data2.SetSize(new Vector2(mgc.Front_CornerRoot.zoomWidth, mgc.Front_CornerRoot.zoomHigh));
                                            Vector3 forward = mgc.Front_CornerRoot.thisTran.up;
                                            Vector3 up = mgc.Front_CornerRoot.thisTran.forward;
                                            data2.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);
                                            sizeMarkingCtl.AddSizeMarkingTemp(data2, mgc.name, dirs, 100);
                                        }
                                    }

                                    // The plan markings use Down for floor cabinets and an empty
                                    // direction list otherwise.
                                    dirs = new List<UIClass.Direction>();
                                    if (mgc.IsFloorCabinet)
                                    {
                                        dirs.Add(UIClass.Direction.Down);
                                    }

                                    data = GetRectTransfromDataForModel_D(mgc);
                                    // Flat counterparts of the elevation pieces: each is lifted 2
                                    // units and sized with the thickness or width as depth.
                                    data.SetPos(data.GetPos() - mgc.thisTran.right * (data.Width + mgc.GetLeftCornerWidth()) / 2 + Vector3.up * 2);
                                    data.SetSize(new Vector2(mgc.GetLeftCornerWidth(), mgc.zoomThick));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                    data = GetRectTransfromDataForModel_DB(mgc);
                                    data.SetPos(data.GetPos() - mgc.thisTran.right * mgc.GetLeftCornerWidth() / 2 + Vector3.up * 2);
                                    data.SetSize(new Vector2(mgc.GetLeftCornerWidth() + data.Width, mgc.zoomThick));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);


                                    data = GetRectTransfromDataForModel_LD(mgc);
                                    data.SetPos(data.GetPos() - mgc.thisTran.forward * (mgc.zoomThick + mgc.GetRightCornerWidth()) / 2 + Vector3.up * 2);
                                    data.SetSize(new Vector2(mgc.GetRightCornerWidth(), mgc.zoomWidth));
                                    // This piece is labelled with its fixed string instead of the
                                    // cabinet name, as is the Front_CornerRoot piece below.
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, "右内角", dirs, 100);

                                    data = GetRectTransfromDataForModel_RD(mgc);
                                    data.SetPos(data.GetPos() - mgc.thisTran.forward * ((mgc.zoomWidth + mgc.GetRightCornerWidth()) / 2 - mgc.zoomThick / 2) + Vector3.up * 2);
                                    data.SetSize(new Vector2(mgc.GetRightCornerWidth() + mgc.zoomThick, mgc.zoomWidth));
                                    sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 100);

                                    if (mgc.Front_CornerRoot != null)
                                    {
                                        UIClass.RectTransfromData data2 = new UIClass.RectTransfromData();
                                        data2.SetPos(mgc.Front_CornerRoot.GetP + Vector3.up * 2);
                                        data2.SetSize(new Vector2(mgc.Front_CornerRoot.zoomWidth, mgc.Front_CornerRoot.zoomHigh));
                                        Vector3 forward = mgc.Front_CornerRoot.thisTran.forward;
                                        Vector3 up = -mgc.Front_CornerRoot.thisTran.up;
                                        data2.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);
                                        sizeMarkingCtl.AddSizeMarkingTemp(data2, "切角转角", dirs, 100);
                                    }
                                }
                            }

                            // lv 1 adds inner dimensions: door and drawer fronts when the cabinet
                            // has any, otherwise the free areas between its inner boards plus its
                            // drawers.
                            if (lv == 1)
                            {
                                /*抽面级别*/
                                /* 抽面标注尺寸*/
                                List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
                                componentTypes.Add(ModelClass.ComponentType.抽面);
                                componentTypes.Add(ModelClass.ComponentType.平开门);
                                componentTypes.Add(ModelClass.ComponentType.移门);
                                componentTypes.Add(ModelClass.ComponentType.移门框);
                                // Fronts of the four listed types are gathered from this cabinet's
                                // descendants; the boolean flags are passed through unchanged.
                                List<ModelGroupCtl> chips = mgc.GetMGCsForChildOnType(componentTypes, true, false, false);
                                if (chips.Count > 0)
                                {
                                    /*抽面尺寸*/
                                    foreach (ModelGroupCtl chip in chips)
                                    {
                                        // Pieces 100 or less in either dimension are skipped to
                                        // keep small parts unlabelled; these inner markings pass
                                        // 10 and true instead of 100.
                                        if (chip.GetSize.x > 100 && chip.GetSize.y > 100)
                                        {
                                            data = GetRectTransfromDataForInside(chip);

                                            dirs = new List<UIClass.Direction>();
                                            dirs.Add(UIClass.Direction.Left);
                                            dirs.Add(UIClass.Direction.Down);
                                            data.SetPos(data.GetPos());
                                            sizeMarkingCtl.AddSizeMarkingTemp(data, chip.name, dirs, 10, true);
                                        }
                                    }
                                }
                                else
                                {
                                    /*抽面数据缺失，取内板*/
                                    componentTypes = new List<ModelClass.ComponentType>();
                                    componentTypes.Add(ModelClass.ComponentType.横板);
                                    componentTypes.Add(ModelClass.ComponentType.竖板);
                                    componentTypes.Add(ModelClass.ComponentType.叉框);
                                    componentTypes.Add(ModelClass.ComponentType.内抽);
                                    componentTypes.Add(ModelClass.ComponentType.外抽);
                                    componentTypes.Add(ModelClass.ComponentType.酒格);
                                    componentTypes.Add(ModelClass.ComponentType.切角);
                                    // Free areas are computed by FCLComm from the listed board
                                    // types; an area needs both sides over 100 to be marked.
                                    List<ModelClass.AreaInfo> areas = FCLComm.GetInterspaceForArk(mgc, componentTypes, null);
                                    if (areas != null && areas.Count > 0)
                                    {
                                        foreach (ModelClass.AreaInfo area in areas)
                                        {
                                            if (area.Size.x > 100 && area.Size.y > 100)
                                            {
                                                data = GetRectTransfromDataForInside(mgc, area);
                                                dirs = new List<UIClass.Direction>();
                                                dirs.Add(UIClass.Direction.Left);
                                                dirs.Add(UIClass.Direction.Down);
                                                data.SetPos(data.GetPos());
                                                sizeMarkingCtl.AddSizeMarkingTemp(data, mgc.name, dirs, 10, true);
                                            }
                                        }
                                    }
                                    /* 内抽标注尺寸*/
                                    componentTypes = new List<ModelClass.ComponentType>();
                                    componentTypes.Add(ModelClass.ComponentType.内抽);
                                    componentTypes.Add(ModelClass.ComponentType.外抽);
                                    // Drawers are marked only in this fallback path, that is when
                                    // the cabinet has no fronts of the listed types.
                                    List<ModelGroupCtl> insideDrawers = mgc.GetMGCsForChildOnType(componentTypes, true, false, true);
                                    if (insideDrawers.Count > 0)
                                    {
                                        foreach (ModelGroupCtl drawer in insideDrawers)
                                        {
                                            if (drawer.GetSize.x > 100 && drawer.GetSize.y > 100)
                                            {
                                                data = GetRectTransfromDataForInside(drawer);
                                                dirs = new List<UIClass.Direction>();
                                                dirs.Add(UIClass.Direction.Left);
                                                dirs.Add(UIClass.Direction.Down);
                                                data.SetPos(data.GetPos());
                                                sizeMarkingCtl.AddSizeMarkingTemp(data, drawer.name, dirs, 10, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Inner-marking rectangle for a child part: its own rect data, pushed out along local −z past
    /// the front by the pivot share of its thickness plus 20, and rotated so its normal follows the
    /// part's forward. Example: pivot z 0.5 and thickness 18 push it 9 + 20 = 29 units.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForInside(ModelGroupCtl mgc)
    {
        UIClass.RectTransfromData data = mgc.GetRectTransfromData(false, null);
        data.SetPos(data.GetPos() + mgc.thisTran.TransformVector(-Vector3.forward * (mgc.GetLocalPivot().z * mgc.zoomThick + 20)));

        Vector3 forward = mgc.thisTran.up;
        Vector3 up = mgc.thisTran.forward;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);
        return data;
    }

    /// <summary>
    /// Inner-marking rectangle for a free area given in the cabinet's inner coordinates. The
    /// cabinet's local min corner in millimetres plus the left and bottom board thickness gives the
    /// inner origin; the anchor is the bottom centre of the area, 20 units forward.
    /// </summary>
    private UIClass.RectTransfromData GetRectTransfromDataForInside(ModelGroupCtl mgc, ModelClass.AreaInfo area)
    {
        UIClass.RectTransfromData data = new UIClass.RectTransfromData();



        // GetMinAndMaxPoint(true, true)[0] is the min corner; the left and bottom thicknesses move
        // it inside the side and bottom boards.
        Vector3 temp = mgc.GetMinAndMaxPoint(true, true)[0] * 1000 + new Vector3(mgc.thickness_Left, mgc.thickness_Down, 0);
        Vector3 centerPos = mgc.thisTran.TransformVector(temp) + mgc.thisTran.TransformVector(new Vector3(area.minPoint.x + area.Size.x / 2, area.minPoint.y, 20));

        data.SetPos(mgc.GetP + centerPos);
        data.SetSize(new Vector2(area.Size.x, area.Size.y));

        Vector3 forward = mgc.thisTran.up;
        Vector3 up = mgc.thisTran.forward;

        data.SetRotation(Quaternion.LookRotation(up, forward).eulerAngles);

        return data;
    }
    /// <summary>
    /// 设置方案是否被点击
    /// </summary>
    /// <param name="isOpen"></param>
    public void SetInteractable(bool isOpen)
    {
        // Toggles interaction and raycast blocking together on the scheme; it is a no-op before
        // Init or after Close.
        if (activateScheme != null)
        {
            activateScheme.canvasGroup.interactable = isOpen;
            activateScheme.canvasGroup.blocksRaycasts = isOpen;
        }
    }
    /// <summary>
    /// 设置方案显示状态（显示四条线或者整个框）
    /// </summary>
    /// <param name="showMoveAndZoom"></param>
    public void SetShow(bool showMoveAndZoom)
    {
        // Forwards to the scheme; the second argument is always true from here.
        if (activateScheme != null)
        {
            activateScheme.SetShow(showMoveAndZoom, true);
        }
    }
    /// <summary>
    /// Must run once after Awake and before any gizmo or marking call. Prefabs are created in this
    /// order: panel, scheme (named after the Root enum member), then size marking on markCanvas.
    /// </summary>
    public void Init()
    {
        if (originPoint == null)
        {
            originPoint = new GameObject("Point").transform;
        }

        // Resources.Load must find the prefab; a missing prefab makes the cast give null and
        // GetComponent throw.
        uiSchemePanel = (Instantiate(Resources.Load("UIDesign/DesignSchemePanel"), canvas.transform) as GameObject).GetComponent<UIDesignSchemePanel>();
        uiSchemePanel.gameObject.name = "PanelRoot";

        /* UI方案 */
        activateScheme = (Instantiate(Resources.Load("UIDesign/DesignScheme"), canvas.transform) as GameObject).GetComponent<UIDesignScheme>();
        activateScheme.gameObject.name = ModelClass.ComponentType.Root.ToString();
        activateScheme.btnClick.onClick.AddListener(UnClick);

        activateScheme.btnUnSelectHP_V.onClick.AddListener(UnClickHP);
        activateScheme.btnUnSelectHP_H.onClick.AddListener(UnClickHP);
        activateScheme.btnUnSelectHP_Z.onClick.AddListener(UnClickHP);
        /* 尺寸标注 */
        sizeMarkingCtl = (Instantiate(Resources.Load("UIDesign/SizeMarking"), markCanvas.transform) as GameObject).GetComponent<SizeMarkingCtl>();
        sizeMarkingCtl.gameObject.name = "SizeMarkRoot";

        // Clicking the centre of any of the three controls releases the selection just as the
        // unselect buttons do.
        activateScheme.mazControlV.OnClickCenter += UnClickHP;
        activateScheme.mazControlH.OnClickCenter += UnClickHP;
        activateScheme.mazControlZ.OnClickCenter += UnClickHP;

        // Scroll and drag events on the gizmo are forwarded to the active viewer's camera handlers
        // so the camera still orbits or zooms while the pointer is over it. Close removes exactly
        // these handlers; if the active viewer changes between Init and Close, the removal targets
        // a different instance.
        activateScheme.mazControlV.OnScroll += ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;
        activateScheme.mazControlH.OnScroll += ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;
        activateScheme.mazControlZ.OnScroll += ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;

        activateScheme.mazControlV.OnDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;
        activateScheme.mazControlH.OnDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;
        activateScheme.mazControlZ.OnDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;

        activateScheme.mazControlV.OnEndDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;
        activateScheme.mazControlH.OnEndDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;
        activateScheme.mazControlZ.OnEndDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;

        activateScheme.mazControlV.OnBeginDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;
        activateScheme.mazControlH.OnBeginDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;
        activateScheme.mazControlZ.OnBeginDrag += ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;
    }

    /// <summary>
    /// Rebuilds the snap rectangles for the gizmo around mgc: it places the scheme at the
    /// selection, collects neighbouring models, projects each bounding box into the scheme's local
    /// space for each of the three planes, adds room bounds, then sets minimum sizes and stretch
    /// permissions.
    /// </summary>
    public void SetAdsorbPoint(ModelGroupCtl mgc)
    {
        ModelGroupCtl materialGroupCtlForSelect = null;
        // Snapping and placement use the nearest ancestor with an ID when there is one, otherwise
        // mgc itself.
        ModelGroupCtl tempMgcForSelect = mgc.GetHaveIDModelGroupCtl(null);
        if (tempMgcForSelect != null)
        {
            materialGroupCtlForSelect = tempMgcForSelect;
        }
        else
        {
            materialGroupCtlForSelect = mgc;
        }

        // The scheme is placed at the selection's centre in millimetres and given its rotation, so
        // the InverseTransformPoint calls below yield coordinates relative to the selection.
        activateScheme.thisTran.anchoredPosition3D = materialGroupCtlForSelect.GetCenterPositon(true) * 1000;
        activateScheme.thisTran.rotation = Quaternion.Euler(materialGroupCtlForSelect.EulerAngles);
        // Old snap targets are cleared first; otherwise rectangles from the previous selection
        // would remain.
        activateScheme.mazControlV.adsorbVector4.Clear();
        activateScheme.mazControlH.adsorbVector4.Clear();
        activateScheme.mazControlZ.adsorbVector4.Clear();
        List<ModelGroupCtl> models = new List<ModelGroupCtl>();

        ModelGroupCtl rootmgc = null;

        rootmgc = mgc.GetRootMGC(null);

        // For these root types the root and every descendant with an ID become snap targets.
        if (rootmgc.componentType == ModelClass.ComponentType.移门框 || rootmgc.componentType == ModelClass.ComponentType.外框 || rootmgc.componentType == ModelClass.ComponentType.切角)
        {
            models.Add(rootmgc);
            List<ModelGroupCtl> addModels = FCLComm.GetModelGroupCtlsHaveID(rootmgc.GetChildsComponent<ModelGroupCtl>(true, false));
            if (addModels != null && addModels.Count > 0)
            {
                models.AddRange(addModels);
            }
        }
        else
        {
            // The root is included only in the cases the existing comment describes.
            if (mgc.IsIndependent || (mgc.GetHaveIDModelGroupCtl(null) == mgc.GetCoumnArk(null)))//true表示它只有和柜体有吸附关系
            {
                models.Add(rootmgc);
            }
            foreach (var item in rootmgc.GetChildsComponent<ModelGroupCtl>(false, false))
            {
                // Siblings with a positive componentId, and their left and right neighbours, are
                // added unless mgc is a 拉手; the neighbours can be added more than once because
                // they are not checked against models.
                if (mgc.componentType != ModelClass.ComponentType.拉手 && item != null && mgc != item && item.componentId > 0 && !models.Contains(item))
                {
                    models.Add(item);
                    if (item.leftModelGroupCtl != null)
                    {
                        models.Add(item.leftModelGroupCtl);
                    }
                    if (item.rightModelGroupCtl != null)
                    {
                        models.Add(item.rightModelGroupCtl);
                    }
                }
                // 切角 parts of every sibling are added regardless of mgc's type.
                if (item != null)
                {
                    List<ModelGroupCtl> cornerList = item.GetMGCsForChildOnType(ModelClass.ComponentType.切角, true, false);
                    if (cornerList != null && cornerList.Count > 0)
                    {
                        models.AddRange(cornerList);
                    }
                }

            }
            // When mgc's parent resolves to the same column as mgc, every ID-bearing part of the
            // column is a candidate, minus the types in NotAdsorbComponentType unless they match
            // mgc's own type.
            if (!mgc.IsIndependent && mgc.parentModelGroupCtl != null && mgc.parentModelGroupCtl.GetHaveIDModelGroupCtl(null) == mgc.GetCoumnArk(null))
            {
                List<ModelGroupCtl> temps = FCLComm.GetModelGroupCtlsHaveID(mgc.GetCoumnArk(null).GetChildsComponent<ModelGroupCtl>(true, false));
                foreach (var chip in temps)
                {
                    if (chip != null)
                    {
                        if (!models.Contains(chip))
                        {
                            if (!FCLComm.NotAdsorbComponentType.Contains(chip.componentType) || chip.componentType == mgc.componentType)
                            {
                                models.Add(chip);
                            }
                        }
                    }
                }
            }
        }
        // A 抽面 also snaps to the boards, fronts and doors of its column.
        if (mgc.componentType == ModelClass.ComponentType.抽面)
        {
            ModelGroupCtl column = mgc.GetCoumnArk(null);

            List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
            componentTypes.Add(ModelClass.ComponentType.横板);
            componentTypes.Add(ModelClass.ComponentType.竖板);
            componentTypes.Add(ModelClass.ComponentType.平竖);
            componentTypes.Add(ModelClass.ComponentType.抽面);
            componentTypes.Add(ModelClass.ComponentType.免拉手);
            componentTypes.Add(ModelClass.ComponentType.平开门);//层板吸附门板
            List<ModelGroupCtl> adsorbList = column.GetMGCsForChildOnType(componentTypes, true, false, true);
            foreach (ModelGroupCtl mg in adsorbList)
            {
                if (mg != null && mgc != mg && !models.Contains(mg))
                {
                    models.Add(mg);
                }
            }
        }

        // The direct parent is always a snap target.
        if (mgc.parentModelGroupCtl != null && !models.Contains(mgc.parentModelGroupCtl))
        {
            models.Add(mgc.parentModelGroupCtl);
        }

        foreach (var item in models)
        {
            // Lighting and decoration types, mgc itself and inactive models are left out.
            if (item.componentType != ModelClass.ComponentType.灯带 && item.componentType != ModelClass.ComponentType.灯饰 && item.componentType != ModelClass.ComponentType.饰品 && item != null && item != mgc && item.gameObject.activeSelf)
            {
                List<Vector3> minAndMax = item.GetMinAndMaxPoint(false, true);
                List<List<Vector3>> keyp = new List<List<Vector3>>();
                keyp.Add(minAndMax);
                /** 外框内部和底部内部也需要持加吸附*/
                if (item.componentType == ModelClass.ComponentType.外框 || item.componentType == ModelClass.ComponentType.叉框 || item.componentType == ModelClass.ComponentType.移门框 || item.componentType == ModelClass.ComponentType.免拉手)
                {
                    // For frame-like targets the inner box is added too, unless mgc is itself a 外框
                    // or 切角; then, if a bottom board exists, a zero-size rectangle at the inner
                    // min corner lowered by that board's height (millimetres to metres) is added.
                    if (mgc.componentType != ModelClass.ComponentType.外框 && mgc.componentType != ModelClass.ComponentType.切角)
                    {
                        minAndMax = item.GetInsideMinAndMaxPoint();
                        keyp.Add(minAndMax);
                        if (item.boardDic.ContainsKey(ModelClass.BoardDirection.底板))
                        {
                            if (item.boardDic[ModelClass.BoardDirection.底板] != null
                        && item.boardDic[ModelClass.BoardDirection.底板].Count > 0)
                            {
                                List<Vector3> temp = new List<Vector3>();
                                temp.Add(minAndMax[0] - Vector3.up * item.boardDic[ModelClass.BoardDirection.底板][0].zoomHigh / 1000);
                                temp.Add(minAndMax[0] - Vector3.up * item.boardDic[ModelClass.BoardDirection.底板][0].zoomHigh / 1000);
                                keyp.Add(temp);
                            }
                        }

                    }

                }

                Vector3 point1 = Vector3.zero;
                Vector3 point2 = Vector3.zero;
                foreach (List<Vector3> tempKeyP in keyp)
                {
                    // Both corners are taken into the scheme's local space, where the rectangles
                    // below are built.
                    point1 = activateScheme.thisTran.InverseTransformPoint(tempKeyP[0]);
                    // If any coordinate of point1 exceeds that of point2 the two points are
                    // swapped whole; the coordinates are not sorted axis by axis.
                    point2 = activateScheme.thisTran.InverseTransformPoint(tempKeyP[1]);

                    /**做一步检查*/
                    if (point1.x > point2.x || point1.y > point2.y || point1.z > point2.z)
                    {
                        Vector3 temp = point1;
                        point1 = point2;
                        point2 = temp;
                    }

                    // Each Vector4 is (minA, minB, maxA, maxB) for the control's two axes: V uses
                    // x/y, H uses x/z and Z uses z/y.
                    activateScheme.mazControlV.AddAdsorbPos(new Vector4(point1.x, point1.y, point2.x, point2.y));
                    activateScheme.mazControlH.AddAdsorbPos(new Vector4(point1.x, point1.z, point2.x, point2.z));
                    activateScheme.mazControlZ.AddAdsorbPos(new Vector4(point1.z, point1.y, point2.z, point2.y));
                }

            }
        }
        /* 设置吸附为所有柜体框 */
        if (PELDALIA.RoomScene.RoomCtrl.Instance != null && PELDALIA.RoomScene.RoomCtrl.Instance.gameObject.activeSelf)
        {
            // Room snapping applies only while a RoomCtrl instance exists and is active, and only
            // if it carries a ModelGroupCtl.
            ModelGroupCtl roomMGC = PELDALIA.RoomScene.RoomCtrl.Instance.GetComponent<ModelGroupCtl>();
            // Inner room box in millimetres from the room centre, converted to metres and offset
            // by the room position. Example: width 4000 with left wall 200 gives an x min of −1800
            // mm, that is −1.8 m.
            if (roomMGC != null)
            {
                /* 房间的内部吸附 */
                Vector3 point1 = new Vector3(-(roomMGC.zoomWidth / 2f - roomMGC.thickness_Left), roomMGC.thickness_Down, -(roomMGC.zoomThick / 2f - roomMGC.thickness_Back)) / 1000
                        + roomMGC.GetPositon();
                Vector3 point2 = new Vector3(roomMGC.zoomWidth / 2f - roomMGC.thickness_Right, roomMGC.zoomHigh - roomMGC.thickness_Down, roomMGC.zoomThick / 2f - roomMGC.thickness_Front) / 1000
                        + roomMGC.GetPositon();
                // The room boxes then go through the same local conversion, swap and three-plane
                // registration as the model boxes.
                point1 = activateScheme.thisTran.InverseTransformPoint(point1);
                point2 = activateScheme.thisTran.InverseTransformPoint(point2);
                /**做一步检查*/

                if (point1.x > point2.x || point1.y > point2.y || point1.z > point2.z)
                {
                    Vector3 temp = point1;
                    point1 = point2;
                    point2 = temp;
                }
                // Visible in the Scene view for 10 seconds to check the snap box; it does not
                // affect snapping.
                Debug.DrawLine(point1 / 1000, point2 / 1000, Color.blue, 10f);

                activateScheme.mazControlV.AddAdsorbPos(new Vector4(point1.x, point1.y, point2.x, point2.y));
                activateScheme.mazControlH.AddAdsorbPos(new Vector4(point1.x, point1.z, point2.x, point2.z));
                activateScheme.mazControlZ.AddAdsorbPos(new Vector4(point1.z, point1.y, point2.z, point2.y));
                /* 房间的外框吸附 */
                point1 = new Vector3(-roomMGC.zoomWidth / 2f, roomMGC.thickness_Down, -roomMGC.zoomThick / 2f) / 1000
                        + roomMGC.GetPositon();
                // Outer room box: the full width and depth, with the same vertical range as the
                // inner box.
                point2 = new Vector3(roomMGC.zoomWidth / 2f, roomMGC.zoomHigh - roomMGC.thickness_Down, roomMGC.zoomThick / 2f) / 1000
                        + roomMGC.GetPositon();
                point1 = activateScheme.thisTran.InverseTransformPoint(point1);
                point2 = activateScheme.thisTran.InverseTransformPoint(point2);
                /**做一步检查*/

                if (point1.x > point2.x || point1.y > point2.y || point1.z > point2.z)
                {
                    Vector3 temp = point1;
                    point1 = point2;
                    point2 = temp;
                }
                Debug.DrawLine(point1 / 1000, point2 / 1000, Color.blue, 10f);

                activateScheme.mazControlV.AddAdsorbPos(new Vector4(point1.x, point1.y, point2.x, point2.y));
                activateScheme.mazControlH.AddAdsorbPos(new Vector4(point1.x, point1.z, point2.x, point2.z));
                activateScheme.mazControlZ.AddAdsorbPos(new Vector4(point1.z, point1.y, point2.z, point2.y));

                // Direct child models of the room with a non-zero componentId, other than mgc,
                // become snap targets too.
                foreach (ModelGroupCtl item in roomMGC.GetChildsComponent<ModelGroupCtl>(false))
                {
                    if (item.componentId != 0 && item != mgc)
                    {
                        List<Vector3> minAndMax = item.GetMinAndMaxPoint(false, true);
                        point1 = activateScheme.thisTran.InverseTransformPoint(minAndMax[0]);
                        point2 = activateScheme.thisTran.InverseTransformPoint(minAndMax[1]);
                        /**做一步检查*/
                        if (point1.x > point2.x || point1.y > point2.y || point1.z > point2.z)
                        {
                            Vector3 temp = point1;
                            point1 = point2;
                            point2 = temp;
                        }
                        Debug.DrawLine(point1 / 1000, point2 / 1000, Color.blue, 10f);
                        activateScheme.mazControlV.AddAdsorbPos(new Vector4(point1.x, point1.y, point2.x, point2.y));
                        activateScheme.mazControlH.AddAdsorbPos(new Vector4(point1.x, point1.z, point2.x, point2.z));
                        activateScheme.mazControlZ.AddAdsorbPos(new Vector4(point1.z, point1.y, point2.z, point2.y));
                    }
                }
            }
        }

        // The minimum sizes per axis are mapped to the planes the same way as the snap rectangles:
        // V gets x and y, H gets x and z, Z gets z and y.
        Vector3Int minSizes = FCLComm.GetMinimumSize(mgc, true);//得到这个mgc的最小尺寸

        /* 添加缩放 */
        activateScheme.mazControlV.SetMinSizeX(minSizes.x);
        activateScheme.mazControlV.SetMinSizeY(minSizes.y);
        activateScheme.mazControlH.SetMinSizeX(minSizes.x);
        activateScheme.mazControlH.SetMinSizeY(minSizes.z);
        activateScheme.mazControlZ.SetMinSizeX(minSizes.z);
        activateScheme.mazControlZ.SetMinSizeY(minSizes.y);
        // Stretch permission per axis follows the same mapping, so a control only allows zooming
        // along the model's stretchable axes.
        activateScheme.mazControlV.isZoom_X = mgc.isStretch_X;
        activateScheme.mazControlV.isZoom_Y = mgc.isStretch_Y;
        activateScheme.mazControlH.isZoom_X = mgc.isStretch_X;
        activateScheme.mazControlH.isZoom_Y = mgc.isStretch_Z;
        activateScheme.mazControlZ.isZoom_X = mgc.isStretch_Z;
        activateScheme.mazControlZ.isZoom_Y = mgc.isStretch_Y;
    }

    /// <summary>
    /// Order matters: the design controller re-evaluates the selection first, then the external
    /// unlock hook, then UnClickHP closes the gizmo and clears the selection.
    /// </summary>
    private void UnClick()
    {
        FCLDesignCrl.Instance?.JudgeSelect();
        if (UnClick_Act != null)
        {
            UnClick_Act();
        }
        UnClickHP();
    }

    /// <summary>
    /// Releases the gizmo: closes the controls, switches event cameras back to mode 1 when either
    /// design controller is active, clears the selection and calls BooleanRTExe.
    /// </summary>
    private void UnClickHP()
    {
        // Checks only the V and H controls before closing.
        if (activateScheme.mazControlV != null && activateScheme.mazControlH != null)
        {
            SetMoveAndZoomCtl(false);
        }
        if (CoumnArkDesignCtl.Instance != null)
        {
            RootManager.Instance.SetEventsCameras(1);
        }
        if (FCLDesignCrl.Instance != null)
        {
            RootManager.Instance.SetEventsCameras(1);
        }
        // Selection is cleared after the gizmo closes so the selection manager does not react to a
        // still-open control.
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.ClearSelected(true);

        ModelViewer.ActivateModelViewer.BooleanRTExe();
    }

    /// <summary>
    /// Picks the face to show. The parameters shadow the fields with the same names. A null model,
    /// or null posH and posZ, gives front; a null posV or posZ gives up or down from height alone;
    /// otherwise the model axis closest in angle to the direction toward the camera decides.
    /// </summary>
    private MoveAndZoomDirection SetActivateMoveAndZoom(ModelGroupCtl mgc, Vector3? posV = null, Vector3? posH = null, Vector3? posZ = null)
    {

        // Even when posV holds a value, front is returned while both posH and posZ are null.
        if (mgc == null || (posH == null && posZ == null))
        {
            return MoveAndZoomDirection.front;
        }

        Vector3 center = mgc.GetCenterPositon(true);


        // Height-only case: a model centre above the camera gives down, otherwise up.
        Vector3 cameraPos = Camera.main.transform.position;
        /* 无posV */
        if (posV == null || posZ == null)
        {
            if (center.y > cameraPos.y)
            {
                return MoveAndZoomDirection.down;
            }
            return MoveAndZoomDirection.up;
        }

        // Each angle is measured between a model axis and the vector from the model centre to the
        // camera; the smallest wins.
        float angle_Forward = Vector3.Angle(mgc.transform.forward, (cameraPos - center));
        float angle_Back = Vector3.Angle(-mgc.transform.forward, (cameraPos - center));

        float angle_Right = Vector3.Angle(mgc.transform.right, (cameraPos - center));
        float angle_Left = Vector3.Angle(-mgc.transform.right, (cameraPos - center));

        float angle_Up = Vector3.Angle(mgc.transform.up, (cameraPos - center));
        float angle_Down = Vector3.Angle(-mgc.transform.up, (cameraPos - center));

        // The minimum over the six angles; ties go to the first match in the order forward, back,
        // right, left, up, down.
        float min = Mathf.Min(angle_Forward, angle_Back);
        min = Mathf.Min(min, angle_Right);
        min = Mathf.Min(min, angle_Left);
        min = Mathf.Min(min, angle_Up);
        min = Mathf.Min(min, angle_Down);

        // A camera on the +forward side yields back, and on the −forward side front. Example: a
        // camera straight ahead along +forward gives angle_Forward 0, so back is returned.
        if (min == angle_Forward)
        {
            return MoveAndZoomDirection.back;
        }
        if (min == angle_Back)
        {
            return MoveAndZoomDirection.front;
        }
        if (min == angle_Right)
        {
            return MoveAndZoomDirection.right;
        }
        if (min == angle_Left)
        {
            return MoveAndZoomDirection.left;
        }
        if (min == angle_Up)
        {
            return MoveAndZoomDirection.up;
        }
        if (min == angle_Down)
        {
            return MoveAndZoomDirection.down;
        }

        // Reached only if no angle compared equal to the minimum.
        return MoveAndZoomDirection.front;
    }

    /// <summary>
    /// Runs each frame only while the gizmo is open with a target and direction and a main camera
    /// exists.
    /// </summary>
    public void Update()
    {
        if (activateScheme != null && activateScheme.isOpen && target != null && currentDir != MoveAndZoomDirection.none && Camera.main != null)
        {
            // Camera moves under 0.01 units are ignored, and cameraPos is not updated, so slow
            // drifts below that step never trigger a re-evaluation.
            if (cameraPos != null && Vector3.Distance(cameraPos.Value, Camera.main.transform.position) < 0.01f)
            {
                return;
            }
            // The new camera position is recorded before the face is evaluated so the next frame
            // compares against it.
            cameraPos = Camera.main.transform.position;
            MoveAndZoomDirection tempMove = SetActivateMoveAndZoom(target, posV, posH, posZ);
            // A face change rebuilds the snap rectangles and the visible control; otherwise only
            // the arrow scaling is refreshed.
            if (tempMove != currentDir)
            {
                SetAdsorbPoint(target);
                currentDir = tempMove;
                MoveAndZoomCtl(target);
            }
            else
            {
                activateScheme.mazControlV.SetArrowZoom();
                activateScheme.mazControlZ.SetArrowZoom();
                activateScheme.mazControlH.SetArrowZoom();
            }
        }
    }
    /// <summary>
    /// Opening passes all callbacks and switches the design UI camera on; closing passes only false
    /// and null and leaves the camera as it is. It does nothing before Init creates the panel.
    /// </summary>
    public void SetPanelCtl(bool isOpen, List<ModelAttrModifier> mams = null, Action<string> CallF = null, Action<string> CallB = null, Action<string> CallL = null, Action<string> CallR = null, Action<string> CallU = null, Action<string> CallD = null)
    {
        // The panel is created by Init, so this guard covers calls made before Init or after
        // Close.
        if (uiSchemePanel == null)
        {
            return;
        }
        if (isOpen)
        {
            uiSchemePanel.OnOpen(true, mams, CallF, CallB, CallL, CallR, CallU, CallD);
            RootManager.Instance.SetDesignUICamera(isOpen);
        }
        else
        {
            uiSchemePanel.OnOpen(false, null);
        }
    }
    /// <summary>
    /// Opens or closes the gizmo for _target. Opening needs a non-null _target and an existing
    /// scheme; callbacks that are not supplied keep whatever the controls already hold.
    /// </summary>
    public void SetMoveAndZoomCtl(bool isOpen, ModelGroupCtl _target = null, Action<Vector2, Vector2> callV = null, Action<Vector2, Vector2> callH = null, Action<Vector2, Vector2> callZ = null, Action<Vector2, Vector2> callEnd = null)
    {
        // target is assigned before the scheme check, so even without a scheme a close call clears
        // it and Update stays idle.
        target = _target;
        /* 图标控制中心 */
        if (activateScheme == null)
        {
            return;
        }
        // The three control roots and the design UI camera follow isOpen together.
        activateScheme.isOpen = isOpen;
        activateScheme.rectMoveAndZoomV.gameObject.SetActive(isOpen);
        activateScheme.rectMoveAndZoomH.gameObject.SetActive(isOpen);
        activateScheme.rectMoveAndZoomZ.gameObject.SetActive(isOpen);
        RootManager.Instance.SetDesignUICamera(isOpen);

        // Closing resets currentDir to none, which is what stops Update from re-laying the
        // controls.
        if (!isOpen)
        {
            currentDir = MoveAndZoomDirection.none;

            ModelViewer.ActivateModelViewer.BooleanRTExe();
            return;
        }
        else
        {
            /* 填默认值 */
            if (callH != null)
            {
                // A supplied callback marks its plane as in use by giving the position a zero
                // value; SetActivateMoveAndZoom reads these as "plane available".
                posH = Vector3.zero;
            }
            if (callV != null)
            {
                posV = Vector3.zero;
            }
            if (callZ != null)
            {
                posZ = Vector3.zero;
            }
        }

        // Cabinets (外框 or independent models) get a 100 snap range and everything else 50.
        if (_target.componentType == ModelClass.ComponentType.外框 || _target.IsIndependent)
        {
            activateScheme.mazControlH.adsorbValue = 100;
            activateScheme.mazControlV.adsorbValue = 100;
            activateScheme.mazControlZ.adsorbValue = 100;
        }
        else
        {
            activateScheme.mazControlH.adsorbValue = 50;
            activateScheme.mazControlV.adsorbValue = 50;
            activateScheme.mazControlZ.adsorbValue = 50;
        }


        // Snap rectangles are built first because SetAdsorbPoint also positions and rotates the
        // scheme that the face layout relies on.
        SetAdsorbPoint(_target);


        // The face is chosen from the current camera, then MoveAndZoomCtl shows and sizes the
        // matching control.
        currentDir = SetActivateMoveAndZoom(_target, posV, posH, posZ);
        MoveAndZoomCtl(_target);

        // Only the H control is told which edges can be operated: all four edge centres.
        List<SpriteAlignment> whiteDirs = new List<SpriteAlignment>();
        whiteDirs.Add(SpriteAlignment.LeftCenter);
        whiteDirs.Add(SpriteAlignment.BottomCenter);
        whiteDirs.Add(SpriteAlignment.RightCenter);
        whiteDirs.Add(SpriteAlignment.TopCenter);

        activateScheme.mazControlH.SetShowCanOperation(true, whiteDirs);

        // Change callbacks are set per plane; the end callback is shared by all three controls.
        if (callV != null)
        {

            activateScheme.mazControlV.Act_OnChange = callV;
        }

        if (callH != null)
        {
            activateScheme.mazControlH.Act_OnChange = callH;
        }
        if (callZ != null)
        {

            activateScheme.mazControlZ.Act_OnChange = callZ;
        }

        if (callEnd != null)
        {
            activateScheme.mazControlV.Act_OnEndChange = callEnd;
            activateScheme.mazControlH.Act_OnEndChange = callEnd;
            activateScheme.mazControlZ.Act_OnEndChange = callEnd;
        }
    }
    /// <summary>
    /// 根据当前方向显示对应面的移动和缩放控件
    /// </summary>
    /// <param name="mgc"></param>
    private void MoveAndZoomCtl(ModelGroupCtl mgc = null)
    {
        // Shows the control for currentDir, sizes it from the model size and places it on that
        // face. It needs the target; its size and the stored posH/posZ/posV values are read
        // without null checks except for posV.
        if (activateScheme == null)
        {
            return;
        }

        if (activateScheme.mazControlV != null && activateScheme.mazControlH != null && activateScheme.mazControlZ != null)
        {
            SetInteractable(true);
            // GetSize supplies x, y and z extents used as control size and as half-size offsets to
            // reach each face.
            Vector3 mgcSize = mgc.GetSize;

            switch (currentDir)
            {
                // Up and down both use the H control sized x by z; it is placed half the height
                // below or above the centre on its local z. Example: height 2000 with posH zero
                // gives z −1000 for up and +1000 for down.
                case MoveAndZoomDirection.up:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_H);

                    activateScheme.mazControlH.SetSize(mgcSize.x, mgcSize.z);
                    activateScheme.mazControlH.SetPostion(new Vector3(posH.Value.x, posH.Value.z, -posH.Value.y - mgcSize.y / 2));

                    // The unselect button follows the visible control so it stays on the shown
                    // face.
                    activateScheme.btnUnSelectHP_H.transform.position = activateScheme.mazControlH.transform.position;
                    activateScheme.mazControlH.SetShowSpace(true);

                    activateScheme.mazControlH.SetArrowZoom();
                    break;
                case MoveAndZoomDirection.down:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_H);

                    activateScheme.mazControlH.SetSize(mgcSize.x, mgcSize.z);
                    activateScheme.mazControlH.SetPostion(new Vector3(posH.Value.x, posH.Value.z, -posH.Value.y + mgcSize.y / 2));

                    activateScheme.btnUnSelectHP_H.transform.position = activateScheme.mazControlH.transform.position;
                    activateScheme.mazControlH.SetShowSpace(true);

                    activateScheme.mazControlH.SetArrowZoom();

                    break;
                // Left and right use the Z control sized z by y, offset half the width along its
                // local z.
                case MoveAndZoomDirection.left:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_Z);
                    activateScheme.mazControlZ.SetSize(mgcSize.z, mgcSize.y);
                    activateScheme.mazControlZ.SetPostion(new Vector3(posZ.Value.z, posZ.Value.y, -posZ.Value.x + mgcSize.x / 2));

                    activateScheme.btnUnSelectHP_Z.transform.position = activateScheme.mazControlZ.transform.position;
                    activateScheme.mazControlZ.SetShowSpace(true);

                    activateScheme.mazControlZ.SetArrowZoom();
                    break;
                case MoveAndZoomDirection.right:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_Z);
                    activateScheme.mazControlZ.SetSize(mgcSize.z, mgcSize.y);
                    activateScheme.mazControlZ.SetPostion(new Vector3(posZ.Value.z, posZ.Value.y, -posZ.Value.x - mgcSize.x / 2));

                    activateScheme.btnUnSelectHP_Z.transform.position = activateScheme.mazControlZ.transform.position;
                    activateScheme.mazControlZ.SetShowSpace(true);

                    activateScheme.mazControlZ.SetArrowZoom();
                    break;
                // Front and back use the V control sized x by y, moved half the depth toward or
                // away along forward; a null posV is treated as zero here.
                case MoveAndZoomDirection.front:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_V);

                    activateScheme.mazControlV.SetSize(mgcSize.x, mgcSize.y);
                    activateScheme.mazControlV.SetPostion((posV == null ? Vector3.zero : posV.Value) - Vector3.forward * mgcSize.z / 2);

                    activateScheme.btnUnSelectHP_V.transform.position = activateScheme.mazControlV.transform.position;
                    activateScheme.mazControlV.SetShowSpace(true);

                    activateScheme.mazControlV.SetArrowZoom();
                    break;
                case MoveAndZoomDirection.back:
                    activateScheme.SetShowControl(activateScheme.canvasGroup_V);

                    activateScheme.mazControlV.SetSize(mgcSize.x, mgcSize.y);
                    activateScheme.mazControlV.SetPostion((posV == null ? Vector3.zero : posV.Value) + Vector3.forward * mgcSize.z / 2);

                    activateScheme.btnUnSelectHP_V.transform.position = activateScheme.mazControlV.transform.position;
                    activateScheme.mazControlV.SetShowSpace(true);

                    activateScheme.mazControlV.SetArrowZoom();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Undoes Init: removes the same handlers, clears the cluster data and destroys the scheme,
    /// marking root, origin point and panel.
    /// </summary>
    public void Close()
    {
        if (activateScheme != null)
        {
            // Every handler added in Init is removed here so the viewer's camera events no longer
            // reference destroyed controls.
            activateScheme.mazControlV.OnClickCenter -= UnClickHP;
            activateScheme.mazControlH.OnClickCenter -= UnClickHP;
            activateScheme.mazControlZ.OnClickCenter -= UnClickHP;

            activateScheme.mazControlV.OnScroll -= ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;
            activateScheme.mazControlH.OnScroll -= ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;
            activateScheme.mazControlZ.OnScroll -= ModelViewer.ActivateModelViewer.cameraEvents.OnScroll;

            activateScheme.mazControlV.OnDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;
            activateScheme.mazControlH.OnDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;
            activateScheme.mazControlZ.OnDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnDrag;

            activateScheme.mazControlV.OnEndDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;
            activateScheme.mazControlH.OnEndDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;
            activateScheme.mazControlZ.OnEndDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnEndDrag;

            activateScheme.mazControlV.OnBeginDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;
            activateScheme.mazControlH.OnBeginDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;
            activateScheme.mazControlZ.OnBeginDrag -= ModelViewer.ActivateModelViewer.cameraEvents.OnBeginDrag;

            // Cluster data is cleared so no later lookup returns pages pointing at destroyed
            // scenes.
            columnArks.Clear();
            dicArk.Clear();

            // Destroy is deferred to the end of the frame, so the references are nulled right away
            // to make later null checks reliable.
            Destroy(activateScheme.gameObject);
            activateScheme = null;

            Destroy(sizeMarkingCtl.gameObject);
            sizeMarkingCtl = null;

            Destroy(originPoint.gameObject);
            originPoint = null;

            Destroy(uiSchemePanel.gameObject);
            uiSchemePanel = null;
        }
        // After the block above uiSchemePanel is null, so this only runs when Close is called
        // without a scheme but with a panel.
        if (uiSchemePanel != null)
        {
            uiSchemePanel.OnOpen(false, null);
        }

        // The bend controller is closed before its object is destroyed.
        if (uibendCtl != null)
        {
            uibendCtl.Close();
            Destroy(uibendCtl.gameObject);
        }
    }

    /// <summary>
    /// 可外界调用让在场景种的外框均匀排列
    /// </summary>
    public void AverageUI(List<ModelGroupCtl> mgcs)
    {
        // Evenly redistributes a group of panels within their combined box: nothing happens for
        // fewer than two panels or when the first one has no page in the cluster data.
        if (mgcs.Count <= 1)
        {
            return;
        }
        // The page also supplies the other panels inside the box, which keep their size but are
        // repositioned.
        FCLPage flcPage = GetFCLPageForArk(mgcs[0]);
        if (flcPage == null)
        {
            return;
        }
        /*创建一个新的根节点便于计算*/
        Transform root = new GameObject("point").transform;
        // A temporary transform at the first panel's local pose becomes the common frame for all
        // rect data; it is destroyed at the end.
        root.transform.SetParent(mgcs[0].thisTran.parent);
        root.transform.localPosition = mgcs[0].GetLocalPositon();
        root.transform.localScale = Vector3.one;
        root.transform.localRotation = Quaternion.Euler(mgcs[0].thisTran.localEulerAngles);

        // All rects are measured in the temporary frame, so their PosX, PosY and sizes are
        // directly comparable.
        List<UIClass.RectTransfromData> rects = new List<UIClass.RectTransfromData>();
        foreach (ModelGroupCtl mgc in mgcs)
        {
            rects.Add(mgc.GetRectTransfromData(true, root));
        }
        // isWidth means a column (same width and PosX); isHeight means a row (same height and
        // PosY). The column case wins when both hold.
        bool isWidth = IsEqual_Width(rects);
        bool isHeight = IsEqual_Height(rects);
        // MaxRect is the union box; its PosY is the bottom and its PosX the centre, as built by
        // GetMaxRect.
        if (isWidth || isHeight)
        {
            /* 检测这些数据包围盒内部是否想交 */
            UIClass.RectTransfromData MaxRect = GetMaxRect(rects);

            /* 使包围盒内部物体也参与条件 */
            List<ModelGroupCtl> otherMGC = new List<ModelGroupCtl>();
            // Other panels of the page lying fully inside the union box (relation 2) are moved
            // along with the group.
            foreach (ModelGroupCtl mgc in flcPage.mgcs)
            {
                if (!mgcs.Contains(mgc))
                {
                    UIClass.RectTransfromData data = mgc.GetRectTransfromData(true, root);
                    if (GetTwoRectangleRelation(MaxRect, data) == 2 && !otherMGC.Contains(mgc))
                    {
                        otherMGC.Add(mgc);
                    }
                }
            }

            // The selected panels and the enclosed others are laid out together in one sorted
            // sequence.
            List<ModelGroupCtl> temp = new List<ModelGroupCtl>();
            temp.AddRange(mgcs);
            temp.AddRange(otherMGC);

            float average = 0;
            // Column case: each selected panel gets the mean height of the selection. Example:
            // heights 300 and 500 give 400 each.
            if (isWidth)
            {
                average = 0;
                float temps = 0;
                foreach (UIClass.RectTransfromData item in rects)
                {
                    temps += item.Height;
                }
                average = temps / rects.Count;
                // Sorting by PosY sets the stacking order; the comparer truncates to int, so
                // differences under one unit count as equal.
                temp.Sort((a, b) => { return (int)(a.GetRectTransfromData(true, root).PosY - b.GetRectTransfromData(true, root).PosY); });

                // Stacking starts at the bottom of the union box and YPoint moves up by each
                // placed height.
                float YPoint = MaxRect.PosY;
                foreach (ModelGroupCtl mgc in temp)
                {
                    if (mgc != null)
                    {
                        UIClass.RectTransfromData data = mgc.GetRectTransfromData(true, root);
                        Vector3 pos = Vector3.zero;
                        Vector2 size = Vector2.zero;
                        float width = 0, height = 0;
                        // The local names width and height are swapped here, so
                        // SetModelGroupCtlInfo still receives width then height: the panel's own
                        // width and the mean height.
                        if (mgcs.Contains(mgc))
                        {
                            pos = new Vector3(data.PosX, YPoint, data.PosZ);
                            size = new Vector2(data.Width, average);
                            width = size.y;
                            height = size.x;
                        }
                        else
                        {
                            // Non-selected panels keep their size; zoomWidth and zoomHigh are
                            // again passed width first.
                            pos = new Vector3(data.PosX, YPoint, data.PosZ);
                            size = data.GetSize();
                            height = mgc.zoomWidth;
                            width = mgc.zoomHigh;
                        }
                        // Positions are converted from millimetres in the temporary frame to world
                        // space.
                        Vector3 targetPos = root.TransformPoint(pos / 1000);
                        FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(targetPos), Mathf.RoundToInt(height), Mathf.RoundToInt(width));
                        YPoint += size.y;
                    }
                }
            }
            else
            {
                // Row case: selected panels get the mean width and are laid from the union box's
                // left edge.
                average = 0;
                float temps = 0;
                foreach (UIClass.RectTransfromData item in rects)
                {
                    temps += item.Width;
                }
                average = temps / rects.Count;

                // Sorted left to right, with the same truncating comparer as the column case.
                temp.Sort((a, b) => { return (int)(a.GetRectTransfromData(true, root).PosX - b.GetRectTransfromData(true, root).PosX); });
                // XPoint starts at the left edge and each panel is centred at XPoint plus half its
                // width. Example: union x centre 0, width 1200, mean 600 gives centres at −300 and
                // 300.
                float XPoint = MaxRect.PosX - MaxRect.Width / 2;
                foreach (ModelGroupCtl mgc in temp)
                {
                    if (mgc != null)
                    {
                        UIClass.RectTransfromData data = mgc.GetRectTransfromData(true, root);
                        Vector3 pos = Vector3.zero;
                        Vector2 size = Vector2.zero;
                        float width = 0, height = 0;
                        if (mgcs.Contains(mgc))
                        {
                            pos = new Vector3(average / 2 + XPoint, data.PosY, data.PosZ);
                            size = new Vector2(average, data.Height);
                            width = size.x;
                            height = size.y;
                        }
                        else
                        {
                            pos = new Vector3(data.Width / 2 + XPoint, data.PosY, data.PosZ);
                            size = data.GetSize();
                            width = mgc.zoomWidth;
                            height = mgc.zoomHigh;
                        }
                        Vector3 targetPos = root.TransformPoint(pos / 1000);
                        FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(targetPos), Mathf.RoundToInt(width), Mathf.RoundToInt(height));
                        XPoint += size.x;
                    }
                }
            }
        }

        // The temporary frame is removed whatever the outcome of the layout.
        Destroy(root.gameObject);
    }
    /// <summary>
    /// 检测一组柜体是否可以平均
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public bool CanAverageUI(List<ModelGroupCtl> mgcs)
    {
        // Checks the same conditions AverageUI relies on: at least two non-null panels, all in one
        // page, equal width in a column or equal height in a row, and no other page member cutting
        // into the union box.
        if (mgcs.Count <= 1) { return false; }
        /* 检测都在一个FCLPage内 */
        if (mgcs[0] == null) { return false; }


        // Needs the cluster data from SetColumnArks; otherwise no page is found and the answer is
        // false.
        FCLPage flcPage = GetFCLPageForArk(mgcs[0]);
        if (flcPage == null) { return false; }
        // Every panel must belong to the same page as the first one.
        foreach (ModelGroupCtl mgc in mgcs)
        {
            if (mgc == null) { return false; }
            if (!flcPage.mgcs.Contains(mgc)) { return false; }
        }
        /* 检测当前一组门板是等高或等宽 */
        List<UIClass.RectTransfromData> rects = new List<UIClass.RectTransfromData>();
        // Rects are measured in the first panel's frame, which matches the temporary frame
        // AverageUI builds.
        foreach (ModelGroupCtl mgc in mgcs)
        {
            if (mgc == null) { return false; }
            rects.Add(mgc.GetRectTransfromData(true, mgcs[0].thisTran));
        }
        bool isWidth = IsEqual_Width(rects);
        bool isHeight = IsEqual_Height(rects);
        if (isWidth || isHeight)
        {
            /* 检测这些数据包围盒内部是否想交 */
            UIClass.RectTransfromData MaxRect = GetMaxRect(rects);
            // Other panels that overlap the union box (1) or enclose it (3) rule out averaging; a
            // contained one (2) is allowed only if it matches the box width or height within 2.
            foreach (ModelGroupCtl mgc in flcPage.mgcs)
            {
                if (!mgcs.Contains(mgc))
                {
                    UIClass.RectTransfromData data = mgc.GetRectTransfromData(true, mgcs[0].thisTran);
                    int a = GetTwoRectangleRelation(MaxRect, data);
                    if (a == 1)
                    {
                        return false;
                    }
                    if (a == 3)
                    {
                        return false;
                    }
                    if (a == 2 && (Mathf.Abs(data.Width - MaxRect.Width) > 2) && Mathf.Abs(data.Height - MaxRect.Height) > 2)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取一组柜体的最大包围盒
    /// </summary>
    private UIClass.RectTransfromData GetMaxRect(List<UIClass.RectTransfromData> rectLists)
    {
        // Union of rectangles via their pivot-aware corners. The result is anchored at the bottom
        // centre: PosX is the middle, PosY the minimum y, z zero. Example: rects spanning x 0–600
        // and 600–1000 give PosX 500, width 1000.
        UIClass.RectTransfromData rect = new UIClass.RectTransfromData();
        Vector2 MinPoint = GetMinPoint(rectLists[0]);
        Vector2 MaxPoint = GetMaxPoint(rectLists[0]);
        foreach (var item in rectLists)
        {
            Vector2 item_minPoint = GetMinPoint(item);
            Vector2 item_maxPoint = GetMaxPoint(item);
            if (MinPoint.x > item_minPoint.x)
            {
                MinPoint.x = item_minPoint.x;
            }

            if (MinPoint.y > item_minPoint.y)
            {
                MinPoint.y = item_minPoint.y;
            }

            if (MaxPoint.x < item_maxPoint.x)
            {
                MaxPoint.x = item_maxPoint.x;
            }

            if (MaxPoint.y < item_maxPoint.y)
            {
                MaxPoint.y = item_maxPoint.y;
            }
        }
        rect.SetPos(new Vector3((MinPoint.x + MaxPoint.x) / 2, MinPoint.y, 0));
        rect.SetSize(MaxPoint - MinPoint);
        return rect;
    }
    /// <summary>
    /// 判断两个矩形得位置关系
    /// </summary>
    /// <returns></returns>
    private int GetTwoRectangleRelation(UIClass.RectTransfromData rect1, UIClass.RectTransfromData rect2)
    {
        /***
             * 1：表示相交
             * 0：表示相离
             * 2：被包含
             * 3：包含
             ***/
        int retValue = 0;
        // The centre is computed as PosX and PosY plus half the height, so both rects are assumed
        // to have a horizontally centred, bottom-anchored pivot.
        Vector2 rect1PivotPos = new Vector2(rect1.PosX, rect1.PosY + rect1.Height / 2);
        Vector2 rect2PivotPos = new Vector2(rect2.PosX, rect2.PosY + rect2.Height / 2);
        /***计算两个矩形中心点坐标的位置距离,判断是否相交***/
        float disOrigin_X = Mathf.Abs(rect1PivotPos.x - rect2PivotPos.x) - (rect1.Width / 2 + rect2.Width / 2);
        // Gap along each axis minus half-sizes: a negative value is overlap depth. Example: x 0
        // and 600, both 600 wide: 600 − 600 = 0.
        float disOrigin_Y = Mathf.Abs(rect1PivotPos.y - rect2PivotPos.y) - (rect1.Height / 2 + rect2.Height / 2);

        // An overlap shallower than 1 unit on either axis, such as edges that just touch, counts
        // as apart and returns 0.
        if (disOrigin_X > -1 || disOrigin_Y > -1)
        {
            return retValue;
        }

        // The intersection box is compared with each rectangle using a 2-unit tolerance.
        float xmin = Mathf.Max(rect1.PosX - rect1.Width / 2, rect2.PosX - rect2.Width / 2);
        float ymin = Mathf.Max(rect1.PosY, rect2.PosY);
        float xmax = Mathf.Min(rect1.PosX + rect1.Width / 2, rect2.PosX + rect2.Width / 2);
        float ymax = Mathf.Min(rect1.PosY + rect1.Height, rect2.PosY + rect2.Height);
        //如果第一个矩形完全相同，即被包围了
        if ((Mathf.Abs(xmin - (rect1.PosX - rect1.Width / 2)) < 2)
            && (Mathf.Abs(ymin - (rect1.PosY)) < 2)
            && (Mathf.Abs(xmax - (rect1.PosX + rect1.Width / 2)) < 2)
            && (Mathf.Abs(ymax - (rect1.PosY + rect1.Height)) < 2))
        {
            // An intersection equal to rect1 means rect1 lies inside rect2; this is tested first,
            // so identical rectangles return 3.
            return 3;
        }

        // An intersection equal to rect2 means rect2 lies inside rect1.
        if ((Mathf.Abs(xmin - (rect2.PosX - rect2.Width / 2)) < 2)
            && (Mathf.Abs(ymin - (rect2.PosY)) < 2)
            && (Mathf.Abs(xmax - (rect2.PosX + rect2.Width / 2)) < 2)
            && (Mathf.Abs(ymax - (rect2.PosY + rect2.Height)) < 2))
        {
            return 2;
        }
        // Any other real overlap is a partial intersection.
        return 1;
    }

    /// <summary>
    /// 检测一组物体是否可以拆分
    /// </summary>
    /// <returns></returns>
    public bool CanSplit(List<ModelGroupCtl> selectMgcs, bool isArk = false)
    {
        // A split needs a non-empty selection of one allowed type and one parent, with componentId
        // non-zero on the first item, not a corner part, all of the same size within 2, and not
        // smaller than FCLComm.canSplitMinUIValue in both dimensions.
        if (selectMgcs.Count < 1)
        {
            return false;
        }
        ModelClass.ComponentType type = selectMgcs[0].componentType;
        /*排除小于门板的板件拆分*/
        if (isArk)
        {
            // In cabinet mode 外框 is not allowed; outside it 外框 is allowed too.
            if (!(type == ModelClass.ComponentType.平开门 || type == ModelClass.ComponentType.外抽
                || type == ModelClass.ComponentType.内抽 || type == ModelClass.ComponentType.抽面
                ||type==ModelClass.ComponentType.护墙板||type== ModelClass.ComponentType.平竖))
            {
                return false;
            }
            else if (selectMgcs[0].componentId == 0)
            {
                return false;
            }
        }
        else if (!(type == ModelClass.ComponentType.外框 || type == ModelClass.ComponentType.平开门 || type == ModelClass.ComponentType.外抽
            || type == ModelClass.ComponentType.内抽 || type == ModelClass.ComponentType.抽面
            || type == ModelClass.ComponentType.护墙板 || type == ModelClass.ComponentType.平竖) || selectMgcs[0].componentId == 0)
        {
            return false;
        }
        /*排除切角拆分*/
        if (selectMgcs[0].parentModelGroupCtl != null && selectMgcs[0].parentModelGroupCtl.IsCornerModelGroupCtl(selectMgcs[0]))
        {
            // A part its parent treats as a corner part cannot be split.
            return false;
        }
        List<UIClass.RectTransfromData> rectLists = new List<UIClass.RectTransfromData>();

        // All items must share the first item's type and parent; the rects are collected for the
        // size test.
        foreach (var item in selectMgcs)
        {
            if (item.componentType != type || selectMgcs[0].parentModelGroupCtl != item.parentModelGroupCtl)
            {
                return false;
            }
            rectLists.Add(item.GetRectTransfromData(true));
        }


        // Rejected only when both width and height are below the minimum; one large dimension is
        // enough.
        if (IsALA(rectLists))
        {
            if (rectLists[0].Width < FCLComm.canSplitMinUIValue && rectLists[0].Height < FCLComm.canSplitMinUIValue)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测物体能否组合成大外框（物体已经保证同一平面）
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    public bool CanPiecen(List<ModelGroupCtl> targets)
    {
        /**
         * 完全贴合着布局，四个角在同一个方形上，并检测相互间的距离不大于1CM，角点检测
         * **/
        if (targets == null || targets.Count < 2) { return false; }
        // Joining needs at least two 外框 models of one type and one parent, none of them corner
        // cabinets, with matching forward directions and aligned in a row or column, whose
        // rectangles tile their union box.
        if (!FCLComm.IsSameComponentType(targets)) { return false; }
        if (!FCLComm.IsSameParent(targets)) { return false; }
        if (targets[0].componentType != ModelClass.ComponentType.外框) { return false; }

        if (targets[0].IsCornerColumnArk()) { return false; }


        // Unity's Vector3 != uses approximate comparison, so tiny rotation noise does not block a
        // join.
        Vector3 targetForward = targets[0].thisTran.forward;
        Vector3 thisTargetPos = Vector3.zero;
        List<UIClass.RectTransfromData> recLists = new List<UIClass.RectTransfromData>();
        recLists.Add(targets[0].GetRectTransfromData(true, targets[0].thisTran));
        for (int i = 1; i < targets.Count; i++)
        {
            // Each other cabinet's position is taken into the first cabinet's local space; it must
            // sit within 0.036 on local x or y of the first one, i.e. in the same column or row.
            if (targets[i].IsCornerColumnArk()) { return false; }
            /** 法线方向需要一致朝向要求*/
            if (targetForward != targets[i].thisTran.forward) { return false; }
            /** 移动到这个平面上*/
            thisTargetPos = targets[0].thisTran.InverseTransformPoint(targets[i].thisTran.position);
            /* x==0||y==0 */
            if (!(Mathf.Abs(thisTargetPos.x) < 0.036f || Mathf.Abs(thisTargetPos.y) < 0.036f))
            {
                return false;
            }
            recLists.Add(targets[i].GetRectTransfromData(true, targets[0].thisTran));
        }
        /***计算最小点和最大点坐标***/
        if (recLists.Count == 0)
        {
            return false;
        }
        // Union box and summed area are computed in the first cabinet's frame.
        Vector2 _minPos = new Vector2();
        Vector2 _maxPos = new Vector2();

        _minPos = GetMinPoint(recLists[0]);
        _maxPos = GetMaxPoint(recLists[0]);
        /***计算组合大物体的面积***/
        float total = 0;
        foreach (UIClass.RectTransfromData item in recLists)
        {
            Vector2 item_minPoint = GetMinPoint(item);
            Vector2 item_maxPoint = GetMaxPoint(item);
            if (_minPos.x > item_minPoint.x)
            {
                _minPos.x = item_minPoint.x;
            }

            if (_minPos.y > item_minPoint.y)
            {
                _minPos.y = item_minPoint.y;
            }

            if (_maxPos.x < item_maxPoint.x)
            {
                _maxPos.x = item_maxPoint.x;
            }

            if (_maxPos.y < item_maxPoint.y)
            {
                _maxPos.y = item_maxPoint.y;
            }
            total += item.Height * item.Width;
        }
        // The union area must equal the summed areas within five times the half-perimeter.
        // Example: two 600×2000 cabinets side by side give 2,400,000 for both and a tolerance of
        // (1200 + 2000) × 5 = 16,000, so they pass; a 10-unit gap adds 20,000 and fails.
        float bigArea = (_maxPos.x - _minPos.x) * (_maxPos.y - _minPos.y);
        float res = (_maxPos.x - _minPos.x + (_maxPos.y - _minPos.y)) * 5;
        if (Mathf.Abs(bigArea - total) < res)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 检测一组物体能否合并
    /// </summary>
    /// <returns></returns>
    public bool CanMerge(List<ModelGroupCtl> selectMgcs, bool isArk = false)
    {
        // Like CanPiecen but for panels: one allowed type, one parent, one forward direction, and
        // rectangles that tile their union box within the same area tolerance.
        if (selectMgcs.Count <= 1)
        {
            return false;
        }
        // The first item's forward is the reference that every rect is checked against.
        ModelClass.ComponentType type = selectMgcs[0].componentType;
        Vector3 forward = selectMgcs[0].thisTran.forward;

        // In cabinet mode 外框 is excluded; otherwise it is accepted.
        if (isArk)
        {
            if (!(type == ModelClass.ComponentType.平开门 || type == ModelClass.ComponentType.外抽
                || type == ModelClass.ComponentType.内抽 || type == ModelClass.ComponentType.抽面
                || type == ModelClass.ComponentType.护墙板 || type == ModelClass.ComponentType.平竖))
            {
                return false;
            }
        }
        else if (!(type == ModelClass.ComponentType.外框 || type == ModelClass.ComponentType.平开门 || type == ModelClass.ComponentType.外抽
            || type == ModelClass.ComponentType.内抽 || type == ModelClass.ComponentType.抽面
            || type == ModelClass.ComponentType.护墙板 || type == ModelClass.ComponentType.平竖))
        {
            return false;
        }

        if (!FCLComm.IsSameComponentType(selectMgcs))
        {
            return false;
        }

        List<ModelGroupCtl> chips = new List<ModelGroupCtl>();

        /*是否抽面合成*/
        if (type == ModelClass.ComponentType.抽面)
        {
            // For 抽面 selections the parent drawers are compared instead of the fronts; fronts
            // without a 外抽 or 内抽 parent are dropped, and if none remain the result is false.
            foreach (ModelGroupCtl mgc in selectMgcs)
            {
                if (mgc.parentModelGroupCtl != null)
                {
                    if (mgc.parentModelGroupCtl.componentType == ModelClass.ComponentType.外抽
                        || mgc.parentModelGroupCtl.componentType == ModelClass.ComponentType.内抽)
                    {
                        chips.Add(mgc.parentModelGroupCtl);
                    }
                }
            }
        }
        else
        {
            chips.AddRange(selectMgcs);
        }
        List<UIClass.RectTransfromData> rectLists = new List<UIClass.RectTransfromData>();

        foreach (var item in chips)
        {
            // All compared items must share a parent and forward direction with the first; rects
            // are measured in the first one's frame.
            if (chips[0].parentModelGroupCtl != item.parentModelGroupCtl || forward != item.thisTran.forward)
            {
                return false;
            }
            rectLists.Add(item.GetRectTransfromData(true, chips[0].thisTran));
        }

        if (rectLists.Count == 0)
        {
            return false;
        }
        Vector2 _minPos = new Vector2();
        Vector2 _maxPos = new Vector2();

        _minPos = GetMinPoint(rectLists[0]);
        _maxPos = GetMaxPoint(rectLists[0]);
        /***计算组合大物体的面积***/
        float total = 0;
        foreach (var item in rectLists)
        {
            Vector2 item_minPoint = GetMinPoint(item);
            Vector2 item_maxPoint = GetMaxPoint(item);
            if (_minPos.x > item_minPoint.x)
            {
                _minPos.x = item_minPoint.x;
            }

            if (_minPos.y > item_minPoint.y)
            {
                _minPos.y = item_minPoint.y;
            }

            if (_maxPos.x < item_maxPoint.x)
            {
                _maxPos.x = item_maxPoint.x;
            }

            if (_maxPos.y < item_maxPoint.y)
            {
                _maxPos.y = item_maxPoint.y;
            }
            total += item.Height * item.Width;
        }
        // Same area test as CanPiecen: a gap or overlap larger than five times the half-perimeter
        // fails.
        float bigArea = (_maxPos.x - _minPos.x) * (_maxPos.y - _minPos.y);
        float res = (_maxPos.x - _minPos.x + (_maxPos.y - _minPos.y)) * 5;

        if (Mathf.Abs(bigArea - total) < res)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测这个柜子是否是最左边的那个柜子
    /// </summary>
    /// <param name="ark"></param>
    /// <param name="models"></param>
    /// <returns></returns>
    public bool IsFarLeft(ModelGroupCtl ark, List<ModelGroupCtl> models)
    {
        // ark is leftmost if no other model's left edge, measured in ark's local space in
        // millimetres, extends more than 2 past ark's own left edge. Centred horizontal pivots are
        // assumed; ark itself is skipped and an empty list gives true.
        if (ark == null || models == null)
        {
            return false;
        }
        foreach (var item in models)
        {
            if (ark != item)
            {
                // Example: ark width 600 (left edge −300); an item centred at −400 with width 400
                // has its left edge at −600 < −302, so ark is not leftmost.
                if ((ark.thisTran.InverseTransformPoint(item.GetPositon()) * 1000).x - item.zoomWidth / 2 < -ark.zoomWidth / 2 - 2)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 检测这个柜子是否是最右边的那个柜子
    /// </summary>
    /// <param name="ark"></param>
    /// <param name="models"></param>
    /// <returns></returns>
    public bool IsFarRight(ModelGroupCtl ark, List<ModelGroupCtl> models)
    {
        if (ark == null || models == null)
        {
            return false;
        }
        foreach (var item in models)
        {
            if (ark != item)
            {
                // Mirror of IsFarLeft: an item whose right edge exceeds ark's right edge by more
                // than 2 makes ark not rightmost.
                if ((ark.thisTran.InverseTransformPoint(item.GetPositon()) * 1000).x + item.zoomWidth / 2 > ark.zoomWidth / 2 + 2)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 检测这个柜子是否是最上的那个柜子
    /// </summary>
    /// <param name="ark"></param>
    /// <param name="models"></param>
    /// <returns></returns>
    public bool IsFarTop(ModelGroupCtl ark, List<ModelGroupCtl> models)
    {
        if (ark == null || models == null)
        {
            return false;
        }
        foreach (var item in models)
        {
            if (ark != item)
            {
                // Vertical positions are treated as bottoms: an item whose top lies more than 2
                // above ark's top makes ark not topmost. Example: ark height 720, item at y 800
                // with height 400 reaches 1200 > 722.
                if ((ark.thisTran.InverseTransformPoint(item.GetPositon()) * 1000).y + item.zoomHigh > ark.zoomHigh + 2)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 检测这个柜子是否是最下的那个柜子
    /// </summary>
    /// <param name="ark"></param>
    /// <param name="models"></param>
    /// <returns></returns>
    public bool IsFarDown(ModelGroupCtl ark, List<ModelGroupCtl> models)
    {
        if (ark == null || models == null)
        {
            return false;
        }
        foreach (var item in models)
        {
            if (ark != item)
            {
                // Any item whose bottom lies more than 2 below ark's bottom makes ark not
                // bottom-most.
                if ((ark.thisTran.InverseTransformPoint(item.GetPositon()) * 1000).y < -2)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 可向左合并所有柜体
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public bool CanLeftMoveUI(ModelGroupCtl mgc, System.Action<ModelGroupCtl> callBack = null)
    {
        // Looks in mgc's page for a model directly to its left: centre exactly one half-width sum
        // away on local x, same y and same height, each within 2. The first match is passed to
        // callBack and true is returned.
        if (mgc == null)
        {
            return false;
        }
        FCLPage flcPage = GetFCLPageForArk(mgc);
        if (flcPage == null || flcPage.mgcs.Count < 2)
        {
            return false;
        }
        foreach (var item in flcPage.mgcs)
        {
            if (item != mgc)
            {
                Vector3 pos = mgc.thisTran.InverseTransformPoint(item.GetPositon()) * 1000;
                // Example: mgc width 600 and item width 400 expect the item's centre at x −500 in
                // mgc's local millimetres.
                if (Mathf.Abs(pos.x + (mgc.zoomWidth + item.zoomWidth) / 2) < 2f
                    && Mathf.Abs(pos.y) < 2f
                    && Mathf.Abs(mgc.zoomHigh - item.zoomHigh) < 2
                    )//检测这个物体是否是另一个物体的左边物体
                {
                    if (callBack != null)
                    {
                        callBack(item);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检测是否可以和右边的柜子合并
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="callBack">它的下一个柜子</param>
    /// <returns></returns>
    public bool CanRightMoveUI(ModelGroupCtl mgc, System.Action<ModelGroupCtl> callBack)
    {
        if (mgc == null)
        {
            return false;
        }
        FCLPage flcPage = GetFCLPageForArk(mgc);
        if (flcPage == null || flcPage.mgcs.Count < 2)
        {
            return false;
        }
        foreach (var item in flcPage.mgcs)
        {
            if (item != mgc)
            {
                Vector3 pos = mgc.thisTran.InverseTransformPoint(item.GetPositon()) * 1000;
                // Same test mirrored to the right: the neighbour's centre must be at +(width
                // sum)/2.
                if (Mathf.Abs(pos.x - (mgc.zoomWidth + item.zoomWidth) / 2) < 2f
                    && Mathf.Abs(pos.y) < 2f
                    && Mathf.Abs(mgc.zoomHigh - item.zoomHigh) < 2
                    )//检测这个物体是否是另一个物体的右边物体
                {
                    if (callBack != null)
                    {
                        callBack(item);
                    }
                    return true;
                }
            }
        }
        return false;
    }



    private Vector2 GetMinPoint(UIClass.RectTransfromData rect)
    {
        // Bottom-left corner from position and pivot. Example: pivot (0.5, 0), size 600×2000 at
        // (0, 0) gives (−300, 0).
        float x = rect.PosX - rect.PivotX * rect.Width;
        float y = rect.PosY - rect.PivotY * rect.Height;
        return new Vector2(x, y);
    }

    private Vector2 GetMaxPoint(UIClass.RectTransfromData rect)
    {
        // Top-right corner; the same example gives (300, 2000).
        float x = rect.PosX + (1 - rect.PivotX) * rect.Width;
        float y = rect.PosY + (1 - rect.PivotY) * rect.Height;
        return new Vector2(x, y);
    }

    private bool IsALA(List<UIClass.RectTransfromData> rectLists)
    {
        // True when every rect matches the first one's width and height within 2; an empty list
        // gives false.
        if (rectLists.Count < 1)
            return false;
        float w = rectLists[0].Width;
        float h = rectLists[0].Height;

        for (int i = 0; i < rectLists.Count; i++)
        {
            if (Mathf.Abs(rectLists[i].Width - w) > 2
                || Mathf.Abs(rectLists[i].Height - h) > 2)
            {
                return false;
            }
        }
        return true;
    }

    private bool IsEqual_Height(List<UIClass.RectTransfromData> rectLists)
    {
        if (rectLists.Count < 1)
            return false;
        UIClass.RectTransfromData data = rectLists[0];

        /**高相等，且位置是按横放的*/
        for (int i = 1; i < rectLists.Count; i++)
        {
            // Equal height and bottom within 2, i.e. panels side by side in one row.
            if (Mathf.Abs(rectLists[i].Height - data.Height) > 2
                || Mathf.Abs(rectLists[i].PosY - data.PosY) > 2
                )
                return false;
        }
        return true;
    }

    private bool IsEqual_Width(List<UIClass.RectTransfromData> rectLists)
    {
        if (rectLists.Count < 1)
            return false;
        UIClass.RectTransfromData data = rectLists[0];

        /**宽相等，且位置是按竖放的*/
        for (int i = 1; i < rectLists.Count; i++)
        {
            // Equal width and centre x within 2, i.e. panels stacked in one column.
            if (Mathf.Abs(rectLists[i].Width - data.Width) > 2
                || Mathf.Abs(rectLists[i].PosX - data.PosX) > 2)
                return false;
        }
        return true;
    }

    private bool IsNearForX(List<UIClass.RectTransfromData> rectLists)
    {
        // Sorts the caller's list in place by PosX, then requires each neighbour pair to touch
        // edge to edge, share PosY and share height, all within 2.
        if (rectLists.Count < 2)
        {
            return true;
        }
        rectLists.Sort((a, b) => { return (int)(a.PosX - b.PosX); });
        for (int i = 0; i < rectLists.Count - 1; i++)
        {
            if (Mathf.Abs(Mathf.Abs(rectLists[i].PosX - rectLists[i + 1].PosX) - (rectLists[i].Width / 2 + rectLists[i + 1].Width / 2)) > 2
                || Mathf.Abs(rectLists[i].PosY - rectLists[i + 1].PosY) > 2
                || Mathf.Abs(rectLists[i].Height - rectLists[i + 1].Height) > 2)
            {
                return false;
            }
        }
        return true;
    }

    private bool IsNearForY(List<UIClass.RectTransfromData> rectLists)
    {
        if (rectLists.Count < 2)
        {
            return true;
        }
        rectLists.Sort((a, b) => { return (int)(a.PosY - b.PosY); });
        // The adjacency rule depends on the first rect's vertical pivot: 0 means bottom-anchored,
        // 0.5 centred, 1 top-anchored; any other pivot passes without checks.
        if (Mathf.Abs(rectLists[0].PivotY - 0) < 0.00001f)
        {
            for (int i = 0; i < rectLists.Count - 1; i++)
            {
                if (Mathf.Abs(Mathf.Abs(rectLists[i].PosY - rectLists[i + 1].PosY) - rectLists[i].Height) > 2
                    || Mathf.Abs(rectLists[i].PosX - rectLists[i + 1].PosX) > 2
                    || Mathf.Abs(rectLists[i].Width - rectLists[i + 1].Width) > 2)
                {
                    return false;
                }
            }
        }
        else if (Mathf.Abs(rectLists[0].PivotY - 0.5f) < 0.00001f)
        {
            for (int i = 0; i < rectLists.Count - 1; i++)
            {
                // Logs the gap for each pair in the centred case only.
                Debug.Log("=" + (Mathf.Abs(rectLists[i].PosY - rectLists[i + 1].PosY) - (rectLists[i].Height / 2 + rectLists[i + 1].Height / 2)).ToString());
                if (Mathf.Abs(Mathf.Abs(rectLists[i].PosY - rectLists[i + 1].PosY) - (rectLists[i].Height / 2 + rectLists[i + 1].Height / 2)) > 2)
                {
                    return false;
                }
            }
        }
        else if (Mathf.Abs(rectLists[0].PivotY - 1) < 0.00001f)
        {
            for (int i = 0; i < rectLists.Count - 1; i++)
            {
                if (Mathf.Abs(Mathf.Abs(rectLists[i].PosY - rectLists[i + 1].PosY) - rectLists[i + 1].Height) > 2)
                {
                    return false;
                }
            }
        }
        return true;
    }
    #region 对外暴露接口

    /// <summary>
    /// 拆分柜体
    /// </summary>
    /// <param name="mgcs">这些拆分物体</param>
    /// <param name="Value">值</param>
    /// <param name="direction">拆分的方向</param>
    /// <param name="steam">锯片的尺寸</param>
    /// <returns>拆分的柜体</returns>
    public List<ModelGroupCtl> Split(List<ModelGroupCtl> mgcs, int Value, UIClass.Direction direction, int steam = 0)
    {
        // Applies the single-model directional split to each model and concatenates the results;
        // an empty list or a non-positive Value returns the input list itself.
        if (mgcs == null || mgcs.Count == 0 || Value <= 0)
        {
            return mgcs;
        }
        List<ModelGroupCtl> tempRetureMGCS = new List<ModelGroupCtl>();
        for (int i = 0; i < mgcs.Count; i++)
        {
            tempRetureMGCS.AddRange(Split(mgcs[i], Value, direction, steam));
        }
        return tempRetureMGCS;
    }

    /// <summary>
    /// 拆分柜体
    /// </summary>
    /// <param name="target">这个拆分物体</param>
    /// <param name="Value">值</param>
    /// <param name="direction">拆分的方向</param>
    /// <param name="steam">锯片的尺寸</param>
    /// <returns>拆分的柜体</returns>
    public List<ModelGroupCtl> Split(ModelGroupCtl target, int Value, UIClass.Direction direction, int steam = 0)
    {
        // Every copy is named with this fixed prefix plus a time string, regardless of component
        // type.
        string type = "列柜";
        // Column cabinets move along their own axes and other parts along the world axes.
        bool isArk = target.IsColumnArk;

        var rect = target.GetRectTransfromData(true);
        List<ModelGroupCtl> returnTargets = new List<ModelGroupCtl>();
        int residue = 0;
        Vector3 pos = Vector3.zero;

        switch (direction)
        {
            case UIClass.Direction.Up:
                // A request larger than the current height leaves the model unsplit and returns it
                // alone.
                if (rect.Height < Value)
                {/*不能拆分*/
                    returnTargets.Add(target);
                    return returnTargets;
                }
                // The original keeps the lower piece: full height minus Value minus the saw gap.
                // Example: height 2000, Value 500, steam 3 gives 1497.
                residue = target.ZoomHigh - Value - steam;

                // The position is moved by the pivot share of the new height so the bottom edge
                // stays put; with pivot y 0 it does not move.
                pos = (rect.GetPos() + (isArk ? target.thisTran.up : Vector3.up) * target.GetLocalPivot().y * residue) / 1000;
                FCLComm.SetModelGroupCtlInfo(target, new Vector3?(pos), null, residue, null, null, true);
                returnTargets.Add(target);

                // The copy takes the top Value, starting after the residue and the saw gap. In the
                // example its bottom is at 1500 and it is 500 tall.
                FCLComm.CopyComponent(target, !target.IsColumnArk, (mgc) =>
                {
                    mgc.name = type.ToString() + "_" + CommFun.CommFuns.GetStringForTimeForMS();
                    pos = (rect.GetPos() + (isArk ? target.thisTran.up : Vector3.up) * (residue + steam + target.GetLocalPivot().y * Value)) / 1000;
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(pos), target.zoomWidth, Value, target.zoomThick, null, true);
                    returnTargets.Add(mgc);
                }
                );
                break;
            case UIClass.Direction.Down:
                if (rect.Height < Value)
                {/*不能拆分*/
                    returnTargets.Add(target);
                    return returnTargets;
                }
                // Down split: the copy takes the bottom Value and the original keeps the part
                // above, moved up by Value plus the saw gap.
                residue = target.zoomHigh - Value - steam;

                pos = (rect.GetPos() + (isArk ? target.thisTran.up : Vector3.up) * (Value + steam + residue * target.GetLocalPivot().y)) / 1000;
                FCLComm.SetModelGroupCtlInfo(target, new Vector3?(pos), null, residue, null, null, true);
                returnTargets.Add(target);

                FCLComm.CopyComponent(target, !target.IsColumnArk, (mgc) =>
                {
                    mgc.name = type.ToString() + "_" + CommFun.CommFuns.GetStringForTimeForMS();
                    pos = (rect.GetPos() + (isArk ? target.thisTran.up : Vector3.up) * (target.GetLocalPivot().y * Value)) / 1000;
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(pos), target.zoomWidth, Value, target.zoomThick, null, true);
                    returnTargets.Add(mgc);
                }
                );

                break;
            case UIClass.Direction.Left:
                if (rect.Width < Value)
                {/*不能拆分*/
                    returnTargets.Add(target);
                    return returnTargets;
                }
                if (target != null)
                {
                    // The original's width shrinks by Value plus the gap; if that would be zero or
                    // less its width is left unchanged.
                    int w = target.zoomWidth - Value - steam;
                    if (w <= 0)
                    {
                        w = target.zoomWidth;
                    }
                    // The original's centre moves right by half of Value plus gap, converted from
                    // millimetres to metres, so its right edge stays in place.
                    pos = target.GetLocalPositon() + (isArk ? target.thisTran.right : Vector3.right) * (Value + steam) / 2000;//左边拆分物体中心点移动的距离
                    FCLComm.SetModelGroupCtlInfo(target, new Vector3?(pos), w, null, null, null, true);

                }
                returnTargets.Add(target);
                FCLComm.CopyComponent(target, !target.IsColumnArk, (mgc) =>
                {
                    mgc.name = type.ToString() + "_" + CommFun.CommFuns.GetStringForTimeForMS();
                    // The copy is centred left of the original by half of (the original width as
                    // read here plus Value) plus the saw gap, and gets Value as its width.
                    pos = (target.GetLP - (isArk ? target.thisTran.right : Vector3.right) *
                        ((target.zoomWidth + Value) / 2f + steam))
                        / 1000;
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(pos), Value, target.zoomHigh, target.zoomThick, null, true);
                    returnTargets.Add(mgc);
                });
                break;
            case UIClass.Direction.Right:
                if (rect.Width < Value)
                {/*不能拆分*/
                    returnTargets.Add(target);
                    return returnTargets;
                }
                if (target != null)
                {
                    int w = target.zoomWidth - Value - steam;
                    if (w <= 0)
                    {
                        w = target.zoomWidth;
                    }

                    // Right split mirrors Left: the original moves left by half of Value plus gap
                    // and the copy goes to its right.
                    pos = target.GetLocalPositon() - (isArk ? target.thisTran.right : Vector3.right) * (Value + steam) / 2000;//右边拆分物体中心点移动的距离
                    FCLComm.SetModelGroupCtlInfo(target, new Vector3?(pos), w, null, null, null, true);
                }
                returnTargets.Add(target);

                FCLComm.CopyComponent(target, !target.IsColumnArk, (mgc) =>
                {
                    mgc.name = type.ToString() + "_" + CommFun.CommFuns.GetStringForTimeForMS();
                    pos = (target.GetLP + (isArk ? target.thisTran.right : Vector3.right) * ((target.zoomWidth + Value) / 2f + steam)) / 1000;
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(pos), Value, target.zoomHigh, target.zoomThick, null, true);
                    returnTargets.Add(mgc);
                });
                break;
            default:
                // Only the four edge directions are handled; any other direction returns the
                // target alone.
                Debug.LogError("当前dir错误！");
                break;
        }
        return returnTargets;
    }
    /// <summary>
    /// 对于一组物体进行拆分操作（左下角开始分成Row行、Rank列）
    /// </summary>
    /// <param name="models">拆分的目标</param>
    /// <param name="rank">列</param>
    /// <param name="row">行</param>
    /// <param name="steamH">水平锯缝</param>
    /// <param name="steamV">垂直锯缝</param>
    /// <returns></returns>
    public List<ModelGroupCtl> Split(List<ModelGroupCtl> models, int rank = 2, int row = 1, int steamH = 0, int steamV = 0)
    {
        // Grid split of every model; with rank and row both below 2 the input list is returned
        // unchanged.
        if (rank < 2 && row < 2)
        {
            return models;
        }
        List<ModelGroupCtl> returnValue = new List<ModelGroupCtl>();
        Debug.Log(" rank=" + rank + " row" + row + " steamH" + steamH + " steamV" + steamV);
        for (int i = 0; i < models.Count; i++)
        {
            // Each model is replaced by its grid pieces; the overload with rank and row as ints is
            // the one called.
            List<ModelGroupCtl> temp = Split(models[i], rank, row, steamH, steamV);
            returnValue.AddRange(temp);
        }
        return returnValue;
    }
    /// <summary>
    /// 将整数分解为n个尽可能相等的整数
    /// </summary>
    /// <param name="num"></param>
    /// <param name="n"></param>
    /// <param name="steam"></param>
    /// <returns></returns>
    public List<int> SplitInteger(int num, int n, int steam = 0)
    {
        // Subtracts the n−1 saw gaps and spreads the rest as evenly as possible, with the
        // remainder going one each to the last entries. Example: 1000 into 3 with gap 3 leaves
        // 994, giving [331, 331, 332].
        List<int> ints = new List<int>();
        //去除锯口宽度
        num -= (n - 1) * steam;

        int chushu = num / n;
        int yushu = num % n;
        for (int i = 0; i < n; i++)
        {
            ints.Add(chushu);
        }
        // The leftover units go to the end of the list, so the last pieces are the larger ones.
        for (int i = 0; i < yushu; i++)
        {
            ints[ints.Count - 1 - i]++;
        }
        return ints;
    }

    /// <summary>
    /// Sums the first n sizes, clamped to the list length; used as the offset of piece n from the
    /// left or bottom edge.
    /// </summary>
    public int CalculateSum(List<int> numbers, int n)
    {
        // 确保 N 不超过数组长度
        n = Math.Min(n, numbers.Count);

        int sum = 0;

        // 计算前 N 个数的和
        for (int i = 0; i < n; i++)
        {
            sum += numbers[i];
        }

        return sum;
    }

    /// <summary>
    /// 对于某一个柜体进行均匀拆分
    /// </summary>
    /// <param name="columnArk"></param>
    /// <param name="rank"></param>
    /// <param name="row"></param>
    /// <param name="steamH"></param>
    /// <param name="steamV"></param>
    /// <returns></returns>
    public List<ModelGroupCtl> Split(ModelGroupCtl columnArk, int rank = 2, int row = 1, int steamH = 0, int steamV = 0)
    {
        // Builds a rank × row grid of copies of columnArk; the original itself is not changed
        // here. It returns an empty list when the model has no parent.
        List<ModelGroupCtl> returnColumnArk = new List<ModelGroupCtl>();

        string type = columnArk.componentType.ToString();
        // Column widths share the width with the horizontal gaps, and row heights share the height
        // with the vertical gaps.
        List<int> rankNums = SplitInteger(columnArk.zoomWidth, rank, steamH);
        List<int> rowNums = SplitInteger(columnArk.zoomHigh, row, steamV);

        Vector3 point = Vector3.zero;

        if (columnArk.parentModelGroupCtl == null)
        {
            return returnColumnArk;
        }
        // Column index k runs left to right and row index j bottom to top, as described in the
        // existing comment.
        for (int k = 0; k < rank; k++)
        {
            for (int j = 0; j < row; j++)
            {
                /*前 k 列、前 j 行的尺寸和是基础位置的偏移，k * steamH、j * steamV 是锯口的偏移*/
                point = new Vector3(CalculateSum(rankNums, k) + k * steamH
                    , CalculateSum(rowNums, j) + j * steamV, 0);
                // Each grid cell becomes one copy, positioned and sized inside the callback.
                FCLComm.CopyComponent(columnArk, !columnArk.IsColumnArk, (mgc) =>
                {
                    // Pivot correction turns the cell's edge offset into its pivot position in the
                    // original's frame. Example: width 1000, rank 2, gap 2 gives widths 499; for k
                    // = 1 the offset is 499 + 2 = 501, and with pivot x 0.5 the centre is 501 −
                    // 0.5 × (1000 − 499) = 250.5 from the original centre.
                    Vector3 localPos = point - Vector3.right * columnArk.GetLocalPivot().x * (columnArk.zoomWidth - rankNums[k]) - Vector3.up * columnArk.GetLocalPivot().y * (columnArk.zoomHigh - rowNums[j]);
                    // The local millimetre offset is turned into a world position through the
                    // original's transform.
                    Vector3 pos = columnArk.thisTran.TransformPoint(localPos / 1000);
                    mgc.name = type.ToString() + "_" + CommFun.CommFuns.GetStringForTimeForMS() + ((k + 1) * (j + 1));
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3?(pos), rankNums[k]
                        , rowNums[j], columnArk.zoomThick
                        );
                    // Side-hinged doors split into several columns alternate their mirroring: with
                    // an unmirrored original the odd columns are mirrored, otherwise the even
                    // ones.
                    if (mgc.componentType == ModelClass.ComponentType.平开门 && rank > 1)
                    {
                        if (columnArk.mirrorXValue == 1)
                        {
                            if (k % 2 == 1)
                            {
                                mgc.SetXMirror(-1);
                            }
                        }
                        else
                        {
                            if (k % 2 == 0)
                            {
                                mgc.SetXMirror(-1);
                            }
                        }

                    }
                    returnColumnArk.Add(mgc);
                });
            }
        }
        return returnColumnArk;
    }

    /// <summary>
    /// 获取移动的合并的包围盒数据
    /// </summary>
    public UIClass.RectTransfromData GetMergeRectTransFromData(List<ModelGroupCtl> arks, ModelGroupCtl guiTiMGC)
    {
        // Union box of arks measured in guiTiMGC's frame, returned with a bottom-centre anchor:
        // PosX is the middle, PosY the bottom, z zero.
        List<UIClass.RectTransfromData> rects = new List<UIClass.RectTransfromData>();
        for (int i = 0; i < arks.Count; i++)
        {
            rects.Add(arks[i].GetRectTransfromData(true, guiTiMGC.thisTran));
        }

        // Corners come from GetMinPoint and GetMaxPoint, so each rect's own pivot is respected.
        Vector2 _minPos = GetMinPoint(rects[0]);
        Vector2 _maxPos = GetMaxPoint(rects[0]);

        for (int i = 0; i < rects.Count; i++)
        {
            Vector2 item_minPoint = GetMinPoint(rects[i]);
            Vector2 item_maxPoint = GetMaxPoint(rects[i]);
            if (_minPos.x > item_minPoint.x)
            {
                _minPos.x = item_minPoint.x;
            }

            if (_minPos.y > item_minPoint.y)
            {
                _minPos.y = item_minPoint.y;
            }

            if (_maxPos.x < item_maxPoint.x)
            {
                _maxPos.x = item_maxPoint.x;
            }

            if (_maxPos.y < item_maxPoint.y)
            {
                _maxPos.y = item_maxPoint.y;
            }
        }

        UIClass.RectTransfromData data = new UIClass.RectTransfromData()
        {
            Width = _maxPos.x - _minPos.x,
            Height = _maxPos.y - _minPos.y,
            PosX = (_minPos.x + _maxPos.x) / 2,
            PosY = _minPos.y,
            PosZ = 0
        };


        return data;
    }
    /// <summary>
    /// 合并
    /// </summary>
    /// <param name="arks"></param>
    /// <param name="guiTiMGC"></param>
    public void Merge(List<ModelGroupCtl> arks, ModelGroupCtl guiTiMGC)
    {
        Debug.Log("合并");
        // Resizes guiTiMGC to cover the union of arks; the other arks are not changed here. Fewer
        // than two arks do nothing.
        if (arks.Count <= 1)
        {
            return;
        }
        UIClass.RectTransfromData mergeRect = GetMergeRectTransFromData(arks, guiTiMGC);
        /**将图标转到合并*/
        if (guiTiMGC != null)
        {
            // For corner cabinets the front width stays and the extra merged width becomes the
            // left corner width. Example: merged width 1000 and width 600 give a corner width of
            // 400.
            if (guiTiMGC.IsCornerColumnArk())
            { /*转角情况下合并*/
                /*角部宽度*/
                int w = Mathf.RoundToInt(mergeRect.Width - guiTiMGC.zoomWidth);

                // The bottom-anchored union position is raised by the pivot share of the merged
                // height so guiTiMGC's pivot ends up in the right place.
                Vector3 pos = mergeRect.GetPos()
                    + Vector3.up * guiTiMGC.GetLocalPivot().y * mergeRect.Height;
                Vector3 target = guiTiMGC.thisTran.TransformPoint(pos / 1000);
                FCLComm.SetModelGroupCtlInfo(guiTiMGC, new Vector3?(target), guiTiMGC.zoomWidth, Mathf.RoundToInt(mergeRect.Height));
                guiTiMGC.SetLeftCornerWidth(w);
            }
            else
            {
                // Non-corner merge: guiTiMGC takes the full merged width and height, and the first
                // ark's pivot sets the vertical offset.
                Vector3 pos = mergeRect.GetPos()
                    + Vector3.up * arks[0].GetLocalPivot().y * mergeRect.Height;
                Vector3 target = guiTiMGC.thisTran.TransformPoint(pos / 1000);
                Debug.Log("POS=" + (target * 1000));
                // Logs the target in millimetres.
                FCLComm.SetModelGroupCtlInfo(guiTiMGC, new Vector3?(target), Mathf.RoundToInt(mergeRect.Width), Mathf.RoundToInt(mergeRect.Height));
            }
        }
    }
    #endregion

    /// <summary>
    /// Face of the model the gizmo works on. The names follow SetActivateMoveAndZoom: back is shown
    /// when the camera sits on the model's +forward side, front when it sits on the −forward side.
    /// </summary>
    public enum MoveAndZoomDirection
    {
        /// <summary>
        /// No face is active: the gizmo is closed and Update does nothing.
        /// </summary>
        none = -1,
        up = 0,
        down = 1,
        left = 2,
        right = 3,
        front = 4,
        back = 5,
    }
}
