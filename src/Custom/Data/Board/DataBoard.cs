/*
 * Holds one board's editable model: mirror state, thickness, named numeric parameters such as
 * length and width, three face materials, a root area with lists of open and closed cut areas, and
 * a hole/slot block. Callers change it through the Ctrl and Set methods, most of which return true
 * only when a stored value actually changed. Face materials and the parameter and area lists are
 * created lazily on first use, so some getters add default entries as a side effect. Texture and
 * component ID queries and ID replacement are forwarded to whichever of the three face materials
 * exist.
 */
using Data.Common;
using Custom.Data.Board;
using System.Collections.Generic;
using UnityEngine;
using static Data.Common.DBase;

namespace Custom.Data.Board
{
	[System.Serializable]
	public class DataBoard : DataBase
	{
		/// <summary>
		/// Mirror flags as a two-bit code: 0x01 means mirrored on Y and 0x02 mirrored on X, so 0x03
		/// is both; the mirror methods handle only 0 to 3 and leave any other value as it is.
		/// </summary>
		public byte mi = 0x00;

		public int type = 10;
		public float thick = 18f;

		// Mat # Forward/Back/Side
		public DataBoardMat m_f = null;
		public DataBoardMat m_b = null;
		public DataBoardMat m_r = null;

		/// <summary>
		/// Named float parameters; lookups by key use the first non-null entry whose k matches, so
		/// a later entry with the same key is never read by GetPars nor changed by SetPars.
		/// </summary>
		public List<DataBoardSinglePar> ps = null;
		/// <summary>
		/// Root area; CheckIsClear treats a null root as not clear.
		/// </summary>
		public DataBoardAreaSingleRoot rt = null;
		public List<DataBoardAreaSingleOpen> po = null;
		public List<DataBoardAreaSingleClose> pc = null;
		// Hole/ Slot
		public DataBoardHoleSlot hs = null;

		/// <summary>
		/// Creates the parameter list, root and area lists, but leaves the three materials and hs
		/// null, so a material exists only after a setter or getter below touches it.
		/// </summary>
		public DataBoard()
		{
			type = 10;
			ps = new List<DataBoardSinglePar>();
			rt = new DataBoardAreaSingleRoot();
			po = new List<DataBoardAreaSingleOpen>();
			pc = new List<DataBoardAreaSingleClose>();
		}

		/// <summary>
		/// Appends the texture IDs of each face material that exists; parameters, areas and the
		/// hole/slot block are not visited.
		/// </summary>
		public override void GetTextureIDs(ref List<long> ids)
		{
			if (m_f != null)
			{
				m_f.GetTextureIDs(ref ids);
			}
			if (m_b != null)
			{
				m_b.GetTextureIDs(ref ids);
			}
			if (m_r != null)
			{
				m_r.GetTextureIDs(ref ids);
			}
		}

		/// <summary>
		/// Same walk as GetTextureIDs, but for component IDs.
		/// </summary>
		public override void GetComponentIDs(ref List<long> ids)
		{
			if (m_f != null)
			{
				m_f.GetComponentIDs(ref ids);
			}
			if (m_b != null)
			{
				m_b.GetComponentIDs(ref ids);
			}
			if (m_r != null)
			{
				m_r.GetComponentIDs(ref ids);
			}
		}

		/// <summary>
		/// Rewrites oldid to newid in each present face material, so only material references are
		/// updated.
		/// </summary>
		public override void ReplaceID(long oldid, long newid)
		{
			if (m_f != null)
			{
				m_f.ReplaceID(oldid, newid);
			}
			if (m_b != null)
			{
				m_b.ReplaceID(oldid, newid);
			}
			if (m_r != null)
			{
				m_r.ReplaceID(oldid, newid);
			}
		}

		/// <summary>
		/// These helpers create the field on first need and return it; they are what makes the
		/// getters below add a default material or an empty list to a board that had none.
		/// </summary>
		private DataBoardMat CheckCreateMatForward()
		{
			if (m_f == null)
			{
				m_f = new DataBoardMat();
			}
			return m_f;
		}
		private DataBoardMat CheckCreateMatBack()
		{
			if (m_b == null)
			{
				m_b = new DataBoardMat();
			}
			return m_b;
		}
		private DataBoardMat CheckCreateMatSide()
		{
			if (m_r == null)
			{
				m_r = new DataBoardMat();
			}
			return m_r;
		}

