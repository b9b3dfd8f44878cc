/*
 * Describes a three-product layout built from a single brick length l1; the brick's short side is
 * derived from it rather than stored. Parsing reads gap, seed and l1 from par and rewrites par
 * through UnParsing, which runs CheckSize on l1 with bounds 300..2500. GetJigsawTemplate places
 * two upright half-width bricks side by side with one lying brick above them, and returns two
 * offset vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawThreeProduct_SWYTA : JigsawBase
{
	#region default
	private const int default_gap = 3;
	const int default_seed = -1;//种子
	const int default_lenth1 = 500;
	#endregion
	private int l1;//砖长1
	/// <summary>
	/// Bounds handed to CheckSize for l1 in UnParsing.
	/// </summary>
	private const int min_brick_size = 300;
	private const int max_brick_size = 2500;


	protected override string DefaultParsingParameter()
	{
		return UnParsing_11(default_gap,default_seed, default_lenth1);
	}

	protected override string UnParsing()
	{
		CheckSize(ref l1, min_brick_size, max_brick_size);
		par = UnParsing_11(gap,seed, l1);
		return par;
	}

	protected override void Parsing()
	{
		base.Parsing();
		// Only gap, seed and l1 exist here, so the single-size parse/unparse pair is used.
		Parsing_11(par, ref gap, ref seed, ref l1);
		par = UnParsing();
	}

	#region api override
	public override string GetJigsawName()
	{
		return "三位一体3.1";
	}
	public override byte GetNeedProductNum()
	{
		return 3;
	}

	public override Dictionary<string, int> GetParamerters()
	{
		Dictionary<string, int> pars = new Dictionary<string, int>();
		pars.Add("g", gap);
		pars.Add("s", seed);
		pars.Add(key_product_length1, l1);
		return pars;
	}

	public override string GetParmerterNameByKey(string key)
	{
		if (key == key_product_length1)
			return "长";
		return "";
	}

	protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
	{
		float width = l1 * zoom;
		float gZoom = gap * zoom;
		// The short side is chosen so that two of them plus one gap equal the long side. For
		// example, l1 500, gap 3 and zoom 1 give zWidth 248.5, and 248.5 * 2 + 3 = 500.
		float zWidth = (width-gZoom*1f) / 2;

		List<Vector2> rectPol = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(0,0),
			new Vector2(0,zWidth),
			new Vector2(width,zWidth),
			new Vector2(width,0),
		};
		// An upright brick, zWidth wide and width tall, lying left of x = 0; the placements add
		// zWidth to x to move it into positive x.
		List<Vector2> polygon = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(-zWidth,0),
			new Vector2(-zWidth,width),
			new Vector2(0,width),
			new Vector2(0,0),
		};

		float newChangeLength = width + gZoom;

		float newChangeWidth = width + zWidth + gZoom + gZoom;

		float g = gZoom * 0.5f;//偏移量

		List<Vector2> offsetRect = GeometryHelper.OffsetPolOnly(rectPol, g);
		List<Vector2> offsetPolygon = GeometryHelper.OffsetPolOnly(polygon, g);

		List<List<byte>> British = new List<List<byte>>//盖缝规则
		{
			new List<byte>
			{
				0,1,2,3
			},
		};
		List<JigsawSingeBrickTemplate> jst = new List<JigsawSingeBrickTemplate>();

		// Products 0 and 1 fill x 0..zWidth and zWidth+gZoom..width, and product 2 lies across
		// both at y = width + gZoom.
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, polygon, offsetPolygon, 90, new Vector2(zWidth, 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(1, British, polygon, offsetPolygon, 90, new Vector2(zWidth * 2 + gZoom, 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(2, British, rectPol, offsetRect, 0, new Vector2(0, width + gZoom), Vector2.zero));

		// With l1 500, gap 3 and zoom 1, newUp is (503, 251.5) and newDown is (0, 754.5) before
		// rotation by angle.
		Vector2 newUp = Vector2.right * newChangeLength;
		Vector2 xiaoYiDist = new Vector2(0, zWidth + gZoom);
		newUp = GeometryHelper.Rotate(newUp + xiaoYiDist, angle);

		Vector2 newDown = Vector2.up * newChangeWidth;
		newDown = GeometryHelper.Rotate(newDown, angle);
		float newx = 0;
		float newy = 0;
		float newXZoom = 0;
		float newYZoom = 0;
		return new JigsawBricksTemplate(newx, newy, newXZoom, newYZoom, newUp, newDown, jst);
	}

	public override bool SetJigsawSizeParmeter(string key, int v)
	{
		if (key == key_product_length1)
		{
			if (l1 == v)
				return false;
			l1 = v;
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
		// product_index is ignored, because all three products share l1.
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
		// There is no separate width to set, since the short side always follows from l1 and gap.
		return false;
	}
	#endregion
}
