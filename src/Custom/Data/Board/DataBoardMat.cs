/*
 * One face's material: a texture ID, a material name and a UV rotation value, with setters that
 * return true only when something changed.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Data.Board
{
	public class DataBoardMat : DataBase
	{
		public long id;
		public string mat_name;
		public int r = 0;

		public DataBoardMat()
		{
			// These defaults are what DataBoard gets whenever it creates a missing face material.
			id = 20263;
			mat_name = "陶瓷_亚光";
			r = 0;
		}
		public DataBoardMat(long id, string mat_name, int r)
		{
			this.id = id;
			this.mat_name = mat_name;
			this.r = r;
		}

		/// <summary>
		/// Adds this material's single texture ID via DBase.AddIDs after whatever the base class
		/// collects.
		/// </summary>
		public override void GetTextureIDs(ref List<long> ids)
		{
			base.GetTextureIDs(ref ids);
			DBase.AddIDs(id, ref ids);
		}

		public override void GetComponentIDs(ref List<long> ids)
		{
			base.GetComponentIDs(ref ids);
			return;
		}

		/// <summary>
		/// Only an exact match of id is rewritten; the material name is left as it is.
		/// </summary>
		public override void ReplaceID(long oldid, long newid)
		{
			base.ReplaceID(oldid, newid);
			if(id == oldid)
			{
				id = newid;
			}
			return;
		}

		public long GetProductTextureID()
		{
			return id;
		}

		public string GetProductMaterialName()
		{
			if(mat_name == null)
			{
				return null;
			}
			return mat_name;
		}

		public int GetUVRotate()
		{
			return r;
		}

		public bool CtrlSetMat(long tid, string mat_name)
		{
			if( (this.id == tid) && (this.mat_name == mat_name) )
			{
				return false;
			}
			this.id = tid;
			this.mat_name = mat_name;
			return true;
		}
		public bool CtrlSetTextureID(long tid)
		{
			if(this.id == tid)
			{
				return false;
			}
			this.id = tid;
			return true;
		}
		public bool CtrlSetMaterialName(string mat_name)
		{
			if(this.mat_name == mat_name)
			{
				return false;
			}
			this.mat_name = mat_name;
			return true;
		}
		public bool CtrlSetUVRotate(int r)
		{
			if(this.r == r)
			{
				return false;
			}
			this.r = r;
			return true;
		}
		/// <summary>
		/// Adds 90 with no wrap-around, so four calls starting from 0 give 360, not 0.
		/// </summary>
		public void CtrlAddUVRotate90()
		{
			r = r + 90;
		}
	}
}
