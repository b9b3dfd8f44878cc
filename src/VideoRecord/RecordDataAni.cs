/*
 * Stores the animation segments for one animated target and gives them access to the shared
 * recording timeline. RecordDataAni keeps an ordered list of RecordDataAniSinge segments, and each
 * segment points back to its RecordDataAni through belong, which in turn belongs to a
 * RecordDataAnis. Most timeline queries on either class are forwarded up this belong chain.
 * Selection works on two levels: the owner chooses a node, and the node chooses one of its
 * segments. Segment neighbours are found by their position in the list, so OrderBy affects
 * GetPrve, GetNext and CheckIsLast. The base methods return neutral defaults, and subclasses
 * supply the real behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord
{
	public class RecordDataAni
	{
		public RecordDataAnis belong { get; protected set; }
		/// <summary>
		/// Identity that the owner's key lookup relies on; only subclasses can assign it.
		/// </summary>
		public object key { get; protected set; }
		public List<RecordDataAniSinge> anis { get; protected set; }
		/// <summary>
		/// Counts as selected only while the owner also has this node chosen (see CheckIsChoose).
		/// </summary>
		public RecordDataAniSinge choose { get; protected set; }

		public RecordDataAni()
		{
			anis = new List<RecordDataAniSinge>();
		}

		public virtual RecordDataAni Copy(RecordDataAnis belong)
		{
			return null;
		}

		/// <summary>
		/// Each non-null segment is copied with the new node as its owner. choose is then
		/// re-pointed to the copy's segment at the same index, so the copy never refers to this
		/// node's segments.
		/// </summary>
		protected void CopyTo(RecordDataAni copy)
		{
			if (anis != null)
			{
				for (int i = 0; i < anis.Count; i++)
				{
					var item = anis[i];
					if (item == null) continue;
					copy.anis.Add(item.Copy(copy));
				}
			}

			if (choose != null)
			{
				int index = anis.IndexOf(choose);
				if (index >= 0)
				{
					copy.choose = copy.anis[index];
				}
			}


		}

		public virtual string GetAniTargetName()
		{
			return "";
		}

		public virtual Vector3 GetCenter_M()
		{
			return Vector3.zero;
		}

		/// <summary>
		/// These forwarders have no null guard, so belong must be set; the Find, Check and Slider
		/// forwarders fall back to defaults instead.
		/// </summary>
		public int GetCurentFramerate()
		{
			return belong.GetCurentFramerate();
		}

		public int GetVideoFramerate()
		{
			return belong.GetVideoFramerate();
		}

		public int GetVideoAllViewNodeGroupNum()
		{
			return belong.GetVideoAllViewNodeGroupNum();
		}

		public int GetVideoAllViewNodeNum()
		{
			return belong.GetVideoAllViewNodeNum();
		}

		public float GetVideoAllTime()
		{
			return belong.GetVideoAllTime();
		}

		public int GetVideoAllFramerate()
		{
			return belong.GetVideoAllFramerate();
		}

		public RecordDataAniSinge GetChoose()
		{
			return choose;
		}

		/// <summary>
		/// Only the upper bound is checked, so index must be non-negative.
		/// </summary>
		public RecordDataAniSinge GetNode(int index)
		{
			if (anis == null) return null;
			if (anis.Count <= index) return null;
			return anis[index];
		}

		public virtual void DoBackAni(Transform target)
		{
		}

		public virtual void DoBackAni()
		{
		}

		public virtual void DoBackPlayVideos()
		{

		}

		/// <summary>
		/// Compares references with the final list entry, so it is only meaningful after the list
		/// has been ordered.
		/// </summary>
		public bool CheckIsLast(RecordDataAniSinge target)
		{
			if (target == null) return false;
			if (anis == null) return false;
			if (anis.Count == 0) return false;
			return anis[anis.Count - 1] == target;
		}

		public virtual bool CheckCanAddAni()
		{
			return false;
		}

		/// <summary>
		/// 检查是否有动画
		/// </summary>
		/// <returns></returns>
		public bool CheckHaveAni()
		{
			if (anis == null) return false;
			if (anis.Count == 0) return false;
			return true;
		}

		public bool CheckContains(RecordDataAniSinge target)
		{
			if (target == null) return false;
			return anis.Contains(target);
		}

		public virtual bool CheckBelong(GameObject g)
		{
			return false;
		}

		public bool CheckIsChoose(RecordDataAniSinge target)
		{
			// Requires both levels of selection: the owner has chosen this node, and this node has
			// chosen target.
			return CheckIsChoose() && this.choose == target;
		}

		public bool CheckIsChoose()
		{
			if (belong == null) return false;
			return belong.CheckIsChoose(this);
		}

		public virtual RecordDataAni CheckKeyEquals(object targetkey)
		{
			return null;
		}

		public bool CheckViewIsClear()
		{
			if (belong == null) return false;
			return belong.CheckViewIsClear();
		}

		/// <summary>
		/// Run after a removal so that choose never keeps pointing at a segment that is no longer
		/// in anis.
		/// </summary>
		public void CheckChooseOnDelete()
		{
			if (choose != null)
			{
				if (!anis.Contains(choose))
				{
					choose = null;
				}
			}
		}

		/// <summary>
		/// LINQ OrderBy is a stable sort that returns a new list. For example, centers [30, 10, 30]
		/// come back as the 10 segment followed by the two 30 segments in their original order.
		/// </summary>
		static protected List<RecordDataAniSinge> OrderBy(List<RecordDataAniSinge> list)
		{
			if (list == null) return null;
			return list.OrderBy(item => item.GetCenterFramertate()).ToList();
		}

		public void OrderBy()
		{
			// anis is replaced by a new list instance, so any reference held to the old list keeps
			// the old order.
			anis = OrderBy(anis);
		}


		public virtual void FindRecordDataVideoSinges(ref List<RecordDataVideoSinge> singes)
		{

		}

		public void FindFrameratePosByFramerate(int target_framerate, ref int singe_index, ref float singe_pos_framerate_bl)
		{
			if (belong == null) return;
			belong.FindFrameratePosByFramerate(target_framerate, ref singe_index, ref singe_pos_framerate_bl);
		}

		public int FindFramerateByFrameratePos(int singe_index, float singe_pos_framerate_bl)
		{
			if (belong == null) return 0;
			return belong.FindFramerateByFrameratePos(singe_index, singe_pos_framerate_bl);
		}

		public void UpdateAnimationStartEndFramerate()
		{
			if (anis == null) return;
			for (int i = 0; i < anis.Count; i++)
			{
				anis[i]?.UpdateAnimationStartEndFramerate();
			}
		}

		public void Delete(int start, int end)
		{
			if (anis == null) return;
			// Walks backward because a segment's Delete can remove itself from anis. The bounds
			// check skips an index that has moved past the end after a removal.
			for (int i = anis.Count - 1; i >= 0; i--)
			{
				if (i >= anis.Count) continue;
				anis[i]?.Delete(start, end);
			}
		}

		public virtual void AddAni(int framerate_index)
		{
			// The base ignores framerate_index and replays the animation at the current frame.
			DoObjectAnimation(GetCurentFramerate());
		}

		public bool Delete(RecordDataAniSinge ani)
		{
			if (anis == null || ani == null) return false;
			if (!anis.Contains(ani)) return false;
			// Removes the segment, lets the owner clear any selection that is now stale (this
			// reaches this node's CheckChooseOnDelete if this node is still chosen), and then
			// replays at the current frame so the scene reflects the removal.
			anis.Remove(ani);
			belong?.CheckChooseOnDelete();
			DoObjectAnimation(GetCurentFramerate());
			return true;
		}

		public void Choose(RecordDataAniSinge target)
		{
			choose = target;
		}

		public void Choose()
		{
			if (belong == null) return;
			belong.Choose(this);
		}

		public void OnSetCurentFramerate()
		{
			// Moving the playhead drops the selected segment.
			choose = null;

		}

		protected virtual void DoObjShowAnimationBefore()
		{

		}

		protected virtual void DoObjShowAnimationIng()
		{

		}

		protected virtual void DoObjShowAnimationAfter()
		{

		}

		public virtual void DoObjectAnimation(int framerate_index)
		{

		}

		public float FramerateNumToSliderBL(int curent_framerate)
		{
			if (belong == null) return 0;
			return belong.FramerateNumToSliderBL(curent_framerate);
		}

		public int SliderBLToFramerateNum(float bl)
		{
			// With no owner, the frame for a slider ratio defaults to 1, while the reverse
			// conversion defaults to 0.
			if (belong == null) return 1;
			return belong.SliderBLToFramerateNum(bl);
		}
	}

	/// <summary>
	/// A single time segment of a RecordDataAni. Most members forward to the owner, and prev/next
	/// neighbours depend on the order of the owner's anis list.
	/// </summary>
	public class RecordDataAniSinge
	{
		public RecordDataAni belong { get; protected set; }

		public virtual RecordDataAniSinge Copy(RecordDataAni belong)
		{
			return null;
		}

		public bool Delete()
		{
			if (belong == null) return false;
			return belong.Delete(this);
		}

		public void Choose()
		{
			if (belong == null) return;
			belong.Choose(this);
		}

		public void FindFrameratePosByFramerate(int target_framerate, ref int singe_index, ref float singe_pos_framerate_bl)
		{
			if (belong == null) return;
			belong.FindFrameratePosByFramerate(target_framerate, ref singe_index, ref singe_pos_framerate_bl);
		}

		public int FindFramerateByFrameratePos(int singe_index, float singe_pos_framerate_bl)
		{
			if (belong == null) return 0;
			return belong.FindFramerateByFrameratePos(singe_index, singe_pos_framerate_bl);
		}

		public bool CheckViewIsClear()
		{
			if (belong == null) return false;
			return belong.CheckViewIsClear();
		}

		public bool CheckIsChoose()
		{
			if (belong == null) return false;
			return belong.CheckIsChoose(this);
		}

		public virtual int GetCenterFramertate()
		{
			return 0;
		}

		/// <summary>
		/// No null guard here, unlike the Find and Check forwarders above.
		/// </summary>
		public int GetVideoFramerate()
		{
			return belong.GetVideoFramerate();
		}

		public int GetVideoAllViewNodeGroupNum()
		{
			return belong.GetVideoAllViewNodeGroupNum();
		}

		public int GetVideoAllViewNodeNum()
		{
			return belong.GetVideoAllViewNodeNum();
		}

		public float GetVideoAllTime()
		{
			return belong.GetVideoAllTime();
		}

		public int GetVideoAllFramerate()
		{
			return belong.GetVideoAllFramerate();
		}

		/// <summary>
		/// With anis [a, b, c], b.GetPrve() returns a, and a.GetPrve() returns null. The result is
		/// also null when this segment is not in the list or the list has fewer than two entries.
		/// </summary>
		public RecordDataAniSinge GetPrve()
		{
			if (belong == null) return null;
			if (belong.anis == null) return null;
			if (belong.anis.Count <= 1) return null;
			int index = belong.anis.IndexOf(this);
			if (index == -1) return null;
			if (index == 0) return null;
			return belong.anis[index - 1];
		}

		public RecordDataAniSinge GetNext()
		{
			if (belong == null) return null;
			if (belong.anis == null) return null;
			if (belong.anis.Count <= 1) return null;
			int index = belong.anis.IndexOf(this);
			if (index == -1) return null;
			if (index == belong.anis.Count - 1) return null;
			return belong.anis[index + 1];
		}


		public virtual void UpdateAnimationStartEndFramerate()
		{
		}

		public virtual void Delete(int start, int end)
		{

		}

		public virtual void DoObjectAnimationStart()
		{

		}

		public virtual void DoObjectAnimationEnd()
		{

		}

		public virtual void DoObjectAnimation(int framerate_index)
		{

		}

		public float FramerateNumToSliderBL(int curent_framerate)
		{
			if (belong == null) return 0;
			return belong.FramerateNumToSliderBL(curent_framerate);
		}

		public int SliderBLToFramerateNum(float bl)
		{
			if (belong == null) return 1;
			return belong.SliderBLToFramerateNum(bl);
		}
	}
}
