/*
 * Defines timed camera-move and model-animation entries and one fixed template that schedules them
 * on a timeline running from 0 to 1.0. The helper below walks the target objects, keeps only
 * structural model groups, and records for each group its eight bound corners in millimetres, its
 * axis vectors and six signed distances along those axes. It then clusters groups whose forward,
 * right and up axes each agree within 5 degrees.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace VideoRecord {
	public static class RecordHelper {
		/// <summary>
		/// The numeric values are explicit, and none = 0 is what a default-initialised field or a
		/// parameterless ViewAction holds.
		/// </summary>
		public enum ViewActionState {
			none = 0,
			从左到右平移 = 1,
			从上到下平移 = 2,
			旋转 = 3,
			细节展示 = 4,
		}

		/// <summary>
		/// Setters are protected, so values are fixed by the four-argument constructor or by
		/// subclasses; the parameterless constructor leaves none, zero times and no reverse.
		/// </summary>
		public class ViewAction {
			// 视角运镜类型
			public ViewActionState viewType { get; protected set; }
			// 开始时间
			public float start_time { get; protected set; }
			// 结束时间
			public float end_time { get; protected set; }
			// 反向播放
			public bool b_reverse { get; protected set; }
			public ViewAction () { }
			public ViewAction (ViewActionState viewType, float start_time, float end_time, bool b_reverse) {
				this.viewType = viewType;
				this.start_time = start_time;
				this.end_time = end_time;
				this.b_reverse = b_reverse;
			}
		}

		/// <summary>
		/// Mirrors ViewAction but carries an AniType, so animations are scheduled on the same
		/// start/end window scheme as camera moves.
		/// </summary>
		public class AniAction {
			// 模型动画类型
			public AniType aniType { get; protected set; }
			// 开始时间
			public float start_time { get; protected set; }
			// 结束时间
			public float end_time { get; protected set; }
			// 反向播放
			public bool b_reverse { get; protected set; }
			public AniAction () { }
			public AniAction (AniType aniType, float start_time, float end_time, bool b_reverse) {
				this.aniType = aniType;
				this.start_time = start_time;
				this.end_time = end_time;
				this.b_reverse = b_reverse;
			}
		}

		// 对战模式：正向三侧面往下看视角环绕，俯视视角环绕，细节展示
		public class RecordTemplateDZG2 {
			// 视角运镜
			public List<ViewAction> views { get; protected set; }
			// 动画
			public List<AniAction> anis { get; protected set; }
			/// <summary>
			/// The four view windows run back to back (0–0.3, 0.3–0.5, 0.5–0.8, 0.8–1.0) with no
			/// gap. The second animation, 0.45–0.7 and reversed, spans the boundary between the
			/// rotation and the top-down move.
			/// </summary>
			public RecordTemplateDZG2 () {
				views = new List<ViewAction>();
				anis = new List<AniAction>();

				{
					views.Add(new ViewAction(ViewActionState.从左到右平移, 0f, 0.3f, false));
					views.Add(new ViewAction(ViewActionState.旋转, 0.3f, 0.5f, false));
					views.Add(new ViewAction(ViewActionState.从上到下平移, 0.5f, 0.8f, false));
					views.Add(new ViewAction(ViewActionState.细节展示, 0.8f, 1.0f, false));

					anis.Add(new AniAction(AniType.model_dzg_fuhe1_1, 0f, 0.3f, false));
					anis.Add(new AniAction(AniType.model_opendoor, 0.45f, 0.7f, true));
				}
			}
		}

		public static class Helper {
			// 分析结构层并添加围绕的视角数据
			public static void Add (MonoBehaviour mono, UnityEngine.Camera camera, RecordDataAniModel target, ref RecordData data) {
				// Any missing argument makes the call a silent no-op.
				if (mono == null || camera == null || target == null || data == null) {
					return;
				}
				// 分析结构体
				if (target.targets == null || target.targets.Count == 0) {
					return;
				}
				// Tracks groups already taken, because nested or repeated targets can return the
				// same component from GetComponentsInChildren, and adding it twice to the
				// dictionaries below would throw on Add.
				List<ModelGroupCtl> all_mgc = new List<ModelGroupCtl>();
				// 存储MCG坐标 （中心位置）单位：mm
				Dictionary<ModelGroupCtl, List<Vector3>> dic_pos = new Dictionary<ModelGroupCtl, List<Vector3>>();
				// 存储MGC长宽高向量 （中心位置） 单位：mm
				Dictionary<ModelGroupCtl, List<Vector3>> dic_pol = new Dictionary<ModelGroupCtl, List<Vector3>>();
				// 存储MGC到镜头的距离
				Dictionary<ModelGroupCtl, List<float>> dic_dis = new Dictionary<ModelGroupCtl, List<float>>();

				// 分析每一个
				for (int i = 0; i < target.targets.Count; i++) {
					GameObject t = target.targets[i];
					if (t == null) {
						continue;
					}
					// With the default argument this searches the object itself and its active
					// descendants only.
					ModelGroupCtl[] mgcs = t.GetComponentsInChildren<ModelGroupCtl>();
					if (mgcs == null || mgcs.Length == 0) {
						continue;
					}
					for (int j = 0; j < mgcs.Length; j++) {
						ModelGroupCtl mgc = mgcs[j];
						if (mgc == null) {
							continue;
						}
						if (mgc.component == null) {
							continue;
						}
						if (all_mgc.Contains(mgc)) {
							continue;
						}
						// 只加载结构层模型，且不为转角立柱
						if (mgc.component.GetComponentType() != ModelClass.ComponentType.外框) {
							continue;
						}
						if (mgc.IsCornerColumnArk()) {
							continue;
						}
						all_mgc.Add(mgc);

						// Scaling by 1000 turns the centre into the millimetre units used for the
						// sizes, e.g. a centre at 0.25 becomes 250.
						Vector3 _pos = 1000 * mgc.GetCenterPositon(false);
						Vector3 _pol = new Vector3(((float)mgc.zoomWidth), ((float)mgc.zoomHigh), ((float)mgc.zoomThick));

						Vector3 _pos_0 = Vector3.zero;
						Vector3 _pos_1 = Vector3.zero;
						Vector3 _pos_2 = Vector3.zero;
						Vector3 _pos_3 = Vector3.zero;
						Vector3 _pos_4 = Vector3.zero;
						Vector3 _pos_5 = Vector3.zero;
						Vector3 _pos_6 = Vector3.zero;
						Vector3 _pos_7 = Vector3.zero;
						// The helper fills the eight corners through ref parameters. The indices
						// 0, 1, 3 and 5 read below depend on the corner order it produces.
						SceneInterfaceFunHelper.GetModelBoundsPoints(_pos, _pol, mgc.transform.right, mgc.transform.up, mgc.transform.forward
							, ref _pos_0, ref _pos_1, ref _pos_2, ref _pos_3, ref _pos_4, ref _pos_5, ref _pos_6, ref _pos_7);
						List<Vector3> _pos_points = new List<Vector3>() { _pos_0, _pos_1, _pos_2, _pos_3, _pos_4, _pos_5, _pos_6, _pos_7 };
						dic_pos.Add(mgc, _pos_points);

						Vector3 forward = mgc.transform.forward;
						Vector3 right = mgc.transform.right;
						Vector3 up = mgc.transform.up;
						dic_pol.Add(mgc, new List<Vector3>() { forward, right, up });

						Vector3 p;
						float d;
						float d_forward, d_right, d_up;
						float d_right_2, d_up_2;
						{
							p = _pos_points[3];
							d = GeometryHelper.GetPlaneToPointDestance(forward, Vector3.zero, p);
							if (GeometryHelper.Angle(p, forward) > 90) {
								d = d * -1;
							}
							p = _pos_points[0];
							d_forward = GeometryHelper.GetPlaneToPointDestance(forward, Vector3.zero, p);
							if (GeometryHelper.Angle(p, forward) > 90) {
								d_forward = d_forward * -1;
							}
							p = _pos_points[0];
							d_right = GeometryHelper.GetPlaneToPointDestance(right, Vector3.zero, p);
							if (GeometryHelper.Angle(p, right) > 90) {
								d_right = d_right * -1;
							}
							p = _pos_points[1];
							d_right_2 = GeometryHelper.GetPlaneToPointDestance(right, Vector3.zero, p);
							if (GeometryHelper.Angle(p, right) > 90) {
								d_right_2 = d_right_2 * -1;
							}
							p = _pos_points[5];
							d_up = GeometryHelper.GetPlaneToPointDestance(up, Vector3.zero, p);
							if (GeometryHelper.Angle(p, up) > 90) {
								d_up = d_up * -1;
							}
							p = _pos_points[0];
							d_up_2 = GeometryHelper.GetPlaneToPointDestance(up, Vector3.zero, p);
							if (GeometryHelper.Angle(p, up) > 90) {
								d_up_2 = d_up_2 * -1;
							}
						}
						// Order matters: index 0 is corner 3 along forward, then corner 0 along
						// forward, corners 0 and 1 along right, and corners 5 and 0 along up. Code
						// further down reads index 0.
						dic_dis.Add(mgc, new List<float>() { d, d_forward, d_right, d_right_2, d_up, d_up_2 });
					}
				}

				// 分组
				Dictionary<List<Vector3>, List<ModelGroupCtl>> dic = new Dictionary<List<Vector3>, List<ModelGroupCtl>>();
				// Each group joins the first existing cluster whose key axes are all within 5
				// degrees of its own, else it starts a new one. The tolerance is checked only
				// against the key, which is the first member's axis list.
				foreach (System.Collections.Generic.KeyValuePair<ModelGroupCtl, List<Vector3>> keyValue in dic_pol) {
					ModelGroupCtl m = keyValue.Key;
					List<Vector3> v = keyValue.Value;
					if (m == null) {
						continue;
					}
					if (v == null || v.Count != 3) {
						continue;
					}
					Vector3 v_f = v[0];
					Vector3 v_r = v[1];
					Vector3 v_u = v[2];

					List<Vector3> keyDK = null;

					// List keys compare by reference, so clusters are found by scanning and
					// comparing angles, not by dictionary lookup.
					foreach (var item in dic) {
						List<Vector3> _v = item.Key;
						if (_v == null || _v.Count != 3) {
							continue;
						}
						Vector3 _v_f = _v[0];
						Vector3 _v_r = _v[1];
						Vector3 _v_u = _v[2];
						if (GeometryHelper.Angle(v_f, _v_f) < 5 && GeometryHelper.Angle(v_r, _v_r) < 5 && GeometryHelper.Angle(v_u, _v_u) < 5) {
							keyDK = _v;
							break;
						}
					}
					if (keyDK == null) {
						keyDK = v;
						dic.Add(keyDK, new List<ModelGroupCtl>());
					}
					dic[keyDK].Add(m);
				}
				foreach (System.Collections.Generic.KeyValuePair<List<Vector3>, List<ModelGroupCtl>> keyValue in dic) {
					List<Vector3> v = keyValue.Key;
					List<ModelGroupCtl> list = keyValue.Value;
					if (v == null || v.Count != 3 || list == null) {
						continue;
					}
					Vector3 v_f = v[0];
					Vector3 v_r = v[1];
					Vector3 v_u = v[2];
					list.OrderBy(m => dic_dis[m][0]).ToList();
				}
			}

			/// <summary>
			/// Returns a new list sorted ascending by GetDis and hands a null list back as is.
			/// OrderBy is stable, so entries with equal keys keep their input order.
			/// </summary>
			private static List<ModelGroupCtl> Order (Vector3 forward, List<ModelGroupCtl> list, Dictionary<ModelGroupCtl, List<Vector3>> dic_pol) {
				if (list == null) {
					return list;
				}
				list = list.OrderBy(v => GetDis(forward, v, dic_pol)).ToList();
				return list;
			}

			private static float GetDis (Vector3 forward, ModelGroupCtl m, Dictionary<ModelGroupCtl, List<Vector3>> dic_pol) {
				if (m == null) {
					return 0;
				}
				if (dic_pol == null || !dic_pol.ContainsKey(m)) {
					return 0;
				}
				List<Vector3> v = dic_pol[m];
				if (v == null || v.Count == 0) {
					return 0;
				}
				Vector3 pos_s = v[0];
				Vector3 pos_e = Vector3.zero + forward * 10000f;
				return 0;
			}


		}
	}
}