		private List<DataBoardAreaSingleOpen> CheckCreateDataBoardPolSingleOpens()
		{
			if(po == null)
			{
				po = new List<DataBoardAreaSingleOpen>();
			}
			return po;
		}
		private List<DataBoardAreaSingleClose> CheckCreateDataBoardPolSingleCloses()
		{
			if (pc == null)
			{
				pc = new List<DataBoardAreaSingleClose>();
			}
			return pc;
		}
		private List<DataBoardSinglePar> CheckCreateDataBoardPars()
		{
			if(ps == null)
			{
				ps = new List<DataBoardSinglePar>();
			}
			return ps;
		}

		/// <summary>
		/// Takes every field except type from the object Tool.Copy.CopyData returns for plane,
		/// assigning its lists and objects directly rather than item by item; a null plane leaves
		/// the board unchanged.
		/// </summary>
		public void Replace(DataBoard plane)
		{
			if (plane == null)
			{
				return;
			}
			DataBoard target = global::Tool.Copy.CopyData(plane);

			mi = target.mi;
			thick = target.thick;
			m_f = target.m_f;
			m_b = target.m_b;
			m_r = target.m_r;
			ps = target.ps;
			rt = target.rt;
			po = target.po;
			pc = target.pc;

			hs = target.hs;
		}

		public float GetThicknessMM()
		{
			return thick;
		}
		/// <summary>
		/// Exact float compare: returns false when v equals the stored thickness, so callers can
		/// tell a no-op from a change.
		/// </summary>
		public bool SetThicknessMM(float v)
		{
			if(thick == v)
			{
				return false;
			}
			thick = v;
			return true;
		}
		/// <summary>
		/// Length and width live in ps under the keys "L" and "W" rather than in fields, so they go
		/// through SetPars/GetPars and read 0 until set.
		/// </summary>
		public bool SetLengthMM(float v)
		{
			return SetPars("L", v);
		}
		public bool SetWidthMM(float v)
		{
			return SetPars("W", v);
		}
		public float GetBoardLengthMM()
		{
			return GetPars("L");
		}
		public float GetBoardWidthMM()
		{
			return GetPars("W");
		}

		/// <summary>
		/// Toggles the X bit (0x02) and keeps the Y bit: 0 becomes 2, 1 becomes 3, and back again.
		/// </summary>
		public void CtrlMirrorX()
		{
			if(mi == 0x00)
			{
				mi = 0x02;
			}
			else if(mi == 0x01)
			{
				mi = 0x03;
			}
			else if (mi == 0x02)
			{
				mi = 0x00;
			}
			else if (mi == 0x03)
			{
				mi = 0x01;
			}
		}

		/// <summary>
		/// Toggles the Y bit (0x01) and keeps the X bit: 0 becomes 1, 2 becomes 3, and back again.
		/// </summary>
		public void CtrlMirrorY()
		{
			if (mi == 0x00)
			{
				mi = 0x01;
			}
			else if (mi == 0x01)
			{
				mi = 0x00;
			}
			else if (mi == 0x02)
			{
				mi = 0x03;
			}
			else if (mi == 0x03)
			{
				mi = 0x02;
			}
		}

		/// <summary>
		/// Builds the two-bit code from the flags, e.g. x true and y false gives 0x02, and returns
		/// false when it equals the current mi.
		/// </summary>
		public bool CtrlSetMirror(bool b_mirror_x, bool b_mirror_y)
		{
			byte t_mi = 0x00;
			if ((!b_mirror_x) && (!b_mirror_y))
			{
				t_mi = 0x00;
			}
			else if((!b_mirror_x) && (b_mirror_y))
			{
				t_mi = 0x01;
			}
			else if ((b_mirror_x) && (!b_mirror_y))
			{
				t_mi = 0x02;
			}
			else if ((b_mirror_x) && (b_mirror_y))
			{
				t_mi = 0x03;
			}
			if(t_mi == mi)
			{
				return false;
			}
			mi = t_mi;
			return true;
		}

