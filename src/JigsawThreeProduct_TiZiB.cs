/*
 * Describes a three-product layout with a brick length l1 and width w1: product 0 is a w1 × w1
 * square, product 1 an upright w1 × l1 brick, and product 2 a lying l1 × w1 brick. Parsing reads
 * gap, seed, l1 and w1 from par and rewrites par through UnParsing, which checks both sizes and
 * then caps w1 at l1. Each setter changes one field and rebuilds par, and the per-product setters
 * map each product's length and width onto l1 or w1. GetJigsawTemplate places four bricks and
 * returns two offset vectors rotated by angle.
 */
using System.Collections.Generic;
using UnityEngine;

//梯子铺3.2
public class JigsawThreeProduct_TiZiB : JigsawBase
{
	#region default
	//间隙
	private const int default_gap=4;
	const int default_seed = -1;
	const int default_lenth=1200;
	const int default_width = 200;
	#endregion

	private int l1;//砖长1
	private int w1;//砖高1
	/// <summary>
	/// Bounds handed to CheckSize: l1 200..5000 and w1 100..5000.
	/// </summary>
	private const int min_brick_size_l1 = 200;
	private const int max_brick_size_l1 = 5000;
	private const int min_brick_size_w1 = 100;
	private const int max_brick_size_w1 = 5000;

	protected override string DefaultParsingParameter()
	{
		return UnParsing_12(default_gap,default_seed, default_lenth, default_width);
	}

	protected override string UnParsing()
	{
		JigsawBase.CheckSize(ref l1, min_brick_size_l1, max_brick_size_l1);
		JigsawBase.CheckSize(ref w1, min_brick_size_w1, max_brick_size_w1);
		// The cap runs after both CheckSize calls, so it compares the checked values; for example,
		// l1 300 with w1 400 stores w1 as 300.
		if (w1 > l1)//与排砖图不同，这里宽度限制了不能大于长度
		{	
			w1 = l1;
		}
		par = UnParsing_12(gap,seed, l1, w1);
		return par;
	}

	protected override void Parsing()
	{
		base.Parsing();

		Parsing_12(par, ref gap, ref seed, ref l1, ref w1);

		par = UnParsing();
	}

	#region api override
	public override string GetJigsawName()
	{
		return "梯子铺3.2";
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
		pars.Add(key_product_width1, w1);
		return pars;
	}

	public override string GetParmerterNameByKey(string key)
	{
		if (key == key_product_length1)
			return "长";
		else if (key == key_product_width1)
			return "宽";
		return "";
	}

	protected override JigsawBricksTemplate GetJigsawTemplate(float zoom, float angle)
	{
		float width = w1 * zoom;
		float length = l1 * zoom;
		float gZoom = gap * zoom;
		List<Vector2> rectPol = new List<Vector2>()//顶点方向逆时针
		{
			Vector2.zero,
			new Vector2(0, width),
			new Vector2(length, width),
			new Vector2(length, 0),
		};
		List<Vector2> polygon = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(0, 0),
			new Vector2(0, length),
			new Vector2(width, length),
			new Vector2(width, 0),
		};
		// A square brick of side width, used twice for product 0.
		List<Vector2> polygon2 = new List<Vector2>()//顶点方向逆时针
		{
			new Vector2(0, 0),
			new Vector2(0, width),
			new Vector2(width, width),
			new Vector2(width, 0),
		};

		float g = gZoom * 0.5f;

		List<Vector2> offsetRect = GeometryHelper.OffsetPolOnly(rectPol, g);
		List<Vector2> offsetPolygon = GeometryHelper.OffsetPolOnly(polygon, g);
		List<Vector2> offsetPolygon2 = GeometryHelper.OffsetPolOnly(polygon2, g);

		List<JigsawSingeBrickTemplate> jst = new List<JigsawSingeBrickTemplate>();

		// The horizontal step is one square plus a gap; the vertical step covers square, gap,
		// upright brick, gap, square, gap.
		float newChangeLength = (width+gZoom) ;
		float newChangeWidth = (width+gZoom) + length + gZoom + width + gZoom;

		List<List<byte>> British = new List<List<byte>>//盖缝规则
		{
			new List<byte>
			{
				0,1,2,3
			},
		};
		// The column at x = 0, from the bottom, is: a square, then the upright brick at width +
		// gZoom, then a second square at width + gZoom + length + gZoom. The lying brick sits to
		// the right of that top square on the same row.
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, polygon2, offsetPolygon2, 0, new Vector2(0, 0), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(1, British, polygon, offsetPolygon, 0, new Vector2(0, width + gZoom), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(0, British, polygon2, offsetPolygon2, 0, new Vector2(0, width + gZoom + length + gZoom), Vector2.zero));
		jst.Add(CreateJigsawSingeBrickTemplate(2, British, rectPol, offsetRect, 0, new Vector2(width + gZoom, width + gZoom + length + gZoom), Vector2.zero));


		// The defaults (l1 1200, w1 200, gap 4) at zoom 1 give newUp (204, -204) and newDown
		// (1204, 1612) before rotation.
		Vector2 newUp = Vector2.right * newChangeLength;
		Vector2 xiaoYiDist = new Vector2(0, -(width + gZoom));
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
		else if (key == key_product_width1)
		{
			// Because UnParsing caps w1 at l1, a v above the checked l1 still returns true but
			// stores l1.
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
		// The length of product 0 and of product 1 both map to w1; only product 2's length maps to
		// l1. Any other index returns false.
		if (product_index == 0)
		{
			if (w1 == v)
				return false;
			w1 = v;
			par = UnParsing();
			return true;
		}
		else if (product_index == 1)
		{
			if (w1 == v)
				return false;
			w1 = v;
			par = UnParsing();
			return true;
		}
		else if (product_index == 2)
		{
			if (l1 == v)
				return false;
			l1 = v;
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
		// The width of products 0 and 2 maps to w1, while product 1's width maps to l1.
		if (product_index == 0)
		{
			if (w1 == v)
				return false;
			w1 = v;
			par = UnParsing();
			return true;
		}
		else if (product_index == 1)
		{
			if (l1 == v)
				return false;
			l1 = v;
			par = UnParsing();
			return true;
		}
		else if (product_index == 2)
		{
			if (w1 == v)
				return false;
			w1 = v;
			par = UnParsing();
			return true;
		}
		return false;
	}
	#endregion
}
