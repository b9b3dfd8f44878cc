/*
 * Describes a three-product layout from one size l1: product 0 is a square of side l1, and
 * products 1 and 2 are two smaller squares whose side is derived from l1 and the gap. Parsing
 * reads gap, seed and l1 from par and rewrites par through UnParsing, which runs CheckSize on l1
 * with bounds 200..5000. GetJigsawTemplate places the large square with the two small ones above
 * it and returns two offset vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigsawThreeProduct_TiZiC : JigsawBase
{
	#region default
	private const int default_gap = 4;
	const int default_seed = -1;//种子
	const int default_lenth = 500;
	#endregion
	private int l1;//砖长1
	private const int min_brick_size = 200;
	private const int max_brick_size = 5000;


	protected override string DefaultParsingParameter()
	{
		// The literals 4 and -1 match default_gap and default_seed.
		return UnParsing_11(4, -1, default_lenth);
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
		Parsing_11(par, ref gap, ref seed, ref l1);
		par = UnParsing();
	}


	#region api override
	public override string GetJigsawName()
	{
		return "梯子铺3.3";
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
		// Two small squares plus one gap span the large square; for example, l1 500, gap 4 and
		// zoom 1 give zWidth 248.
		float zWidth = (width - gZoom) / 2;

		List<Vector2> rectPol = new List<Vector2>()//顶点方向逆时针
		{
			Vector2.zero,
			new Vector2(0,width),
			new Vector2(width,width),
			new Vector2(width,0),
		};
		List<Vector2> polygon = new List<Vector2>()//顶点方向逆时针
		{
			Vector2.zero,
			new Vector2(0,zWidth),
			new Vector2(zWidth,zWidth),
			new Vector2(zWidth,0),
		};

		float newChangeLength = width+gZoom ;
		// Small square, gap, large square, gap.
		float newChangeWidth = zWidth + gZoom + width + gZoom;

		float g = gZoom * 0.5f;//偏移量

		List<Vector2> offsetRect = GeometryHelper.OffsetPolOnly(rectPol, g);
		List<Vector2> offsetPolygon = GeometryHelper.OffsetPolOnly(polygon, g);

		List<JigsawSingeBrickTemplate> jst = new List<JigsawSingeBrickTemplate>();

		List<List<byte>> British = new List<List<byte>>//盖缝规则
		{
			new List<byte>
			{
				0,1,2,3
			},
		};
		// The large square for product 0 sits at the origin; products 1 and 2 sit side by side on
		// top of it at y = width + gZoom.
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, rectPol, offsetRect, 0, new Vector2(0, 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(1, British, polygon, offsetPolygon, 0, new Vector2(0, width + gZoom), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(2, British, polygon, offsetPolygon, 0, new Vector2(zWidth + gZoom, width + gZoom), Vector2.zero));

		// With l1 500, gap 4 and zoom 1, newUp is (504, -252) and newDown is (0, 752) before
		// rotation.
		Vector2 newUp = Vector2.right * newChangeLength;
		Vector2 xiaoYiDist = new Vector2(0, -(zWidth + gZoom));
		newUp = GeometryHelper.Rotate(newUp + xiaoYiDist, angle);

		Vector2 newDown = Vector2.up * newChangeWidth;
		Vector2 xiaoXDist = new Vector2(0, 0);
		newDown = GeometryHelper.Rotate(newDown + xiaoXDist, angle);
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
		if (product_index == 0)
		{
			if (l1 == v)
				return false;
			l1 = v;
			par = UnParsing();
			return true;
		}
		else if (product_index == 1 || product_index == 2)
		{
			// This inverts the zWidth formula using the unscaled gap: a small-square side of 248
			// with gap 4 gives l1 500.
			int lll = (v * 2) + gap;
			if (l1 == lll)
				return false;
			l1 = lll;
			par = UnParsing();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 通过砖Index（指的是未做切割之前，将产品按产品gap切开后的砖）设置砖宽
	/// </summary>
	/// <param name="product_index"></param>
	/// <param name="v"></param>
	public override bool SetJigsawWidth(byte product_index, int v)
	{
		// Always false, because the only size is l1, which is reached through the length setter.
		return false;
	}
	#endregion
}
