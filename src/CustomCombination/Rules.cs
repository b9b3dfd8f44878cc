/*
 * Turns a list of offset items into cut areas, cut lines, edge strips (round) and corner lines on
 * a plane. Each public entry point first clears or trims what the target already holds. It then
 * passes every non-null item to the per-item Apply, which offsets the polygon by item.offset
 * through ClipperHelper.Offset and makes one CPlaneCustomCutArea for each resulting loop. Each
 * edge of a loop becomes a CPlaneCustomCutLine in plane.ls, and the area refers to it only by id.
 * The call chain runs CreateSCustomAre → CreateSCutLine → CreateSRoundData → CreateSHornyLine, and
 * CreateCMeshBusiness picks the material at each level from belong_type and the tid byte.
 */
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using UnityEngine;

namespace CustomCombination {
	public class Rules {

		/// <summary>
		/// Values of tid_cfg_t that CreateCMeshBusiness maps to a specific material when
		/// belong_type is ground; any other value keeps that branch's default.
		/// </summary>
		public enum GroundTextureType : int {
			e_color_dark_1 = 1,
			e_color_bright_1 = 2,
		}

		/// <summary>
		/// Values of tid_cfg_t that CreateCMeshBusiness maps when belong_type is ceiling; any other
		/// value keeps that branch's default.
		/// </summary>
		public enum CeilingTextureType : int {
			e_color_dark_1 = 1,
			e_color_bright_1 = 2,
		}


		/// <summary>
		/// Compared against mat_cfg_t in CreateCMeshBusiness to choose the material parameter
		/// string.
		/// </summary>
		public enum MaterailType {
			陶瓷_亚光 = 1
		}

		/// <summary>
		/// Input to Apply and ApplyAdd. belong_type is cast to CustomCombinationBelongType, and
		/// offsetitem must be set, because every entry point reads offsetitem.Count without a null
		/// check.
		/// </summary>
		public class CustomCombinationDataOffset: CustomCombinationBase {
			public List<CustomOffsetItem> offsetitem;

			public CustomCombinationDataOffset() { }

			public CustomCombinationDataOffset(List<CustomOffsetItem> offsetitem,byte belong_type) {
				this.belong_type = belong_type;
				this.offsetitem = offsetitem;
			}
		}

		/// <summary>
		/// Describes one layer. The polygon is offset by offset, aotu ends up in the area's offset
		/// field, type ends up in the area's type field, and round plus hornys are copied onto
		/// every edge line of that layer.
		/// </summary>
		public class CustomOffsetItem {
			public int offset;			// 偏移量
			public int aotu;			// 是否是自动(模型平面控制,只有toplayer没有)
			public int type;			// 偏移类型,这是一层呢, 还是两层(边条),只有一层的时候 round 为 null
			public byte tid_cfg_t;		// 类型
			public byte mat_cfg_t;      // 材质
			public CustomRoundInfoItem round;	// 边条
			public List<CustomHornyInfoItem> hornys;	// 角线(可能会有的阴角线和阳角线)

			public CustomOffsetItem() { }

			public CustomOffsetItem(int offset, int aotu, int type, byte tid_cfg_t, byte mat_cfg_t, CustomRoundInfoItem round, List<CustomHornyInfoItem> hornys) {
				this.offset = offset;
				this.aotu = aotu;
				this.type = type;
				this.tid_cfg_t = tid_cfg_t;
				this.mat_cfg_t = mat_cfg_t;
				this.round = round;
				this.hornys = hornys;
			}
		}

		/// <summary>
		/// Source for the CRoundData built on each edge line: round_type and par_string are copied,
		/// and tid/mat pick the material of the round's own plane.
		/// </summary>
		public class CustomRoundInfoItem {
			public byte round_type;         // 类型1
			public string par_string = "";	// 参数2
			public byte tid_cfg_t;       // 类型
			public byte mat_cfg_t;      // 材质

			public CustomRoundInfoItem() { }

			public CustomRoundInfoItem(byte round_type, string par_string, byte tid_cfg_t, byte mat_cfg_t) {
				this.round_type = round_type;
				this.par_string = par_string;
				this.tid_cfg_t = tid_cfg_t;
				this.mat_cfg_t = mat_cfg_t;
			}
		}

