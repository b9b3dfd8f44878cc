/*
 * Edits one floor of house data: center lines, rooms and columns on the house, plus the
 * door/window and pc lists held on a center line. Add methods create a missing list and ignore an
 * object already present. Center lines get a fresh id from ID.CreateCenterLineID when added.
 * Delete methods return quietly on null or absent input. Replace swaps one center line for several
 * and rewrites room references to match.
 */
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

namespace DAL {
	public class House {
		/// <summary>
		/// data.lines and data.rooms must already exist, since neither is null-checked. The new
		/// lines are added without a duplicate check.
		/// </summary>
		public static void Replace(COneLayerHouse data, CCenterLine old, List<CCenterLine> news) {
			if (data == null) {
				return;
			}

			if (old == null) {
				return;
			}

			if (news == null || news.Count == 0) {
				return;
			}

			// The old id is read here and used to find the rooms that reference the old line.
			int oldid = old.id;

			// 这里把 新线 添加进来
			List<int> new_ids = new List<int>();

			for (int i = 0; i < news.Count; i++) {
				if (news[i] != null) {
					int create_id = ID.CreateCenterLineID(data);
					news[i].id = create_id;
					new_ids.Add(create_id);
					data.lines.Add(news[i]);
				}
			}

			// 这里把引用到的，改成 新线
			for (int i = 0; i < data.rooms.Count; i++) {
				CRoom r = data.rooms[i];
				if (r != null && r.cl_ids.Contains(oldid)) {
					// List.Remove drops only the first occurrence of oldid.
					r.cl_ids.Remove(oldid);
					r.cl_ids.AddRange(new_ids);
				}
			}

			// 删除旧线
			data.lines.Remove(old);
		}

		public static void Add(CCenterLine belong, CDoorWindow target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.dws == null) {
				belong.dws = new List<CDoorWindow>();
			}

			if (belong.dws.Contains(target)) {
				return;
			}

			belong.dws.Add(target);
		}

		public static void Add(CCenterLine belong, CWindowPC target) {
			if (belong == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (belong.pcs == null) {
				belong.pcs = new List<CWindowPC>();
			}

			if (belong.pcs.Contains(target)) {
				return;
			}

			belong.pcs.Add(target);
		}

		/// <summary>
		/// A null data value is passed through to the single-line Add, which ignores it.
		/// </summary>
		public static void Add(COneLayerHouse data, List<CCenterLine> news) {
			if (news == null || news.Count == 0) {
				return;
			}

			for (int i = 0; i < news.Count; i++) {
				if (news[i] != null) {
					Add(data, news[i]);
				}
			}
		}

		public static void Add(COneLayerHouse data, CCenterLine target) {
			if (data == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (data.lines == null) {
				data.lines = new List<CCenterLine>();
			}

			if (data.lines.Contains(target)) {
				return;
			}

			// An id is assigned only on first insertion, so re-adding a line already in the list
			// keeps its current id.
			int id = ID.CreateCenterLineID(data);
			target.id = id;
			data.lines.Add(target);
		}

		public static void Add(COneLayerHouse data, CZhuZi target) {
			if (data == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (data.zhuzis == null) {
				data.zhuzis = new List<CZhuZi>();
			}

			if (data.zhuzis.Contains(target)) {
				return;
			}

			data.zhuzis.Add(target);
		}

		public static void Add(COneLayerHouse data, CRoom target) {
			if (data == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (data.rooms == null) {
				data.rooms = new List<CRoom>();
			}

			if (data.rooms.Contains(target)) {
				return;
			}

			data.rooms.Add(target);
		}

		/// <summary>
		/// Removes by reference. This does not touch center lines or other data that the room
		/// refers to.
		/// </summary>
		public static void Delete(COneLayerHouse data, CRoom target) {
			if (data == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (data.rooms == null) {
				return;
			}

			if (!data.rooms.Contains(target)) {
				return;
			}

			data.rooms.Remove(target);
		}

		/// <summary>
		/// Room cl_ids that still hold this line's id are left unchanged.
		/// </summary>
		public static void Delete(COneLayerHouse data, CCenterLine target) {
			if (data == null) {
				return;
			}

			if (target == null) {
				return;
			}

			if (data.lines == null) {
				return;
			}

			if (!data.lines.Contains(target)) {
				return;
			}

			data.lines.Remove(target);
		}

		public static void Delete(CCenterLine belong, CDoorWindow dw) {
			if (belong == null) {
				return;
			}

			if (dw == null) {
				return;
			}

			if (belong.dws == null) {
				return;
			}

			if (!belong.dws.Contains(dw)) {
				return;
			}

			belong.dws.Remove(dw);
		}

		public static void Delete(CCenterLine belong, CWindowPC pc) {
			if (belong == null) {
				return;
			}

			if (pc == null) {
				return;
			}

			if (belong.pcs == null) {
				return;
			}

			if (!belong.pcs.Contains(pc)) {
				return;
			}

			belong.pcs.Remove(pc);
		}
	}
}
