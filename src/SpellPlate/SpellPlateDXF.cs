/*
 * Exports a plate layout as a DXF drawing. SaveCAD asks the platform for a save path and, once one
 * is chosen, starts a coroutine. That coroutine shows a loading view, builds the drawing, saves
 * its bytes and then shows a success or failure hint. Building creates the layers, inserts a frame
 * block taken from a template file, and scales frame, text and offsets by a zoom derived from the
 * plate size. It then draws outlines and area labels, followed by outline, chamfer, opening-arc
 * and margin dimensions, with every coordinate shifted by one offset. A list of size keys is
 * passed by ref through the dimension steps, so margin dimensions skip spans the outline
 * dimensions already recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace SpellPlate
{
	public class SpellPlateDXF
	{

		/// <summary>
		/// Base text height for length dimensions; it is multiplied by zoom, so a zoom of 2 gives
		/// 400-unit text.
		/// </summary>
		const int front_size_length_lable = 200;
		/// <summary>
		/// Base title text size; area labels use half of it times zoom, so 250 units at zoom 1.
		/// </summary>
		const int front_size_tukuang_title = 500;
		const int magin_out_length_lable = 100;
		const int magin_out_length_lable_add = 100;
		/// <summary>
		/// Base text offset for length dimensions, multiplied by zoom when the dimension is
		/// written.
		/// </summary>
		const int magin_out_length_lable_text = 100;
		const int angle_lable_r = 400;
		const int size_tukuang = 15000;
		/// <summary>
		/// Frame sizes are 297 by 210 scaled by 100, with a 10 by 100 interval, all in drawing
		/// units.
		/// </summary>
		const int BorderWidth = 297 * 100;
		const int BorderHeight = 210 * 100;
		const int BorderInterval = 10 * 100;



		/// <summary>
		/// Returns without doing anything when there is no MonoBehaviour to run the coroutine, or
		/// when the save dialog returns a null or empty path. The chosen path is kept in the static
		/// NativeManager.windowsSavePath before the coroutine starts.
		/// </summary>
		public static void SaveCAD(MonoBehaviour target, SpellPlateMng info)
		{
			if (target == null)
			{
				return;
			}

			Debug.Log("editor || windowsPlayer model");

			ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SaveDXFWindows();
			if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
			{
				return;
			}

			target.StartCoroutine(CreatorCAD(info));
		}

		/// <summary>
		/// The loading view opens first and the 0.2 second wait gives it frames to appear.
		/// ToDXFWriter then runs on this same thread and holds the frame until the drawing is
		/// complete.
		/// </summary>
		private static IEnumerator CreatorCAD(SpellPlateMng info)
		{

			UIMgr.Instance.Open("LoadingView", false, null);

			yield return new WaitForSeconds(0.2f);

			DXFWriter writer = ToDXFWriter(info);

			// The save call receives the drawing bytes, the name of the SDK object with the method
			// to call back, and the extension; its boolean result picks which hint is shown.
			bool isSave = ClientFrame.NativeManager.instance.SaveDataToGallery(writer.GetBinary(), SDKCall.instance.name, "CallBackSaveDataToGallery", ".dxf");

			if (isSave)
			{
				Debug.Log("￥￥￥￥￥出图成功");
				// The hint text is looked up by language id, "9" on success and "131" on failure,
				// and both hints are set up with the value 3.
				UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
				 {
					 obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3);
				 });
			}
			else
			{
				Debug.Log("￥￥￥￥￥出图失败");
				UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
				 {
					 obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("131"), 3);
				 });
			}

			// The loading view is closed in both branches, after the hint has been opened.
			UIMgr.Instance.Close("LoadingView");
		}


		/// <summary>
		/// Builds a writer with a null argument and adds eleven layers with fixed colours, so every
		/// export starts from the same layer table.
		/// </summary>
		static DXFWriter CreateDXFWriter()
		{
			// Every layer used by the drawing calls is created here, so each name must match a
			// EvvoDexLayer value.
			DXFWriter writer = new DXFWriter(null);

			writer.AddLayer(EvvoDex.EvvoDexLayer.图框.ToString(), Color.white);
			writer.AddLayer(EvvoDex.EvvoDexLayer.墙体.ToString(), Color.white);
			writer.AddLayer(EvvoDex.EvvoDexLayer.柜体.ToString(), Color.white);
			writer.AddLayer(EvvoDex.EvvoDexLayer.门板.ToString(), Color.green);
			writer.AddLayer(EvvoDex.EvvoDexLayer.拉手.ToString(), Color.green);
			writer.AddLayer(EvvoDex.EvvoDexLayer.填充墙体.ToString(), Color.white);
			writer.AddLayer(EvvoDex.EvvoDexLayer.遮挡填充.ToString(), Color.black);
			writer.AddLayer(EvvoDex.EvvoDexLayer.尺寸标注.ToString(), Color.magenta);
			writer.AddLayer(EvvoDex.EvvoDexLayer.文字标注.ToString(), Color.yellow);
			writer.AddLayer(EvvoDex.EvvoDexLayer.装饰.ToString(), Color.gray);
			writer.AddLayer(EvvoDex.EvvoDexLayer.灯.ToString(), Color.yellow);
			return writer;
		}

		//获取图纸缩放大小
		//length：图纸长度
		//width：图纸宽度
		public static float GetZoom(float length, float width)
		{
			// The longer side is divided by 15000. For example, 30000 by 12000 gives zoom 2, which
			// doubles frame, text and offsets, while 7500 by 3000 gives 0.5. Sizes of zero give a
			// zoom of 0.
			float zoom = 1f;
			if (length >= width)
			{
				zoom = length / 15000f;
			}
			else
			{
				zoom = width / 15000f;
			}
			return zoom;
		}

		//板材转dxf
		private static DXFWriter ToDXFWriter(SpellPlateMng info)
		{
			DXFWriter writer = CreateDXFWriter();

			int tx = 0;
			int ty = 0;
			string tit = "拼板";

			ToDXFWriter(info, tx, ty, tit, ref writer);

			return writer;
		}


		/// <summary>
		/// The writer is passed by ref so that a null writer is replaced and the caller receives
		/// the new one. If mng or its info is null, the method returns first and the writer is left
		/// as it was, even if null.
		/// </summary>
		public static void ToDXFWriter(SpellPlateMng mng, int startX, int startY, string title, ref DXFWriter writer)
		{
			if (mng == null || mng.info == null)
			{
				return;
			}
			if (writer == null)
			{
				writer = CreateDXFWriter();
			}

			// The template is loaded from disk on every call and is used only as the source of the
			// frame block.
			netDxf.DxfDocument DXFTemplate = netDxf.DxfDocument.Load(CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"));

			// Width is passed as length and height as width, so whichever side is longer sets the
			// zoom.
			float zoom = GetZoom(mng.GetWidth(), mng.GetHeight());

			Vector2 dpos = new Vector2(startX, startY);
			DrawTuKuang(writer, DXFTemplate, dpos, title, zoom);

			// Shifts dpos so that the plate's centre lands at the start point plus (dd, dd) inside
			// the frame. With zoom 2, dd = (1000 + 9500) × 2 = 21000. For a 30000 by 12000 plate,
			// dpos becomes start + (21000 − 15000, 21000 − 6000) = start + (6000, 15000).
			int be_w = 19000;
			float dd = (BorderInterval + be_w / 2f) * zoom;
			{
				dpos += new Vector2(dd, dd) - new Vector2(mng.GetWidth() / 2, mng.GetHeight() / 2);
			}

			// Shared across the dimension steps; outline dimensions add keys first, so margin
			// dimensions that come later skip the same spans.
			List<string> sizes_keys = new List<string>();

			DrawPolygons(writer, mng, dpos, zoom);

			WritPlateOut(writer, mng.info, dpos, zoom, ref sizes_keys);

			WritPlateCham(writer, mng.info, dpos, zoom);

			WritPlateHoleLine(writer, mng.info, dpos, zoom);

			WritPlateHoleMagin(writer, mng.info, dpos, zoom, ref sizes_keys);

			WritPlateHoleSize(writer, mng.info, dpos, zoom, ref sizes_keys);
		}


		#region Common

		/// <summary>
		/// Builds a key for a segment that is horizontal or vertical once both ends are rounded to
		/// whole units. Vertical segments give "y_low_high" and horizontal ones give "x_low_high",
		/// with the smaller value always first, so direction does not matter. The fixed coordinate
		/// is not part of the key, so parallel spans covering the same range share a key. For
		/// example, (10.4, 500) to (10, 100) gives "y_100_500". Diagonal segments give "".
		/// </summary>
		static string SizeToKey(Vector2 p1, Vector2 p2)
		{
			int p1_x = Mathf.RoundToInt(p1.x);
			int p1_y = Mathf.RoundToInt(p1.y);

			int p2_x = Mathf.RoundToInt(p2.x);
			int p2_y = Mathf.RoundToInt(p2.y);

			if (p1_x != p2_x && p1_y != p2_y)
			{
				return "";
			}

			if (p1_x == p2_x)
			{
				string szs_k = "";
				if (p1_y < p2_y)
				{
					szs_k = "y_" + p1_y + "_" + p2_y;
				}
				else
				{
					szs_k = "y_" + p2_y + "_" + p1_y;
				}
				return szs_k;
			}
			else if (p1_y == p2_y)
			{
				string szs_k = "";
				if (p1_x < p2_x)
				{
					szs_k = "x_" + p1_x + "_" + p2_x;
				}
				else
				{
					szs_k = "x_" + p2_x + "_" + p1_x;
				}
				return szs_k;
			}
			else
			{
				return "";
			}
		}
		#endregion






		#region 轮廓图
		/// <summary>
		/// The frame block is looked up by the name "0" and inserted at dpos, scaled uniformly by
		/// zoom. The title is drawn 10000 × zoom to the right of dpos and 250 × zoom above it, with
		/// height 500 × zoom. If the block is missing, only a log line is written and no title is
		/// drawn.
		/// </summary>
		private static void DrawTuKuang(DXFWriter writer, netDxf.DxfDocument DXFTemplate,
			Vector2 dpos, string title, float zoom)
		{
			if (DXFTemplate.Blocks.Contains(((int)0).ToString()))
			{
				writer.InsertBlock(DXFTemplate.Blocks[((int)0).ToString()], dpos, Vector3.one * zoom,
					EvvoDex.EvvoDexLayer.图框.ToString());

				writer.WriteText(title, new Vector2(dpos.x + 10000 * zoom, dpos.y + 250 * zoom), 500 * zoom,
					EvvoDex.EvvoDexLayer.标题.ToString());
			}
			else
			{
				Debug.Log(EvvoDex.EvvoDexBlock.图框.ToString() + ":" + ((int)0).ToString() + ":块，不存在！");
			}
		}


		/// <summary>
		/// Returns a new list of shifted points and leaves the input list unchanged; a null input
		/// gives an empty list.
		/// </summary>
		static List<Vector2> Move(List<Vector2> target, Vector2 dpos)
		{
			List<Vector2> l = new List<Vector2>();
			if (target == null)
			{
				return l;
			}
			for (int i = 0; i < target.Count; i++)
			{
				l.Add(target[i] + dpos);
			}
			return l;
		}

		/// <summary>
		/// Writes the points, shifted by dpos, as one line set on the 柜体 layer with the closed flag
		/// set. A null writer or a null list draws nothing.
		/// </summary>
		public static void WriteLines(DXFWriter writer, List<Vector2> posList, Vector2 dpos, bool isClosed = false, string LayerName = "")
		{
			if (writer == null || posList == null)
			{
				return;
			}
			writer.WriteLines(Move(posList, dpos), true, EvvoDex.EvvoDexLayer.柜体.ToString());
		}

		/// <summary>
		/// Draws each inner list that is not null as its own line set; a null writer is passed down
		/// and stopped there.
		/// </summary>
		public static void WriteLines(DXFWriter writer, List<List<Vector2>> posList, Vector2 dpos, bool isClosed = false, string LayerName = "")
		{
			if (posList == null)
			{
				return;
			}
			for (int i = 0; i < posList.Count; i++)
			{
				if (posList[i] == null)
				{
					continue;
				}
				WriteLines(writer, posList[i], dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());
			}
		}

		/// <summary>
		/// Places the area's name text at GeometryHelper.GetLableCenter of the area's plane points,
		/// shifted by dpos, on the given layer.
		/// </summary>
		public static void WriteAreaInfos(DXFWriter writer, SpellPlateAreaMng area, Vector2 dpos, float zoom, string LayerName = "")
		{
			if (area == null)
			{
				return;
			}

			Vector2 point = GeometryHelper.GetLableCenter(area.plane_vs2, area.plane_ts);
			writer.WriteText(area.GetAreaNameInfo(),
				point + dpos,
				front_size_tukuang_title * zoom / 2, LayerName);
		}

		/// <summary>
		/// Draws the root area first, then each opening area, then each closed area. For every area
		/// it draws the outer loop and the hole loops on 柜体, and the name label on 文字标注. Null areas
		/// are skipped.
		/// </summary>
		static void DrawPolygons(DXFWriter writer, SpellPlateMng mng, Vector2 dpos, float zoom)
		{
			if (writer == null || mng == null)
			{
				return;
			}

			if (mng.root != null)
			{
				WriteLines(writer, mng.root.last_outvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

				WriteLines(writer, mng.root.last_holesvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

				WriteAreaInfos(writer, mng.root, dpos, zoom, EvvoDex.EvvoDexLayer.文字标注.ToString());
			}

			if (mng.ls_open_cut != null)
			{
				for (int i = 0; i < mng.as_open_cut.Count; ++i)
				{
					SpellPlateAreaOpenMng area = mng.as_open_cut[i];
					if (area == null)
					{
						continue;
					}

					WriteLines(writer, area.last_outvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

					WriteLines(writer, area.last_holesvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

					WriteAreaInfos(writer, area, dpos, zoom, EvvoDex.EvvoDexLayer.文字标注.ToString());
				}
			}

			
			if (mng.as_close_cut != null)
			{
				for (int i = 0; i < mng.as_close_cut.Count; ++i)
				{
					SpellPlateAreaCloseMng area = mng.as_close_cut[i];
					if (area == null)
					{
						continue;
					}

					WriteLines(writer, area.last_outvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

					WriteLines(writer, area.last_holesvs, dpos, true, EvvoDex.EvvoDexLayer.柜体.ToString());

					WriteAreaInfos(writer, area, dpos, zoom, EvvoDex.EvvoDexLayer.文字标注.ToString());
				}
			}
		}
		#endregion




		#region 板子图纸
		#region 板件切割
		/// <summary>
		/// Adds the points a chamfer contributes to the outline extent. The two arc kinds add their
		/// jq_prve and jq_next points, while cut and orthogonal chamfers add the corner point and
		/// the points on both sides of it. Any other kind adds nothing.
		/// </summary>
		static void WritPlateCham(ChamferingBase cham, ref List<Vector2> points)
		{
			if (cham == null)
			{
				return;
			}
			if (cham is ChamferingArc)
			{
				ChamferingArc _cham = cham as ChamferingArc;
				if (_cham == null)
				{
					return;
				}
				points.Add(_cham.jq_prve);
				points.Add(_cham.jq_next);
				return;
			}
			if (cham is ChamferingArcUn)
			{
				ChamferingArcUn _cham = cham as ChamferingArcUn;
				if (_cham == null)
				{
					return;
				}
				points.Add(_cham.jq_prve);
				points.Add(_cham.jq_next);
				return;
			}
			if (cham is ChamferingCut)
			{
				ChamferingCut _cham = cham as ChamferingCut;
				if (_cham == null)
				{
					return;
				}
				points.Add(cham.point);
				points.Add(_cham.point_p);
				points.Add(_cham.point_n);
				return;
			}
			if (cham is ChamferingOrthogonal)
			{
				ChamferingOrthogonal _cham = cham as ChamferingOrthogonal;
				if (_cham == null)
				{
					return;
				}
				points.Add(cham.point);
				points.Add(_cham.point_p);
				points.Add(_cham.point_n);
			}
		}
		/// <summary>
		/// Collects the template outline, the chamfer points, and the four corners of each opening
		/// and closed area's template box. It splits these points about the centre of their
		/// bounding box into left, right, bottom and top sets, then dimensions each side. A point
		/// exactly on the centre line goes to the left or bottom set, and every point lands in one
		/// horizontal set and one vertical set.
		/// </summary>
		static void WritPlateOut(DXFWriter writer, SpellPlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (writer == null || info == null || info.data == null)
			{
				return;
			}
			List<Vector2> vs = new List<Vector2>();
			vs.AddRange(info.template_list2);
			for (int i = 0; i < info.chams_cut.Count; ++i)
			{
				SpellPlatePointCutInfo cham = info.chams_cut[i];
				if (cham == null || cham.cham == null)
				{
					continue;
				}

				WritPlateCham(cham.cham, ref vs);
			}
			for (int i = 0; i < info.as_open_cut.Count; ++i)
			{
				SpellPlateAreaOpenInfo area = info.as_open_cut[i];
				if (area == null)
				{
					continue;
				}
				vs.Add(new Vector2(area.template_minx, area.template_miny));
				vs.Add(new Vector2(area.template_minx, area.template_maxy));
				vs.Add(new Vector2(area.template_maxx, area.template_maxy));
				vs.Add(new Vector2(area.template_maxx, area.template_miny));
			}
			for (int i = 0; i < info.as_close_cut.Count; ++i)
			{
				var area = info.as_close_cut[i];
				if (area == null)
				{
					continue;
				}
				vs.Add(new Vector2(area.template_minx, area.template_miny));
				vs.Add(new Vector2(area.template_minx, area.template_maxy));
				vs.Add(new Vector2(area.template_maxx, area.template_maxy));
				vs.Add(new Vector2(area.template_maxx, area.template_miny));
			}

			float min_x = GeometryHelper.GetMinX(vs);
			float max_x = GeometryHelper.GetMaxX(vs);
			float min_y = GeometryHelper.GetMinY(vs);
			float max_y = GeometryHelper.GetMaxY(vs);
			Vector2 mid = new Vector2((min_x + max_x) * 0.5f, (min_y + max_y) * 0.5f);

			List<Vector2> ls_l = new List<Vector2>();
			List<Vector2> ls_r = new List<Vector2>();
			List<Vector2> ls_t = new List<Vector2>();
			List<Vector2> ls_b = new List<Vector2>();
			for (int i = 0; i < vs.Count; ++i)
			{
				Vector2 v = vs[i];
				if (v.x <= mid.x)
				{
					ls_l.Add(v);
				}
			}
			for (int i = 0; i < vs.Count; ++i)
			{
				Vector2 v = vs[i];
				if (v.x > mid.x)
				{
					ls_r.Add(v);
				}
			}
			for (int i = 0; i < vs.Count; ++i)
			{
				Vector2 v = vs[i];
				if (v.y <= mid.y)
				{
					ls_b.Add(v);
				}
			}
			for (int i = 0; i < vs.Count; ++i)
			{
				Vector2 v = vs[i];
				if (v.y > mid.y)
				{
					ls_t.Add(v);
				}
			}
			// Left is ordered by rising y, right by falling y, top by rising x and bottom by
			// falling x. This gives each side a consistent direction of travel, so the same
			// 90-degree rotation in DrawPlateOutLineDimension moves all four sides' dimensions to
			// the same relative side.
			ls_l = ls_l.OrderBy(v => v.y).ToList();
			ls_r = ls_r.OrderBy(v => v.y).ToList();
			ls_t = ls_t.OrderBy(v => v.x).ToList();
			ls_b = ls_b.OrderBy(v => v.x).ToList();
			ls_r.Reverse();
			ls_b.Reverse();

			// Projects every point onto its side of the bounding box, which makes every piece
			// axis-aligned so that SizeToKey returns a key. For example, left points (0,0),
			// (50,300) and (0,600) with min_x 0 become (0,0), (0,300) and (0,600).
			for (int i = 0; i < ls_l.Count; ++i)
			{
				Vector2 v = ls_l[i];
				v.x = min_x;
				ls_l[i] = v;
			}
			for (int i = 0; i < ls_r.Count; ++i)
			{
				Vector2 v = ls_r[i];
				v.x = max_x;
				ls_r[i] = v;
			}
			for (int i = 0; i < ls_t.Count; ++i)
			{
				Vector2 v = ls_t[i];
				v.y = max_y;
				ls_t[i] = v;
			}
			for (int i = 0; i < ls_b.Count; ++i)
			{
				Vector2 v = ls_b[i];
				v.y = min_y;
				ls_b[i] = v;
			}

			DrawPlateOutLineDimension(writer, ls_l, dpos, zoom, ref sizes_keys);
			DrawPlateOutLineDimension(writer, ls_r, dpos, zoom, ref sizes_keys);
			DrawPlateOutLineDimension(writer, ls_t, dpos, zoom, ref sizes_keys);
			DrawPlateOutLineDimension(writer, ls_b, dpos, zoom, ref sizes_keys);
		}
		/// <summary>
		/// With fewer than two points nothing is drawn, and with exactly two a single dimension is
		/// drawn offset by 100. With more points, each consecutive pair is dimensioned at offset
		/// 100 and the overall span follows. When more than one piece was written, the overall span
		/// moves to offset 200 so it sits beyond the chain. In the left-side example, the two 300
		/// pieces succeed, so the 600 total is drawn at 200.
		/// </summary>
		static void DrawPlateOutLineDimension(DXFWriter writer, List<Vector2> arr,
					Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (arr.Count >= 2)
			{
				Vector2 start = arr[0];
				Vector2 end = arr[arr.Count - 1];

				Vector2 dir = GeometryHelper.Rotate(end - start, 90);
				float v0 = Vector2.Distance(start, end);

				int r = 100;
				int success_num = 0;
				if (arr.Count == 2)
				{
					AddPlateOutLineDimension(writer, start + dir.normalized * r, end + dir.normalized * r, 
						dpos, zoom, ref sizes_keys);
				}
				else
				{
					for (int i = 0; i < arr.Count - 1; ++i)
					{
						Vector2 p0 = arr[i];
						Vector2 p1 = arr[i + 1];
						if (AddPlateOutLineDimension(writer, p0 + dir.normalized * r, p1 + dir.normalized * r, dpos, zoom, ref sizes_keys))
						{
							success_num++;
						}
					}
					if (success_num > 1)
					{
						r += 100;
					}
					AddPlateOutLineDimension(writer, start + dir.normalized * r, end + dir.normalized * r, dpos, zoom, ref sizes_keys);
				}
			}
		}
		/// <summary>
		/// Lengths that round below 5 are rejected, which drops the zero-length pieces left by
		/// snapping. The key is built from the offset points, but the offset only changes the
		/// coordinate the key leaves out. The key is recorded once, while the dimension is written
		/// for every length that passes the check.
		/// </summary>
		static bool AddPlateOutLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
		Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (writer == null)
			{
				return false;
			}
			if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5)
			{
				return false;
			}

			string szs_k = SizeToKey(p1, p2);
			if (szs_k != "" && !sizes_keys.Contains(szs_k))
			{
				sizes_keys.Add(szs_k);
			}

			writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom,
				EvvoDex.EvvoDexLayer.尺寸标注.ToString());

			return true;
		}
		#endregion

		#region 板件切割倒角
		/// <summary>
		/// Radial dimension from p1 to p2, skipped when the distance rounds below 5, with fixed
		/// base offset 100 and text size 200, both multiplied by zoom.
		/// </summary>
		static bool AddPlateChamRadialDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
			Vector2 dpos, float zoom)
		{
			if (writer == null)
			{
				return false;
			}
			int v = Mathf.RoundToInt(Vector2.Distance(p1, p2));
			if (v < 5)
			{
				return false;
			}

			writer.WriteRadialDimension(p1 + dpos, p2 + dpos, 0, 100 * zoom, 200 * zoom,
				EvvoDex.EvvoDexLayer.尺寸标注.ToString());
			return true;
		}
		/// <summary>
		/// Linear version of the chamfer dimension; unlike the outline and margin helpers, it
		/// records no size key.
		/// </summary>
		static bool AddPlateChamLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
			Vector2 dpos, float zoom)
		{
			if (writer == null)
			{
				return false;
			}
			int v = Mathf.RoundToInt(Vector2.Distance(p1, p2));
			if (v < 5)
			{
				return false;
			}
			writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, 100 * zoom, 200 * zoom,
					EvvoDex.EvvoDexLayer.尺寸标注.ToString());
			return true;
		}

		/// <summary>
		/// Dimensions every chamfer entry that is not null and has a chamfer set.
		/// </summary>
		static void WritPlateCham(DXFWriter writer, SpellPlateInfo info, Vector2 dpos, float zoom)
		{
			if (writer == null || info == null)
			{
				return;
			}
			for (int i = 0; i < info.chams_cut.Count; ++i)
			{
				if (info.chams_cut[i] == null || info.chams_cut[i].cham == null)
				{
					continue;
				}

				WritPlateCham(writer, info.chams_cut[i].cham, dpos, zoom);
			}
		}
		/// <summary>
		/// Arc chamfers get one radial dimension from center to arc_center. Cut and orthogonal
		/// chamfers get two linear dimensions, from the corner point to each side point.
		/// </summary>
		static void WritPlateCham(DXFWriter writer, ChamferingBase cham, Vector2 dpos, float zoom, bool b_zl = false)
		{
			if (writer == null || cham == null)
			{
				return;
			}
			if (cham is ChamferingArc)
			{
				ChamferingArc _cham = cham as ChamferingArc;
				if (_cham == null)
				{
					return;
				}
				AddPlateChamRadialDimension(writer, _cham.center, _cham.arc_center, dpos, zoom);
				return;
			}
			if (cham is ChamferingArcUn)
			{
				ChamferingArcUn _cham = cham as ChamferingArcUn;
				if (_cham == null)
				{
					return;
				}
				AddPlateChamRadialDimension(writer, _cham.center, _cham.arc_center, dpos, zoom);
				return;
			}
			if (cham is ChamferingCut)
			{
				ChamferingCut _cham = cham as ChamferingCut;
				if (_cham == null)
				{
					return;
				}
				AddPlateChamLineDimension(writer, cham.point, _cham.point_p, dpos, zoom);
				AddPlateChamLineDimension(writer, cham.point, _cham.point_n, dpos, zoom);
				return;
			}
			if (cham is ChamferingOrthogonal)
			{
				ChamferingOrthogonal _cham = cham as ChamferingOrthogonal;
				if (_cham == null)
				{
					return;
				}
				AddPlateChamLineDimension(writer, cham.point, _cham.point_p, dpos, zoom);
				AddPlateChamLineDimension(writer, cham.point, _cham.point_n, dpos, zoom);
			}
		}
		#endregion

		#region 板件孔 
		/// <summary>
		/// Key for an opening line made of its type number, its chord length rounded to whole
		/// units, and, for arcs, "_" plus r. For example, type 1 with length 299.6 and r 150 gives
		/// "1_300_150", so openings of the same shape are dimensioned once.
		/// </summary>
		static string LineToKey(LineOpen l)
		{
			if (l == null)
			{
				return "";
			}
			int t = (int)l.type;
			int w = Mathf.RoundToInt(Vector2.Distance(l.start, l.end));
			string str = t + "_" + w;
			if (l is LineOpenArc)
			{
				LineOpenArc _l = l as LineOpenArc;
				if (_l != null)
				{
					str += "_" + _l.r;
				}
			}
			return str;
		}
		static bool AddPlateChamArcDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
			Vector2 dpos, float zoom)
		{
			if (writer == null)
			{
				return false;
			}
			int v = Mathf.RoundToInt(Vector2.Distance(p1, p2));
			if (v < 5)
			{
				return false;
			}

			writer.WriteRadialDimension(p1 + dpos, p2 + dpos, 0, 100 * zoom, 200 * zoom,
				EvvoDex.EvvoDexLayer.尺寸标注.ToString());
			return true;
		}
		/// <summary>
		/// Walks the opening lines and dimensions each distinct shape once. Only arc openings get a
		/// dimension, from co to node, but lines of other kinds still take a key.
		/// </summary>
		static void WritPlateHoleLine(DXFWriter writer, SpellPlateInfo info, Vector2 dpos, float zoom)
		{
			if (writer == null || info == null)
			{
				return;
			}

			List<string> cham_strs = new List<string>();
			for (int i = 0; i < info.ls_open_cut.Count; ++i)
			{
				if (info.ls_open_cut[i] == null || info.ls_open_cut[i].template_line == null)
				{
					continue;
				}

				LineOpen l = info.ls_open_cut[i].template_line;
				if (l == null)
				{
					continue;
				}

				string temp1 = LineToKey(l);
				if (cham_strs.Contains(temp1))
				{
					continue;
				}

				cham_strs.Add(temp1);

				if (l is LineOpenArc)
				{
					LineOpenArc _l = l as LineOpenArc;
					if (_l == null)
					{
						continue;
					}
					AddPlateChamArcDimension(writer, _l.co, _l.node, dpos, zoom);
				}
			}
			cham_strs.Clear();
		}
		/// <summary>
		/// Same pattern as the outline helper: reject lengths that round below 5, record the key,
		/// then write the dimension with the shared length-label offset and text size.
		/// </summary>
		static bool AddPlateMaginLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
			Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (writer == null)
			{
				return false;
			}
			if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5)
			{
				return false;
			}

			string szs_k = SizeToKey(p1, p2);
			if (szs_k != "" && !sizes_keys.Contains(szs_k))
			{
				sizes_keys.Add(szs_k);
			}

			writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom,
				EvvoDex.EvvoDexLayer.尺寸标注.ToString());

			return true;
		}
		/// <summary>
		/// For each two-point segment in lines, casts a 20000-unit ray from its midpoint at 90 ×
		/// dir_d degrees. The nearest hit among the other segments and the template box edges
		/// becomes a candidate margin. Only axis-aligned candidates are kept, keyed like SizeToKey,
		/// and keys already in sizes_keys are skipped.
		/// </summary>
		static void WritPlateHoleMagin(DXFWriter writer, SpellPlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (writer == null || info == null)
			{
				return;
			}

			List<List<Vector2>> lines = new List<List<Vector2>>();

			List<List<Vector2>> out_line = new List<List<Vector2>>();
			// The template box as four edges in order, min corner → top-left → max corner →
			// bottom-right → back to min corner.
			Vector2 t_s = new Vector2(info.template_minx, info.template_miny);
			Vector2 t_t = new Vector2(info.template_minx, info.template_maxy);
			Vector2 t_e = new Vector2(info.template_maxx, info.template_maxy);
			Vector2 t_c = new Vector2(info.template_maxx, info.template_miny);
			out_line.Add(new List<Vector2>() { t_s, t_t });
			out_line.Add(new List<Vector2>() { t_t, t_e });
			out_line.Add(new List<Vector2>() { t_e, t_c });
			out_line.Add(new List<Vector2>() { t_c, t_s });

			// Maps each margin key to a three-slot list holding the rounded fixed coordinate, the
			// midpoint and the hit point; each slot is cast back to its type when read.
			Dictionary<string, List<object>> key_vs = new Dictionary<string, List<object>>();
			Action<int, List<string>> func_gat_magin =
				(int dir_d, List<string> sizes_keys_) =>
				{
					for (int i = 0; i < lines.Count; ++i)
					{
						if (lines[i] == null || lines[i].Count != 2)
						{
							continue;
						}

						Vector2 l_start = lines[i][0];
						Vector2 l_end = lines[i][1];
						Vector2 note = (l_start + l_end) / 2;

						Vector2 dir = GeometryHelper.Rotate(l_end - l_start, 90 * dir_d);

						Vector2? hit_p = null;
						float hit_v = float.MaxValue;
						for (int e = 0; e < lines.Count; ++e)
						{
							if (i == e)
							{
								continue;
							}
							if (lines[e] == null || lines[e].Count != 2)
							{
								continue;
							}
							Vector2 C = lines[e][0];
							Vector2 D = lines[e][1];
							Vector2 point = Vector2.zero;
							// A hit is accepted within a 0.01 tolerance, and the nearest one over
							// all segments wins through hit_v.
							if (GeometryHelper.CheckSegmentIntersect(note, note + dir.normalized * 20000, C, D, ref point, 0.01f))
							{
								float v0 = Vector2.Distance(note, point);
								if (v0 < hit_v)
								{
									hit_v = v0;
									hit_p = point;
								}
							}
						}
						for (int e = 0; e < out_line.Count; ++e)
						{
							if (out_line[e] == null || out_line[e].Count != 2)
							{
								continue;
							}
							Vector2 C = out_line[e][0];
							Vector2 D = out_line[e][1];
							Vector2 point = Vector2.zero;
							if (GeometryHelper.CheckSegmentIntersect(note, note + dir.normalized * 20000, C, D, ref point, 0.01f))
							{
								float v0 = Vector2.Distance(note, point);
								if (v0 < hit_v)
								{
									hit_v = v0;
									hit_p = point;
								}
							}
						}

						if (hit_p == null)
						{
							continue;
						}

						int x1 = Mathf.RoundToInt(note.x);
						int y1 = Mathf.RoundToInt(note.y);

						int x2 = Mathf.RoundToInt((hit_p as Vector2?).Value.x);
						int y2 = Mathf.RoundToInt((hit_p as Vector2?).Value.y);

						// A midpoint and hit that differ in both rounded x and y give a diagonal
						// margin, which is skipped.
						if (x1 != x2 && y1 != y2)
						{
							continue;
						}
						if (x1 == x2)
						{
							string szs_k = "";
							if (y1 < y2)
							{
								szs_k = "y_" + y1 + "_" + y2;
							}
							else
							{
								szs_k = "y_" + y2 + "_" + y1;
							}
							if (sizes_keys_.Contains(szs_k))
							{
								continue;
							}

							// On a repeated key, a smaller coordinate replaces slot 0 only; slots
							// 1 and 2 keep the points stored when the key was first added.
							if (key_vs.ContainsKey(szs_k))
							{
								List<object> l_p = key_vs[szs_k];
								if (l_p == null || l_p.Count != 3)
								{
									continue;
								}
								if (x1 >= (int)l_p[0])
								{
									continue;
								}
								key_vs[szs_k][0] = x1;
							}
							else
							{
								key_vs.Add(szs_k, new List<object> { x1, note, hit_p });
							}
						}
						else if (y1 == y2)
						{
							string szs_k = "";
							if (x1 < x2)
							{
								szs_k = "x_" + x1 + "_" + x2;
							}
							else
							{
								szs_k = "x_" + x2 + "_" + x1;
							}
							if (sizes_keys_.Contains(szs_k))
							{
								continue;
							}

							if (key_vs.ContainsKey(szs_k))
							{
								List<object> l_p = key_vs[szs_k];
								if (l_p == null || l_p.Count != 3)
								{
									continue;
								}
								if (y1 >= (int)l_p[0])
								{
									continue;
								}
								key_vs[szs_k][0] = y1;
							}
							else
							{
								key_vs.Add(szs_k, new List<object> { y1, note, hit_p });
							}
						}
					}
				};
			// Runs once with dir_d 1 against the keys already recorded by the outline dimensions.
			func_gat_magin(1, sizes_keys);

			foreach (var item in key_vs)
			{
				List<object> lists = item.Value;
				if (lists == null || lists.Count != 3)
				{
					continue;
				}

				// Each stored margin is written from its midpoint to its hit point, and its key is
				// added to the shared list.
				AddPlateMaginLineDimension(writer, (Vector2)lists[1], (Vector2)lists[2],
					dpos, zoom, ref sizes_keys);
			}
		}
		/// <summary>
		/// Linear dimension helper with literal base offset 100 and text size 200, both multiplied
		/// by zoom. It records the segment's key like the other length helpers.
		/// </summary>
		static bool AddPlateHoleSizeLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2,
			Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{
			if (writer == null)
			{
				return false;
			}
			if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5)
			{
				return false;
			}

			string szs_k = SizeToKey(p1, p2);
			if (szs_k != "" && !sizes_keys.Contains(szs_k))
			{
				sizes_keys.Add(szs_k);
			}

			writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, 100.0f * zoom, 200 * zoom,
				EvvoDex.EvvoDexLayer.尺寸标注.ToString());

			return true;
		}
		static void WritPlateHoleSize(DXFWriter writer, SpellPlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
		{

		}
		#endregion
		#endregion
	}
}
