/*
 * Describes a three-product layout in which all three products share one brick length l1 and one
 * width w1. Parsing reads gap, seed, l1 and w1 out of the par string, then rebuilds par through
 * UnParsing, so the stored string has gone through CheckSize. Every setter follows the same path:
 * change a field, then call UnParsing. GetJigsawTemplate scales the current sizes by zoom and
 * turns them into six brick placements, three upright and three lying, plus two offset vectors
 * rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

//人字铺
public class JigsawThreeProduct_RenZiA : JigsawBase
{
	#region default
	//间隙
	private const int default_gap=4;
	const int default_seed = -1;
	const int default_lenth=500;
	const int default_width = 200;
	#endregion
	private int l1;//砖长1
	private int w1;//砖高1
	/// <summary>
	/// Bounds handed to CheckSize in UnParsing: l1 is checked against 200..5000 and w1 against
	/// 50..5000.
	/// </summary>
	private const int min_brick_size_l1 = 200;
	private const int max_brick_size_l1 = 5000;
	private const int min_brick_size_w1 = 50;
	private const int max_brick_size_w1 = 5000;


	protected override string DefaultParsingParameter()
	{
		// Built from the default constants, not from the current fields.
		return UnParsing_12(default_gap,default_seed, default_lenth, default_width);
	}

	protected override string UnParsing()
	{
		// Both sizes go through CheckSize before par is rebuilt, so par is only ever written from
		// checked values.
		CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
		CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
		par = UnParsing_12(gap,seed, l1, w1);
		return par;
	}

	protected override void Parsing()
	{
		// base.Parsing runs first. The fields are then read from par, and par is rewritten from
		// them so it reflects any change CheckSize made.
		base.Parsing();

		Parsing_12(par, ref gap, ref seed, ref l1, ref w1);

		par = UnParsing();
	}

	#region api override
	public override string GetJigsawName()
	{
		return "人字铺3.1";
	}

	public override byte GetNeedProductNum()
	{
		return 3;
	}

	/// <summary>
	/// Keys "g" and "s" carry gap and seed; the size keys are the base class constants.
	/// </summary>
	public override Dictionary<string, int> GetParamerters()
	{
		Dictionary<string, int> pars = new Dictionary<string, int>();
		pars.Add("g", gap);
		pars.Add("s", seed);
		pars.Add(key_product_length1, l1);
		pars.Add(key_product_width1, w1);
		return pars;
	}

	public override string GetParmerterNameByKey(string key)
	{
		if (key == key_product_length1)
			return "长";
		else if (key == key_product_width1)
			return "宽";
		// Any key other than the two size keys gets an empty label.
		return "";
	}

	protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
	{
		float width = w1 * zoom;
		float length = l1 * zoom;
		float gZoom = gap * zoom;
		// A lying brick of length × width with its corner at the origin. The polygon below is the
		// same brick stood upright, spanning x from -width to 0, which is why the upright
		// placements add width to x.
		List<Vector2> rectPol = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(0,0),
			new Vector2(0,width),
			new Vector2(length,width),
			new Vector2(length,0),
		};
		List<Vector2> polygon = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(-width,0),
			new Vector2(-width,length),
			new Vector2(0,length),
			new Vector2(0,0),
		};
		// Each outline is offset by half the scaled gap, while the placements below space
		// neighbouring bricks by the full gZoom.
		float g = gZoom * 0.5f;

		List<Vector2> offsetRect = GeometryHelper.OffsetPolOnly(rectPol, g);
		List<Vector2> offsetPolygon = GeometryHelper.OffsetPolOnly(polygon, g);
		// One rule list with vertices 0..3, shared by every brick in this layout.
		List<List<byte>> British = new List<List<byte>>//盖缝规则
		{
			new List<byte>
			{
				0,1,2,3
			},
		};
		List<JigsawSingeBrickTemplate> jst = new List<JigsawSingeBrickTemplate>();

		// Three upright bricks with their gaps span (width + gZoom) * 3 across; one upright brick
		// plus a gap spans length + gZoom up.
		float newChangeLength = (width + gZoom) * 3;
		float newChangeWidth = length + gZoom;

		// Upright bricks for products 0, 1 and 2 go at x = width + k(width + gZoom) for k = 0..2.
		// Because the polygon extends to negative x, they fill 0..width, then
		// width+gZoom..2width+gZoom, and so on.
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, polygon, offsetPolygon, 90, new Vector2(width, 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(1, British, polygon, offsetPolygon, 90, new Vector2(width + (width + gZoom), 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(2, British, polygon, offsetPolygon, 90, new Vector2(width + (width + gZoom) * 2, 0), Vector2.zero));

		// The three lying bricks sit to the right at x = 3(width + gZoom), stepping down by width
		// + gZoom from y = length - width, so the top one's upper edge is level with the tops of
		// the upright bricks.
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, rectPol, offsetRect, 0, new Vector2((width + gZoom) * 3, length - width), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(1, British, rectPol, offsetRect, 0, new Vector2((width + gZoom) * 3, length - width - (gZoom + width)), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(2, British, rectPol, offsetRect, 0, new Vector2((width + gZoom) * 3, length - width - (gZoom + width) * 2), Vector2.zero));

		// With the defaults (l1 500, w1 200, gap 4) at zoom 1, newUp is (612, -612) and newDown is
		// (504, 504) before rotation by angle.
		Vector2 newUp = Vector2.right * newChangeLength;
		Vector2 xiaoYiDist = new Vector2(0, -((width + gZoom) * 3));
		newUp = GeometryHelper.Rotate(newUp + xiaoYiDist, angle);

		Vector2 newDown = Vector2.up * newChangeWidth;
		Vector2 xiaoXDist = new Vector2(length + gZoom, 0);
		newDown = GeometryHelper.Rotate(newDown + xiaoXDist, angle);
		float newx = 0;
		float newy = 0;
		float newXZoom = 0;
		float newYZoom = 0;
		return new JigsawBricksTemplate(newx, newy, newXZoom, newYZoom, newUp, newDown, jst);
	}

	/// <summary>
	/// 通过key设置产品尺寸
	/// </summary>
	/// <param name="key"></param>
	/// <param name="v"></param>
	/// <returns></returns>
	public override bool SetJigsawSizeParmeter(string key, int v)
	{
		// The equality test uses v as given, before CheckSize runs in UnParsing, so the return
		// value only reports whether v differed from the stored size.
		if (key == key_product_length1)
		{
			if (l1 == v)
				return false;
			l1 = v;
			UnParsing();
			return true;
		}
		else if (key == key_product_width1)
		{
			if (w1 == v)
				return false;
			w1 = v;
			UnParsing();
			return true;
		} 
		return false;
	}


	/// <summary>
	/// 通过砖Index（指的是未做切割之前，将产品按产品gap切开后的砖）设置砖长
	/// </summary>
	/// <param name="product_index"></param>
	/// <param name="v"></param>
	public override bool SetJigsawLength(byte product_index, int v)
	{
		// product_index is not read, because every product shares l1.
		if (l1 == v)
			return false;
		l1 = v;
		UnParsing();
		return true;
	}

	/// <summary>
	/// 通过砖Index（指的是未做切割之前，将产品按产品gap切开后的砖）设置砖宽
	/// </summary>
	/// <param name="product_index"></param>
	/// <param name="v"></param>
	public override bool SetJigsawWidth(byte product_index, int v)
	{
		// Likewise, every index sets the single w1.
		if (w1 == v)
			return false;
		w1 = v;
		UnParsing();
		return true;
	}
	#endregion
}
