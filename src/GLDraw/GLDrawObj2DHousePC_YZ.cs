/*
 * Draws and edits the e_win_pc_yz window, whose data holds two lens (start position along the wall
 * and length) and one ws depth. It follows the same CheckData, Check, InitInfo sequence as the L
 * subclass, with Check filling cut_len_start and cut_len_end through CheckPCInfoYZ. Start and end
 * drags read the cursor's position along the wall center sublines. Moving the start shifts it
 * while keeping the far end fixed, moving the end changes only the length, and both refuse a
 * length under 500. When forward_type is not 1, the two handles swap roles.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
	/// <summary>
	/// winpc_凸窗
	/// </summary>
	public class GLDrawObj2DHousePC_YZ : GLDrawObj2DHousePC
	{
		private const int ys_len = 1200;
		private const int ys_dis = 600;
		private const int p_w = 500;

		protected float cut_len_start;
		protected float cut_len_end;

		public GLDrawObj2DHousePC_YZ(CWindowPC data, NewWallMng belong) : base()
		{
			this.data = data;
			//检验数据合法性
			this.CheckData();

			this.type = DWGJType.e_win_pc_yz;

			this.old_belong = belong;
			this.cur_belong = belong;

			Check();

			//创建基本
			this.InitInfo();
		}

		public override void InitInfo()
		{
			this.Clear();
			if (data == null)
			{
				return;
			}
			//多边形
			var lens = data.lens;
			var ws = data.ws;

			if (lens == null || lens.Count != 2)
			{
				return;
			}
			if (ws == null || ws.Count == 0)
			{
				return;
			}

			// Passed to AddRayControlChangeWidth; only index 0 has a depth here, so GetWidths
			// returns 0 for indices 1 and 2.
			var height = 240;

			//多边形点
			this.info = null;
			
			if (this.cur_belong != null)
			{
				info = new HelperClass.PCPolygon(this.cur_belong.FindMngByParents<NewHouseOneLayerMng>(), this.cur_belong.FindMngByParents<NewWallMng>(), data);
			}
			else
			{
				info = new HelperClass.PCPolygonNotBelong(DWGJType.e_win_pc_yz, data.coat, this.mouse_wpos, lens, ws);
			}

			this.AddPCBaseDraw();
			//3个顶点坐标
			this.AddPCPoint();
			//多边形内侧射线
			this.AddRayControlChangeWidth(height);
		}

		public override void SetBelong(NewWallMng belong, bool b_initinfo = true, bool b_auto_change_forward = true)
		{
			CheckData();

			this.cur_belong = belong;
			var b = CheckForwardPC();
			if (this.cur_belong != null && b_auto_change_forward)
			{
				if (!b)
				{
					data.forward_type = 2;
				}
				else
				{
					data.forward_type = 1;
				}
			}
			Check();
			if (b_initinfo)
			{
				InitInfo();
			}
		}

		/// <summary>
		/// Negative lengths are clamped to 0 before they are stored.
		/// </summary>
		public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
		{
			if (length < 0)
			{
				length = 0;
			}
			CheckData();
			if (index == 0)
			{
				data.lens[0] = length;
			}
			else if (index == 1)
			{
				data.lens[1] = length;
			}
			if (b_checklegal)
			{
				Check();
			}
			if (b_initinfo)
			{
				InitInfo();
			}
		}

		/// <summary>
		/// Ignores the call, so b_s_to_e keeps its stored value.
		/// </summary>
		public override void SetBoolS2E(bool b, bool b_initinfo = true)
		{
			
		}

		protected override void CheckData()
		{
			if (data == null)
			{
				// New data defaults to start position 600, length 1200, depth 500, height 1800 and
				// start height 600.
				this.CreateData((int)DWGJType.e_win_pc_yz, (byte)1, false, new List<int>() { ys_dis, ys_len }, new List<int>() { p_w }, ys_high, 600);
			}
			if (data.lens == null || data.lens.Count != 2)
			{
				data.lens = new List<int>() { ys_dis, ys_len };
			}
			if (data.ws == null || data.ws.Count != 1)
			{
				data.ws = new List<int>() { p_w };
			}
		}

		private void Check()
		{
			GLDrawObj2DHouseDWPC.CheckPCInfoYZ(cur_belong, data, ref cut_len_start, ref cut_len_end);
		}


		public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
		{
			if (data.forward_type == 1)
			{
				ChangeStart_(cur_wp, ref b_change);
			}
			else
			{
				ChangeEnd_(cur_wp, ref b_change);
			}
		}


		public override void ChangeEnd(Vector2 cur_wp, ref bool b_change)
		{
			if (this.data == null)
			{
				return;
			}

			if (data.forward_type == 1)
			{
				ChangeEnd_(cur_wp, ref b_change);
			}
			else
			{
				ChangeStart_(cur_wp, ref b_change);
			}
		}

		private void ChangeStart_(Vector2 cur_wp, ref bool b_change)
		{
			if (data == null)
			{
				return;
			}

			if (data.lens == null || data.lens.Count != 2)
			{
				return;
			}

			// Example: lens {600, 1200} with the cursor at 900 gives a change of 300, so lens
			// become {900, 900} and the end stays at 1800. A cursor at 1400 would leave a length
			// of 400 and is refused.
			float len1 = data.lens[0];
			float len2 = data.lens[1];

			float len = len1;

			float move = HelperClass.WallSubLine.FindPos(this.cur_belong.GetWallCenterSubLine(), cur_wp);

			// A move under 1 unit counts as no change and clears b_change.
			if (Mathf.Abs(len - move) < 1)
			{
				b_change = false;
				return;
			}
			//间距延长量 - 可能为负数
			float len_change = move - len;
			
			//距离
			if (len2 - len_change < 500)
			{
				b_change = false;
				return;
			}

			len2 -= len_change;
			len1 += len_change;

			data.lens[0] = Mathf.RoundToInt(len1);
			data.lens[1] = Mathf.RoundToInt(len2);

			this.InitInfo();
		}

		private void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
		{
			if (this.data == null)
			{
				return;
			}

			if (data.lens == null || data.lens.Count != 2)
			{
				return;
			}

			float len1 = data.lens[0];
			float len2 = data.lens[1];

			// The end position is start plus length. For example, lens {600, 1200} and a cursor at
			// 2000 give lens[1] = 1400, while a cursor at 1000 would leave 400 and is refused.
			float len = len1 + len2;

			float move = HelperClass.WallSubLine.FindPos(this.cur_belong.GetWallCenterSubLine(), cur_wp);

			if (Mathf.Abs(len - move) < 1)
			{
				b_change = false;
				return;
			}
			//间距延长量 - 可能为负数
			float len_change = move - len;

			//距离
			if (len2 + len_change < 500)
			{
				b_change = false;
				return;
			}

			len2 += len_change;

			data.lens[0] = Mathf.RoundToInt(len1);
			data.lens[1] = Mathf.RoundToInt(len2);

			this.InitInfo();
		}
	}
}