		/// <summary>
		/// Becomes one CHornyLine on a round. DAL.Plane finds these by pos; its YinJiao helpers use
		/// pos 0 and its YangJiao helpers use pos 1.
		/// </summary>
		public class CustomHornyInfoItem {
			public byte pos;				// 位置
			public long type;				// 类型
			public string par_string = "";	// 参数2
			public byte tid_cfg_t;      // 类型
			public byte mat_cfg_t;      // 材质

			public CustomHornyInfoItem() { }

			public CustomHornyInfoItem(byte pos, long type, string par_string, byte tid_cfg_t, byte mat_cfg_t) {
				this.pos = pos;
				this.type = type;
				this.par_string = par_string;
				this.tid_cfg_t = tid_cfg_t;
				this.mat_cfg_t = mat_cfg_t;
			}
		}

		// 应用到  NewPlaneMeshKit
		public static bool ApplyAdd(NewPlaneMeshKit plane, CustomCombinationDataOffset data, List<Vector2> pol) {
			// pol is not checked here. A null or short pol still reaches DeleteAreaByPolygon, and
			// only the per-item Apply then skips it.
			if (plane == null || data == null) {
				return false;
			}

			CPlane p = plane.GetDataRef<CPlane>();

			if (p == null) {
				return false;
			}

			// Runs before any item is added, so the deletion cannot touch the areas created below.
			plane.DeleteAreaByPolygon(pol);

			// Items run in list order and null entries are skipped. Each item adds its own areas
			// and lines to p, and nothing is merged between items.
			for (int i = 0; i < data.offsetitem.Count; i++) {
				CustomOffsetItem item = data.offsetitem[i];

				if (item != null) {
					Apply(p, item, pol, (CustomCombinationBelongType) data.belong_type);
				}
			}

			return true;
		}

		// 应用到  PlaneInfo
		public static bool ApplyAdd(PlaneInfo plane, CustomCombinationDataOffset data, List<Vector2> pol) {
			// Unlike the kit overload, this one checks pol up front, so a bad polygon returns
			// false before anything is deleted.
			if (plane == null || plane.data == null || data == null || pol == null || pol.Count < 3) {
				return false;
			}

			// 先删除切割线, 因为 切割线的重叠删除比较麻烦, 所以删除掉, 让系统生成新的
			if (plane.zdys_cut_info != null) {
				// A cut info is deleted when its template outline overlaps pol (even-odd fill) by
				// an area greater than 10. An overlap of 5 keeps it, and an overlap of 12 deletes
				// it, so outlines that only touch pol survive.
				for (int i = 0; i < plane.zdys_cut_info.Count; i++) {
					if (plane.zdys_cut_info[i] != null && plane.zdys_cut_info[i].data != null) {
						double area_tem = GeometryHelper.GetArea(ClipperHelper.Intersection(pol, plane.zdys_cut_info[i].template_outs, 1f, ClipperLib.PolyFillType.pftEvenOdd));

						if (area_tem > 10) {
							plane.zdys_cut_info[i].Delete();
						}
					}
				}
			}

			// Called after the cut-info pass and before the closed-face pass.
			plane.DeleteNotUseCutLine();

			// 再删除多余的 闭合面
			if (plane.zdys_close_info != null) {
				// Closed faces use the same overlap test as the cut infos: an intersection area
				// above 10 deletes the face.
				for (int i = 0; i < plane.zdys_close_info.Count; i++) {
					if (plane.zdys_close_info[i] != null && plane.zdys_close_info[i].data != null) {
						double area_tem = GeometryHelper.GetArea(ClipperHelper.Intersection(pol, plane.zdys_close_info[i].template_outs, 1f, ClipperLib.PolyFillType.pftEvenOdd));

						if (area_tem > 10) {
							plane.zdys_close_info[i].Delete();
						}
					}
				}
			}

			// New areas and lines are written into plane.data, the CPlane held by the PlaneInfo.
			for (int i = 0; i < data.offsetitem.Count; i++) {
				CustomOffsetItem item = data.offsetitem[i];

				if (item != null) {
					Apply(plane.data, item, pol, (CustomCombinationBelongType) data.belong_type);
				}
			}

			return true;
		}

