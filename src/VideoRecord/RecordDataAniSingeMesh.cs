/*
 * Animates a group of scene objects over a frame range [start_framerate_index,
 * end_framerate_index] of the recording timeline. MoveFramerate keeps the boundaries within the
 * total frame count and between the neighbouring segments, and it also stores each boundary as a
 * video index and ratio. UpdateAnimationStartEndFramerate uses those stored positions to rebuild
 * the frames after the timeline changes. DoObjectAnimation turns a frame into a progress value
 * from 0 to 1, lets the owner reset its objects, then runs DoOtherAni and applies a per-object
 * pose through DoPSR. DoPSR moves each target by temporarily parenting it under one shared helper
 * object placed at the animation anchor.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace VideoRecord
{
	public class RecordDataAniSingeMesh : RecordDataAniSinge
	{
		public virtual AniType aniType { get;protected set; }
		public bool b_reverse { get;protected set; }
		public int start_framerate_index { get;protected set; }//开始帧率序号
		public int end_framerate_index { get;protected set; }//结束帧率序号

		protected int start_singe_index;//开始帧率的所述多张视频序号
		protected float start_singe_pos_framerate_bl;//开始帧率的所述单个视频所在位置帧率比例
		protected int end_singe_index;//结束帧率的所述多张视频序号
		protected float end_singe_pos_framerate_bl;//结束帧率的所述单个视频所在位置帧率比例

		/// <summary>
		/// Maps each driven object to the curve that supplies its rotation, scale and offset for a
		/// given progress value.
		/// </summary>
		protected Dictionary<GameObject, AniTranSinge> anis { get; set; }
		protected List<AniOther> other_ani { get; set; }

		public RecordDataAniSingeMesh()
		{
			anis = new Dictionary<GameObject, AniTranSinge>();
			other_ani = new List<AniOther>();
		}

		/// <summary>
		/// The boundaries go through SetStartEndFramerateIndex, so the copy is clamped against its
		/// own neighbours and total frame count. This needs the copy's owner chain to be set,
		/// because the clamping reads the total frame count through it.
		/// </summary>
		protected void CopyTo(RecordDataAniSingeMesh copy)
		{
			if (copy == null) return;
			copy.aniType = this.aniType;
			copy.b_reverse = this.b_reverse;
			copy.SetStartEndFramerateIndex(start_framerate_index, end_framerate_index);

			copy.anis.Clear();
			foreach (var item in anis)
			{
				copy.anis.Add(item.Key, item.Value);
			}
			copy.other_ani.Clear();
			foreach (var item in other_ani)
			{
				copy.other_ani.Add(item);
			}
		}

		public override int GetCenterFramertate()
		{
			// Uses integer division, so a range of 10..25 gives 17.
			return (start_framerate_index + end_framerate_index) / 2;
		}

		public virtual List<AniType> GetAniTypes()
		{
			return null;
		}

		/// <summary>
		/// Returns the display label for t. Any type without a case here, such as CAN_NOT_USE,
		/// gives an empty string.
		/// </summary>
		public static String GetAniTypyName(AniType t)
		{
			String name = "";
			switch (t)
			{
				case AniType.model_whole_ZoomXYZ_TanXing:
					name = "缩放";
					break;
				case AniType.model_whole_ZoomXYZ_RotateY:
					name = "缩放旋转";
					break;
				case AniType.model_whole_掉落_TanXing:
					name = "掉落";
					break;
				case AniType.model_whole_升起_TanXing:
					name = "升起";
					break;



				case AniType.model_no_whole_for_zoom:
					name = "顺序弹出";
					break;
				case AniType.model_no_whole_for_zoom_ex:
					name = "顺序弹出1";
					break;


				case AniType.model_no_whole_spell1:
					name = "拼装1";
					break;
				case AniType.model_no_whole_spell2:
					name = "拼装2";
					break;
				case AniType.model_no_whole_spell3:
					name = "拼装3";
					break;
				case AniType.model_no_whole_spell4:
					name = "拼装4";
					break;



				case AniType.model_opendoor:
					name = "开门";
					break;
				case AniType.model_dzg_fuhe1:
					name = "定制柜复合1";
					break;
				case AniType.model_dzg_fuhe1_1:
					name = "定制柜复合1.1";
					break;
				case AniType.model_dzg_fuhe2:
					name = "定制柜复合2";
					break;
				case AniType.model_dzg_fuhe2_1:
					name = "定制柜复合2.1";
					break;



				case AniType.brick_zoom_move_rotate_min:
					name = "铺砖1";
					break;
				case AniType.brick_zoom_move_rotate_max:
					name = "铺砖2";
					break;
				case AniType.brick_zoom_move_rotate_center:
					name = "铺砖3";
					break;




				case AniType.light_x_10_y_0_360:
					name = "阳光1";
					break;
				case AniType.light_x_20_y_0_360:
					name = "阳光2";
					break;
				case AniType.light_x_30_y_0_360:
					name = "阳光3";
					break;
				case AniType.light_x_40_y_0_360:
					name = "阳光4";
					break;
				case AniType.light_x_10_80_y_0:
					name = "阳光5";
					break;
				case AniType.light_x_10_80_y_90:
					name = "阳光6";
					break;
				case AniType.light_x_10_80_y_180:
					name = "阳光7";
					break;
				case AniType.light_x_10_80_y_270:
					name = "阳光8";
					break;


				case AniType.ceiling_缩放弹出:
					name = "吊顶1";
					break;
				case AniType.ceiling_掉落:
					name = "吊顶2";
					break;
			}
			return name;
		}


		/// <summary>
		/// Moves only the start by the difference after first keeping it below the end. For
		/// example, with a range of 10..20, v=25 becomes 19, and MoveFramerate(9, 0) gives 19..20.
		/// Returns false if nothing changed.
		/// </summary>
		public bool SetStartFramerateIndex(int v)
		{
			if (v >= end_framerate_index)
			{
				v = end_framerate_index - 1;
			}

			int len = v - start_framerate_index;
			return MoveFramerate(len, 0, false);
		}

		public bool SetEndFramerateIndex(int v)
		{
			// Mirrors SetStartFramerateIndex: the end is kept at least one frame after the start,
			// and only the end moves.
			if (v <= start_framerate_index)
			{
				v = start_framerate_index + 1;
			}

			int len = v - end_framerate_index;
			return MoveFramerate(0, len, false);
		}

		public void SetStartEndFramerateIndex(int start, int end)
		{
			// Zeroing both fields first makes the move amounts equal the target frames, and the
			// result is still clamped. If start and end are both 0, MoveFramerate returns at once
			// and the stored video positions are not refreshed.
			start_framerate_index = 0;
			end_framerate_index = 0;
			MoveFramerate(start, end, false);
		}

		public bool SetAniType(AniType v)
		{
			if (aniType == v) return false;
			aniType = v;
			UpdateAnimation();
			return true;
		}

		public bool SetReverse(bool b)
		{
			if (b_reverse == b) return false;
			b_reverse = b;
			// Replays the animation at the center frame so the flip can be seen straight away.
			DoObjectAnimation(GetCenterFramertate());
			return true;
		}

		/// <summary>
		/// Clamps the proposed start and end to [min1, max1], where min1 is the previous segment's
		/// end (or 0) and max1 is the next segment's start (or the total frame count). len is the
		/// minimum gap kept from each bound: 1 when resizing, and the current length when moving
		/// the whole segment. For example, with the previous end at 10, the next start at 50 and a
		/// range of 20..30, MoveFramerate(25) proposes 45..55, which is clamped to 40..50 so the
		/// length of 10 is kept.
		/// </summary>
		private bool MoveFramerate(int start_move, int end_move, bool b_keep_len)
		{
			if (start_move == 0 && end_move == 0) return false;

			int start_new = start_framerate_index + start_move;
			int end_new = end_framerate_index + end_move;

			int min1 = 0;//和前一个的最小边界
			int max1 = GetVideoAllFramerate();//和后一个的最大边界
			int len = end_framerate_index - start_framerate_index;
			// If the timeline has shrunk, the current end is cut back to the total frame count.
			// This changes the field even when the method later returns false.
			if (len > (max1 - start_framerate_index))
			{
				len = max1 - start_framerate_index;
				end_framerate_index = start_framerate_index + len;
			}
			if (!b_keep_len)
			{
				len = 1;
			}

			var prve = GetPrve() as RecordDataAniSingeMesh;
			if (prve != null)
			{
				if (min1 < prve.end_framerate_index)
				{
					min1 = prve.end_framerate_index;
				}
			}

			var next = GetNext() as RecordDataAniSingeMesh;
			if (next != null)
			{
				if (max1 > next.start_framerate_index)
				{
					max1 = next.start_framerate_index;
				}
			}

			if (start_new < min1) start_new = min1;//内部调整
			if (start_new > (max1 - len)) start_new = max1 - len;//内部调整

			if (end_new < (min1 + len)) end_new = min1 + len;//内部调整
			if (end_new > max1) end_new = max1;//内部调整

			if (start_new == start_framerate_index && end_new == end_framerate_index) return false;
			start_framerate_index = start_new;
			// Each boundary is also saved as a video index and ratio so it can be rebuilt after
			// the timeline changes.
			FindFrameratePosByFramerate(start_framerate_index, ref start_singe_index, ref start_singe_pos_framerate_bl);
			end_framerate_index = end_new;
			FindFrameratePosByFramerate(end_framerate_index, ref end_singe_index, ref end_singe_pos_framerate_bl);
			return true;
		}

		public bool MoveFramerate(int v)
		{
			// Shifts both boundaries by v while keeping the current length.
			return MoveFramerate(v,v, true);
		}

		public override void UpdateAnimationStartEndFramerate()
		{
			// Rebuilds the frames from the saved video positions, then applies them again from
			// zero so the neighbour and total clamping runs once more.
			int start = FindFramerateByFrameratePos(start_singe_index, start_singe_pos_framerate_bl);
			int end = FindFramerateByFrameratePos(end_singe_index, end_singe_pos_framerate_bl);
			start_framerate_index = 0;
			end_framerate_index = 0;
			MoveFramerate(start, end, false);
		}

		/// <summary>
		/// Removal goes through the base Delete(), which takes this segment out of the owner's list
		/// and replays the owner's animation.
		/// </summary>
		public override void Delete(int start, int end)
		{
			//在删除范围之中
			if (this.start_framerate_index >= start && this.end_framerate_index <= end)
			{
				Delete();
			}

			if (this.start_framerate_index >= end && this.end_framerate_index <= end)
			{
				Delete();
			}
		}

		public override void DoObjectAnimationStart()
		{
			DoObjectAnimation(start_framerate_index);
		}

		public override void DoObjectAnimationEnd()
		{
			DoObjectAnimation(end_framerate_index);
		}

		public override void DoObjectAnimation(int framerate_index)
		{
			// Frames outside the inclusive range are ignored, so a segment affects objects only
			// while the playhead is inside it.
			if (start_framerate_index > framerate_index || end_framerate_index < framerate_index)
			{
				return;
			}

			if (aniType == AniType.CAN_NOT_USE)
			{
				return;
			}

			// The owner resets its objects first, so the pose below is applied to the reset state
			// and not added to the previous frame's pose. belong must be set.
			belong.DoBackAni();
			// For a range of 10..30, frame 15 gives 0.25, and with b_reverse set it gives 0.75.
			float ani_progress = (framerate_index - start_framerate_index) / (float)(end_framerate_index - start_framerate_index);
			if (b_reverse)
			{
				ani_progress = 1 - ani_progress;
			}
			DoOtherAni(ani_progress);
			foreach (var item in anis)
			{
				var model = item.Key;
				var model_ani = item.Value;

				if (model == null) continue;
				if (model_ani == null) continue;

				Do(model.transform, model_ani, ani_progress);
			}
		}

		/// <summary>
		/// Hook for subclasses; by default it applies the position, scale and rotation pose.
		/// </summary>
		protected virtual void Do(Transform target, AniTranSinge ani,float t)
		{
			DoPSR(target, ani, t);
		}

		/// <summary>
		/// One helper object, found by this name in the scene, is shared by every segment and
		/// reused on each call.
		/// </summary>
		const string model_ctrl_temp_parent_name = "model_ctrl_temp_parent";
		Transform model_ctrl_temp_parent;
		/// <summary>
		/// The target is parented to the helper at the anchor while keeping its world pose. The
		/// helper is then scaled, rotated and offset, and the target is parented back to its
		/// original parent while keeping its new world pose, so the transform is rotated and scaled
		/// around the anchor. ani.Get fills in the Euler angles, scale and offset for progress t.
		/// </summary>
		protected void DoPSR(Transform target, AniTranSinge ani, float t)
		{
			if (target == null) return;
			if (ani == null) return;
			Transform parent = target.parent;
			CrreateTempParent(ani.anchor);
			target.transform.SetParent(model_ctrl_temp_parent, true);

			float euler_x = 0;
			float euler_y = 0;
			float euler_z = 0;
			Vector3 sca = Vector3.one;
			Vector3 pos = Vector3.zero;
			ani.Get(t, ref euler_x, ref euler_y, ref euler_z, ref sca, ref pos);

			//缩放太小，当做不可见
			//不要改，最小缩放要显示，不用管即将出现多少问题
			float scale_min = 0.0001f;
			// The flags are read before the clamp, because after it every axis would pass the
			// test.
			bool b_scale_x = sca.x >= scale_min;
			bool b_scale_y = sca.y >= scale_min;
			bool b_scale_z = sca.z >= scale_min;
			sca.x = Mathf.Max(sca.x, scale_min);
			sca.y = Mathf.Max(sca.y, scale_min);
			sca.z = Mathf.Max(sca.z, scale_min);

			//gui 能通过 位置 == 1000,1000,1000 来判断不可见
			//当该值修改后，这边的值要修改
			if (!b_scale_x && !b_scale_y && !b_scale_z)
			{
				model_ctrl_temp_parent.transform.position = new Vector3(1000, 1000, 1000);
			}
			else
			{
				model_ctrl_temp_parent.transform.position = ani.anchor + pos;
			}


			//最小缩放要显示
			model_ctrl_temp_parent.transform.localScale = sca;
			Vector3 euler = new Vector3(euler_x, euler_y, euler_z);
			// Sets the world rotation from Euler angles in degrees, turning the target around the
			// helper's anchor position.
			model_ctrl_temp_parent.transform.rotation = Quaternion.Euler(euler);
			// Passing true keeps the new world pose, so the animated result stays in the target's
			// own local values.
			target.transform.SetParent(parent, true);

			var lights = target.GetComponentsInChildren<Light>();
			if (lights != null)
			{
				for (int i = 0; i < lights.Length; i++)
				{
					var l = lights[i];
					if (l == null) continue;
				}
			}
		}

		/// <summary>
		/// Resets the helper to an identity pose at the anchor on every call. Otherwise the
		/// reparenting would measure the target against the pose left over from the previous object
		/// or segment.
		/// </summary>
		private void CrreateTempParent(Vector3 anchor)
		{
			var g = GameObject.Find(model_ctrl_temp_parent_name);
			if (g == null)
			{
				g = new GameObject(model_ctrl_temp_parent_name);
			}

			g.transform.localScale = Vector3.one;
			g.transform.rotation = Quaternion.identity;
			g.transform.position = anchor;

			this.model_ctrl_temp_parent = g.transform;
		}

		/// <summary>
		/// Receives the same progress value, already reversed if b_reverse is set.
		/// </summary>
		protected virtual void DoOtherAni(float t)
		{

		}

		protected virtual void UpdateAnimation()
		{
			// By default, changing the type only resets the owner's objects; subclasses can
			// rebuild the animation.
			belong?.DoBackAni();
		}
	}
}
