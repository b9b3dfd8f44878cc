/*
 * A draggable floating icon that loops short sprite animations and reports clicks. Each time one
 * animation finishes, FunActionFinish picks a random moving animation (jump, left walk or right
 * walk). While the pointer hovers, the idle animation plays instead. Dragging converts screen
 * pointer positions into a 1920-unit-wide reference space whose height follows the screen's aspect
 * ratio, then moves the rect and clamps it inside that space. The static OnActionShowChange event
 * tells listeners when an icon appears or goes away.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAIIcon : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler , IPointerClickHandler , IPointerEnterHandler , IPointerExitHandler
{
    /// <summary>
    /// Holds the most recent icon to run Awake. OnDestroy clears it.
    /// </summary>
    public static UIAIIcon instance;

    public System.Action ActionClick;
    /// <summary>
    /// This event is static, so it is shared by every icon. It fires with true from both Awake and
    /// OnEnable, so a first activation reports true twice. It fires with false from OnDisable and
    /// OnDestroy.
    /// </summary>
    public static System.Action<bool> OnActionShowChange;

    [SerializeField]
    private RectTransform target;
    [SerializeField]
    private UIAISequenceFrame ui_none;
    [SerializeField]
    private UIAISequenceFrame ui_jump;
    [SerializeField]
    private UIAISequenceFrame ui_left_walk;
    [SerializeField]
    private UIAISequenceFrame ui_right_walk;

    /// <summary>
    /// Pointer position in reference space that matches the icon's current placement. OnDrag moves
    /// it only by the offset actually applied after clamping.
    /// </summary>
    private Vector2 down_pos = Vector2.zero;
    private RobotState robotState = RobotState.none;
    private bool b_drag = false ;
    /// <summary>
    /// While set, finished animations do not switch to a random one, so the idle animation chosen
    /// on hover stays.
    /// </summary>
    private bool b_enter = false;

    /// <summary>
    /// InitEvent must run before any animation plays, so that each frame player calls back into
    /// this icon. The serialized target is then replaced by the rect on this same object.
    /// </summary>
    void Awake()
    {
        OnActionShowChange?.Invoke(true);
        instance = this;
        InitEvent();
        target = gameObject.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        OnActionShowChange?.Invoke(true);

        if (target == null)
        {
            return;
        }
        // A zero offset only pulls the icon back inside the bounds, for example after the screen
        // size has changed.
        Vector2 v = CheckMovePos(Vector2.zero);
        InitUI();
    }

    private void OnDisable()
    {
        OnActionShowChange?.Invoke(false);
    }

    private void OnDestroy()
    {
        OnActionShowChange?.Invoke(false);
        ActionClick = null;
        instance = null;
    }

    /// <summary>
    /// Hides all four players and then runs the one for robotState. Run restarts that player's
    /// coroutine from its first sprite.
    /// </summary>
    private void InitUI()
    {
        ui_none.gameObject.SetActive(false);
        ui_jump.gameObject.SetActive(false);
        ui_left_walk.gameObject.SetActive(false);
        ui_right_walk.gameObject.SetActive(false);

        switch (robotState)
        {
            case RobotState.none:
                ui_none.gameObject.SetActive(true);
                ui_none.Run();
                break;
            case RobotState.jump:
                ui_jump.gameObject.SetActive(true);
                ui_jump.Run();
                break;
            case RobotState.left_walk:
                ui_left_walk.gameObject.SetActive(true);
                ui_left_walk.Run();
                break;
            case RobotState.right_walk:
                ui_right_walk.gameObject.SetActive(true);
                ui_right_walk.Run();
                break;
        }
    }

    private void InitEvent()
    {
        ui_none.ActionFinish = FunActionFinish;
        ui_jump.ActionFinish = FunActionFinish;
        ui_left_walk.ActionFinish = FunActionFinish;
        ui_right_walk.ActionFinish = FunActionFinish;
        ui_none.ActionIndex = FunActionIndex;
        ui_jump.ActionIndex = FunActionIndex;
        ui_left_walk.ActionIndex = FunActionIndex;
        ui_right_walk.ActionIndex = FunActionIndex;
    }

    /// <summary>
    /// Runs when any player finishes. Every non-hover finish starts another animation, which keeps
    /// the icon animating continuously.
    /// </summary>
    private void FunActionFinish()
    {
        if(b_enter)
        {
            return;
        }
        // Random.Range with ints excludes its upper bound, hence the +1 so right_walk can be
        // drawn. Starting at jump means none is never picked here. With the enum order none=0
        // through right_walk=3, the draw is 1, 2 or 3.
        RobotState state = (RobotState)(Random.Range((int)RobotState.jump, (int)RobotState.right_walk + 1));
        robotState = state;
        InitUI();
    }

    private void FunActionIndex(int index)
    {
    }

    /// <summary>
    /// Moves the icon by dpos, corrected so it stays inside the reference space, and returns the
    /// offset actually applied. The edges are computed as if anchoredPosition were the rect's
    /// center. Example: width 200 at x 150 gives a left edge of 50. With dpos.x = -80, fxl is -30,
    /// so x_edit is 30 and the applied x offset is -50.
    /// </summary>
    private Vector2 CheckMovePos(Vector2 dpos)
    {
        Vector2 size = target.sizeDelta;
        float width = size.x;
        float height = size.y;
        Vector2 pos = target.anchoredPosition;
        float xl = pos.x - width * 0.5f;
        float xr = pos.x + width * 0.5f;
        float yb = pos.y - height * 0.5f;
        float yu = pos.y + height * 0.5f;

        float fxl = xl + dpos.x;
        float fxr = xr + dpos.x;
        float fyb = yb + dpos.y;
        float fyu = yu + dpos.y;

        float x_min = 0;
        float x_max = 1920;
        float y_min = 0;
        // The height follows the screen aspect. A 1280x720 screen gives 720/1280*1920 = 1080.
        float y_max = (Screen.height * 1f / Screen.width) * x_max;

        float x_edit = 0;
        float y_edit = 0;

        // When the rect is wider than the bounds, only the left edge is corrected because of the
        // else-if. The same applies vertically to the bottom edge.
        if (fxl < x_min)
        {
            x_edit = x_min - fxl;
        }
        else if (fxr > x_max)
        {
            x_edit = x_max - fxr;
        }

        if (fyb < y_min)
        {
            y_edit = y_min - fyb;
        }
        else if (fyu > y_max)
        {
            y_edit = y_max - fyu;
        }

        dpos = dpos + new Vector2(x_edit, y_edit);
        target.anchoredPosition = pos + dpos;
        return dpos;
    }

    /// <summary>
    /// The grab point is stored in reference space so OnDrag can work with deltas.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        b_drag = true;
        down_pos = MousePosToUIPos(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (target == null)
        {
            return;
        }
        Vector2 newPos = MousePosToUIPos(eventData.position);
        Vector2 dpos = newPos - down_pos;
        dpos = CheckMovePos(dpos);
        // The grab point advances only by the clamped offset. Pushing past an edge therefore
        // leaves the pointer ahead of the icon, and the icon follows again only once the pointer
        // comes back.
        down_pos += dpos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        b_drag = false;
    }

    /// <summary>
    /// A click that arrives while b_drag is still set is treated as the end of a drag and not
    /// forwarded. Clearing b_enter lets the next finished animation switch to a random one even if
    /// the pointer stays over the icon.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        b_enter = false;
        if (b_drag)
        {
            return;
        }
        ActionClick?.Invoke();
    }

    /// <summary>
    /// Maps screen pixels linearly onto the reference space: x from 0 to Screen.width becomes 0 to
    /// 1920, and y from 0 to Screen.height becomes 0 to D. On 1280x720, the pointer (640, 360) maps
    /// to (960, 540).
    /// </summary>
    private static Vector2 MousePosToUIPos(Vector2 mpos)
    {
        float A = 0;
        float B = 1920;
        float C = 0;
        float D = (Screen.height * 1f / Screen.width) * B;
        float E = 0;
        float F = Screen.width;
        float G = 0;
        float H = Screen.height;

        float h = A + (mpos.x - E) / (F - E) * (B - A);
        float v = C + (mpos.y - G) / (H - G) * (D - C);

        return new Vector2(h, v);
    }

    /// <summary>
    /// Switches immediately to the idle animation. b_enter keeps it from being replaced when it
    /// finishes.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        robotState = RobotState.none;
        b_enter = true;
        InitUI();
    }

    /// <summary>
    /// Picks a random moving animation straight away instead of waiting for the idle animation to
    /// end.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        b_enter = false;
        FunActionFinish();
    }

    /// <summary>
    /// FunActionFinish relies on this order: jump through right_walk must be consecutive and come
    /// after none.
    /// </summary>
    private enum RobotState
    {
        none,
        jump,
        left_walk,
        right_walk,
    }
}