		/// <summary>
		/// Replaces the plane's whole content: Clear runs only after validation, so a false return
		/// leaves the plane untouched.
		/// </summary>
		public static bool Apply(CPlane plane, CustomCombinationDataOffset data, List<Vector2> pol) {
			if (plane == null || data == null || pol == null || pol.Count < 3) {
				return false;
			}

			plane.Clear();

			for (int i = 0; i < data.offsetitem.Count; i++) {
				CustomOffsetItem item = data.offsetitem[i];

				if (item != null) {
					Apply(plane, item, pol, (CustomCombinationBelongType) data.belong_type);
				}
			}

			return true;
		}

		/// <summary>
		/// Every item offsets the original pol, not the previous item's result. For example, items
		/// with offsets 0 and 50 each measure from the same outline. Offset can return several
		/// loops or none, and each loop becomes its own area.
		/// </summary>
		static void Apply(CPlane plane, CustomOffsetItem item, List<Vector2> pol, CustomCombinationBelongType belong_type) {
			if (plane == null || item == null || pol == null || pol.Count < 3) {
				return;
			}

			int os = item.offset;

			List<List<Vector2>> ls_pol = new List<List<Vector2>>() {pol};

			List<List<Vector2>> os_polllop = ClipperHelper.Offset(ls_pol, os, 1f);

			for (int i = 0; i < os_polllop.Count; i++) {
				CreateSCustomAre(plane, item, os_polllop[i], belong_type);
			}
		}

		/// <summary>
		/// Returns null and adds nothing when plane or item is null. Otherwise it builds one area
		/// and one new cut line for every edge of vs.
		/// </summary>
		static CPlaneCustomCutArea CreateSCustomAre(CPlane plane, CustomOffsetItem item, List<Vector2> vs, CustomCombinationBelongType belong_type) {
			if (plane == null) {
				return null;
			}

			if (item == null) {
				return null;
			}

			// The fields cross over here: aotu is stored as area.offset, and item.type as
			// area.type.
			int a = item.aotu;
			int b = item.type;
			byte c = item.tid_cfg_t;
			byte d = item.mat_cfg_t;
			CustomRoundInfoItem e = item.round;
			List<CustomHornyInfoItem> f = item.hornys;

			CPlaneCustomCutArea area = new CPlaneCustomCutArea();

			// The area is added to plane.customs before its material and lines are filled in.
			plane.customs.Add(area);

			area.mb = CreateCMeshBusiness(c, d, belong_type);
			area.type = b;
			area.offset = a;
			area.lines = new List<CCustomLine>();

			// The modulo closes the loop. For a 4-point vs, i = 3 gives the edge vs[3]→vs[0], so 4
			// lines are made. An edge shared with another area still gets its own line.
			for (int i = 0; i < vs.Count; i++) {
				Vector2 p1 = vs[i];
				Vector2 p2 = vs[(i + 1) % vs.Count];

				CPlaneCustomCutLine bian = CreateSCutLine(plane, p1, p2, e, f, belong_type);

				CCustomLine l = new CCustomLine();
				// The area holds only the line's id. DAL.Plane.CheckCutLine matches on this id to
				// decide which lines in plane.ls to keep.
				l.line_id = bian.cut_line_id;
				area.lines.Add(l);
			}

			return area;
		}

		static CPlaneCustomCutLine CreateSCutLine(CPlane plane, Vector2 p1, Vector2 p2, CustomRoundInfoItem round, List<CustomHornyInfoItem> hornys, CustomCombinationBelongType belong_type) {
			if (plane == null) {
				return null;
			}

			// A single-layer item has no round: its line is made without one.
			CPlaneCustomCutLine l = new CPlaneCustomCutLine();

			// The line joins plane.ls before its id and geometry are set.
			plane.ls.Add(l);

			l.cut_line_id = DAL.ID.CreateCutLineID(plane);
			l.line = CreateSLine(EnumLineType.straight, p1, p2, "");
			// CreateSRoundData also sets l.round itself. This assignment stores the same object,
			// or null when the item has no round.
			l.round = CreateSRoundData(l, round, hornys, belong_type);

			return l;
		}

