/*
 * Draws a room as a filled floor with outlines and exposes its settings through
 * IGLDrawObjChooseInfoRoom. The room data is read once from the NewRoomMng in the constructor.
 * Type and name calls go to that data, while the YJX and TJX calls go to the manager, and each
 * returns 0, an empty string or false when its target is missing. InitInfo passes the room polygon
 * and the hole polygons through a Clipper difference. It splits the result into outer and hole
 * rings, triangulates them and draws each resulting ring's outline. The center and size helpers
 * pool the polygon points of every room in a list and divide the result by 1000.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace GLDraw
{
	/// <summary>
	/// 房间
	/// </summary>
	public class GLDrawObj2DHouseRoom : GLDrawObj2D, IGLDrawObjChooseInfoRoom
	{
		/// <summary>
		/// Taken from the manager once in the constructor and null when no manager was given; later
		/// changes to the manager's data are not picked up here.
		/// </summary>
		public CRoom data { get; private set; }
		public NewRoomMng mng { get; private set; }

		public GLDrawObj2DHouseRoom(EditorControl2D cam, NewRoomMng mng) : base()
		{
			this.cam = cam;
			this.mng = mng;
			if (this.mng != null)
			{
				this.data = this.mng.GetDataRef<CRoom>();
			}
			// The drawing is built as soon as the object is created.
			InitInfo();
		}

		/// <summary>
		/// Entries that are not rooms, have no manager or have an empty polygon are skipped, and
		/// null is returned when no points remain.
		/// </summary>
		public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
		{
			if (list == null || list.Count == 0)
			{
				return null;
			}

			List<Vector2> tmp_targets = new List<Vector2>();

			for (int i = 0; i < list.Count; i++)
			{
				var item = list[i] as GLDrawObj2DHouseRoom;
				if(item == null)
				{
					continue;
				}
				if(item.mng == null)
				{
					continue;
				}
				var t = item.mng.GetRoomPolygon();
				if (t == null || t.Count == 0)
				{
					continue;
				}
				tmp_targets.AddRange(t);
			}
			if(tmp_targets.Count == 0)
			{
				return null;
			}
			// Dividing by 1000 scales the pooled center, e.g. (3000, 1500) becomes (3, 1.5).
			var v2 = GeometryHelper.GetCenter(tmp_targets) / 1000;
			tmp_targets.Clear();
			tmp_targets = null;
			return v2;
		}



		public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
		{
			if (list == null || list.Count == 0)
			{
				return null;
			}

			List<Vector2> tmp_targets = new List<Vector2>();

			for (int i = 0; i < list.Count; i++)
			{
				var item = list[i] as GLDrawObj2DHouseRoom;
				if (item == null)
				{
					continue;
				}
				if (item.mng == null)
				{
					continue;
				}
				var t = item.mng.GetRoomPolygon();
				if (t == null || t.Count == 0)
				{
					continue;
				}
				tmp_targets.AddRange(t);
			}
			if (tmp_targets.Count == 0)
			{
				return null;
			}
			// The bounds size is scaled the same way, e.g. (4000, 3000) becomes (4, 3).
			var v2 = GeometryHelper.GetBoundsSize(tmp_targets) / 1000;
			tmp_targets.Clear();
			tmp_targets = null;
			return v2;
		}

		/// <summary>
		/// 获取 房间类型
		/// </summary>
		/// <returns></returns>
		public int IGetRoomType()
		{
			if(data == null)
			{
				return 0;
			}
			return data.GetRoomType();
		}

		/// <summary>
		/// 获取 房间名字
		/// </summary>
		/// <returns></returns>
		public string IGetRoomName()
		{
			if (data == null)
			{
				return "";
			}
			return data.GetRoomName();
		}

		/// <summary>
		/// 获取 【衣橱柜的状态】
		/// 获取 【衣橱柜 宽高】
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <returns></returns>
		public int IGetRoomYJXState(ref int w, ref int h)
		{
			// With no manager, 0 is returned and w and h keep the caller's values.
			if(mng == null)
			{
				return 0;
			}
			// The state is read before the manager writes the width and height into w and h.
			var tmp_state = mng.CheckHaveYJX();
			mng.GetYJXWidthHeight(ref w, ref h);
			return tmp_state;
		}

		/// <summary>
		/// 获取 【投影仪的状态】
		/// 获取 【投影仪 长宽】
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <returns></returns>
		public int IGetRoomTJXState(ref int w, ref int h)
		{
			if(mng == null)
			{
				return 0;
			}
			var tmp_state = mng.CheckHaveTJX();
			mng.GetTJXWidthHeight(ref w, ref h);
			return tmp_state;
		}


		/// <summary>
		/// 设置 房间类型
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomType(int v)
		{
			if(data == null)
			{
				return false;
			}
			return data.SetRoomType(v);
		}

		/// <summary>
		/// 设置 房间名
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomName(string v)
		{
			if(data == null)
			{
				return false;
			}
			return data.SetRoomName(v);
		}

		/// <summary>
		/// 设置 房间 衣橱柜存在
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public bool ISetRoomYJXHave(bool b)
		{
			if(mng == null)
			{
				return false;
			}
			return mng.CtrlHaveYJX(b);
		}

		/// <summary>
		/// 设置 房间 投影仪存在
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public bool ISetRoomTJXHave(bool b)
		{
			if (mng == null)
			{
				return false;
			}
			return mng.CtrlHaveTJX(b);
		}

		/// <summary>
		/// 设置 【衣橱柜】 宽
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomYJXWidth(int v)
		{
			if (mng == null)
			{
				return false;
			}
			return mng.SetYJXWidth(v);
		}

		/// <summary>
		/// 设置 【衣橱柜】 高
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomYJXHeight(int v)
		{
			if (mng == null)
			{
				return false;
			}
			return mng.SetYJXHeight(v);
		}
		/// <summary>
		/// 设置 【投影仪】 长
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomTJXWidth(int v)
		{
			if (mng == null)
			{
				return false;
			}
			return mng.SetTJXWidth(v);
		}
		/// <summary>
		/// 设置 【投影仪】 宽
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public bool ISetRoomTJXHeight(int v)
		{
			if (mng == null)
			{
				return false;
			}
			return mng.SetTJXHeight(v);
		}

		/// <summary>
		/// Never null: the list holds only the room data, or is empty when there is none.
		/// </summary>
		public override List<object> GetPrtObjs()
		{
			List<object> ls = new List<object>();
			if(data == null)
			{
				return ls;
			}
			ls.Add(data);
			return ls;
		}

		public override void InitInfo()
		{
			// Clears old geometry first, so an early return leaves the room undrawn.
			this.Clear();
			if (mng == null)
			{
				return;
			}

			var polygonO = mng.GetRoomPolygon();
			if (polygonO == null)
			{
				return;
			}
			List<List<Vector2>> origins = new List<List<Vector2>>();

			// Hole lists from every dictionary entry are pooled, and null entries are skipped.
			var tmp_holes = mng.GetHoles2Dic();
			if (tmp_holes != null)
			{
				//遍历
				foreach (var kv in tmp_holes)
				{
					if (kv.Value == null)
					{
						continue;
					}
					origins.AddRange(kv.Value);
				}
			}

			var tmp_buttom = new List<List<Vector2>>() { polygonO };

			// Even-odd filling decides which regions of the overlapping polygons count as inside.
			var results = ClipperHelper.Difference(origins, tmp_buttom, 1, ClipperLib.PolyFillType.pftEvenOdd);

			List<List<Vector2>> tmp_col0 = new List<List<Vector2>>();
			List<List<Vector2>> tmp_col1 = new List<List<Vector2>>();

			// The split into outer rings (tmp_col0) and holes (tmp_col1) lets the triangulation
			// leave holes unfilled.
			GeometryHelper.GetOutAndHole(results, ref tmp_col0, ref tmp_col1);

			List<Vector2> fillVertex = new List<Vector2>();  //房间的地面3角面点
			List<int> fillTriangle = new List<int>(); //房间的地面3角面点索引

			GeometryHelper.GetPlaneTriangles(tmp_col0, tmp_col1, ref fillVertex, ref fillTriangle);
			//地
			this.AddFill2D(fillVertex, fillTriangle);
			// Each result ring, outer or hole, gets an outline of width 4.
			for (int i = 0; i < results.Count; i++)
			{
				this.AddPolygonLine2D(results[i], null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4);

			}
		}

		/// <summary>
		/// 修改房间标题名，仅PC需要
		/// </summary>
		public void ChangeRoomTitleName(string s)
		{
			// Does nothing when the room has no data.
			if (data == null)
			{
				return;
			}
			data.ChangeRoomTitleName(s);
		}
	}
}