		/// <summary>
		/// Decodes mi back into the two flags; for a value outside 0 to 3 the ref arguments keep
		/// whatever the caller passed in.
		/// </summary>
		public void GetMirror(ref bool b_mirror_x, ref bool b_mirror_y)
		{
			if (mi == 0x00)
			{
				b_mirror_x = false;
				b_mirror_y = false;
			}
			else if (mi == 0x01)
			{
				b_mirror_x = false;
				b_mirror_y = true;
			}
			else if (mi == 0x02)
			{
				b_mirror_x = true;
				b_mirror_y = false;
			}
			else if (mi == 0x03)
			{
				b_mirror_x = true;
				b_mirror_y = true;
			}
		}

		/// <summary>
		/// Appends each non-null parameter object not already in the list; duplicates are judged by
		/// the list's Contains, not by key k, so two entries with the same key can both end up
		/// here, unlike with SetPars.
		/// </summary>
		public void AddPars(params DataBoardSinglePar[] pars)
		{
			List<DataBoardSinglePar> target = CheckCreateDataBoardPars();
			if(target == null)
			{
				return;
			}
			if ((pars == null) || (pars.Length == 0))
			{
				return;
			}
			for (int i = 0; i < pars.Length; i++)
			{
				DataBoardSinglePar p = pars[i];
				if (p == null)
				{
					continue;
				}
				if (target.Contains(p))
				{
					continue;
				}
				target.Add(p);
			}
		}
		/// <summary>
		/// 添加或者修改参数
		/// </summary>
		/// <returns>true:成功改变。false:未改变</returns>
		public bool SetPars(string k, float v)
		{
			// Updates the first non-null entry with key k; with L=600 stored, SetPars("L", 600)
			// returns false and SetPars("L", 700) stores 700 and returns true. A missing key is
			// appended as a new entry.
			List<DataBoardSinglePar> target = CheckCreateDataBoardPars();
			if(target == null)
			{
				return false;
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSinglePar p = target[i];
				if (p == null)
				{
					continue;
				}
				if (p.k != k)
				{
					continue;
				}
				if (p.v == v)
				{
					return false;
				}
				else
				{
					p.v = v;
					return true;
				}
			}
			target.Add(new DataBoardSinglePar(k, v));
			return true;
		}

		/// <summary>
		/// Returns the value of the first non-null entry with key k, or 0 when none matches, so a
		/// missing key and a stored 0 look the same; the call also creates ps if it was null.
		/// </summary>
		public float GetPars(string k)
		{
			List<DataBoardSinglePar> target = CheckCreateDataBoardPars();
			if(target == null)
			{
				return 0f;
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSinglePar p = target[i];
				if (p == null)
				{
					continue;
				}
				if (p.k != k)
				{
					continue;
				}
				return p.v;
			}
			return 0f;
		}
		/// <summary>
		/// Replaces the root area outright; passing null makes CheckIsClear return false.
		/// </summary>
		public void AddSingePolOpenRoot(DataBoardAreaSingleRoot root)
		{
			rt = root;
		}
		/// <summary>
		/// Adds p only once: a second call with the same object does nothing.
		/// </summary>
		public void AddSinglePolOpen(DataBoardAreaSingleOpen p)
		{
			List<DataBoardAreaSingleOpen> target = CheckCreateDataBoardPolSingleOpens();
			if(target == null)
			{
				return;
			}
			if (target.Contains(p))
			{
				return;
			}
			target.Add(p);
		}
		public void AddSinglePolClose(DataBoardAreaSingleClose p)
		{
			List<DataBoardAreaSingleClose> target = CheckCreateDataBoardPolSingleCloses();
			if(target == null)
			{
				return;
			}
			if (target.Contains(p))
			{
				return;
			}
			target.Add(p);
		}

