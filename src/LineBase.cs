/*
 * Base for line shapes holding a type tag, a parameter string and a list of sampled points, with
 * virtual hooks that subclasses fill in. Init runs Resolver to turn par_str into shape fields,
 * then TakePaths to rebuild paths from them. Protected static helpers mirror, rotate, stretch and
 * move single points for subclass overrides to use. Static dispatchers route parameter-string
 * remapping to the class that owns each line type.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineBase
{
	public Data.Common.EnumLineType type;
	/// <summary>
	/// Shape parameters as text, read by a subclass's Resolver during Init; LineBezier keeps its
	/// two control nodes here.
	/// </summary>
	public string par_str = "";
	/// <summary>
	/// Null until Init runs; GetPaths returns this same list, not a copy.
	/// </summary>
	protected List<Vector2> paths;

	/// <summary>
	/// TakePaths samples from the fields Resolver sets, so the two calls cannot be swapped.
	/// </summary>
	public void Init()
	{
		Resolver();
		TakePaths();
	}

	protected virtual void Resolver()
	{
	}

	protected virtual void TakePaths()
	{
		paths = new List<Vector2>();
	}

	public virtual void UpdateParameterString()
	{
	}

	public virtual bool CheckAtLine(Vector2 p, float precision = 1f)
	{
		return false;
	}

	public virtual bool CheckAtLineNotStartEnd(Vector2 p, float precision = 1f)
	{
		return false;
	}


	/// <summary>
	/// Straight and the three open curve kinds give false; every other enum value gives true.
	/// </summary>
	public static bool CheckCloseLine(Data.Common.EnumLineType t)
	{
		if (t == Data.Common.EnumLineType.straight)
		{
			return false;
		}

		if (t == Data.Common.EnumLineType.lineopen_arc)
		{
			return false;
		}

		if (t == Data.Common.EnumLineType.lineopen_bezier)
		{
			return false;
		}

		if (t == Data.Common.EnumLineType.lineopen_sin)
		{
			return false;
		}

		return true;
	}

	public Data.Common.EnumLineType GetLineType()
	{
		return type;
	}

	public List<Vector2> GetPaths()
	{
		return paths;
	}

	/// <summary>
	/// Gives 2*center - x, so with center 10, x 13 becomes 7; y is kept.
	/// </summary>
	protected static Vector2 MirrorX(Vector2 target, int center)
	{
		return new Vector2(center - (target.x - center), target.y);
	}

	protected static Vector2 MirrorY(Vector2 target, int center)
	{
		float y = center - (target.y - center);
		return new Vector2(target.x, y);
	}


	/// <summary>
	/// A zero angle returns target unchanged; otherwise the offset from center is turned by
	/// GeometryHelper.Rotate and added back to center.
	/// </summary>
	protected static Vector2 Rotate(Vector2 target, Vector2 center, int a)
	{
		if (a == 0) return target;
		return center + GeometryHelper.Rotate(target - center, a);
	}

	/// <summary>
	/// Rewrites the elements in place; a null list or a zero angle leaves it as is.
	/// </summary>
	protected static void Rotate(List<Vector2> target, Vector2 center, int a)
	{
		if (target == null) return;
		if (a == 0) return;
		for (int i = 0; i < target.Count; i++)
		{
			target[i] = Rotate(target[i], center, a);
		}
	}

	/// <summary>
	/// Pins max and moves min to min + add, scaling linearly in between. With min 0, max 10, add 2
	/// the factor m is 0.8, so 0 maps to 2, 5 maps to 6 and 10 stays 10. A span under 1 (the int
	/// cast truncates) becomes a plain shift by add, avoiding division by a tiny span.
	/// </summary>
	protected static float StretchMin(float target, float min, float max, float add)
	{
		float delx = max - min;
		if ((int)Mathf.Abs(delx) == 0)
		{
			return target + add;
		}

		float dx = target - max;
		float m = (max - (min + add)) / delx;
		target = max + dx * m;
		return target;
	}

	/// <summary>
	/// Pins min and moves max to max + add; with min 0, max 10, add 5 the factor is 1.5, so 4 maps
	/// to 6 and 10 maps to 15.
	/// </summary>
	protected static float StretchMax(float target, float min, float max, float add)
	{
		float delx = max - min;
		if ((int)Mathf.Abs(delx) == 0)
		{
			return target + add;
		}

		float dx = target - min;
		float m = (max + add - min) / delx;
		target = min + dx * m;
		return target;
	}

	protected static Vector2 StretchMinY(Vector2 target, float min, float max, float add)
	{
		float x = target.x;
		float y = target.y;
		y = StretchMin(y, min, max, add);
		return new Vector2(x, y);
	}

	protected static Vector2 StretchMaxY(Vector2 target, float min, float max, float add)
	{
		float x = target.x;
		float y = target.y;
		y = StretchMax(y, min, max, add);
		return new Vector2(x, y);
	}

	protected static Vector2 StretchMinX(Vector2 target, float min, float max, float add)
	{
		float x = target.x;
		float y = target.y;
		x = StretchMin(x, min, max, add);
		return new Vector2(x, y);
	}

	protected static Vector2 StretchMaxX(Vector2 target, float min, float max, float add)
	{
		float x = target.x;
		float y = target.y;
		x = StretchMax(x, min, max, add);
		return new Vector2(x, y);
	}

	protected static Vector2 Move(Vector2 target, Vector2 dpos)
	{
		return target + dpos;
	}


	/// <summary>
	/// Empty here, so a subclass that does not override a transform ignores the call.
	/// </summary>
	public virtual void MirrorX()
	{
	}

	public virtual void MirrorY()
	{
	}

	public virtual void Rotate(int angle)
	{
	}

	public virtual void MirrorX(int center)
	{
	}

	public virtual void MirrorY(int center)
	{
	}

	public virtual void Rotate(Vector2 c, int angle)
	{
	}

	public virtual void Move(Vector2 dpos)
	{
	}

	/// <summary>
	/// Moves a point from the frame starting at new_min to the frame starting at old_min, scaling
	/// by blx and bly, and rounds to whole units: old_minx 100, new_minx 0 and blx 2 turn x 3.4
	/// into 107.
	/// </summary>
	protected static Vector2 AdaptSizeString(Vector2 target, float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
	{
		float x = target.x;
		float y = target.y;
		x = Mathf.RoundToInt(old_minx + (x - new_minx) * blx);
		y = Mathf.RoundToInt(old_miny + (y - new_miny) * bly);
		return new Vector2(x, y);
	}


	/// <summary>
	/// Open types also receive start and end so the subclass can rebuild default parameters from
	/// them; types without a routed class give an empty string.
	/// </summary>
	public static string AdaptSizeString(Data.Common.EnumLineType type, string str_p, Vector2 start, Vector2 end, float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
	{
		string result = "";
		switch (type)
		{
			case Data.Common.EnumLineType.straight:
				{
				}
				break;
			case Data.Common.EnumLineType.lineopen_arc:
				{
					result = LineOpenArc.AdaptSizeString(str_p, start, end, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				break;
			case Data.Common.EnumLineType.lineopen_bezier:
				{
					result = LineBezier.AdaptSizeString(str_p, start, end, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				break;
			case Data.Common.EnumLineType.lineopen_sin:
				{
					result = LineOpenSin.AdaptSizeString(str_p, start, end, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				break;
			case Data.Common.EnumLineType.lineopen_max:
				{
				}
				break;
			case Data.Common.EnumLineType.lineclose_ellipse:
				{
				}
				break;
			case Data.Common.EnumLineType.lineclose_max:
				{
				}
				break;
		}

		return result;
	}


	/// <summary>
	/// Closed counterpart for rect, ellipse and wjx types, which need no endpoints; any other type
	/// gives an empty string.
	/// </summary>
	public static string AdaptSizeString(Data.Common.EnumLineType type, string str_p, float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
	{
		string result = "";
		switch (type)
		{
			case Data.Common.EnumLineType.lineclose_rect:
				{
					result = LineCloseRect.AdaptSizeString(str_p, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				break;
			case Data.Common.EnumLineType.lineclose_ellipse:
				{
					result = LineCloseEllipse.AdaptSizeString(str_p, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				break;
			case Data.Common.EnumLineType.lineclose_wjx:
				{
					result = LineCloseWJX.AdaptSizeString(str_p, old_minx, old_miny, new_minx, new_miny, blx, bly);
				}
				return result;
			case Data.Common.EnumLineType.lineclose_max:
				{
				}
				break;
		}

		return result;
	}

	/// <summary>
	/// Remaps stored parameters after an open curve's endpoints move from old to new; only arc,
	/// bezier and sin types give a non-empty result.
	/// </summary>
	public static string MoveAdaptNodeString(Data.Common.EnumLineType type, string str_p, Data.Common.DPoint2 oldstart, Data.Common.DPoint2 oldend, Data.Common.DPoint2 newstart, Data.Common.DPoint2 newend)
	{
		string result = "";
		switch (type)
		{
			case Data.Common.EnumLineType.straight:
				{
				}
				break;
			case Data.Common.EnumLineType.lineopen_arc:
				{
					result = LineOpenArc.MoveAdaptNodeString(str_p, oldstart, oldend, newstart, newend);
				}
				break;
			case Data.Common.EnumLineType.lineopen_bezier:
				{
					result = LineBezier.MoveAdaptNodeString(str_p, oldstart, oldend, newstart, newend);
				}
				break;
			case Data.Common.EnumLineType.lineopen_sin:
				{
					result = LineOpenSin.MoveAdaptNodeString(str_p, oldstart, oldend, newstart, newend);
				}
				break;
			case Data.Common.EnumLineType.lineopen_max:
				{
				}
				break;
			case Data.Common.EnumLineType.lineclose_ellipse:
				{
				}
				break;
			case Data.Common.EnumLineType.lineclose_max:
				{
				}
				break;
		}

		return result;
	}

	public virtual void DoTransformData(Data.Common.DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
		float new_minx, float new_maxx, float new_miny, float new_maxy)
	{
	}
}
