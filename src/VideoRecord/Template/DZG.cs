/*
 * Collects the ModelGroupCtl components of type 外框 found under the given objects and merges them
 * into oriented boxes. GetDZG measures each such model's six signed face offsets, in the
 * millimetre units its corners are built in, along that model's own forward, right and up axes. It
 * then buckets models whose three axes agree within 5 degrees. Each bucket is split by AddGroup
 * and CheckCD into clusters whose boxes, each widened by 50 on every side, overlap on all three
 * axes. Each cluster becomes a DZGInfoSinge that keeps the shared axes and outer extents and
 * answers corner, size, collider and membership queries in metres.
 */
using Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace VideoRecord.Template
{
	/// <summary>
	/// 有UP、Down、Left、Right方向
	/// </summary>
	public static class DZG
	{
		/// <summary>
		/// Result of GetDZG: one DZGInfoSinge per cluster. The list is created empty, so a search
		/// that finds no qualifying model returns an instance with no entries rather than null.
		/// </summary>
		public class DZGInfo
		{
			public List<DZGInfoSinge> singes;

			public DZGInfo()
			{
				singes = new List<DZGInfoSinge>();
			}
		}

		/// <summary>
		/// One cluster of same-oriented models seen as a single box. The six dis_ values are signed
		/// offsets in millimetres along the stored axes, and every getter ending in M divides by
		/// 1000 to give metres.
		/// </summary>
		public class DZGInfoSinge : IModelGroup
		{
			public Vector3 forward;
			public Vector3 right;
			public Vector3 up;
			public List<ModelGroupCtl> out_mgc;
			//距离原点的 毫米距离
			//注原点在CAD算法中 都在墙面框的  左后下角
			//原点在各自算法中 都在 这个墙面框的 最左后下角
			public float dis_qian;
			public float dis_hou;
			public float dis_left;
			public float dis_right;
			public float dis_up;
			public float dis_down;
			/// <summary>
			/// Both lists are filled on first request and then reused, so changing the public dis_
			/// fields or axes afterwards does not refresh them.
			/// </summary>
			private List<Vector2> m_pol2_mm;
			private List<Vector3> points_m;
			/// <summary>
			/// Holds only the colliders that were enabled when the object was built, so
			/// SetColliderEnable never touches colliders that were already off at that moment.
			/// </summary>
			private List<Collider> collider_enable_list = new List<Collider>();

			public DZGInfoSinge(Vector3 forward, Vector3 right, Vector3 up, List<ModelGroupCtl> out_mgc, float dis_qian, float dis_hou, float dis_left, float dis_right, float dis_up, float dis_down)
			{
				this.forward = forward;
				this.right = right;
				this.up = up;
				this.out_mgc = out_mgc;
				this.dis_qian = dis_qian;
				this.dis_hou = dis_hou;
				this.dis_left = dis_left;
				this.dis_right = dis_right;
				this.dis_up = dis_up;
				this.dis_down = dis_down;
				InitData();
			}

			/// <summary>
			/// Runs once from the constructor; null models, null colliders and disabled colliders
			/// are skipped.
			/// </summary>
			private void InitData()
			{
				if (out_mgc == null)
				{
					return;
				}
				collider_enable_list.Clear();
				for (int i = 0; i < out_mgc.Count; i++)
				{
					ModelGroupCtl model = out_mgc[i];
					if (model == null)
					{
						continue;
					}
					var cls = model.GetComponentsInChildren<Collider>();
					if (cls == null)
					{
						continue;
					}
					for (int j = 0; j < cls.Length; j++)
					{
						Collider c = cls[j];
						if (c == null)
						{
							continue;
						}
						if (c.enabled)
						{
							collider_enable_list.Add(c);
						}
					}
				}
			}

			public Vector3 GetForward()
			{
				return forward;
			}

			public Vector3 GetUp()
			{
				return up;
			}

			public Vector3 GetRight()
			{
				return right;
			}

			public Vector3 GetCenterM()
			{
				// Midpoint of two opposite corners. For example, left-back-down (0, 0, 0) and
				// right-forward-up (0.6, 0.5, 0.8) give a centre of (0.3, 0.25, 0.4).
				return (GetLeftBackDownM() + GetRightForwardUpM()) * 0.5f;
			}

			public Vector3 GetLeftBackDownM()
			{
				// Each corner is a sum of the normalized axes scaled by the chosen face offsets.
				// With world-aligned axes, dis_left 200, dis_hou 0 and dis_down 0 give (0.2, 0, 0)
				// metres.
				return (right.normalized * dis_left + forward.normalized * dis_hou + up.normalized * dis_down) / 1000;
			}

			public Vector3 GetLeftForwardDownM()
			{
				return (right.normalized * dis_left + forward.normalized * dis_qian + up.normalized * dis_down) / 1000;
			}

			public Vector3 GetRightForwardDownM()
			{
				return (right.normalized * dis_right + forward.normalized * dis_qian + up.normalized * dis_down) / 1000;
			}

			public Vector3 GetRightBackDownM()
			{
				return (right.normalized * dis_right + forward.normalized * dis_hou + up.normalized * dis_down) / 1000;
			}

			public Vector3 GetLeftBackUpM()
			{
				return (right.normalized * dis_left + forward.normalized * dis_hou + up.normalized * dis_up) / 1000;
			}

			public Vector3 GetLeftForwardUpM()
			{
				return (right.normalized * dis_left + forward.normalized * dis_qian + up.normalized * dis_up) / 1000;
			}

			public Vector3 GetRightForwardUpM()
			{
				return (right.normalized * dis_right + forward.normalized * dis_qian + up.normalized * dis_up) / 1000;
			}

			public Vector3 GetRightBackUpM()
			{
				return (right.normalized * dis_right + forward.normalized * dis_hou + up.normalized * dis_up) / 1000;
			}

			public float GetLeftRightDisM()
			{
				// Right minus left offset in metres; it stays positive as long as dis_right
				// exceeds dis_left, which GetDZG's max and min choices are meant to give.
				return (dis_right - dis_left) / 1000;
			}

			public float GetUpDownDisM()
			{
				return (dis_up - dis_down) / 1000;
			}

			public float GetForwardBackDisM()
			{
				return (dis_qian - dis_hou) / 1000;
			}

			public List<Vector2> GetTopPolygon2MM()
			{
				// Corners are rebuilt in millimetres (metres times 1000) in the order left-back,
				// left-forward, right-forward, right-back before conversion, and the result is
				// cached.
				if (m_pol2_mm == null)
				{
					List<Vector3> m = new List<Vector3>()
					{
						GetLeftBackUpM()*1000,
						GetLeftForwardUpM()*1000,
						GetRightForwardUpM()*1000,
						GetRightBackUpM()*1000,
					};
					m_pol2_mm = V32Helper.Vector3ToVector2UpDown(m);
				}
				return m_pol2_mm;
			}
			public List<Vector3> GetPoints3M()
			{
				if (points_m == null)
				{
					points_m = new List<Vector3>()
					{
						GetLeftBackDownM(),
						GetLeftForwardDownM(),
						GetRightForwardDownM(),
						GetRightBackDownM(),
						GetLeftBackUpM(),
						GetLeftForwardUpM(),
						GetRightForwardUpM(),
						GetRightBackUpM()
					};
				}
				return points_m;
			}
			private Model.ModelGroup mg;
			public Model.ModelGroup GetModelGroup()
			{
				// Built once from the non-null models' GameObjects. A null out_mgc yields a group
				// over an empty list.
				if (mg == null)
				{
					List<GameObject> gs = new List<GameObject>();
					if (out_mgc != null)
					{
						for (int i = 0; i < out_mgc.Count; i++)
						{
							if (out_mgc[i] == null)
							{
								continue;
							}
							gs.Add(out_mgc[i].gameObject);
						}
					}
					mg = new Model.ModelGroup(gs);
				}
				return mg;
			}
			/// <summary>
			/// 获取到 传入点的 最近 最远的 方框的 8个点中的 距离
			/// </summary>
			/// <param name="point_m"></param>
			/// <param name="min"></param>
			/// <param name="max"></param>
			public void GetMinMaxDisM(Vector3 point_m, ref float min, ref float max)
			{
				List<Vector3> ps = new List<Vector3>()
				{
					GetLeftBackUpM(),
					GetLeftForwardUpM(),
					GetRightForwardUpM(),
					GetRightBackUpM(),
					GetLeftBackDownM(),
					GetLeftForwardDownM(),
					GetRightForwardDownM(),
					GetRightBackDownM()
				};

				// Seeds min and max with the first corner's distance and then scans the other
				// seven, so both ref arguments are always overwritten.
				min = Vector3.Distance(point_m, ps[0]);
				max = min;
				for (int i = 1; i < ps.Count; i++)
				{
					float d = Vector3.Distance(point_m, ps[i]);
					if (d < min)
					{
						min = d;
					}
					if (d > max)
					{
						max = d;
					}
				}
			}

			public long GetFirstModelID()
			{
				// Returns 0 whenever there is no usable first model, so callers cannot tell "no
				// model" apart from a model whose componentId is 0.
				if (out_mgc == null)
				{
					return 0;
				}
				if (out_mgc.Count == 0)
				{
					return 0;
				}
				var m = out_mgc[0];
				if (m == null)
				{
					return 0;
				}
				return m.componentId;
			}

			public void SetColliderEnable(bool b)
			{
				if (collider_enable_list == null)
				{
					return;
				}
				// Applies the flag only to the colliders captured in InitData; colliders destroyed
				// since then are skipped.
				for (int i = 0; i < collider_enable_list.Count; i++)
				{
					Collider c = collider_enable_list[i];
					if (c == null)
					{
						continue;
					}
					c.enabled = b;
				}
			}

			public bool CheckIsDZG()
			{
				// This type gives fixed answers to the IModelGroup kind checks: true here and
				// false for the other three.
				return true;
			}

			public bool CheckIsLuoDi()
			{
				return false;
			}

			public bool CheckIsChuangLian()
			{
				return false;
			}

			public bool CheckIsShiPin()
			{
				return false;
			}

			public bool CheckBelong(GameObject g)
			{
				if (g == null)
				{
					return false;
				}
				if (out_mgc == null)
				{
					return false;
				}
				// True when g is one of the models' own GameObjects or any descendant of them,
				// found by the recursive overload.
				for (int i = 0; i < out_mgc.Count; i++)
				{
					if (CheckBelong(g, out_mgc[i].gameObject))
					{
						return true;
					}
				}
				return false;
			}

			private bool CheckBelong(GameObject g, GameObject other)
			{
				if (g == null)
				{
					return false;
				}
				if (other == null)
				{
					return false;
				}
				if (g == other)
				{
					return true;
				}
				// Depth-first walk through the child transforms, stopping at the first match.
				for (int i = 0; i < other.transform.childCount; i++)
				{
					if (CheckBelong(g, other.transform.GetChild(i).gameObject))
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// 查找地柜
		/// </summary>
		/// <param name="targets"></param>
		public static DZGInfo GetDZG(List<GameObject> targets)
		{
			// A null or empty input returns null, while an input with no matching models returns
			// an empty DZGInfo.
			if (targets == null || targets.Count == 0)
			{
				return null;
			}

			List<ModelGroupCtl> find_mc_list = new List<ModelGroupCtl>();
			Dictionary<ModelGroupCtl, List<Vector3>> dic_cs_point = new Dictionary<ModelGroupCtl, List<Vector3>>();
			Dictionary<ModelGroupCtl, List<Vector3>> dic_cs_forward_right_up = new Dictionary<ModelGroupCtl, List<Vector3>>();
			Dictionary<ModelGroupCtl, List<float>> dic_dis = new Dictionary<ModelGroupCtl, List<float>>();
			for (int i = 0; i < targets.Count; i++)
			{
				GameObject target = targets[i];
				if (target == null)
				{
					continue;
				}
				ModelGroupCtl[] mgcs = target.GetComponentsInChildren<ModelGroupCtl>();
				if (mgcs == null || mgcs.Length == 0)
				{
					continue;
				}
				for (int j = 0; j < mgcs.Length; j++)
				{
					ModelGroupCtl m = mgcs[j];
					if (m == null)
					{
						continue;
					}
					if (m.component == null)
					{
						continue;
					}
					if (find_mc_list.Contains(m))
					{
						continue;
					}
					// Only models of this component type are measured; find_mc_list keeps a model
					// reached through two overlapping targets from being added twice.
					if (m.component.GetComponentType() == ModelClass.ComponentType.外框)
					{
						find_mc_list.Add(m);

						// The centre is scaled by 1000 so the eight corners, and every offset
						// derived from them, are in millimetres.
						Vector3 m_center_p_mm = m.GetCenterPositon(true) * 1000;
						Vector3 m_size_whd = new Vector3(m.ZoomWidth, m.ZoomHigh, m.ZoomThick);
						//获取模型 各个 角落的 坐标
						Vector3 result_000 = Vector3.zero;
						Vector3 result_010 = Vector3.zero;
						Vector3 result_100 = Vector3.zero;
						Vector3 result_110 = Vector3.zero;
						Vector3 result_001 = Vector3.zero;
						Vector3 result_011 = Vector3.zero;
						Vector3 result_101 = Vector3.zero;
						Vector3 result_111 = Vector3.zero;
						SceneInterfaceFunHelper.GetModelBoundsPoints(m_center_p_mm, m_size_whd,
							m.transform.right, m.transform.up, m.transform.forward,
							ref result_000, ref result_010, ref result_100, ref result_110,
							ref result_001, ref result_011, ref result_101, ref result_111);
						List<Vector3> this_cs_point = new List<Vector3>() { result_000, result_010, result_100, result_110, result_001, result_011, result_101, result_111, };
						//根据 坐标系计算
						dic_cs_point.Add(m, this_cs_point);
						//距离计算出 W D H
						Vector3 this_forward = m.transform.forward;
						Vector3 this_right = m.transform.right;
						Vector3 this_up = m.transform.up;
						dic_cs_forward_right_up.Add(m, new List<Vector3>() { this_forward, this_right, this_up });
						float t_dis_qian = 0;
						float t_dis_hou = 0;
						float t_dis_left = 0;
						float t_dis_right = 0;
						float t_dis_up = 0;
						float t_dis_down = 0;

						Vector3 cs_point = this_cs_point[3];//result_110
						// Distance from the plane through the origin with this axis as normal,
						// made negative when the corner lies behind that plane, so it acts as a
						// signed projection onto the axis. Front uses corner index 3, back, left
						// and down use index 0, right uses index 1 and up uses index 5.
						t_dis_qian = GeometryHelper.GetPlaneToPointDestance(this_forward, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_forward) > 90)
						{
							t_dis_qian *= -1;
						}
						cs_point = this_cs_point[0];//result_000
						t_dis_hou = GeometryHelper.GetPlaneToPointDestance(this_forward, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_forward) > 90)
						{
							t_dis_hou *= -1;
						}

						cs_point = this_cs_point[0];//result_000
						t_dis_left = GeometryHelper.GetPlaneToPointDestance(this_right, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_right) > 90)
						{
							t_dis_left *= -1;
						}
						cs_point = this_cs_point[1];//result_010
						t_dis_right = GeometryHelper.GetPlaneToPointDestance(this_right, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_right) > 90)
						{
							t_dis_right *= -1;
						}

						cs_point = this_cs_point[5];//result_011
						t_dis_up = GeometryHelper.GetPlaneToPointDestance(this_up, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_up) > 90)
						{
							t_dis_up *= -1;
						}
						cs_point = this_cs_point[0];//result_000
						t_dis_down = GeometryHelper.GetPlaneToPointDestance(this_up, Vector3.zero, cs_point);
						if (GeometryHelper.Angle(cs_point, this_up) > 90)
						{
							t_dis_down *= -1;
						}

						dic_dis.Add(m, new List<float>() { t_dis_qian, t_dis_hou, t_dis_left, t_dis_right, t_dis_up, t_dis_down });
					}
				}
			}

			// Keys are the List instances themselves, compared by reference, so each bucket is
			// keyed by the axes list of the first model that opened it.
			Dictionary<List<Vector3>, List<ModelGroupCtl>> dic_check_cs_mgc = new Dictionary<List<Vector3>, List<ModelGroupCtl>>();
			foreach (var item in dic_cs_forward_right_up)
			{
				ModelGroupCtl this_find_mc = item.Key;
				List<Vector3> this_cs = item.Value;
				if (this_find_mc == null)
				{
					continue;
				}
				if (this_cs == null)
				{
					continue;
				}
				if (this_cs.Count != 3)
				{
					continue;
				}
				Vector3 this_forward = this_cs[0];
				Vector3 this_right = this_cs[1];
				Vector3 this_up = this_cs[2];
				List<Vector3> find_tag_cs = null;
				foreach (var item1 in dic_check_cs_mgc)
				{
					List<Vector3> tag_cs = item1.Key;
					List<ModelGroupCtl> tag_list = item1.Value;
					if (tag_cs == null)
					{
						continue;
					}
					if (tag_cs.Count != 3)
					{
						continue;
					}
					Vector3 tag_forward = tag_cs[0];
					Vector3 tag_right = tag_cs[1];
					Vector3 tag_up = tag_cs[2];
					// A model joins the first bucket whose forward, right and up each differ by
					// less than 5 degrees from that bucket's axes. Otherwise it opens its own
					// bucket. Matching is always against the bucket's first model, not a running
					// average.
					if (GeometryHelper.Angle(this_forward, tag_forward) < 5 &&
						GeometryHelper.Angle(this_right, tag_right) < 5 &&
						GeometryHelper.Angle(this_up, tag_up) < 5)
					{
						find_tag_cs = tag_cs;
						break;
					}
				}
				if (find_tag_cs == null)
				{
					find_tag_cs = this_cs;
					dic_check_cs_mgc.Add(find_tag_cs, new List<ModelGroupCtl>());
				}
				dic_check_cs_mgc[find_tag_cs].Add(this_find_mc);
			}

			DZGInfo di = new DZGInfo();
			//通过不同的坐标系 先合并 大块
			foreach (var item in dic_check_cs_mgc)
			{
				List<Vector3> cs = item.Key;
				List<ModelGroupCtl> list = item.Value;
				if (cs == null)
				{
					continue;
				}
				if (cs.Count != 3)
				{
					continue;
				}
				if (list == null)
				{
					continue;
				}
				Vector3 forward = cs[0];
				Vector3 right = cs[1];
				Vector3 up = cs[2];
				//根据距离进行 分组
				List<ModelGroupCtl> order_list = list.OrderBy(m => dic_dis[m][0]).ToList();
				List<List<ModelGroupCtl>> order_list_group = null;
				AddGroup(dic_dis, order_list, ref order_list_group);
				for (int i = 0; i < order_list_group.Count; i++)
				{
					List<ModelGroupCtl> this_group = order_list_group[i];
					if (this_group == null || this_group.Count == 0)
					{
						continue;
					}
					// Cluster extents take the furthest face in each direction: the largest front,
					// right and up offsets and the smallest back, left and down offsets.
					float dis_qian = this_group.Max(m => dic_dis[m][0]);
					float dis_hou = this_group.Min(m => dic_dis[m][1]);
					float dis_left = this_group.Min(m => dic_dis[m][2]);
					float dis_right = this_group.Max(m => dic_dis[m][3]);
					float dis_up = this_group.Max(m => dic_dis[m][4]);
					float dis_down = this_group.Min(m => dic_dis[m][5]);
					di.singes.Add(new DZGInfoSinge(forward, right, up, this_group, dis_qian, dis_hou, dis_left, dis_right, dis_up, dis_down));
				}
			}

			return di;
		}

		/// <summary>
		/// 将列表中的模型 依次加入分组
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="groups"></param>
		private static void AddGroup(Dictionary<ModelGroupCtl, List<float>> dic_dis, List<ModelGroupCtl> ms, ref List<List<ModelGroupCtl>> groups)
		{
			if (ms == null || ms.Count == 0)
			{
				return;
			}

			// Places the first model that touches any existing group, then restarts on the
			// shortened list. A new group is seeded from ms[0] only when no remaining model
			// touches any group. No later model can touch a group once another has been opened, so
			// the groups come out as the connected clusters of the overlap test.
			for (int i = 0; i < ms.Count; i++)
			{
				ModelGroupCtl m = ms[i];
				if (m == null)
				{
					ms.RemoveAt(i);
					i--;
					continue;
				}
				if (AddGroup(dic_dis, m, ref groups))
				{
					ms.RemoveAt(i);
					//递归
					AddGroup(dic_dis, ms, ref groups);
					return;
				}
			}

			// The seeding model is removed before recursing, so each call shortens the list by one
			// until the empty-list return stops it.
			ModelGroupCtl m_this = ms[0];
			ms.RemoveAt(0);
			if (groups == null)
			{
				groups = new List<List<ModelGroupCtl>>();
			}
			groups.Add(new List<ModelGroupCtl>() { m_this });
			//递归
			AddGroup(dic_dis, ms, ref groups);
		}
		/// <summary>
		/// 给已经存在的分组 添加点 （ms里面的点 都与groups里的 点 同向）返回Flase表示没能加入任何一组 True表示加入了某一组
		/// </summary>
		/// <param name="m"></param>
		/// <param name="groups"></param>
		private static bool AddGroup(Dictionary<ModelGroupCtl, List<float>> dic_dis, ModelGroupCtl m, ref List<List<ModelGroupCtl>> groups)
		{
			if (dic_dis == null)
			{
				return false;
			}
			if (m == null)
			{
				return false;
			}
			if (groups == null)
			{
				groups = new List<List<ModelGroupCtl>>();
			}
			if (groups.Count == 0)
			{
				groups.Add(new List<ModelGroupCtl>() { m });
				return true;
			}
			// Every interval is widened by 50 on both sides, so two boxes up to 100 apart on an
			// axis still count as touching. For example, front faces at 0 to 600 and 680 to 1200
			// become -50 to 650 and 630 to 1250, which overlap.
			float dis_qian = dic_dis[m][0] + 50;//背面W
			float dis_hou = dic_dis[m][1] - 50;//正面W
			float dis_left = dic_dis[m][2] - 50;//左面Y
			float dis_right = dic_dis[m][3] + 50;//右面Y
			float dis_up = dic_dis[m][4] + 50;//上面Z
			float dis_down = dic_dis[m][5] - 50;//下面Z
			for (int i = 0; i < groups.Count; i++)
			{
				List<ModelGroupCtl> this_group = groups[i];
				if (this_group != null)
				{
					for (int j = 0; j < this_group.Count; j++)
					{
						ModelGroupCtl m_other = this_group[j];
						if (m_other == null)
						{
							continue;
						}
						float this_dis_qian = dic_dis[m_other][0] + 50;//背面W
						float this_dis_hou = dic_dis[m_other][1] - 50;//正面W
						float this_dis_left = dic_dis[m_other][2] - 50;//左面Y
						float this_dis_right = dic_dis[m_other][3] + 50;//右面Y
						float this_dis_up = dic_dis[m_other][4] + 50;//上面Z
						float this_dis_down = dic_dis[m_other][5] - 50;//下面Z
						// The model joins a group only if it overlaps one member of that group on
						// all three axes. Being near the group's overall extent is not enough.
						bool b1 = CheckCD(dis_hou, dis_qian, this_dis_hou, this_dis_qian);
						bool b2 = CheckCD(dis_left, dis_right, this_dis_left, this_dis_right);
						bool b3 = CheckCD(dis_down, dis_up, this_dis_down, this_dis_up);
						if (b1 && b2 && b3)
						{
							this_group.Add(m);
							return true;
						}
					}
				}
			}
			return false;
		}

		private static bool CheckCD(float min1, float max1, float min2, float max2)
		{
			// Closed-interval overlap check: touching endpoints count. For example, [0,10] and
			// [10,20] overlap, while [0,10] and [11,20] do not.
			if (min1 >= min2 && min1 <= max2)
			{
				return true;
			}
			if (max1 >= min2 && max1 <= max2)
			{
				return true;
			}
			if (min2 >= min1 && min2 <= max1)
			{
				return true;
			}
			if (max2 >= min1 && max2 <= max1)
			{
				return true;
			}
			return false;
		}
	}
}