		/// <summary>
		/// When round is non-null, hornys must be non-null, because it is iterated without a check.
		/// Null entries inside hornys are skipped by CreateSHornyLine.
		/// </summary>
		static CRoundData CreateSRoundData(CPlaneCustomCutLine l, CustomRoundInfoItem round, List<CustomHornyInfoItem> hornys, CustomCombinationBelongType belong_type) {
			if (l == null) {
				return null;
			}

			if (round == null) {
				return null;
			}

			CRoundData r = new CRoundData();

			// Attached to the line before it is filled, so l.round and r are the same object
			// throughout.
			l.round = r;
			l.round.type = round.round_type;
			l.round.par_string = round.par_string;

			// The round gets its own CPlane, which here carries only the material for the edge
			// strip.
			l.round.plane = new CPlane();
			l.round.plane.mb = CreateCMeshBusiness(round.tid_cfg_t, round.mat_cfg_t, belong_type);

			l.round.hornys = new List<CHornyLine>();

			for (int i = 0; i < hornys.Count; i++) {
				CreateSHornyLine(r, hornys[i], belong_type);
			}

			return r;
		}

		/// <summary>
		/// Appends the new corner line to round.hornys. This requires round.hornys to exist, which
		/// CreateSRoundData sets up first.
		/// </summary>
		static CHornyLine CreateSHornyLine(CRoundData round, CustomHornyInfoItem horny, CustomCombinationBelongType belong_type) {
			if (round == null) {
				return null;
			}

			if (horny == null) {
				return null;
			}

			CHornyLine l = new CHornyLine();

			round.hornys.Add(l);

			l.mb = CreateCMeshBusiness(horny.tid_cfg_t, horny.mat_cfg_t, belong_type);
			l.pos = horny.pos;
			l.type = horny.type;
			l.par_string = horny.par_string;

			return l;
		}

		/// <summary>
		/// Wraps two Vector2 points as DPoint2 in an open line. The shown callers always pass
		/// straight with an empty parameter string.
		/// </summary>
		static DOpenLine CreateSLine(EnumLineType type, Vector2 p1, Vector2 p2, string par_string) {
			return (new DOpenLine() {
				type = (int) type,
				start = new DPoint2(p1),
				end = new DPoint2(p2),
				par_string = par_string
			});
		}

		/// <summary>
		/// Material is chosen by belong_type. Wall ignores tid. For ground, tid 1 gives 707, tid 2
		/// gives 5158, and any other tid gives 2237. For ceiling, tid 1 gives 707, and anything
		/// else gives 5158. A belong_type outside these three cases returns null.
		/// </summary>
		static CMeshBusiness CreateCMeshBusiness(byte tid_cfg_t, byte mat_cfg_t, CustomCombinationBelongType belong_type) {
			CMeshBusiness cmb = null;
			string par = "陶瓷_亚光";

			if (mat_cfg_t == (byte) MaterailType.陶瓷_亚光) {
				par = "陶瓷_亚光";
			}

			switch (belong_type) {
				case CustomCombinationBelongType.wall:
					cmb = DAL.Create.CreateCMeshBusiness(5158L, par, 0);
					break;
				case CustomCombinationBelongType.ground:
					long f_mat = 2237L;

					switch ((GroundTextureType) tid_cfg_t) {
						case GroundTextureType.e_color_dark_1:
							f_mat = 707L;
							break;
						case GroundTextureType.e_color_bright_1:
							f_mat = 5158L;
							break;
					}

					cmb = DAL.Create.CreateCMeshBusiness(f_mat, par, 0);

					break;
				case CustomCombinationBelongType.ceiling:
					long t_mat = 5158L;

					switch ((CeilingTextureType) tid_cfg_t) {
						case CeilingTextureType.e_color_dark_1:
							t_mat = 707L;
							break;
						case CeilingTextureType.e_color_bright_1:
							t_mat = 5158L;
							break;
					}

					cmb = DAL.Create.CreateCMeshBusiness(t_mat, par, 0);

					break;
			}

			return cmb;
		}
	}
}
