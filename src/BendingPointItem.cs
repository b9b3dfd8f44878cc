/*
 * Edits one bend point of a bend through a Unity UI panel and passes changes on through a
 * callback. Init stores the bend, takes its first point and calls InitInfo, which writes the
 * point's values into the fields and shows the controls for its type: a path of chamfer points
 * (0), arc (1), Bezier (2) or sine (3). Finishing an edit clamps the text, then either rebuilds
 * the point from all fields in OnChange or writes one chamfer value directly; both paths end in
 * CallBack. While code itself writes to the controls, isSet is raised so the listeners wired in
 * Start ignore those changes. currPathPoint chooses which chamfer point of a path the point fields
 * and corner controls act on.
 */
using CommFun;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component must sit under a DeformedInfoWindow, because InitInfo and the corner handlers call
/// into that parent without a null check.
/// </summary>
public class BendingPointItem : MonoBehaviour
{
    /// <summary>
    /// Filled on first access. It is the root passed to the forced layout rebuilds.
    /// </summary>
    private RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform as RectTransform;
            }
            return _thisRect;
        }
    }

    public RectTransform rectPointRoot;
    public Toggle togPointTemp;
    /// <summary>
    /// One cloned toggle per chamfer point of a path bend, rebuilt by InitPathBend. Each clone's
    /// GameObject name holds its list index.
    /// </summary>
    public List<Toggle> togPoints;
    public RectTransform rectAddAndSubRoot;
    public Button btnAddPoint;
    public Button btnSubPoint;
    //折弯类型
    public Toggle togPath;
    public Toggle togArc;
    public Toggle togBsr;
    public Toggle togSin;
    //起始点
    public RectTransform sPointRoot;
    public InputField inputSX;
    public InputField inputSY;
    //终点
    public RectTransform ePointRoot;
    public InputField inputEX;
    public InputField inputEY;
    //点1
    public RectTransform point1;
    public InputField inputPX1;
    public InputField inputPY1;
    //点2
    public RectTransform point2;
    public InputField inputPX2;
    public InputField inputPY2;
    //转折点类型
    public RectTransform rectLineGroup;
    public Toggle togNoneCorner;
    public Toggle togArcCorner;
    public Toggle togArcUnCorner;
    public Toggle togCutCorner;
    public Toggle togOrthogonalCorner;
    //转折点角度
    public InputField inputRadius;
    public InputField InputSectionNum;
    //其他
    public InputField inputLeftSize;
    public InputField inputRightSize;

    /// <summary>
    /// Looked up once among the parents. It supplies default bend points per type and refreshes the
    /// scroll area.
    /// </summary>
    private DeformedInfoWindow _deformedInfoWindow;
    private DeformedInfoWindow deformedInfoWindow
    {
        get
        {
            if (_deformedInfoWindow == null)
            {
                _deformedInfoWindow = gameObject.GetComponentInParent<DeformedInfoWindow>();
            }
            return _deformedInfoWindow;
        }
    }

    /// <summary>
    /// Index into currBendPoint.path.paths of the chamfer point being edited. AddPoint, SubPoint
    /// and the path toggles move it, and every chamfer handler indexes with it.
    /// </summary>
    public int currPathPoint = 0;

    /// <summary>
    /// Raised while code writes isOn or text. Each handler returns early while it is set, so
    /// filling the panel does not feed back into the model.
    /// </summary>
    bool isSet;
    /// <summary>
    /// The value passed to Init. It places the default end point and is the last argument of the EY
    /// clamp.
    /// </summary>
    int size;
    ModelClass.Bend currBend;
    ModelClass.BendPoint currBendPoint;
    /// <summary>
    /// Receives the edited bend point after each change. It may be null, hence the ?.Invoke calls.
    /// </summary>
    System.Action<ModelClass.BendPoint> CallBack;


    /// <summary>
    /// Input fields listen on onEndEdit, so a value is handled once when editing ends, not on each
    /// keystroke.
    /// </summary>
    void Start()
    {
        //类型
        togPath.onValueChanged.AddListener(SetPath);
        togArc.onValueChanged.AddListener(SetArc);
        togBsr.onValueChanged.AddListener(SetBsr);
        togSin.onValueChanged.AddListener(SetSin);
        //基本
        inputSX.onEndEdit.AddListener(SetSX);
        inputSY.onEndEdit.AddListener(SetSY);
        inputEX.onEndEdit.AddListener(SetEX);
        inputEY.onEndEdit.AddListener(SetEY);
        //点坐标
        inputPX1.onEndEdit.AddListener(SetPX1);
        inputPY1.onEndEdit.AddListener(SetPY1);
        inputPX2.onEndEdit.AddListener(SetPX2);
        inputPY2.onEndEdit.AddListener(SetPY2);
        //转折点类型
        togNoneCorner.onValueChanged.AddListener(SetNoneCorner);
        togArcCorner.onValueChanged.AddListener(SetArcCorner);
        togArcUnCorner.onValueChanged.AddListener(SetArcUnCorner);
        togCutCorner.onValueChanged.AddListener(SetCutCorner);
        togOrthogonalCorner.onValueChanged.AddListener(SetOrthogonalCorner);
        //转折点角度
        inputLeftSize.onEndEdit.AddListener(SetLeftSize);
        inputRightSize.onEndEdit.AddListener(SetRightSize);
        inputRadius.onEndEdit.AddListener(SetRadius);
        InputSectionNum.onEndEdit.AddListener(SetSectionNum);

        btnAddPoint.onClick.AddListener(AddPoint);
        btnSubPoint.onClick.AddListener(SubPoint);
    }

    /// <summary>
    /// Removes the selected chamfer point and steps the selection back one. For example, with 3
    /// points and index 2, the point is removed and index 1 is selected. Removing index 0 keeps
    /// index 0, which now refers to the former second point.
    /// </summary>
    void SubPoint()
    {
        // The last remaining point cannot be removed, so a path always keeps at least one entry.
        if (currBendPoint.path.paths.Count > 1)
        {
            currBendPoint.path.paths.RemoveAt(currPathPoint);
            if (currPathPoint >= 1)
            {
                currPathPoint--;
            }
            InitInfo();
            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Inserts a point halfway between the selected point and the next one, or the bend's end point
    /// if the selected point is last. For example, selected (0,0) and next (0,100) give (0,50),
    /// inserted at index +1.
    /// </summary>
    void AddPoint()
    {
        Vector2 sP = currBendPoint.path.paths[currPathPoint].point.Get();
        Vector2 eP = currBendPoint.path.paths.Count > currPathPoint + 1 ? currBendPoint.path.paths[currPathPoint + 1].point.Get() : currBendPoint.eP.Get();
        Vector2 newPoint = (sP + eP) / 2;

        // Following the argument order used in OnChange, this is corner type 0 with left and right
        // size 100, radius 100 and 10 segments.
        ModelClass.ChamferPoint chamferPoint = new ModelClass.ChamferPoint(new ModelClass.MVector2(newPoint.x, newPoint.y), 0, 100, 100, 100, 10);//默认普通
        // The pre-increment makes the new point the selected one, so InitInfo highlights its
        // toggle.
        currBendPoint.path.paths.Insert(++currPathPoint, chamferPoint);

        //变更页面
        InitInfo();
        CallBack?.Invoke(currBendPoint);
    }

    /// <summary>
    /// Writes the segment count straight into the selected chamfer point rather than rebuilding it
    /// through OnChange. The clamped value is written back so the field shows what was stored.
    /// </summary>
    void SetSectionNum(string arg0)
    {
        if (isSet)
        {
            return;
        }

        // Called with 1 and 36 as range arguments and 5 as the last argument.
        int v = CommFun.CommFuns.InputValueRange(arg0, 1, 36, 5);
        InputSectionNum.text = v.ToString();
        currBendPoint.path.paths[currPathPoint].segment = v;
        CallBack?.Invoke(currBendPoint);
    }

    void SetRadius(string arg0)
    {
        if (isSet)
        {
            return;
        }

        // Same pattern as the segment count, with 1 and 10000 as range arguments and 5 as the last
        // one.
        int v = CommFun.CommFuns.InputValueRange(arg0, 1, 10000, 5);
        inputRadius.text = v.ToString();
        currBendPoint.path.paths[currPathPoint].radius = v;

        CallBack?.Invoke(currBendPoint);
    }

    void SetRightSize(string arg0)
    {
        if (isSet)
        {
            return;
        }

        // Left and right sizes use 1 and 10000 as range arguments and 100 as the last argument.
        int v = CommFun.CommFuns.InputValueRange(arg0, 1, 10000, 100);
        inputRightSize.text = v.ToString();
        currBendPoint.path.paths[currPathPoint].size2 = v;

        CallBack?.Invoke(currBendPoint);
    }

    void SetLeftSize(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, 1, 10000, 100);
        inputLeftSize.text = v.ToString();
        currBendPoint.path.paths[currPathPoint].size1 = v;

        CallBack?.Invoke(currBendPoint);
    }

    /// <summary>
    /// Only the toggle being switched on acts. The chamfer point keeps its position but is replaced
    /// with type 4 and default values, so earlier sizes and radius are dropped. The panel is then
    /// redrawn and scrolled down.
    /// </summary>
    void SetOrthogonalCorner(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint.path.paths[currPathPoint] = new ModelClass.ChamferPoint(currBendPoint.path.paths[currPathPoint].point, 4, 100, 100, 100, 10);

            InitInfo();
            deformedInfoWindow.SetScrollRectDown();

            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Same as the orthogonal case, with corner type 3.
    /// </summary>
    void SetCutCorner(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint.path.paths[currPathPoint] = new ModelClass.ChamferPoint(currBendPoint.path.paths[currPathPoint].point, 3, 100, 100, 100, 10);

            InitInfo();
            deformedInfoWindow.SetScrollRectDown();

            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Same as the orthogonal case, with corner type 2.
    /// </summary>
    void SetArcUnCorner(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint.path.paths[currPathPoint] = new ModelClass.ChamferPoint(currBendPoint.path.paths[currPathPoint].point, 2, 100, 100, 100, 10);

            InitInfo();
            deformedInfoWindow.SetScrollRectDown();

            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Same as the orthogonal case, with corner type 1.
    /// </summary>
    void SetArcCorner(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint.path.paths[currPathPoint] = new ModelClass.ChamferPoint(currBendPoint.path.paths[currPathPoint].point, 1, 100, 100, 100, 10);

            InitInfo();
            deformedInfoWindow.SetScrollRectDown();

            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Type 0 shows no extra corner fields, so unlike the other corner types it does not scroll the
    /// window.
    /// </summary>
    void SetNoneCorner(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint.path.paths[currPathPoint] = new ModelClass.ChamferPoint(currBendPoint.path.paths[currPathPoint].point, 0, 100, 100, 100, 10);

            InitInfo();

            CallBack?.Invoke(currBendPoint);
        }
    }

    /// <summary>
    /// Replaces the whole bend point with the window's default for type 3, based on the current
    /// one. InitInfo writes its values into the fields, then OnChange parses them back and fires
    /// the callback.
    /// </summary>
    void SetSin(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint = deformedInfoWindow.GetDefaultBendPoint(3,currBendPoint);
            InitInfo();
            OnChange();
        }
    }

    /// <summary>
    /// Resets currPathPoint to 0 so an index from an earlier path is not applied to the new point's
    /// path.
    /// </summary>
    void SetPath(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint = deformedInfoWindow.GetDefaultBendPoint(0, currBendPoint);
            currPathPoint = 0;
            InitInfo();
            OnChange();
        }
    }

    void SetBsr(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint = deformedInfoWindow.GetDefaultBendPoint(2, currBendPoint);
            InitInfo();
            OnChange();
        }
    }

    void SetArc(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            currBendPoint = deformedInfoWindow.GetDefaultBendPoint(1, currBendPoint);
            InitInfo();
            OnChange();
        }
    }

    /// <summary>
    /// Entry point that must run before any handler, since every handler dereferences
    /// currBendPoint. A missing first point gets a default from (0,0) to (0,_size). For example,
    /// _size 200 gives end (0,200) and arc node (-50,100).
    /// </summary>
    public void Init(int _size, ModelClass.Bend _bend, System.Action<ModelClass.BendPoint> _CallBack = null)
    {
        currBend = _bend;
        currBendPoint = currBend.points[0];//默认使用第一
        if (currBendPoint == null)
        {
            currBendPoint = new ModelClass.BendPoint(1);
            currBendPoint.sP.Set(0, 0);
            currBendPoint.eP.Set(0, _size);
            currBendPoint.arc = new ModelClass.ArcBend(new ModelClass.MVector2(-50f, _size / 2f), 0.02f);
        }
        //size
        size = _size;
        //回调
        CallBack = _CallBack;
        InitInfo();
    }

    void InitInfo()
    {
        // Kept raised for the whole refill, so the isOn and text writes below don't reach the
        // handlers.
        isSet = true;
        //转折点关闭
        rectLineGroup.gameObject.SetActive(false);
        inputRadius.transform.parent.gameObject.SetActive(false);
        InputSectionNum.transform.parent.gameObject.SetActive(false);
        inputLeftSize.transform.parent.gameObject.SetActive(false);
        inputRightSize.transform.parent.gameObject.SetActive(false);
        rectPointRoot.gameObject.SetActive(false);
        rectAddAndSubRoot.gameObject.SetActive(false);
        
        //基本数据
        inputSX.text = Mathf.RoundToInt(currBendPoint.sP.x).ToString();
        inputSY.text = Mathf.RoundToInt(currBendPoint.sP.y).ToString();
        inputEX.text = Mathf.RoundToInt(currBendPoint.eP.x).ToString();
        inputEY.text = Mathf.RoundToInt(currBendPoint.eP.y).ToString();

        sPointRoot.gameObject.SetActive(true);
        ePointRoot.gameObject.SetActive(true);
        switch (currBendPoint.type)
        {
            case 0:
                sPointRoot.gameObject.SetActive(false);
                ePointRoot.gameObject.SetActive(false);
                togPath.isOn = true;
                point2.gameObject.SetActive(false);
                rectAddAndSubRoot.gameObject.SetActive(true);
                // Must stay the last step of this case. Selecting a toggle runs
                // SelectPathBendPoint, which clears isSet, so any later UI write here would reach
                // the handlers.
                InitPathBend(currBendPoint.path.paths, currPathPoint);
                break;
            case 1:
                togArc.isOn = true;
                inputPX1.text = Mathf.RoundToInt(currBendPoint.arc.node.Get().x).ToString();
                inputPY1.text = Mathf.RoundToInt(currBendPoint.arc.node.Get().y).ToString();
                point2.gameObject.SetActive(false);
                break;
            case 2:
                togBsr.isOn = true;
                point2.gameObject.SetActive(true);
                inputPX1.text = Mathf.RoundToInt(currBendPoint.bezier.node1.Get().x).ToString();
                inputPY1.text = Mathf.RoundToInt(currBendPoint.bezier.node1.Get().y).ToString();
                inputPX2.text = Mathf.RoundToInt(currBendPoint.bezier.node2.Get().x).ToString();
                inputPY2.text = Mathf.RoundToInt(currBendPoint.bezier.node2.Get().y).ToString();
                break;
            case 3:
                togSin.isOn = true;
                inputPX1.text = Mathf.RoundToInt(currBendPoint.sin.node.Get().x).ToString();
                inputPY1.text = Mathf.RoundToInt(currBendPoint.sin.node.Get().y).ToString();
                point2.gameObject.SetActive(false);
                break;
        }
        isSet = false;

        //强制重建布局
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisRect);
        deformedInfoWindow.RebuilderScrollRect();
    }

    /// <summary>
    /// Replaces the point toggles with one per chamfer point and selects index `number`. For
    /// example, 3 points and number 1 give toggles "0", "1" and "2", with "1" turned on.
    /// </summary>
    void InitPathBend(List<ModelClass.ChamferPoint> points, int number = 0)
    {
        // Removes the toggles of the previous build so clones don't pile up across redraws.
        UITools.DestroyList(ref togPoints);

        // With no points, or an index past the end, no toggles are created and nothing is
        // selected.
        if (points == null || points.Count <= number)
        {
            return;
        }

        // The template stays hidden and only its clones are shown.
        togPointTemp.gameObject.SetActive(false);
        for (int i = 0; i < points.Count; i++)
        {
            ModelClass.ChamferPoint point = points[i];

            GameObject go = Instantiate(togPointTemp.transform, togPointTemp.transform.parent).gameObject;
            Toggle tog = go.GetComponent<Toggle>();
            tog.isOn = false;
            tog.gameObject.SetActive(true);
            togPoints.Add(tog);
            go.name = i.ToString();
            // The closure reads the index from go.name, not from i. The handler fires only when a
            // toggle turns on.
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    currPathPoint = int.Parse(go.name);
                    // During InitInfo, isSet is raised, so only the panel updates and no callback
                    // fires.
                    if (!isSet)
                    {
                        CallBack?.Invoke(currBendPoint);
                    }
                    SelectPathBendPoint(currBendPoint.path.paths[currPathPoint]);
                }
            });
        }
        if (togPoints.Count > number)
        {
            currPathPoint = number;
        }
        else
        {
            currPathPoint = 0;
        }
        // Each clone starts off, so turning this one on fires the listener. That sets
        // currPathPoint and fills the corner controls.
        togPoints[currPathPoint].isOn = true;
    }

    /// <summary>
    /// Shows the selected chamfer point's position and the controls for its corner type. Types 1
    /// and 2 show radius and segments, and types 3 and 4 show left and right sizes.
    /// </summary>
    void SelectPathBendPoint(ModelClass.ChamferPoint cPoint)
    {
        isSet = true;
        //点坐标
        inputPX1.text = Mathf.RoundToInt(cPoint.point.x).ToString();
        inputPY1.text = Mathf.RoundToInt(cPoint.point.y).ToString();
        //点类型
        rectLineGroup.gameObject.SetActive(true);
        rectPointRoot.gameObject.SetActive(true);
        switch (cPoint.type)
        {
            case 0:
                togNoneCorner.isOn = true;
                inputLeftSize.transform.parent.gameObject.SetActive(false);
                inputRightSize.transform.parent.gameObject.SetActive(false);
                inputRadius.transform.parent.gameObject.SetActive(false);
                InputSectionNum.transform.parent.gameObject.SetActive(false);
                break;
            case 1:
                togArcCorner.isOn = true;
                inputRadius.text = cPoint.radius.ToString();
                InputSectionNum.text = cPoint.segment.ToString();

                inputLeftSize.transform.parent.gameObject.SetActive(false);
                inputRightSize.transform.parent.gameObject.SetActive(false);
                inputRadius.transform.parent.gameObject.SetActive(true);
                InputSectionNum.transform.parent.gameObject.SetActive(true);

                break;
            case 2:
                togArcUnCorner.isOn = true;
                inputRadius.text = cPoint.radius.ToString();
                InputSectionNum.text = cPoint.segment.ToString();
                inputLeftSize.transform.parent.gameObject.SetActive(false);
                inputRightSize.transform.parent.gameObject.SetActive(false);
                inputRadius.transform.parent.gameObject.SetActive(true);
                InputSectionNum.transform.parent.gameObject.SetActive(true);
                break;
            case 3:
                togCutCorner.isOn = true;
                inputLeftSize.text = cPoint.size1.ToString();
                inputRightSize.text = cPoint.size2.ToString();
                inputRadius.transform.parent.gameObject.SetActive(false);
                InputSectionNum.transform.parent.gameObject.SetActive(false);
                inputLeftSize.transform.parent.gameObject.SetActive(true);
                inputRightSize.transform.parent.gameObject.SetActive(true);
                break;
            case 4:
                togOrthogonalCorner.isOn = true;
                inputLeftSize.text = cPoint.size1.ToString();
                inputRightSize.text = cPoint.size2.ToString();
                inputRadius.transform.parent.gameObject.SetActive(false);
                InputSectionNum.transform.parent.gameObject.SetActive(false);
                inputLeftSize.transform.parent.gameObject.SetActive(true);
                inputRightSize.transform.parent.gameObject.SetActive(true);
                break;
        }
        //强制刷新布局
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisRect);
        deformedInfoWindow.RebuilderScrollRect();
        deformedInfoWindow.SetScrollRectDown();
        // Cleared here even when called from InitInfo, so the caller's flag is no longer raised
        // afterwards.
        isSet = false;
    }

    #region 点
    /// <summary>
    /// Point fields are clamped with ±10000 as range arguments and 0 as the last one, then OnChange
    /// rebuilds the whole point from every field.
    /// </summary>
    void SetPX2(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputPX2.text = v.ToString();
        OnChange();
    }

    void SetPY2(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputPY2.text = v.ToString();
        OnChange();
    }

    void SetPX1(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputPX1.text = v.ToString();
        OnChange();
    }

    void SetPY1(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputPY1.text = v.ToString();
        OnChange();
    }

    void SetEX(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputEX.text = v.ToString();
        OnChange();
    }

    void SetEY(string arg0)
    {
        if (isSet)
        {
            return;
        }

        // The end Y clamp passes size as its last argument instead of 0.
        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, size);
        inputEY.text = v.ToString();
        OnChange();
    }

    void SetSY(string arg0)
    {
        if (isSet)
        {
            return;
        }

        // Start coordinates pass FCLComm.minSize as the last argument of the clamp.
        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, FCLComm.minSize);
        inputSY.text = v.ToString();
        OnChange();
    }

    void SetSX(string arg0)
    {
        if (isSet)
        {
            return;
        }

        int v = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, FCLComm.minSize);
        inputSX.text = v.ToString();
        OnChange();
    }
    #endregion

    /// <summary>
    /// Rebuilds the current bend point from the text of the input fields, replacing its
    /// type-specific data, then fires the callback. Start and end are always taken from the fields.
    /// </summary>
    public void OnChange()
    {
        var bend = currBendPoint;
        bend.sP.Set(float.Parse(inputSX.text), float.Parse(inputSY.text));
        bend.eP.Set(float.Parse(inputEX.text), float.Parse(inputEY.text));

        switch (bend.type)
        {
            // The chamfer point keeps its corner type but takes its sizes, radius and segments
            // from those fields, including ones hidden for this type.
            case 0:
                bend.path.paths[currPathPoint] = new ModelClass.ChamferPoint(
                    new ModelClass.MVector2(float.Parse(inputPX1.text), float.Parse(inputPY1.text)),
                    bend.path.paths[currPathPoint].type,
                    int.Parse(inputLeftSize.text),
                    int.Parse(inputRightSize.text),
                    int.Parse(inputRadius.text),
                    int.Parse(InputSectionNum.text));

                break;
            case 1:
                // Arc, Bezier and sine data are created anew from the node fields, each with 0.02f
                // as the last argument.
                bend.arc = new ModelClass.ArcBend(new ModelClass.MVector2(float.Parse(inputPX1.text), float.Parse(inputPY1.text)), 0.02f);
                break;
            case 2:
                bend.bezier = new ModelClass.BezierBend(
                    new ModelClass.MVector2(float.Parse(inputPX1.text), float.Parse(inputPY1.text)),
                    new ModelClass.MVector2(float.Parse(inputPX2.text), float.Parse(inputPY2.text)),
                    0.02f);
                break;
            case 3:
                bend.sin = new ModelClass.SinBend(new ModelClass.MVector2(float.Parse(inputPX1.text), float.Parse(inputPY1.text)), 0.02f);
                break;
        }
        CallBack?.Invoke(bend);
    }
}
