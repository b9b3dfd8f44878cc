/*
 * One named float parameter of a board, plus a helper that flattens a list of them into a
 * key-to-value dictionary.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Data.Board
{
	[System.Serializable]
	public class DataBoardSinglePar : DataBase
	{
		public string k = "";
		public float v = 0f;

		public DataBoardSinglePar()
		{
		}
		public DataBoardSinglePar(string k, float v)
		{
			this.k = k;
			this.v = v;
		}

		/// <summary>
		/// Fills dic_pars from target, creating it if null and clearing it otherwise; the first
		/// entry per key wins, and null entries or null keys are skipped. A null target returns
		/// before the dictionary is touched, so its old contents stay.
		/// </summary>
		public static void ToDic(List<DataBoardSinglePar> target, ref System.Collections.Generic.Dictionary<string, float> dic_pars)
		{
			if(target == null)
			{
				return;
			}
			if(dic_pars == null)
			{
				dic_pars = new System.Collections.Generic.Dictionary<string, float>();
			}
			else
			{
				dic_pars.Clear();
			}
			for (int i = 0; i < target.Count; i++)
			{
				DataBoardSinglePar p = target[i];
				if (p == null)
				{
					continue;
				}
				if (p.k == null)
				{
					continue;
				}
				if (dic_pars.ContainsKey(p.k))
				{
					continue;
				}
				dic_pars.Add(p.k, p.v);
			}
		}
		public string GetKey()
		{
			return k;
		}
		public float GetValue()
		{
			return v;
		}
		public bool SetValue(float v)
		{
			if(this.v == v)
			{
				return false;
			}
			this.v = v;
			return true;
		}
	}
}
