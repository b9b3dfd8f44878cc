/*
 * Open curve shaped by start, end and two control nodes, with the nodes kept both as properties
 * and as text in par_str. Init resolves the text into node1 and node2, then samples points into
 * paths, which the hit tests walk as a polyline. Every mutator that changes a node writes it back
 * with UpdateParameterString before any Init, because Init re-reads par_str and would otherwise
 * restore the old nodes. Static helpers parse, format and remap the node text for callers that
 * hold only the string and the endpoints.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LineBezier : LineOpen
{
	private const string key_node_x1 = "nx1";
	private const string key_node_y1 = "ny1";
	private const string key_node_x2 = "nx2";
	private const string key_node_y2 = "ny2";
	public Vector2 node1 { get; protected set; }
	public Vector2 node2 { get; protected set; }

	protected override void Resolver()
	{
		Vector2 _node = Vector2.zero;
		Vector2 _node2 = Vector2.zero;
		_Resolver(par_str, start, end, ref _node, ref _node2);
		node1 = _node;
		node2 = _node2;
	}

	public override void UpdateParameterString()
	{
		par_str = CconversionParameterString(node1, node2);
	}


	/// <summary>
	/// Samples t = i/30 for i from 0 to 30, giving 31 points that include both t = 0 and t = 1.
	/// </summary>
	protected override void TakePaths()
	{
		paths = new List<Vector2>();
		int ms = 30;
		for (int i = 0; i <= ms; i++)
		{
			Vector2 tmpP = BezierMath.Bezier_3(start, node1, node2, end, i * 1f / ms);
			paths.Add(tmpP);
		}
	}

	/// <summary>
	/// Builds a separate line running end to start; the nodes swap order too, so the same curve is
	/// traced backwards and CheckEqual treats the two as equal.
	/// </summary>
	public override LineOpen Reverse()
	{
		LineBezier line = new LineBezier();
		string p = CconversionParameterString(node2, node1);
		line.Init(type, end, start, p);
		return line;
	}

	/// <summary>
	/// Init re-parses par_str, so the stored nodes stay put while the sampled path follows the new
	/// endpoint.
	/// </summary>
	public override void SetStart(Vector2 v)
	{
		start = v;
		Init();
	}

	public override void SetEnd(Vector2 v)
	{
		end = v;
		Init();
	}

	public override void SetStartEnd(Vector2 s, Vector2 e)
	{
		start = s;
		end = e;
		Init();
	}

	/// <summary>
	/// par_str must be rewritten before Init: Init's Resolver rebuilds node1 from par_str and would
	/// replace the new value with the stored one.
	/// </summary>
	public void SetNode1(Vector2 n)
	{
		node1 = n;
		UpdateParameterString();
		Init();
	}

	public void SetNode2(Vector2 n)
	{
		node2 = n;
		UpdateParameterString();
		Init();
	}

	/// <summary>
	/// Shifts each leg of the control polygon (start to node1, node1 to node2, node2 to end) by
	/// offset along the vector GeometryHelper.Rotate gives for the leg at 90. The new endpoints
	/// come from the first and last shifted legs.
	/// </summary>
	public override LineOpen OffsetLeft(int offset)
	{
		Vector2 fp0 = this.start;
		Vector2 fp1 = this.end;
		Vector2 fp2 = this.node1;
		Vector2 fp3 = this.node2;

		Vector2 fromNode1 = fp2 - fp0; //向量
		Vector2 fromNode1_2 = fp3 - fp2; //向量
		Vector2 fromNode2_2 = fp1 - fp3; //向量
		Vector2 nl1 = GeometryHelper.Rotate(fromNode1, 90); //法线。2个
		Vector2 nl1_2 = GeometryHelper.Rotate(fromNode1_2, 90); //法线。2个
		Vector2 nl2_2 = GeometryHelper.Rotate(fromNode2_2, 90); //法线。2个
		//增加了扩展长度的新坐标
		Vector2 tp0 = fp0 + nl1.normalized * offset;
		Vector2 tp1 = fp1 + nl2_2.normalized * offset;
		Vector2 tp2 = fp2 + nl1.normalized * offset;
		Vector2 tp2_2 = fp2 + nl1_2.normalized * offset;
		Vector2 tp3_2 = fp3 + nl1_2.normalized * offset;
		Vector2 tp3 = fp3 + nl2_2.normalized * offset;

		Vector2 sNode1 = tp0;
		Vector2 sNode2 = tp1;
		Vector2 nNode1 = Vector2.zero;
		Vector2 jdp = Vector2.zero;
		//check node1 断开
		if (GeometryHelper.CheckStraightIntersect(tp0, tp2, tp2_2, tp3_2, ref jdp, 0.01f))
		{
			// When the shifted legs on either side of node1 cross at jdp, the new node sits offset
			// units from node1 toward jdp rather than at jdp; otherwise it is node1 shifted with
			// the first leg.
			Vector2 dir = jdp - fp2;
			nNode1 = fp2 + dir.normalized * offset;
		}
		else
		{
			nNode1 = tp2;
		}

		Vector2 nNode2 = Vector2.zero;
		Vector2 jdp2 = Vector2.zero;
		if (GeometryHelper.CheckStraightIntersect(tp2_2, tp3_2, tp3, tp1, ref jdp2, 0.01f))
		{
			Vector2 dir1 = jdp2 - fp3;
			nNode2 = fp3 + dir1.normalized * offset;
		}
		else
		{
			nNode2 = tp3_2;
		}

		// Ends and nodes are passed swapped, so the returned curve runs from the offset end back
		// to the offset start.
		string par_str_line = CconversionParameterString(nNode2, nNode1);

		return LineOpen.Get(type, sNode2, sNode1, par_str_line);
	}

	/// <summary>
	/// Same construction as OffsetLeft with shifts of -offset, but the result keeps this curve's
	/// direction. A node is still placed offset units from the original node, toward the crossing
	/// point.
	/// </summary>
	public override LineOpen OffsetRight(int offset)
	{
		Vector2 fp0 = this.start;
		Vector2 fp1 = this.end;
		Vector2 fp2 = this.node1;
		Vector2 fp3 = this.node2;

		Vector2 fromNode1 = fp2 - fp0; //向量
		Vector2 fromNode1_2 = fp3 - fp2; //向量
		Vector2 fromNode2_2 = fp1 - fp3; //向量
		Vector2 nl1 = GeometryHelper.Rotate(fromNode1, 90); //法线。2个
		Vector2 nl1_2 = GeometryHelper.Rotate(fromNode1_2, 90); //法线。2个
		Vector2 nl2_2 = GeometryHelper.Rotate(fromNode2_2, 90); //法线。2个
		//增加了扩展长度的新坐标
		Vector2 tp0 = fp0 + nl1.normalized * -offset;
		Vector2 tp1 = fp1 + nl2_2.normalized * -offset;
		Vector2 tp2 = fp2 + nl1.normalized * -offset;
		Vector2 tp2_2 = fp2 + nl1_2.normalized * -offset;
		Vector2 tp3_2 = fp3 + nl1_2.normalized * -offset;
		Vector2 tp3 = fp3 + nl2_2.normalized * -offset;

		Vector2 sNode1 = tp0;
		Vector2 sNode2 = tp1;
		Vector2 nNode1 = Vector2.zero;
		Vector2 jdp = Vector2.zero;
		//check node1 断开
		if (GeometryHelper.CheckStraightIntersect(tp0, tp2, tp2_2, tp3_2, ref jdp, 0.01f))
		{
			Vector2 dir = jdp - fp2;
			nNode1 = fp2 + dir.normalized * offset;
		}
		else
		{
			nNode1 = tp2;
		}

		Vector2 nNode2 = Vector2.zero;
		Vector2 jdp2 = Vector2.zero;
		if (GeometryHelper.CheckStraightIntersect(tp2_2, tp3_2, tp3, tp1, ref jdp2, 0.01f))
		{
			Vector2 dir1 = jdp2 - fp3;
			nNode2 = fp3 + dir1.normalized * offset;
		}
		else
		{
			nNode2 = tp3_2;
		}

		string par_str_line = CconversionParameterString(nNode1, nNode2);

		return LineOpen.Get(type, sNode1, sNode2, par_str_line);
	}

	/// <summary>
	/// Returns a one-element list holding this same instance, not a copy.
	/// </summary>
	public override List<LineOpen> SpirtLine(Vector2 cutpoint)
	{
		List<LineOpen> result = new List<LineOpen>();
		result.Add(this);
		return result;
	}

	/// <summary>
	/// Only the endpoints are printed, so curves that differ only in their nodes print alike.
	/// </summary>
	public override string ToString()
	{
		return start.ToString() + " " + end.ToString();
	}

	/// <summary>
	/// Compares point by point within precision, either in the same direction or reversed with
	/// node1 and node2 swapped, the form Reverse produces.
	/// </summary>
	public override bool CheckEqual(LineOpen l, float precision = 1.0f)
	{
		if (l == null) return false;
		if (type != l.type) return false;
		if (!(l is LineBezier)) return false;
		LineBezier ba = l as LineBezier;
		if (ba == null) return false;
		if ((GeometryHelper.CheckEqual(start, ba.start, precision) && GeometryHelper.CheckEqual(end, ba.end, precision) && GeometryHelper.CheckEqual(node1, ba.node1, precision) && GeometryHelper.CheckEqual(node2, ba.node2, precision))
			|| (GeometryHelper.CheckEqual(start, ba.end, precision) && GeometryHelper.CheckEqual(end, ba.start, precision) && GeometryHelper.CheckEqual(node1, ba.node2, precision) && GeometryHelper.CheckEqual(node2, ba.node1, precision)))
		{
			return true;
		}

		return false;
	}

	public override bool CheckAtLine(Vector2 p, float precision = 1f)
	{
		if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
		{
			return true;
		}

		return CheckAtLine_(p, precision);
	}

	/// <summary>
	/// A point within precision of either endpoint is rejected, even if the path also passes near
	/// it elsewhere.
	/// </summary>
	public override bool CheckAtLineNotStartEnd(Vector2 p, float precision = 1f)
	{
		if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
		{
			return false;
		}

		return CheckAtLine_(p, precision);
	}

	/// <summary>
	/// Tests each segment between consecutive sampled points, so accuracy follows the 30-segment
	/// sampling; paths must have been built by Init first, as Count on a null list throws.
	/// </summary>
	private bool CheckAtLine_(Vector2 p, float precision = 1f)
	{
		if (paths.Count >= 2)
		{
			for (int i = 0; i < paths.Count - 1; i++)
			{
				Vector2 p2 = paths[i];
				Vector2 p1 = paths[i + 1];
				if (GeometryHelper.CheckAtSegment(p2, p1, p, precision))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void DefaultPaths()
	{
		paths = new List<Vector2>(new Vector2[2]
		{
			start,
			end
		});
	}

	/// <summary>
	/// Uses the invariant culture's float format; _Resolver parses it with float.TryParse under the
	/// same culture.
	/// </summary>
	public static string CconversionParameterString(Vector2 _node1, Vector2 _node2)
	{
		// Nodes (1.5, 2) and (3, -4) give "nx1=1.5,ny1=2,nx2=3,ny2=-4"; the keys match the
		// constants _Resolver looks for.
		string s1 = "";
		s1 += "nx1=" + _node1.x.ToString(CultureInfo.InvariantCulture) + ",";
		s1 += "ny1=" + _node1.y.ToString(CultureInfo.InvariantCulture) + ",";
		s1 += "nx2=" + _node2.x.ToString(CultureInfo.InvariantCulture) + ",";
		s1 += "ny2=" + _node2.y.ToString(CultureInfo.InvariantCulture);
		return s1;
	}

	// 解析参数字符串  
	private static void _Resolver(string _par_str, Vector2 _start, Vector2 _end, ref Vector2 _node1, ref Vector2 _node2)
	{
		// Anything other than exactly four pairs from StringHelper.GetMaps puts both nodes at the
		// endpoints' midpoint, so start (0, 0) and end (10, 4) give (5, 2).
		Dictionary<string, string> pds = StringHelper.GetMaps(_par_str);
		if (pds.Count != 4)
		{
			_node1 = (_start + _end) * 0.5f;
			_node2 = _node1;
			return;
		}

		float node1x = 0;
		float node1y = 0;
		float node2x = 0;
		float node2y = 0;
		bool bx0 = false;
		bool by0 = false;
		bool bx1 = false;
		bool by1 = false;
		// A key outside the four constants leaves its flag false, so a four-pair string with a
		// wrong key still falls back below.
		foreach (var item in pds)
		{
			if (item.Key == key_node_x1)
			{
				bx0 = float.TryParse(item.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out node1x);
			}
			else if (item.Key == key_node_y1)
			{
				by0 = float.TryParse(item.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out node1y);
			}
			else if (item.Key == key_node_x2)
			{
				bx1 = float.TryParse(item.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out node2x);
			}
			else if (item.Key == key_node_y2)
			{
				by1 = float.TryParse(item.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out node2y);
			}
		}

		if (!bx0 || !by0)
		{
			_node1 = (_start + _end) * 0.5f;
			return;
		}

		_node1 = new Vector2(node1x, node1y);
		// node1 is kept once parsed; only node2 falls back to the midpoint when either of its
		// coordinates failed to parse.
		if (!bx1 || !by1)
		{
			_node2 = (_start + _end) * 0.5f;
			return;
		}

		_node2 = new Vector2(node2x, node2y);
	}

	/// <summary>
	/// Resolves the nodes, then maps each coordinate as round(old_min + (v - new_min) * bl), as
	/// LineBase does for points: old_minx 100, new_minx 10 and blx 0.5 turn a node x of 30 into
	/// 110. Missing nodes fall back to the midpoint of _start and _end before mapping.
	/// </summary>
	public static string AdaptSizeString(string _par_str, Vector2 _start, Vector2 _end, float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
	{
		Vector2 node1 = Vector2.zero;
		Vector2 node2 = Vector2.zero;
		_Resolver(_par_str, _start, _end, ref node1, ref node2);
		float node1x = node1.x;
		float node1y = node1.y;
		node1x = Mathf.RoundToInt(old_minx + (node1x - new_minx) * blx);
		node1y = Mathf.RoundToInt(old_miny + (node1y - new_miny) * bly);
		float node2x = node2.x;
		float node2y = node2.y;
		node2x = Mathf.RoundToInt(old_minx + (node2x - new_minx) * blx);
		node2y = Mathf.RoundToInt(old_miny + (node2y - new_miny) * bly);
		node1 = new Vector2(node1x, node1y);
		node2 = new Vector2(node2x, node2y);
		return CconversionParameterString(node1, node2);
	}

	public static string MoveAdaptNodeString(string _par_str, Data.Common.DPoint2 oldstart, Data.Common.DPoint2 oldend, Data.Common.DPoint2 newstart, Data.Common.DPoint2 newend)
	{
		if (oldstart == null || oldend == null) return "";
		if (newstart == null || newend == null) return "";
		Vector2 node1 = Vector2.zero;
		Vector2 node2 = Vector2.zero;
		// Fallback midpoints come from the old endpoints, as they are remapped like stored nodes.
		_Resolver(_par_str, oldstart.ToVector2(), oldend.ToVector2(), ref node1, ref node2);
		// Per-axis factors come from signed spans, so swapping endpoint order also flips the
		// nodes, and a zero old span keeps factor 1, leaving that axis a pure shift. Old (0,
		// 0)-(10, 10) to new (0, 0)-(20, 5) gives factors 2 and 0.5, so node (4, 6) becomes (8,
		// 3).
		float oldw = oldend.x - oldstart.x;
		float oldh = oldend.y - oldstart.y;
		float neww = newend.x - newstart.x;
		float newh = newend.y - newstart.y;
		float bl_w = 1;
		float bl_h = 1;
		if (oldw != 0)
		{
			bl_w = neww / oldw;
		}

		if (oldh != 0)
		{
			bl_h = newh / oldh;
		}

		node1 = new Vector2(newstart.x + (node1.x - oldstart.x) * bl_w, newstart.y + (node1.y - oldstart.y) * bl_h);
		node2 = new Vector2(newstart.x + (node2.x - oldstart.x) * bl_w, newstart.y + (node2.y - oldstart.y) * bl_h);
		return CconversionParameterString(node1, node2);
	}

	/// <summary>
	/// Endpoints go through base first, then the nodes; par_str is rewritten before Init so the
	/// reparse keeps the mirrored nodes. The rotate and stretch overrides below follow the same
	/// order, passing the same arguments to nodes and endpoints.
	/// </summary>
	public override void MirrorX(int center)
	{
		base.MirrorX(center);
		node1 = MirrorX(node1, center);
		node2 = MirrorX(node2, center);
		UpdateParameterString();
		Init();
	}

	public override void MirrorY(int center)
	{
		base.MirrorY(center);
		node1 = MirrorY(node1, center);
		node2 = MirrorY(node2, center);
		UpdateParameterString();
		Init();
	}

	public override void Rotate(Vector2 c, int angle)
	{
		base.Rotate(c, angle);
		node1 = Rotate(node1, c, angle);
		node2 = Rotate(node2, c, angle);
		UpdateParameterString();
		Init();
	}

	public override void StretchMaxY(float min, float max, float d)
	{
		base.StretchMaxY(min, max, d);
		node1 = StretchMaxY(node1, min, max, d);
		node2 = StretchMaxY(node2, min, max, d);
		UpdateParameterString();
		Init();
	}

	public override void StretchMinY(float min, float max, float d)
	{
		base.StretchMinY(min, max, d);
		node1 = StretchMinY(node1, min, max, d);
		node2 = StretchMinY(node2, min, max, d);
		UpdateParameterString();
		Init();
	}

	public override void StretchMinX(float min, float max, float d)
	{
		base.StretchMinX(min, max, d);
		node1 = StretchMinX(node1, min, max, d);
		node2 = StretchMinX(node2, min, max, d);
		UpdateParameterString();
		Init();
	}

	public override void StretchMaxX(float min, float max, float d)
	{
		base.StretchMaxX(min, max, d);
		node1 = StretchMaxX(node1, min, max, d);
		node2 = StretchMaxX(node2, min, max, d);
		UpdateParameterString();
		Init();
	}

	/// <summary>
	/// No Init is called here, so paths is refreshed only if base.Move does it.
	/// </summary>
	public override void Move(Vector2 dpos)
	{
		base.Move(dpos);
		node1 += dpos;
		node2 += dpos;
		UpdateParameterString();
	}
	
	/// <summary>
	/// Nodes go through the same jgg mapping and bounds as the endpoints handled by base; the
	/// string is then rewritten and Init rebuilds paths.
	/// </summary>
	public override void DoTransformData(Data.Common.DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
		float new_minx, float new_maxx, float new_miny, float new_maxy)
	{
		base.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
			new_minx, new_maxx, new_miny, new_maxy);
		node1 = Data.Common.DJGG.DoTransformData(jgg, node1, template_minx, template_maxx, template_miny, template_maxy,
			new_minx, new_maxx, new_miny, new_maxy);
		node2 = Data.Common.DJGG.DoTransformData(jgg, node2, template_minx, template_maxx, template_miny, template_maxy,
			new_minx, new_maxx, new_miny, new_maxy);
		UpdateParameterString();
		Init();
	}
}
