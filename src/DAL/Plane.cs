/*
 * Edits the custom cut lines of a plane. It prunes lines that no area references, switches the
 * round type between 1 and 0, adds or removes corner lines by pos, resizes edge-strip and corner
 * profiles, deletes lines and areas, and sets mesh UV values. Every list method skips null entries
 * and lines without a round. Size changes go through profile objects built from the current type
 * and par_string, which return the new par_string to store. The YinJiao helpers work on pos 0 and
 * the YangJiao helpers on pos 1.
 */
using System.Collections.Generic;
using Data.House.Client;

namespace DAL {
	public class Plane {
		/// <summary>
		/// Keeps a line only if some area's lines list holds an entry whose line_id equals its
		/// cut_line_id. plane.customs and each area's lines must be non-null, since neither is
		/// checked.
		/// </summary>
		public static void CheckCutLine(CPlane plane) {
			if (plane == null) return;

			if (plane.ls == null) return;
			for (int i = 0; i < plane.ls.Count; i++) {
				CPlaneCustomCutLine l = plane.ls[i];
				if (l != null) {
					bool has = false;
					for (int c = 0; c < plane.customs.Count; c++) {
						CPlaneCustomCutArea a = plane.customs[c];
						if (a != null) {
							for (int ii = 0; ii < a.lines.Count; ii++) {
								if (a.lines[ii] != null && (a.lines[ii].line_id == l.cut_line_id)) {
									has = true;
									break;
								}
							}

							if (has) {
								break;
							}
						}
					}

					if (!has) {
						plane.ls.RemoveAt(i);
						// Steps back after RemoveAt, because the next line has shifted into index
						// i and must still be checked.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Sets round.type to 1 on each line that has a round; DeleteLightWith sets it back to 0.
		/// </summary>
		public static void AddLightWith(List<CPlaneCustomCutLine> ls) {
			if (ls == null) {
				return;
			}

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null) {
					ls[i].round.type = 1;
				}
			}
		}

		/// <summary>
		/// Adds a corner line at pos only when the round has none there, so repeated calls add at
		/// most one. A line whose hornys list is null is skipped rather than given a new list.
		/// </summary>
		public static void AddJiaoXian(List<CPlaneCustomCutLine> ls, byte pos) {
			if (ls == null) {
				return;
			}

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.hornys != null) {
					bool has = false;
					for (int j = 0; j < ls[i].round.hornys.Count; j++) {
						if (ls[i].round.hornys[j] != null && (ls[i].round.hornys[j].pos == pos)) {
							has = true;
							break;
						}
					}

					if (!has) {
						// The new corner line starts with type 0 and an empty parameter string.
						CHornyLine l = Create.CreateSHornyLine(pos, 0, "");
						ls[i].round.hornys.Add(l);
					}
				}
			}
		}

		public static void AddYinJiao(List<CPlaneCustomCutLine> ls) {
			AddJiaoXian(ls, 0);
		}

		public static void AddYangJiao(List<CPlaneCustomCutLine> ls) {
			AddJiaoXian(ls, 1);
		}

