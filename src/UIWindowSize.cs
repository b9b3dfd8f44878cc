/*
 * Lets a panel be moved and resized by pointer drags while keeping it inside a virtual area 1920
 * units wide, whose height follows the screen's aspect ratio. MousePosToUIPos first maps pointer
 * positions into that area. Dragging the panel itself goes through CheckMovePos. Each of the eight
 * edge and corner UIEvent handles turns the pointer delta into a centre move and a size change,
 * shortens both with Check and applies them with CheckChangeSize. All handlers share down_pos,
 * which each pointer-down or begin-drag resets, and hovering a handle swaps the cursor texture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIWindowSize :MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[SerializeField] RectTransform target;
	[SerializeField] Texture2D cursor_hover_left_right;     // 左右调整光标
	[SerializeField] Texture2D cursor_hover_up_down;     // 上下调整光标
	[SerializeField] Texture2D cursor_hover_leftdown_rightup;     // 左下调整光标
	[SerializeField] Texture2D cursor_hover_leftup_rightdown;     // 左上调整光标
	[SerializeField] UIEvent uievent_left;     // 左侧处理
	[SerializeField] UIEvent uievent_right;     // 右侧处理
	[SerializeField] UIEvent uievent_top;     // 上侧处理
	[SerializeField] UIEvent uievent_bottom;     // 下侧处理
	[SerializeField] UIEvent uievent_leftdown;     // 左下
	[SerializeField] UIEvent uievent_leftup;     // 左上
	[SerializeField] UIEvent uievent_rightdown;     // 右下
	[SerializeField] UIEvent uievent_rightup;     // 右上
	[SerializeField] float min_width, min_height;

	/// <summary>
	/// Pointer reference in the mapped area. After each drag step it becomes the current pointer
	/// position plus the correction returned by the clamp.
	/// </summary>
	Vector2 down_pos = Vector2.zero;

	bool b_drag;

	void Awake()
	{
		InitEvent();
		// Any target set in the inspector is replaced by this object's own RectTransform.
		// InitEvent only stores delegates, which read target later, so it can run first.
		target = transform.GetComponent<RectTransform>();
	}

	void OnEnable()
	{
		// Awake runs before OnEnable, so target is null here only when the object has no
		// RectTransform.
		if (target == null) { return; }
		
		// 重置位置
		CheckMovePos(Vector2.zero);
		// With zero move and zero size change, these calls apply min_width and min_height and push
		// the rect back inside the area.
		CheckChangeSize(Vector2.zero, Vector2.zero);

		// 最大高度
		Vector2 maxPos = MousePosToUIPos(new Vector2(Screen.width, Screen.height));
		Vector2 temp_vec2 = target.sizeDelta;
		// The height is set to the full mapped screen height and then clamped again, so the taller
		// rect is moved back within bounds. On a 1280x720 screen, maxPos.y is 1080.
		target.sizeDelta = new Vector2(temp_vec2.x, maxPos.y);
		CheckMovePos(Vector2.zero);
		
		InitUI();
	}

	void InitUI()
	{

	}


	void InitEvent()
	{
		// 光标样式
		InitEventCursor();
		// 拖拽
		uievent_left.ActionPointerDown = FunActionPointerDown_Left;
		uievent_left.ActionDrag = FunActionDrag_Left;
		uievent_right.ActionPointerDown = FunActionPointerDown_Right;
		uievent_right.ActionDrag = FunActionDrag_Right;
		uievent_top.ActionPointerDown = FunActionPointerDown_Up;
		uievent_top.ActionDrag = FunActionDrag_Up;
		uievent_bottom.ActionPointerDown = FunActionPointerDown_Down;
		uievent_bottom.ActionDrag = FunActionDrag_Down;
		uievent_leftdown.ActionPointerDown = FunActionPointerDown_LeftDown;
		uievent_leftdown.ActionDrag = FunActionDrag_LeftDown;
		uievent_leftup.ActionPointerDown = FunActionPointerDown_LeftUp;
		uievent_leftup.ActionDrag = FunActionDrag_LeftUp;
		uievent_rightdown.ActionPointerDown = FunActionPointerDown_RightDown;
		uievent_rightdown.ActionDrag = FunActionDrag_RightDown;
		uievent_rightup.ActionPointerDown = FunActionPointerDown_RightUp;
		uievent_rightup.ActionDrag = FunActionDrag_RightUp;
	}

	/// <summary>更改尺寸, 无穿透修正版</summary>
	/// <param name="move_pos">UI的移动量</param>
	/// <param name="dsize">UI的变化量</param>
	/// <returns>修正量</returns>
	Vector2 CheckChangeSize(Vector2 move_pos, Vector2 dsize)
	{
		// UI的尺寸
		Vector2 size = target.sizeDelta;
		// The edge maths treats anchoredPosition as the rect's centre. The new size is applied
		// first, and the edges are then tested at the moved centre. Example: pos.x 1800, new width
		// 400 and no move gives a right edge of 2000. That makes offset_x -80, so the centre ends
		// at 1720. The returned offset is that correction.
		float w = size.x;
		float h = size.y;
		// 新的尺寸
		w += dsize.x;
		h += dsize.y;
		// 做最小值限制
		if (w < min_width) { w = min_width; }
		if (h < min_height) { h = min_height; }
		// 修改尺寸
		target.sizeDelta = new Vector2(w, h);

		// UI的位置
		Vector2 pos = target.anchoredPosition;
		// 左右上下的衰试，位置量
		float temp_l = (pos.x - w * 0.5f);
		float temp_r = (pos.x + w * 0.5f);
		float temp_t = (pos.y - h * 0.5f);
		float temp_b = (pos.y + h * 0.5f);
		// 移动后的左右上下的坐标，坐标本身的约束，不能超出屏幕
		float temp_move_l = temp_l + move_pos.x;
		float temp_move_r = temp_r + move_pos.x;
		float temp_move_t = temp_t + move_pos.y;
		float temp_move_b = temp_b + move_pos.y;
		// 屏幕的左右上下，UI的限制范围
		const float min_x = 0;
		const float max_x = 1920;
		const float min_y = 0;
		// The height bound scales with the aspect ratio, for example 720 / 1280 * 1920 = 1080.
		// Left is tested before right, so a rect wider than 1920 is held at its left edge.
		float max_y = Screen.height * 1.0f / Screen.width * max_x;

		// 移动后相比边界的偏移量
		float offset_x = 0; float offset_y = 0;
		// 处理左右界限
		if (temp_move_l < min_x)
		{
			offset_x = min_x - temp_move_l;
		}
		else if (temp_move_r > max_x)
		{
			offset_x = max_x - temp_move_r;
		}
		// 处理上下界限
		if (temp_move_t < min_y)
		{
			offset_y = min_y - temp_move_t;
		}
		else if (temp_move_b > max_y)
		{
			offset_y = max_y - temp_move_b;
		}

		move_pos += new Vector2(offset_x, offset_y);
		pos += move_pos;

		target.anchoredPosition = pos;

		return new Vector2(offset_x, offset_y);
	}

	/// <summary>
	/// Shortens an axis, both its move and its size change, so that axis stops at its minimum size
	/// or at a bound instead of passing it. The other axis is judged on its own.
	/// </summary>
	void Check(ref Vector2 move_pos, ref Vector2 dsize)
	{
		// 约束
		const float min_x = 0;
		const float max_x = 1920;
		const float min_y = 0;
		float max_y = Screen.height * 1.0f / Screen.width * max_x;
		// 坐标
		Vector2 pos = target.anchoredPosition;
		Vector2 size = target.sizeDelta;
		float w = size.x;
		float h = size.y;
		w += dsize.x;
		h += dsize.y;

		// 水平数值
		float tmp_w = dsize.x;
		float tmp_pos_x = move_pos.x;
		// k_x is the fraction of the horizontal step that is kept, where 1 keeps all of it.
		float k_x = 1;

		// 获取 元素左右坐标
		float temp_l = (pos.x - w * 0.5f);
		float temp_r = (pos.x + w * 0.5f);
		float move_l = temp_l + move_pos.x;
		float move_r = temp_r + move_pos.x;

		// 判断是否超出约束
		if (w < min_width)
		{
			// Example: width 300 shrinking by 50 with min_width 280 gives StepRatio(300, 250, 280)
			// = 0.4. Both the x move and the width change are then cut to 40%, leaving a width of
			// 280. The minimum is tested before the bounds, so such a step is not also scaled for
			// the bounds here.
			k_x = StepRatio(size.x, w, min_width);
		}
		// 左右是否穿越
		else if (move_l < min_x)
		{
			// The old left edge is compared with the new one. An old left of 10 and a new left of
			// -10 give 0.5, so the edge stops at 0.
			k_x = StepRatio(pos.x - size.x * 0.5f, move_l, min_x);
		}
		else if (move_r > max_x)
		{
			k_x = StepRatio(pos.x + size.x * 0.5f, move_r, max_x);
		}

		// 垂直数值
		float tmp_h = dsize.y;
		float tmp_pos_y = move_pos.y;
		float k_y = 1;

		float temp_t = (pos.y - h * 0.5f);
		float temp_b = (pos.y + h * 0.5f);
		float move_t = temp_t + move_pos.y;
		float move_b = temp_b + move_pos.y;

		// 判断是否超出约束
		if (h < min_height)
		{
			k_y = StepRatio(size.y, h, min_height);
		}
		// 上下是否穿越
		else if (move_t < min_y)
		{
			k_y = StepRatio(pos.y - size.y * 0.5f, move_t, min_y);
		}
		else if (move_b > max_y)
		{
			k_y = StepRatio(pos.y + size.y * 0.5f, move_b, max_y);
		}
		// Only these scaled copies are written back through the ref parameters. The rect is
		// changed later by CheckChangeSize, which also clamps anything still over a bound.
		move_pos = new Vector2(tmp_pos_x * k_x, tmp_pos_y * k_y);
		dsize = new Vector2(tmp_w * k_x, tmp_h * k_y);
	}

	// 步长中能走到 limit 的比例
	static float StepRatio(float from, float to, float limit)
	{
		// A zero-length step returns 0, so the axis does not move and no division by zero happens.
		// Otherwise the fraction is clamped to 0..1.
		if (to == from) { return 0; }
		return Mathf.Clamp01((limit - from) / (to - from));
	}

	void FunActionPointerDown_Left(PointerEventData e)
	{
		// Every pointer-down handler does only this, setting the reference that the matching drag
		// handler measures from.
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_Left(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		// The centre moves half the pointer delta while the width grows by its opposite, so the
		// right edge stays put. Dragging left by 100 widens by 100 and shifts the centre by -50.
		Vector2 move_pos = new Vector2(dpos.x, 0) * 0.5f;
		Vector2 dsize = new Vector2(-dpos.x, 0);

		Check(ref move_pos, ref dsize);
		// Adding the correction makes down_pos equal the current pointer position plus that
		// correction.
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_Right(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_Right(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(dpos.x, 0) * 0.5f;
		// The width grows by the delta and the centre follows by half, so the left edge stays
		// fixed.
		Vector2 dsize = new Vector2(dpos.x, 0);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_Up(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_Up(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(0, dpos.y) * 0.5f;
		// The height grows with the y delta and the centre moves half of it, so the min_y edge
		// stays fixed.
		Vector2 dsize = new Vector2(0, dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_Down(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_Down(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(0, dpos.y) * 0.5f;
		// The height grows by the opposite of the y delta, so the max_y edge stays fixed.
		Vector2 dsize = new Vector2(0, -dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_LeftDown(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_LeftDown(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(dpos.x, dpos.y) * 0.5f;
		// The corner handlers combine both axes, using the same signs as the matching edge
		// handlers.
		Vector2 dsize = new Vector2(-dpos.x, -dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_LeftUp(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_LeftUp(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(dpos.x, dpos.y) * 0.5f;
		Vector2 dsize = new Vector2(-dpos.x, dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_RightDown(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_RightDown(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(dpos.x, dpos.y) * 0.5f;
		Vector2 dsize = new Vector2(dpos.x, -dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	void FunActionPointerDown_RightUp(PointerEventData e)
	{
		down_pos = MousePosToUIPos(e.position);
	}

	void FunActionDrag_RightUp(PointerEventData e)
	{
		Vector2 down_to_pos_upos = MousePosToUIPos(e.position);
		Vector2 dpos = down_to_pos_upos - down_pos;

		Vector2 move_pos = new Vector2(dpos.x, dpos.y) * 0.5f;
		Vector2 dsize = new Vector2(dpos.x, dpos.y);

		Check(ref move_pos, ref dsize);
		dpos += CheckChangeSize(move_pos, dsize);
		down_pos += dpos;
	}

	#region 设置光标

	void InitEventCursor()
	{
		// Left and right share one cursor and top and bottom share another. Each diagonal pair
		// also shares one, and every exit handler restores the default cursor.
		uievent_left.ActionPointerEnter = FunActionPointerEnterLeftRight;
		uievent_left.ActionPointerExit = FunActionPointerExitLeftRight;
		uievent_right.ActionPointerEnter = FunActionPointerEnterLeftRight;
		uievent_right.ActionPointerExit = FunActionPointerExitLeftRight;
		uievent_top.ActionPointerEnter = FunActionPointerEnterUpDown;
		uievent_top.ActionPointerExit = FunActionPointerExitUpDown;
		uievent_bottom.ActionPointerEnter = FunActionPointerEnterUpDown;
		uievent_bottom.ActionPointerExit = FunActionPointerExitUpDown;
		uievent_leftdown.ActionPointerEnter = FunActionPointerEnterLeftDownRightUp;
		uievent_leftdown.ActionPointerExit = FunActionPointerExitLeftDownRightUp;
		uievent_rightup.ActionPointerEnter = FunActionPointerEnterLeftDownRightUp;
		uievent_rightup.ActionPointerExit = FunActionPointerExitLeftDownRightUp;
		uievent_leftup.ActionPointerEnter = FunActionPointerEnterLeftUpRightDown;
		uievent_leftup.ActionPointerExit = FunActionPointerExitLeftDownRightDown;
		uievent_rightdown.ActionPointerEnter = FunActionPointerEnterLeftUpRightDown;
		uievent_rightdown.ActionPointerExit = FunActionPointerExitLeftDownRightDown;
	}

	static void SetCursor(Texture2D t)
	{
		if (t == null)
		{
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		}
		else
		{
			// The hotspot is the texture centre, with integer division, so a 31 px side gives 15.
			Cursor.SetCursor(t, new Vector2(t.width / 2, t.height / 2), CursorMode.Auto);
		}
	}

	void FunActionPointerEnterLeftRight(PointerEventData e)
	{
		SetCursor(cursor_hover_left_right);
	}

	void FunActionPointerExitLeftRight(PointerEventData e)
	{
		SetCursor(null);
	}

	void FunActionPointerEnterUpDown(PointerEventData e)
	{
		SetCursor(cursor_hover_up_down);
	}

	void FunActionPointerExitUpDown(PointerEventData e)
	{
		SetCursor(null);
	}

	void FunActionPointerEnterLeftDownRightUp(PointerEventData e)
	{
		SetCursor(cursor_hover_leftdown_rightup);
	}

	void FunActionPointerExitLeftDownRightUp(PointerEventData e)
	{
		SetCursor(null);
	}

	void FunActionPointerEnterLeftUpRightDown(PointerEventData e)
	{
		SetCursor(cursor_hover_leftup_rightdown);
	}

	void FunActionPointerExitLeftDownRightDown(PointerEventData e)
	{
		SetCursor(null);
	}

	#endregion



	#region 拖拽UI

	/// <summary>鼠标坐标转换为UI坐标</summary>
	static Vector2 MousePosToUIPos(Vector2 mpos)
	{
		const float min_x = 0;
		const float max_x = 1920;
		const float min_y = 0;
		float max_y = UnityEngine.Screen.height * 1.0f / UnityEngine.Screen.width * max_x;
		const float min_mx = 0;
		float max_mx = Screen.width;
		const float min_my = 0;
		float max_my = Screen.height;

		// The mapping is linear. x goes from 0..Screen.width to 0..1920, and y goes from
		// 0..Screen.height to 0..max_y. On 1280x720, the point (640, 360) maps to (960, 540).
		float ux = min_x + (mpos.x - min_mx) / (max_mx - min_mx) * (max_x - min_x);
		float uy = min_y + (mpos.y - min_my) / (max_my - min_my) * (max_y - min_y);
		return new Vector2(ux, uy);
	}

	/// <summary>检查移动 dpos 是位移量</summary>
	public Vector2 CheckMovePos(Vector2 dpos)
	{
		// 计算移动范围
		Vector2 size = target.sizeDelta;
		// This uses the same bounds as CheckChangeSize but leaves the size unchanged. It returns
		// the delta actually applied. Example: a right edge at 1900 and dpos.x of 50 give offset
		// -30, so the returned x is 20.
		float w = size.x;
		float h = size.y;
		// 获取 元素左右坐标
		Vector2 pos = target.anchoredPosition;
		float temp_l = (pos.x - w * 0.5f);
		float temp_r = (pos.x + w * 0.5f);
		float temp_t = (pos.y - h * 0.5f);
		float temp_b = (pos.y + h * 0.5f);
		float temp_move_l = temp_l + dpos.x;
		float temp_move_r = temp_r + dpos.x;
		float temp_move_t = temp_t + dpos.y;
		float temp_move_b = temp_b + dpos.y;
		// 屏幕的左右上下
		const float min_x = 0;
		const float max_x = 1920;
		const float min_y = 0;
		float max_y = UnityEngine.Screen.height * 1.0f / UnityEngine.Screen.width * max_x;

		// 隐藏还有多少长度
		float offset_x = 0; float offset_y = 0;

		if (temp_move_l < min_x)
		{
			offset_x = min_x - temp_move_l;
		}
		else if (temp_move_r > max_x)
		{
			offset_x = max_x - temp_move_r;
		}
		if (temp_move_t < min_y)
		{
			offset_y = min_y - temp_move_t;
		}
		else if (temp_move_b > max_y)
		{
			offset_y = max_y - temp_move_b;
		}

		dpos += new Vector2(offset_x, offset_y);
		// 设置UI的位移
		target.anchoredPosition = pos + dpos;
		return dpos;
	}
	#endregion

	public void OnBeginDrag(PointerEventData eventData)
	{
		b_drag = true;
		// The drag start is recorded in mapped coordinates, the same space OnDrag measures in.
		down_pos = MousePosToUIPos(eventData.position);
	}
	public void OnDrag(PointerEventData eventData)
	{
		if (target == null) { return; }
		Vector2 down_to_pos_upos = MousePosToUIPos(eventData.position);
		Vector2 dpos = down_to_pos_upos - down_pos;
		// The applied delta replaces the requested one, so down_pos becomes the pointer position
		// plus the clamp correction.
		dpos = CheckMovePos(dpos);
		down_pos += dpos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		b_drag = false;
	}
}