		/// <summary>
		/// Empties the open and closed area lists but keeps the root area, parameters and
		/// materials; it always returns true.
		/// </summary>
		public bool CtrlClear()
		{
			if (po != null)
			{
				po.Clear();
			}
			if (pc != null)
			{
				pc.Clear();
			}
			return true;
		}
		public bool CtrlDelete(DataBoardAreaSingleOpen target)
		{
			return global::Data.Common.DBase.Delete(target, ref po);
		}
		public bool CtrlDelete(DataBoardAreaSingleClose target)
		{
			return global::Data.Common.DBase.Delete(target, ref pc);
		}
		/// <summary>
		/// Dispatches on the runtime type to the matching list; any other subclass returns false
		/// without touching either list.
		/// </summary>
		public bool CtrlDelete(DataBoardAreaSingle target)
		{
			if (target is DataBoardAreaSingleOpen)
			{
				return CtrlDelete(target as DataBoardAreaSingleOpen);
			}
			if (target is DataBoardAreaSingleClose)
			{
				return CtrlDelete(target as DataBoardAreaSingleClose);
			}
			return false;
		}
		/// <summary>
		/// Clear means a root area exists and neither area list holds an entry; a null list counts
		/// as empty.
		/// </summary>
		public bool CheckIsClear()
		{
			if(rt == null)
			{
				return false;
			}
			if((po != null) && (po.Count > 0))
			{
				return false;
			}
			if ((pc != null) && (pc.Count > 0))
			{
				return false;
			}
			return true;
		}

		public DataBoardAreaSingleOpen CtrlAddAreaSingleOpen(List<DataBoardAnchorPoint> curent_temp_points)
		{
			if(curent_temp_points == null)
			{
				return null;
			}
			if(curent_temp_points.Count < 3)
			{
				return null;
			}
			DataBoardAreaSingleOpen t = new DataBoardAreaSingleOpen(new DataBoardPolOffsetCut(CustomBoradAreaFillType.e_fill, 0f, 0f));
			for (int i = 0; i < curent_temp_points.Count; i++)
			{
				DataBoardAnchorPoint sp = curent_temp_points[i];
				if(sp == null)
				{
					continue;
				}
				t.AddNode(new DataBoardNode(i + 1, sp.x, sp.y));
			}
			for (int i = 0; i < curent_temp_points.Count; i++)
			{
				t.AddLineOpen(new DataBoardLineOpen(global::Data.Common.EnumLineType.straight, i + 1, (i + 1) % curent_temp_points.Count + 1));
			}
			AddSinglePolOpen(t);
			return t;
		}
		/// <summary>
		/// Builds a closed shape of line type t from a bounding box given as described values, adds
		/// it to pc and returns it; any null bound returns null.
		/// </summary>
		public DataBoardAreaSingleClose CtrlAddAreaSingleClose(System.Collections.Generic.Dictionary<string, float> dic_pars_unit, global::Data.Common.EnumLineType t, DataBoardValueFloatDescribeGroup x_min, DataBoardValueFloatDescribeGroup y_min, DataBoardValueFloatDescribeGroup x_max, DataBoardValueFloatDescribeGroup y_max)
		{
			if((x_min == null) || (y_min == null) || (x_max == null) || (y_max == null))
			{
				return null;
			}
			// The center is the average of min and max (weights 0.5 each): x_min 100 and x_max 500
			// give 300.
			DataBoardNodeNoChamfer dbnnc_center = new DataBoardNodeNoChamfer(DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, x_min, x_max, 0.5f, 0.5f), DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, y_min, y_max, 0.5f, 0.5f));

