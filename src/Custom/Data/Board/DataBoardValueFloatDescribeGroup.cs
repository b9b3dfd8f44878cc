/*
 * Describes board values as a constant d plus a list of describe terms, each term being an enum
 * code with its arguments; HelperBoardAnchorNode.GetDescribeValue resolves them against a
 * parameter dictionary. Named described values are kept in lists of DataBoardSingleParDescribe,
 * which the Ex extension methods read, write and test by key, and which ToDic resolves into plain
 * floats. Union merges two described values by weight into a new group; DataBoard uses it to get a
 * box's center and size.
 */
using Data.Common;
using Custom.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Data.Board
{
	public static class Ex
	{
		/// <summary>
		/// Returns the value of the first non-null entry with the key, or null when none matches or
		/// target is null.
		/// </summary>
		public static DataBoardValueFloatDescribeGroup Get(this System.Collections.Generic.List<DataBoardSingleParDescribe> target, string key)
		{
			if(target == null)
			{
				return null;
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSingleParDescribe p = target[i];
				if(p == null)
				{
					continue;
				}
				if(p.k != key)
				{
					continue;
				}
				return p.v;
			}
			return null;
		}
		/// <summary>
		/// Overwrites the value of the first matching entry, otherwise appends a new entry; a null
		/// target is ignored.
		/// </summary>
		public static void Set(this System.Collections.Generic.List<DataBoardSingleParDescribe> target, string key, DataBoardValueFloatDescribeGroup v)
		{
			if (target == null)
			{
				return;
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSingleParDescribe p = target[i];
				if (p == null)
				{
					continue;
				}
				if (p.k != key)
				{
					continue;
				}
				p.v = v;
				return;
			}
			target.Add(new DataBoardSingleParDescribe(key, v));
		}
		public static bool CheckContainsPar(this List<DataBoardSingleParDescribe> target, string k)
		{
			if (target == null)
			{
				return false;
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSingleParDescribe p = target[i];
				if(p == null)
				{
					continue;
				}
				if(p.k != k)
				{
					continue;
				}
				return true;
			}
			return false;
		}
	}
	public class DataBoardSingleParDescribe : DataBase
	{
		public string k = "";
		public DataBoardValueFloatDescribeGroup v = null;

		public DataBoardSingleParDescribe()
		{
		}
		public DataBoardSingleParDescribe(string k, DataBoardValueFloatDescribeGroup v)
		{
			this.k = k;
			this.v = v;
		}

		/// <summary>
		/// Resolves each entry's described value against dic_pars_unit_board into
		/// chamfer_dic_pars_unit, which is created if null and cleared otherwise. The first entry
		/// per key wins, null entries and null keys are skipped, and a null target leaves the
		/// output unchanged.
		/// </summary>
		public static void ToDic(List<DataBoardSingleParDescribe> target, Dictionary<string, float> dic_pars_unit_board, ref System.Collections.Generic.Dictionary<string, float> chamfer_dic_pars_unit)
		{
			if(target == null)
			{
				return;
			}
			if(chamfer_dic_pars_unit == null)
			{
				chamfer_dic_pars_unit = new Dictionary<string, float>();
			}
			else
			{
				chamfer_dic_pars_unit.Clear();
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSingleParDescribe p = target[i];
				if (p == null)
				{
					continue;
				}
				if (p.k == null)
				{
					continue;
				}
				if (chamfer_dic_pars_unit.ContainsKey(p.k))
				{
					continue;
				}
				float t_v = HelperBoardAnchorNode.GetDescribeValue(p.v, dic_pars_unit_board);
				chamfer_dic_pars_unit.Add(p.k, t_v);
			}
		}
	}
	public class DataBoardValueFloatDescribe : DataBase
	{
		/// <summary>
		/// t holds the EnumDescribe code as an int, -1 when unset; os holds its arguments and is
		/// null when none were given.
		/// </summary>
		public int t = -1;
		public List<object> os = null;
		public DataBoardValueFloatDescribe()
		{
		}
		public DataBoardValueFloatDescribe(EnumDescribe type, params object[] pars)
		{
			this.t = (int)type;
			if ((pars == null) || (pars.Length == 0))
			{
				this.os = null;
			}
			else
			{
				CheckCreateParList();
				this.os.AddRange(pars);
			}
		}
		List<object> CheckCreateParList()
		{
			if (os == null)
			{
				os = new List<object>();
			}
			return os;
		}
	}
	public class DataBoardValueFloatDescribeGroup : DataBase
	{
		/// <summary>
		/// ls stays null until AddPars or Clear creates it, so readers must accept a null list; d
		/// is the constant part.
		/// </summary>
		public List<DataBoardValueFloatDescribe> ls = null;
		public float d = 0f;

		public DataBoardValueFloatDescribeGroup()
		{
		}
		public DataBoardValueFloatDescribeGroup(float d, params DataBoardValueFloatDescribe[] pars)
		{
			this.d = d;
			if ((pars == null) || (pars.Length == 0))
			{
				ls = null;
			}
			else
			{
				CheckCreateParDescribeList();
				ls.AddRange(pars);
			}
		}

		List<DataBoardValueFloatDescribe> CheckCreateParDescribeList()
		{
			if (ls == null)
			{
				ls = new List<DataBoardValueFloatDescribe>();
			}
			return ls;
		}

		public void AddPars(params DataBoardValueFloatDescribe[] pars)
		{
			List<DataBoardValueFloatDescribe> target = CheckCreateParDescribeList();
			if (target == null)
			{
				return;
			}
			if ((pars == null) || (pars.Length == 0))
			{
				return;
			}
			for (int i = 0; i < pars.Length; i++)
			{
				DataBoardValueFloatDescribe p = pars[i];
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
		public void Clear()
		{
			List<DataBoardValueFloatDescribe> target = CheckCreateParDescribeList();
			if (target == null)
			{
				return;
			}
			target.Clear();
		}
		public bool SetD(float v)
		{
			if(d == v)
			{
				return false;
			}
			d = v;
			return true;
		}
		// 改变d来结算后值
		public bool SetNewValue(float new_v, System.Collections.Generic.Dictionary<string, float> dic_pars_unit)
		{
			// Works by shifting only d: if the group now resolves to 450 and new_v is 500, d grows
			// by 50 and the describe terms stay as they are. Returns false when the resolved value
			// already equals new_v.
			float t_now_v = HelperBoardAnchorNode.GetDescribeValue(this, dic_pars_unit);
			if(new_v == t_now_v)
			{
				return false;
			}
			float t_add_v = new_v - t_now_v;
			d = d + t_add_v;
			return true;
		}

		/// <summary>
		/// Adds v to d without reporting a change, unlike SetD.
		/// </summary>
		public void CtrlAddD(float v)
		{
			d = d + v;
		}
		
		/// <summary>
		/// Merges two groups with weights bl1 and bl2. BoardParLable.AddDic gathers their terms
		/// into one dictionary, each key in it becomes an e_zoom term carrying its dictionary
		/// value, and d is v1.d*bl1 + v2.d*bl2 rounded to an int. A null side is left out; if both
		/// are null the result is null.
		/// </summary>
		public static DataBoardValueFloatDescribeGroup Union(System.Collections.Generic.Dictionary<string, float> dic_pars_unit, DataBoardValueFloatDescribeGroup v1, DataBoardValueFloatDescribeGroup v2, float bl1, float bl2)
		{
			if((v1 == null) && (v2 == null))
			{
				return null;
			}
			System.Collections.Generic.Dictionary<string, float> t_dic = new System.Collections.Generic.Dictionary<string, float>();
			if(v1 != null)
			{
				Custom.Template.Board.BoardParLable.AddDic(dic_pars_unit, v1, ref t_dic, bl1);
			}
			if (v2 != null)
			{
				Custom.Template.Board.BoardParLable.AddDic(dic_pars_unit, v2, ref t_dic, bl2);
			}
			float t_value = 0f;
			if(v1 != null)
			{
				t_value = t_value + (v1.d * 1f ) * bl1;
			}
			if (v2 != null)
			{
				t_value = t_value + (v2.d * 1f) * bl2;
			}
			// Mathf.RoundToInt rounds halves to even, so the midpoint of 101 and 500 with weights
			// 0.5 is 300.5 and becomes 300; any fractional part of d is lost here.
			DataBoardValueFloatDescribeGroup t_group = new DataBoardValueFloatDescribeGroup(Mathf.RoundToInt(t_value));
			foreach (System.Collections.Generic.KeyValuePair<string, float> kvp in t_dic)
			{
				string k = kvp.Key;
				float v = kvp.Value;
				if (k == null)
				{
					continue;
				}
				t_group.AddPars(new DataBoardValueFloatDescribe(EnumDescribe.e_zoom, k, v));
			}
			return t_group;
		}
	}
}