		/// <summary>
		/// Creates the edge bar if it is missing. It also resets par_string to empty, which drops
		/// any earlier width or height set for the old type.
		/// </summary>
		public static void ChangeEdgeBarType(List<CPlaneCustomCutLine> ls, EdgeBarProfileType t) {
			if (ls == null) return;

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null) {
					if (ls[i].round.ebline == null) {
						ls[i].round.ebline = new CEdgeBar();
					}

					ls[i].round.ebline.type = (byte) t;
					ls[i].round.ebline.par_string = "";
				}
			}
		}

		/// <summary>
		/// Only lines whose edge bar type is non-zero are changed. SetY produces the new parameter
		/// string from the profile parsed from the current one.
		/// </summary>
		public static void ChangeEdgeBarHight(List<CPlaneCustomCutLine> ls, int h) {
			if (ls == null) return;

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.ebline != null && ls[i].round.ebline.type != 0) {
					EdgeBarProfileBase p = EdgeBarProfileBase.Get((EdgeBarProfileType) ls[i].round.ebline.type, ls[i].round.ebline.par_string);

					ls[i].round.ebline.par_string = p.SetY(h);
				}
			}
		}

		/// <summary>
		/// Same as ChangeEdgeBarHight, but it writes the width through SetX.
		/// </summary>
		public static void ChangeEdgeBarWidth(List<CPlaneCustomCutLine> ls, int w) {
			if (ls == null) return;

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.ebline != null && ls[i].round.ebline.type != 0) {
					EdgeBarProfileBase p = EdgeBarProfileBase.Get((EdgeBarProfileType) ls[i].round.ebline.type, ls[i].round.ebline.par_string);

					ls[i].round.ebline.par_string = p.SetX(w);
				}
			}
		}

		/// <summary>
		/// Only the first corner line at pos on each line is changed, because the inner loop breaks
		/// after one match.
		/// </summary>
		public static void ChangeJiaoXianHight(List<CPlaneCustomCutLine> ls, byte pos, int h) {
			if (ls == null) return;

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.hornys != null) {
					for (int j = 0; j < ls[i].round.hornys.Count; j++) {
						if (ls[i].round.hornys[j] != null && (ls[i].round.hornys[j].pos == pos)) {
							CHornyLine line = ls[i].round.hornys[j];

							YJXProfileBase p = YJXProfileBase.Get(line.type, line.par_string);

							line.par_string = p.SetY(h);

							break;
						}
					}
				}
			}
		}

		public static void ChangeYinJiaoHight(List<CPlaneCustomCutLine> ls, int h) {
			ChangeJiaoXianHight(ls, 0, h);
		}

		public static void ChangeYangJiaoHight(List<CPlaneCustomCutLine> ls, int h) {
			ChangeJiaoXianHight(ls, 1, h);
		}

		/// <summary>
		/// Same lookup as ChangeJiaoXianHight; only the first match per line gets its width set
		/// through SetX.
		/// </summary>
		public static void ChangeJiaoXianWidth(List<CPlaneCustomCutLine> ls, byte pos, int w) {
			if (ls == null) return;

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.hornys != null) {
					for (int j = 0; j < ls[i].round.hornys.Count; j++) {
						if (ls[i].round.hornys[j] != null && (ls[i].round.hornys[j].pos == pos)) {
							CHornyLine line = ls[i].round.hornys[j];

							YJXProfileBase p = YJXProfileBase.Get(line.type, line.par_string);

							line.par_string = p.SetX(w);

							break;
						}
					}
				}
			}
		}

		public static void ChangeYinJiaoWidth(List<CPlaneCustomCutLine> ls, int w) {
			ChangeJiaoXianWidth(ls, 0, w);
		}

		public static void ChangeYangJiaoWidth(List<CPlaneCustomCutLine> ls, int w) {
			ChangeJiaoXianWidth(ls, 1, w);
		}

		/// <summary>
		/// Removes the line by reference. Areas that refer to it by id are not updated.
		/// </summary>
		public static void Delete(CPlane belong, CPlaneCustomCutLine target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.ls == null) {
				return;
			}

			if (belong.ls.Contains(target)) {
				belong.ls.Remove(target);
			}
		}

		public static void Delete(CPlane belong, List<CPlaneCustomCutLine> target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.ls == null) {
				return;
			}

			for (int i = 0; i < target.Count; i++) {
				if (target[i] != null && belong.ls.Contains(target[i])) {
					belong.ls.Remove(target[i]);
				}
			}
		}

		/// <summary>
		/// Removes the area only. Its cut lines stay in belong.ls until CheckCutLine or a line
		/// Delete removes them.
		/// </summary>
		public static void Delete(CPlane belong, CPlaneCustomCutArea target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.customs == null) {
				return;
			}

			if (belong.customs.Contains(target)) {
				belong.customs.Remove(target);
			}
		}

		public static void Delete(CPlane belong, List<CPlaneCustomCutArea> target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.customs == null) {
				return;
			}

			for (int i = 0; i < target.Count; i++) {
				if (target[i] != null && belong.customs.Contains(target[i])) {
					belong.customs.Remove(target[i]);
				}
			}
		}

		public static void Delete(CCenterLine belong, CWindowPC target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.pcs == null) {
				return;
			}

			if (belong.pcs.Contains(target)) {
				belong.pcs.Remove(target);
			}
		}

		/// <summary>
		/// Removes only the first corner line at pos on each line. A second one at the same pos
		/// would remain.
		/// </summary>
		public static void DeleteJiaoXian(List<CPlaneCustomCutLine> ls, byte pos) {
			if (ls == null) {
				return;
			}

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null && ls[i].round.hornys != null) {
					for (int j = 0; j < ls[i].round.hornys.Count; j++) {
						if (ls[i].round.hornys[j] != null && (ls[i].round.hornys[j].pos == pos)) {
							ls[i].round.hornys.RemoveAt(j);

							break;
						}
					}
				}
			}
		}

		public static void DeleteYinJiao(List<CPlaneCustomCutLine> ls) {
			DeleteJiaoXian(ls, 0);
		}

		public static void DeleteYangJiao(List<CPlaneCustomCutLine> ls) {
			DeleteJiaoXian(ls, 1);
		}

		public static void DeleteLightWith(List<CPlaneCustomCutLine> ls) {
			if (ls == null) {
				return;
			}

			for (int i = 0; i < ls.Count; i++) {
				if (ls[i] != null && ls[i].round != null) {
					ls[i].round.type = 0;
				}
			}
		}

		/// <summary>
		/// Applies the same start and zoom values for U and V to every non-null mesh in the list.
		/// </summary>
		public static void ChangeUVInfo(List<CSingeMesh> target, float u_start, float v_start, float u_zoom, float v_zoom) {
			if (target == null) {
				return;
			}

			for (int i = 0; i < target.Count; i++) {
				if (target[i] != null) {
					target[i].SetStartU(u_start);
					target[i].SetStartV(v_start);

					target[i].SetZoomU(u_zoom);
					target[i].SetZoomV(v_zoom);
				}
			}
		}
	}
}