			// The sizes use weights -1 and 1, i.e. max minus min, the full extent: 100 and 500
			// give 400.
			DataBoardValueFloatDescribeGroup r_x = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, x_min, x_max, -1f, 1f);
			DataBoardValueFloatDescribeGroup r_y = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, y_min, y_max, -1f, 1f);

			DataBoardAreaSingleClose t_polclose = new DataBoardAreaSingleClose(t, dbnnc_center, r_x, r_y, new DataBoardPolOffsetCut(CustomBoradAreaFillType.e_fill, 0f, 0f));
			// The "n" parameter is 60 for an ellipse, 4 for a rect and 5 for lineclose_wjx; any
			// other line type gets no "n".
			switch (t)
			{
				case global::Data.Common.EnumLineType.lineclose_ellipse:
					t_polclose.AddPars(new DataBoardSingleParDescribe("n", new DataBoardValueFloatDescribeGroup(60f)));
					break;
				case global::Data.Common.EnumLineType.lineclose_rect:
					t_polclose.AddPars(new DataBoardSingleParDescribe("n", new DataBoardValueFloatDescribeGroup(4f)));
					break;
				case global::Data.Common.EnumLineType.lineclose_wjx:
					t_polclose.AddPars(new DataBoardSingleParDescribe("n", new DataBoardValueFloatDescribeGroup(5f)));
					break;
			}
			// Stores the board's current mirror code as parameter "m"; it is a snapshot that later
			// mirror calls do not update.
			t_polclose.AddPars(new DataBoardSingleParDescribe("m", new DataBoardValueFloatDescribeGroup(mi)));
			AddSinglePolClose(t_polclose);
			return t_polclose;
		}

		/// <summary>
		/// Same type dispatch as CtrlDelete; a subclass that is neither open nor closed is ignored.
		/// </summary>
		public void CtrlAddAreaSingle(DataBoardAreaSingle target)
		{
			if (target is DataBoardAreaSingleOpen)
			{
				AddSinglePolOpen(target as DataBoardAreaSingleOpen);
			}
			else if (target is DataBoardAreaSingleClose)
			{
				AddSinglePolClose(target as DataBoardAreaSingleClose);
			}
		}
		#region -- mat forward
		/// <summary>
		/// Each material method below first creates the face's material with its default values if
		/// it is missing, then forwards to DataBoardMat.
		/// </summary>
		public bool CtrlSetMatForward(long tid, string mat_name)
		{
			DataBoardMat t = CheckCreateMatForward();
			if(t == null)
			{
				return false;
			}
			return t.CtrlSetMat(tid, mat_name);
		}
		public bool CtrlSetTextureIDForward(long tid)
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetTextureID(tid);
		}
		public bool CtrlSetMaterialNameForward(string mat_name)
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetMaterialName(mat_name);
		}
		public bool CtrlSetUVRotateForward(int v)
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetUVRotate(v);
		}
		public void CtrlAddUVRotate90Forward()
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return;
			}
			t.CtrlAddUVRotate90();
		}
		/// <summary>
		/// Even a read creates m_f, so querying a board without a forward material gives it one
		/// holding the defaults.
		/// </summary>
		public long GetTextureIDForward()
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return -1;
			}
			return t.GetProductTextureID();
		}
		public string GetMaterialNameForward()
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return null;
			}
			return t.GetProductMaterialName();
		}
		public int GetRoatateForward()
		{
			DataBoardMat t = CheckCreateMatForward();
			if (t == null)
			{
				return 0;
			}
			return t.GetUVRotate();
		}
		#endregion

		#region -- mat back
		/// <summary>
		/// Same as the forward group, acting on m_b.
		/// </summary>
		public bool CtrlSetMatBack(long tid, string mat_name)
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetMat(tid, mat_name);
		}
		public bool CtrlSetTextureIDBack(long tid)
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetTextureID(tid);
		}
		public bool CtrlSetMaterialNameBack(string mat_name)
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetMaterialName(mat_name);
		}
		public bool CtrlSetUVRotateBack(int v)
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetUVRotate(v);
		}
		public void CtrlAddUVRotate90Back()
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return;
			}
			t.CtrlAddUVRotate90();
		}
		public long GetTextureIDBack()
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return -1;
			}
			return t.GetProductTextureID();
		}
		public string GetMaterialNameBack()
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return null;
			}
			return t.GetProductMaterialName();
		}
		public int GetRoatateBack()
		{
			DataBoardMat t = CheckCreateMatBack();
			if (t == null)
			{
				return 0;
			}
			return t.GetUVRotate();
		}
		#endregion

		#region -- mat side
		/// <summary>
		/// Same as the forward group, acting on m_r.
		/// </summary>
		public bool CtrlSetMatSide(long tid, string mat_name)
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetMat(tid, mat_name);
		}
		public bool CtrlSetTextureIDSide(long tid)
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetTextureID(tid);
		}
		public bool CtrlSetMaterialNameSide(string mat_name)
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetMaterialName(mat_name);
		}
		public bool CtrlSetUVRotateSide(int v)
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return false;
			}
			return t.CtrlSetUVRotate(v);
		}
		public void CtrlAddUVRotate90Side()
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return;
			}
			t.CtrlAddUVRotate90();
		}
		public long GetTextureIDSide()
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return -1;
			}
			return t.GetProductTextureID();
		}
		public string GetMaterialNameSide()
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return null;
			}
			return t.GetProductMaterialName();
		}
		public int GetRoatateSide()
		{
			DataBoardMat t = CheckCreateMatSide();
			if (t == null)
			{
				return 0;
			}
			return t.GetUVRotate();
		}
		#endregion
	}

}
