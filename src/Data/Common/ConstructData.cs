/*
 * Holds data records for a product texture reference, a ZhenLie layout with positioned items, and
 * per-point chamfer settings, plus methods that edit, rescale, mirror or rotate them in place.
 * Most setters return true only when a value actually changed, so callers can tell whether
 * anything needs refreshing. CPlaneChamfer entries are keyed by integer x,y. The static helpers
 * round Vector2 positions to ints, then find, add, move or prune entries in a list passed by ref.
 * TakeCham combines one point's chamfer settings with its two neighbours to build a polyline
 * through ChamferingBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data.Common {
	/// <summary>
	/// A DBase record pairing a texture id with a material name; p_id is reported as a texture id
	/// and remapped by ReplaceID.
	/// </summary>
	public class DProduct : DBase {
		public long p_id;
		public string mat_name = "";
		public DProduct () {

		}
		private DProduct (long p_id, string mat_name) {
			this.p_id = p_id;
			this.mat_name = mat_name;
		}
		public static DProduct Create () {
			return new DProduct ();
		}
		public static DProduct Create (long p_id, string mat_name) {
			return new DProduct (p_id, mat_name);
		}
		/// <summary>
		/// Passes p_id to DBase.AddIDs so the collected texture ids include this product's texture.
		/// </summary>
		public override void GetTextureIDs (ref List<long> ids) {
            DBase.AddIDs(p_id, ref ids);
		}
		public override void GetComponentIDs (ref List<long> ids) {
			base.GetComponentIDs (ref ids);
		}
		/// <summary>
		/// The base class remaps its own ids first; p_id is then swapped only on an exact match.
		/// </summary>
		public override void ReplaceID (long oldid, long newid) {
			base.ReplaceID (oldid, newid);
			if (p_id == oldid) {
				p_id = newid;
			}
		}
		public long GetProductTextureID () {
			return p_id;
		}
		public string GetProductMaterialName () {
			return mat_name;
		}
		/// <summary>
		/// Writes nothing and returns false when both values already match; otherwise overwrites
		/// both and returns true, even if only one of them differed.
		/// </summary>
		public bool SetSProduct (long tid, string mat_name) {
			if (p_id == tid && this.mat_name == mat_name) {
				return false;
			}
			p_id = tid;
			this.mat_name = mat_name;
			return true;
		}
		public bool SetTextureID (long tid) {

			if (p_id == tid) {
				return false;
			}
			p_id = tid;
			return true;
		}
		public bool SetMaterialName (string mat_name) {
			if (this.mat_name == mat_name) {
				return false;
			}
			this.mat_name = mat_name;
			return true;
		}
	}
	/// <summary>
	/// t stores a ZhenLieType as an int and s its parameter string; AdaptZoom passes both to
	/// ZhenLieBase.Get.
	/// </summary>
	public class DZhenLie {
		public int t;
		public List<long> his;
		public List<DZhenLieItem> ims;
		public string s = "";


		public DZhenLie () {

		}
		/// <summary>
		/// Change-detecting setter: false means the type and the parameters were both already
		/// equal.
		/// </summary>
		public bool SetZhenLieAndParString (ZhenLieType t, string par) {
			if (this.t == (int)t && this.s == par) {
				return false;
			}
			this.t = (int)t;
			this.s = par;
			return true;
		}

		/// <summary>
		/// Scales the parameters through the object built from t and s and stores its new par back
		/// in s, then scales each non-null item; ims may be null.
		/// </summary>
		public void AdaptZoom (float blx, float bly) {
			ShareObj.ZhenLie.ZhenLieBase o = ShareObj.ZhenLie.ZhenLieBase.Get ((ZhenLieType)this.t, this.s);
			o.AdaptZoom (blx, bly);
			this.s = o.par;
			if (this.ims != null) {
				for (int i = 0; i < this.ims.Count; i++) {
					if (this.ims [i] != null) {
						this.ims [i].AdaptZoom (blx, bly);
					}
				}
			}
		}

		/// <summary>
		/// Derives separate x and y scale factors from the old and new sizes. For example, a
		/// template width of 200 and a new width of 300 give bl = 1.5. Only the size ratios reach
		/// AdaptZoom.
		/// </summary>
		public void DoTransformData (DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
		                             float new_minx, float new_maxx, float new_miny, float new_maxy) {
			float tw = template_maxx - template_minx;
			float th = template_maxy - template_miny;
			float newSpaceX = new_maxx - new_minx;
			float newSpaceY = new_maxy - new_miny;
			// A zero-size template would divide by zero, so the data is left unchanged.
			if (tw == 0f || th == 0f) {
				//无法模板匹配
				return;
			}
			float bl = newSpaceX / tw;
			float blY = newSpaceY / th;

			this.AdaptZoom (bl, blY);
		}
	}
	/// <summary>
	/// Item with index i and integer coordinates x,y; AdaptZoom scales only x and y, and z starts
	/// at 100.
	/// </summary>
	public class DZhenLieItem {
		public long i;
		public int x;
		public int y;
		public int a;
		public int z=100;
		public DZhenLieItem () {
		}
		public DZhenLieItem (long index, int x, int y, int a, int z) {
			this.i = index;
			this.x = x;
			this.y = y;
			this.a = a;
			this.z = z;
		}
		public void AdaptZoom (float blx, float bly) {
			// Rounds after scaling. For example, x=7 and blx=1.5 give 10.5, which Mathf.RoundToInt
			// rounds to the even 10.
			this.x = Mathf.RoundToInt (this.x * blx);
			this.y = Mathf.RoundToInt (this.y * bly);
		}
	}

	/// <summary>
	/// Chamfer settings for one integer point x,y. A null ch means no chamfer, and ch.t holds the
	/// type as an int: the Check methods test 0 to 4.
	/// </summary>
	public class CPlaneChamfer : DBase,IChamferData {

		public int x;
		public int y;
		public DChamfering ch;
		public CPlaneChamfer () {


		}
		private CPlaneChamfer (int x, int y, DChamfering ch) {
			this.x = x;
			this.y = y;
			this.ch = ch;
		}
		public static CPlaneChamfer Create (int x, int y, DChamfering ch) {
			return new CPlaneChamfer (x, y, ch);
		}
		/// <summary>
		/// True only when ch exists and its type is not 0.
		/// </summary>
		public bool CheckHaveCham () {
			if (this.ch == null) {
				return false;
			}
			if (this.ch.t == 0) {
				//无设置
				return false;
			}
			return true;
		}
		public bool CheckIsNone () {
			if (this.ch == null) {
				return true;
			}
			return this.ch.t == 0;
		}
		public bool CheckIsArc () {
			if (this.ch == null) {
				return false;
			}
			return this.ch.t == 1;
		}
		public bool CheckIsUnArc () {
			if (this.ch == null) {
				return false;
			}
			return this.ch.t == 2;
		}
		public bool CheckIsCut () {
			if (this.ch == null) {
				return false;
			}
			return this.ch.t == 3;
		}
		public bool CheckIsOrthogonal () {
			if (this.ch == null) {
				return false;
			}
			return this.ch.t == 4;
		}
		public ChamferingType GetChamType () {
			if (this.ch == null) {
				return ChamferingType.none;
			}
			return (ChamferingType)this.ch.t;
		}
		public string GetChamParameterString () {
			if (this.ch == null) {
				return null;
			}
			return this.ch.str;
		}
		//设置打磨点的x,y
		public void SetPointChamCut (int x, int y) {
			this.x = x;
			this.y = y;
		}
		/// <summary>
		/// Choosing none drops ch entirely instead of keeping a type-0 record. Any other type
		/// creates ch on first use or defers to ch.ChangeType. Returns false when nothing changed,
		/// for example when none is chosen while ch is already null.
		/// </summary>
		public bool ChangeChamferingType (ChamferingType t) {
			if (t == ChamferingType.none) {
				if (ch != null) {
					this.ch = null;
					return true;
				}
			} else {
				if (this.ch == null) {
					this.ch = DChamfering.Create (t);
					return true;
				} else {
					return this.ch.ChangeType (t);
				}
			}
			return false;
		}
		/// <summary>
		/// Each ChangeChamfering method forwards to ch and returns false while no chamfer is set,
		/// so a type must be chosen before its parameters can be edited.
		/// </summary>
		public bool ChangeChamferingArcR (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeArcR (i);
		}
		public bool ChangeChamferingArcNum (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeArcNum (i);
		}
		public bool ChangeChamferingUnArcR (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeUnArcR (i);
		}
		public bool ChangeChamferingUnArcNum (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeUnArcNum (i);
		}
		public bool ChangeChamferingCutPL (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeCutPL (i);
		}
		public bool ChangeChamferingCutNL (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeCutNL (i);
		}
		public bool ChangeChamferingOrthogonalPL (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeOrthogonalPL (i);
		}
		public bool ChangeChamferingOrthogonalNL (int i) {
			if (this.ch == null) {
				return false;
			}
			return this.ch.ChangeOrthogonalNL (i);
		}
		public void SetChamParameterString (string s) {
			if (this.ch == null) {
				return;
			}
			this.ch.SetChamParameterString (s);
		}
		/// <summary>
		/// Reflects target across center: target 30 with center 50 gives 70.
		/// </summary>
		private static int Mirror (int target, int center) {
			return center - (target - center);
		}

		/// <summary>
		/// Mirrors the point, then passes the mirror on to ch if one is set.
		/// </summary>
		public void MirrorX (int center) {
			this.x = Mirror (this.x, center);
			if (this.ch == null) {
				return;
			}
			this.ch.MirrorX ();
		}

		public void MirrorY (int center) {
			this.y = Mirror (this.y, center);
			if (this.ch == null) {
				return;
			}
			this.ch.MirrorY ();
		}

		/// <summary>
		/// The rotated point is rounded back to ints, and ch receives the same centre and angle.
		/// </summary>
		public void Rotate (Vector2 c, int angle) {
			Vector2 p = P2.Rotate (new Vector2 (this.x, this.y), c, angle);
			this.x = Mathf.RoundToInt (p.x);
			this.y = Mathf.RoundToInt (p.y);
			if (this.ch == null) {
				return;
			}
			this.ch.Rotate (c, angle);
		}
		//根据没有倒角的点，清除和重组倒角列表
		public static void CheckRemoveAddCham<T> (List<T> ls, ref List<CPlaneChamfer> chams_cut) where T : IOpenLineObj {


			// Keys are "x_y" strings, so the first kept entry wins at each point. Null or
			// chamfer-less entries are removed in place, and i steps back after RemoveAt so the
			// next item is not skipped.
			Dictionary<string, CPlaneChamfer> kv = new Dictionary<string, CPlaneChamfer> ();
			if (chams_cut != null) {
				for (int i = 0; i < chams_cut.Count; i++) {
					if (chams_cut [i] == null || chams_cut [i].CheckHaveCham () == false) {
						chams_cut.RemoveAt (i);
						i--;
						continue;
					}
					string k = chams_cut [i].x + "_" + chams_cut [i].y;
					if (!kv.ContainsKey (k)) {
						kv.Add (k, chams_cut [i]);
					}
				}
			}

			// The caller's reference now points to a new list holding the de-duplicated entries.
			chams_cut = kv.Values.ToList ();

			kv.Clear ();
			kv = null;

		}

		//必须传入旧点的x,y
		public static void UpdatePointCham (Vector2 old_p, Vector2 new_p, ref List<CPlaneChamfer> chams_cut) {
			// Rounding lets both points compare against the integer coordinates stored in the
			// list.
			int oldx = Mathf.RoundToInt (old_p.x);
			int oldy = Mathf.RoundToInt (old_p.y);
			int newx = Mathf.RoundToInt (new_p.x);
			int newy = Mathf.RoundToInt (new_p.y);
			UpdatePointCham (oldx, oldy, newx, newy, ref chams_cut);
		}
		//必须传入旧点的x,y
		public static void UpdatePointCham (int oldx, int oldy, int newx, int newy, ref List<CPlaneChamfer> chams_cut) {
			// A null list is ignored, and only the first entry at the old point is moved.
			if (chams_cut == null) {
				return;
			}
			for (int i = 0; i < chams_cut.Count; i++) {
				if (chams_cut [i] != null && chams_cut [i].x == oldx && chams_cut [i].y == oldy) {
					chams_cut [i].x = newx;
					chams_cut [i].y = newy;
					return;
				}
			}
		}
		/*
			根据免B线和打磨数据，获取打磨曲线
			prev=免死线的前一个点，point=免死线的焦点，next=免死线的下一个点，
			ch=打磨设置参数s的库（封装了倒角参数），ref prev_cut=倒角线的第一个点，next_cut=倒角线的最后一个点，
			ref cham=倒角线的折线们，ref cham_obj打磨的对象数据。
			返回值true=拿到正确打磨，false拿到错误打磨
		*/
		public bool TakeCham (Vector2 prev,Vector2 point,Vector2 next, ref Vector2 prev_cut, ref Vector2 next_cut, ref List<Vector2> cham, ref ChamferingBase cham_obj) {

			Vector2 p_prev = prev;
			Vector2 p = point;
			Vector2 p_next = next;

			// Without a chamfer type, false is returned and the ref arguments are left untouched.
			if (!this.CheckHaveCham ()) {
				return false;
			}
			// The angle between the directions toward prev and next selects the case. Within 1
			// degree of 180 the three points are nearly collinear, so no chamfer is made.
			Vector2 a = (p_prev - p).normalized;
			Vector2 b = (p_next - p).normalized;
			float toAngle = GeometryHelper.AngleFromTo (a, b);
			if (Mathf.Abs (180f - toAngle) < 1f) {
				//直线不做打磨
				return false;
			}
			ChamferingBase c = null;
			// At 180 degrees or more the neighbours are swapped before ChamferingBase.Get, and the
			// path is reversed afterwards so its order matches an unswapped call.
			bool needReverse = toAngle >= 180f;
			if (!needReverse) {
				c = ChamferingBase.Get ((ChamferingType)this.ch.t, this.ch.str, p_prev, p, p_next);
			} else {
				c = ChamferingBase.Get ((ChamferingType)this.ch.t, this.ch.str, p_next, p, p_prev);
			}
			if (c == null) {
				return false;
			}
			List<Vector2> cs = c.GetPaths ();
			// A path needs at least two points to give separate start and end cut points.
			if (cs == null || cs.Count < 2) {
				return false;
			}
			if (needReverse) {
				cs.Reverse ();
			}
			// The path's endpoints become prev_cut and next_cut; the whole path and the chamfer
			// object go out through cham and cham_obj.
			Vector2 start = cs [0];
			Vector2 end = cs [cs.Count - 1];
			prev_cut = start;
			next_cut = end;

			cham = cs;
			cham_obj = c;

			return true;
		}
		/// <summary>
		/// Get-or-create lookup: a null list is allocated, and a point with no entry gets a new
		/// chamfer-less record appended, so the result is never null.
		/// </summary>
		public static CPlaneChamfer FindCheckAddChamfer (Vector2 p, ref List<CPlaneChamfer> chams) {
			if (chams == null) {
				chams = new List<CPlaneChamfer> ();
			}
			int px = Mathf.RoundToInt (p.x);
			int py = Mathf.RoundToInt (p.y);
			for (int i = 0; i < chams.Count; i++) {
				CPlaneChamfer c = chams [i];
				if (c == null) {
					continue;
				}
				if (c.x == px && c.y == py) {
					return c;
				}
			}
			CPlaneChamfer cpc = CPlaneChamfer.Create (px, py, null);
			chams.Add (cpc);
			return cpc;
		}
		/// <summary>
		/// Read-only counterpart that skips null entries and returns null for a null list or when
		/// no entry matches.
		/// </summary>
		public static CPlaneChamfer FindChamfer (Vector2 p, List<CPlaneChamfer> chams) {
			if (chams == null) {
				return null;
			}
			int px = Mathf.RoundToInt (p.x);
			int py = Mathf.RoundToInt (p.y);
			for (int i = 0; i < chams.Count; i++) {
				CPlaneChamfer c = chams [i];
				if (c == null) {
					continue;
				}
				if (c.x == px && c.y == py) {
					return c;
				}
			}
			return null;
		}
		/// <summary>
		/// Maps the point through DJGG.DoTransformData with the template and new bounds, then
		/// rounds it back to integer coordinates.
		/// </summary>
		public void DoTransformData (DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
			float new_minx, float new_maxx, float new_miny, float new_maxy) {
			Vector2 p = new Vector2 (x, y);
			p = DJGG.DoTransformData (jgg, p, template_minx, template_maxx, template_miny, template_maxy,
				new_minx, new_maxx, new_miny, new_maxy);
			x = Mathf.RoundToInt (p.x);
			y = Mathf.RoundToInt (p.y);
		}
	}
}
