/*
 * Edits the bend deformation of a ModelGroupCtl target in a Unity UI panel. Open stores the target
 * and callback, subscribes to the target's size changes, syncs the axis toggles, and then calls
 * InitBendItem. InitBendItem builds a default bend when none exists and hands the bend to both
 * UIDesignCtl's uibendCtl and the BendPointItem. Edits from those two come back through
 * SetBendsForWindows or SetBendsForUIBendCtl, which write into target.deformed.bend and call
 * CurvedFunction. The isSet flag mutes the input and toggle handlers while the window fills its
 * own controls, and isAmend decides whether Close invokes the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeformedInfoWindow : MonoBehaviour
{
    public Button btnClear;

    //vertical
    public ScrollRect scrollRect;
    /// <summary>
    /// Cached RectTransform of this window, resized by RebuilderScrollRect.
    /// </summary>
    private RectTransform _thisRect;

    //表示方向
    public ToggleGroup toggleGroup;
    public Toggle togX;
    public Toggle togY;
    public Toggle togZ;

    //弯折方向
    public InputField inputSPX;
    public InputField inputSPY;
    public InputField inputEPX;
    public InputField inputEPY;

    /// <summary>
    /// Set by Open; the edit handlers dereference it and target.deformed directly, so they assume
    /// Open has run.
    /// </summary>
    ModelGroupCtl target;
    public BendingPointItem bendPointItem;

    private RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = this.transform as RectTransform;
            }

            return _thisRect;
        }
    }

    bool isAmend; //是否设置过参数
    private Action CallBack;

    void Start()
    {
        btnClear.onClick.AddListener(Clear);

        togX.onValueChanged.AddListener(SetX);
        togY.onValueChanged.AddListener(SetY);
        togZ.onValueChanged.AddListener(SetZ);

        inputSPX.onEndEdit.AddListener(SetSPX);
        inputSPY.onEndEdit.AddListener(SetSPY);
        inputEPX.onEndEdit.AddListener(SetEPX);
        inputEPY.onEndEdit.AddListener(SetEPY);
    }

    /// <summary>
    /// Close runs first, so the callback fires while the old deformation is still on the target;
    /// only then is it removed and OnChangeScale called with the target's size.
    /// </summary>
    void Clear()
    {
        if (target != null)
        {
            isAmend = true;
            Close();
            target.deformed = null;
            target.OnChangeScale(target.GetSize, true);
        }
    }

    /// <summary>
    /// True while InitTogInfo or InitInfo write into the controls, so change events raised by those
    /// writes are ignored by the handlers.
    /// </summary>
    bool isSet;

    void SetSPX(string arg0)
    {
        //不能恢复Default，否则DeformedIcon会被Release 会通过InitBendItem接口恢复
        if (isSet) return;
        // The value returned by InputValueRange is written back to the field and stored in the
        // bend, so field and model hold the same number.
        int x = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputSPX.text = x.ToString();
        target.deformed.bend.sP.x = x;
        InitBendItem(target.deformed);
        target.CurvedFunction();
    }

    void SetSPY(string arg0)
    {
        if (isSet) return;
        int y = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputSPY.text = y.ToString();
        target.deformed.bend.sP.y = y;
        InitBendItem(target.deformed);
        target.CurvedFunction();
    }

    void SetEPX(string arg0)
    {
        if (isSet) return;
        int x = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, 0);
        inputEPX.text = x.ToString();
        target.deformed.bend.eP.x = x;
        InitBendItem(target.deformed);
        target.CurvedFunction();
    }

    void SetEPY(string arg0)
    {
        if (isSet) return;
        // Passes the current axis size where the other fields pass 0; that is the same value
        // GetDefaultBend gives eP.y.
        int size = GetSize();
        int y = CommFun.CommFuns.InputValueRange(arg0, -10000, 10000, size);
        inputEPY.text = y.ToString();
        target.deformed.bend.eP.y = y;
        InitBendItem(target.deformed);
        target.CurvedFunction();
    }

    /// <summary>
    /// Only the toggle turning on acts, because the one turning off gets false. Dropping the
    /// deformation makes InitBendItem rebuild a default bend whose axial follows the newly selected
    /// toggle.
    /// </summary>
    void SetX(bool arg0)
    {
        if (isSet) return;
        if (arg0)
        {
            isAmend = true;
            target.deformed = null;
            InitBendItem(target.deformed);
        }
    }

    void SetY(bool arg0)
    {
        if (isSet) return;
        if (arg0)
        {
            isAmend = true;
            target.deformed = null;
            InitBendItem(target.deformed);
        }
    }

    void SetZ(bool arg0)
    {
        if (isSet) return;
        if (arg0)
        {
            isAmend = true;
            target.deformed = null;
            InitBendItem(target.deformed);
        }
    }

    /// <summary>
    /// Length along the selected axis: X gives zoomWidth, Y gives zoomHigh, and anything else gives
    /// zoomThick, including when no toggle is on. A null target gives 0.
    /// </summary>
    private int GetSize()
    {
        if (target == null) return 0;
        if (togX.isOn)  return target.zoomWidth;
        if (togY.isOn)  return target.zoomHigh;
        return target.zoomThick;
    }


    /// <summary>
    /// A null target leaves the window untouched. The scroll view is reset to the top before the
    /// window is shown.
    /// </summary>
    public void Open(ModelGroupCtl _target, Action _CallBack)
    {
        if (_target == null) return;
        this.CallBack = _CallBack;
        target = _target;
        scrollRect.verticalNormalizedPosition = 1;
        gameObject.SetActive(true);
        target.AT_OnChangeSize += OnChangeSize;
        InitTogInfo();
        InitBendItem(target.deformed);
    }

    /// <summary>
    /// With an existing type-0 bend, each toggle whose axial component is above 0 is switched on.
    /// Without a deformation, the first stretchable axis is chosen in the order X, Y, then Z.
    /// Interactability always follows the isStretch flags.
    /// </summary>
    void InitTogInfo()
    {
        isSet = true;
        if (target.deformed != null)
        {
            ModelClass.Deformed deformed = target.deformed;
            if (deformed.type == 0)
            {
                if (deformed.bend != null)
                {
                    if (deformed.bend.axial.x > 0) togX.isOn = true;
                    if (deformed.bend.axial.y > 0) togY.isOn = true;
                    if (deformed.bend.axial.z > 0) togZ.isOn = true;
                }
            }
        }
        else
        {
            if (target.isStretch_X)
                togX.isOn = true;
            else if (target.isStretch_Y)
                togY.isOn = true;
            else
                togZ.isOn = true;
        }

        togX.interactable = target.isStretch_X;
        togY.interactable = target.isStretch_Y;
        togZ.interactable = target.isStretch_Z;
        isSet = false;
    }

    /// <summary>
    /// The passed vector is unused; InitBendItem reads the new length through GetSize.
    /// </summary>
    private void OnChangeSize(Vector3 obj)
    {
        if (target != null)
        {
            isAmend = true;
            InitBendItem(target.deformed);
        }
    }

    /// <summary>
    /// 获取默认参数
    /// </summary>
    /// <returns></returns>
    public ModelClass.BendPoint GetDefaultBendPoint(int type = 1, ModelClass.BendPoint point = null)
    {
        // Ends default to (0,0) and (0,size), and a given point overrides only the ends. dic is
        // the end-minus-start vector turned by -90 degrees in GeometryHelper.Rotate. cP01 sits 100
        // units from the midpoint along -dic, and for Bezier cP02 sits 100 units along +dic. With
        // size 400 the midpoint is (0,200), and the controls straddle it at distance 100. A type
        // outside 0 to 3 sets no shape.
        ModelClass.BendPoint _point = new ModelClass.BendPoint(type);
        _point.type = type;
        _point.sP = new ModelClass.MVector2(0, 0);
        _point.eP = new ModelClass.MVector2(0, GetSize());
        if (point != null)
        {
            _point.sP = point.sP;
            _point.eP = point.eP;
        }

        Vector2 dic = GeometryHelper.Rotate(_point.eP.Get() - _point.sP.Get(), -90);
        Vector2 cP = (_point.eP.Get() + _point.sP.Get()) / 2;
        Vector2 cP01 = cP + dic.normalized * -100;
        switch (_point.type)
        {
            case 0:
                _point.path = new ModelClass.PathBend(new ModelClass.MVector2(cP01.x, cP01.y), 0, 100, 100, 5);
                break;
            case 1:
                _point.arc = new ModelClass.ArcBend(new ModelClass.MVector2(cP01.x, cP01.y), 0.02f);
                break;
            case 2:
                Vector2 cP02 = cP + dic.normalized * 100;
                _point.bezier =
                    new ModelClass.BezierBend(new ModelClass.MVector2(cP01.x, cP01.y),
                        new ModelClass.MVector2(cP02.x, cP02.y), 0.02f);
                break;
            case 3:
                _point.sin = new ModelClass.SinBend(new ModelClass.MVector2(cP01.x, cP01.y), 0.02f);
                break;
        }

        return _point;
    }

    public ModelClass.Bend GetDefaultBend(int type = 1)
    {
        // Uses the type-1 arc point. axial becomes the unit vector of the selected toggle. Needs a
        // non-null target for GetPlateThickness.
        ModelClass.Bend bend = new ModelClass.Bend(GetDefaultBendPoint(type));
        bend.size = GetSize();
        bend.thick = target.GetPlateThickness;
        if (togX.isOn)
            bend.axial = new ModelClass.MVector3Int(1, 0, 0);
        else if (togY.isOn)
            bend.axial = new ModelClass.MVector3Int(0, 1, 0);
        else
            bend.axial = new ModelClass.MVector3Int(0, 0, 1);
        bend.sP = new ModelClass.MVector2(0, 0);
        bend.eP = new ModelClass.MVector2(0, bend.size);
        return bend;
    }

    /// <summary>
    /// Rounds the bend's end coordinates into the four fields; target.deformed.bend must be
    /// non-null.
    /// </summary>
    void InitInfo()
    {
        isSet = true;
        inputSPX.text = Mathf.RoundToInt(target.deformed.bend.sP.x).ToString();
        inputSPY.text = Mathf.RoundToInt(target.deformed.bend.sP.y).ToString();
        inputEPX.text = Mathf.RoundToInt(target.deformed.bend.eP.x).ToString();
        inputEPY.text = Mathf.RoundToInt(target.deformed.bend.eP.y).ToString();
        isSet = false;
    }

    /// <summary>
    /// A null argument is replaced by a new type-0 Deformed that is stored on the target and
    /// recomputed. Both bend editors are then reopened with callbacks into this window, and the
    /// panel height is recalculated.
    /// </summary>
    public void InitBendItem(ModelClass.Deformed deformed)
    {
        if (deformed == null)
        {
            isAmend = true;
            deformed = new ModelClass.Deformed(0, GetDefaultBend());
            target.deformed = deformed;
            target.CurvedFunction();
        }

        InitInfo();
        UIDesignCtl.Instance.uibendCtl.Open(target, target.deformed.bend, SetBendsForUIBendCtl, bendPointItem.currPathPoint);
        bendPointItem.Init(GetSize(), deformed.bend, SetBendsForWindows);
        RebuilderScrollRect();
    }


    //Arc0 Arc1 bend ipot 改变时候  全局Bend跟着更新
    public void SetBendsForWindows(ModelClass.BendPoint _point)
    {
        // Replaces only points[0] and reopens uibendCtl so it shows the change. bendPointItem is
        // not reinitialised, since it raised this call.
        isAmend = true;
        target.deformed.bend.points[0] = _point;
        UIDesignCtl.Instance.uibendCtl.Open(target, target.deformed.bend,
            SetBendsForUIBendCtl, bendPointItem.currPathPoint);
        target.CurvedFunction();
    }

    //全局Bend改变时候  ArcBeginEnd跟着更新
    public void SetBendsForUIBendCtl(ModelClass.Bend _bend)
    {
        // Takes the whole bend from uibendCtl and refreshes the fields and bendPointItem.
        // uibendCtl is not reopened, since it raised this call.
        isAmend = true;
        target.deformed.bend = _bend;
        InitInfo();
        bendPointItem.Init(GetSize(), target.deformed.bend, SetBendsForWindows);
        target.CurvedFunction();
    }

    /// <summary>
    /// scrollRect 设置最大高度 超过475  滚动
    /// </summary>
    public void RebuilderScrollRect()
    {
        // Layouts are forced first so content.rect.height is current. Height is content plus 60,
        // capped at 475: content 300 gives 335, and content 500 gives 475 and scrolls.
        LayoutRebuilder.ForceRebuildLayoutImmediate(bendPointItem.transform.parent as RectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        //高度默认475
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 60, 475));
    }

    public void SetScrollRectUp()
    {
        scrollRect.verticalNormalizedPosition = 1;
    }

    public void SetScrollRectDown()
    {
        scrollRect.verticalNormalizedPosition = 0;
    }

    public void Close()
    {
        if (target != null)
        {
            target.AT_OnChangeSize -= OnChangeSize;
        }

        //如果没有设置过参数，直接关闭窗口
        if (isAmend)
        {
            // The callback runs only once some edit, clear or size change has set isAmend.
            CallBack?.Invoke();
        }

        // The companion bend control is closed along with this window.
        UIDesignCtl.Instance.uibendCtl.Close();
        this.gameObject.SetActive(false);
    }
}
