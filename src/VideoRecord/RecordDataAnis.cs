/*
 * Keeps the top-level list of per-target animation nodes for a RecordData, along with the node
 * currently chosen. Each CheckAdd method searches the existing nodes by key and creates a new
 * typed node only when nothing matches, so repeated calls with an equal key return the same node.
 * Playhead changes go downward: OnSetCurentFramerate replays every node at the owner's current
 * frame and then clears the chosen node's segment selection. Timeline and frame conversion queries
 * go upward to RecordData. Clear resets every node's objects before removing the nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
	public class RecordDataAnis
	{
		public RecordData belong { get; private set; }
		public List<RecordDataAni> nodes { get; protected set; }
		public RecordDataAni choose { get; protected set; }
		public RecordDataAnis(RecordData belong)
		{
			this.belong = belong;
			nodes = new List<RecordDataAni>();
		}

		/// <summary>
		/// Each non-null node is copied with the new collection as its owner. choose is mapped to
		/// the copy at the same index.
		/// </summary>
		public RecordDataAnis Copy(RecordData belong)
		{
			RecordDataAnis recordDataAnis = new RecordDataAnis(belong);

			if (nodes != null)
			{
				for (int i = 0; i < nodes.Count; i++)
				{
					var item = nodes[i];
					if (item == null) continue;
					recordDataAnis.nodes.Add(item.Copy(recordDataAnis));
				}
			}

			if (choose != null)
			{
				int index = nodes.IndexOf(choose);
				if (index >= 0)
				{
					recordDataAnis.choose = recordDataAnis.nodes[index];
				}
			}

			return recordDataAnis;
		}

		public void DoObjectAnimation()
		{
			// Reads the owner's current frame, so belong must be set.
			DoObjectAnimation(belong.curent_framerate);
		}

		public void AddAni(int framerate_index)
		{
			// Nothing is added when no node is chosen.
			if (choose == null) return;
			choose.AddAni(framerate_index);
		}

		public void Choose(RecordDataAni node)
		{
			if (node == choose) return;
			choose = node;
		}

		/// <summary>
		/// choose is left unchanged here; CheckChooseOnDelete clears it once the node is no longer
		/// in nodes.
		/// </summary>
		public void Delete(RecordDataAni node)
		{
			if (nodes == null) return;
			if (!nodes.Contains(node)) return;
			nodes.Remove(node);
		}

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

		public RecordDataAni GetChoose()
		{
			return choose;
		}

		public RecordDataAni GetNode(int index)
		{
			if (nodes == null) return null;
			if (nodes.Count <= index) return null;
			return nodes[index];
		}

		public void Clear()
		{
			if (nodes != null)
			{
				for (int i = 0; i < nodes.Count; i++)
				{
					var item = nodes[i];
					if (item == null) continue;
					// Objects are reset before the list is emptied, because the nodes can no
					// longer be reached once it is cleared.
					item.DoBackAni();
				}

				nodes.Clear();
			}

			choose = null;
		}

		/// <summary>
		/// Returns the first non-null result of a node's CheckKeyEquals. That result is whatever
		/// the node returns, not necessarily the node itself.
		/// </summary>
		private RecordDataAni FindAni(object key)
		{
			if (key == null) return null;
			for (int i = 0; i < nodes.Count; i++)
			{
				var item = nodes[i];
				if (item == null) continue;

				var check = item.CheckKeyEquals(key);
				if (check != null)
				{
					return check;
				}
			}

			return null;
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

		/// <summary>
		/// Returns the first node whose CheckBelong accepts the object, in list order.
		/// </summary>
		public RecordDataAni FindBelongModel(GameObject target)
		{
			if (nodes == null) return null;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i] == null) continue;
				if (nodes[i].CheckBelong(target))
				{
					return nodes[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Each node appends its own entries to the shared list that the caller passes in.
		/// </summary>
		public void FindRecordDataVideoSinges(ref List<RecordDataVideoSinge> singes)
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i] == null) continue;
				nodes[i].FindRecordDataVideoSinges(ref singes);
			}
		}

		public bool CheckIsChoose(RecordDataAni target)
		{
			return this.choose == target;
		}

		public bool CheckViewIsClear()
		{
			if (belong == null) return false;
			return belong.CheckViewIsClear();
		}

		public void CheckChooseOnDelete()
		{
			// Clears on two levels: the chosen node is dropped if it was removed, and otherwise it
			// is asked to drop a stale segment.
			if (choose != null)
			{
				if (!nodes.Contains(choose))
				{
					choose = null;
				}
				else
				{
					choose.CheckChooseOnDelete();
				}
			}
		}

		/// <summary>
		/// 添加模型动画
		/// </summary>
		/// <param name="key">检测动画是否重复的数据</param>
		/// <param name="targets">目标模型</param>
		/// <returns></returns>
		public RecordDataAni CheckAddAniModel(object key, List<GameObject> targets)
		{
			// A node that already exists for the key is returned even if it is a different
			// subclass. targets are used only when a new node is created.
			if (key == null) return null;
			if (targets == null) return null;

			RecordDataAni exit = FindAni(key);
			if (exit == null)
			{
				exit = new RecordDataAniModel(this, key, targets, true);
				nodes.Add(exit);
			}

			return exit;
		}

		public RecordDataAni CheckAddAniBrick(object key, NewCustomPlaneMesh target)
		{
			if (key == null) return null;
			if (target == null) return null;

			RecordDataAni exit = FindAni(key);
			if (exit == null)
			{
				exit = new RecordDataAniBrick(this, key, target);
				nodes.Add(exit);
			}

			return exit;
		}

		public RecordDataAni CheckAddAniLight(object key, Light target, float old_sun_horizontal_angle, float old_sun_position_angle)
		{
			if (key == null) return null;
			if (target == null) return null;

			RecordDataAni exit = FindAni(key);
			if (exit == null)
			{
				// The old sun angles are passed only when a new node is created; for an existing
				// key they are ignored.
				exit = new RecordDataAniSun(this, key, target, old_sun_horizontal_angle, old_sun_position_angle);
				nodes.Add(exit);
			}

			return exit;
		}

		public RecordDataAni CheckAddAniCeiling(object key, NewPlaneMeshKitUpDownCeiling target)
		{
			if (key == null) return null;
			if (target == null) return null;

			RecordDataAni exit = FindAni(key);
			if (exit == null)
			{
				exit = new RecordDataAniCeiling(this, key, target);
				nodes.Add(exit);
			}

			return exit;
		}

		public void UpdateAnimationStartEndFramerate()
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i]?.UpdateAnimationStartEndFramerate();
			}
		}

		/// <summary>
		/// Only the nodes' segments are removed here; the nodes themselves stay in the list even
		/// when they are left empty.
		/// </summary>
		public void DeleteAniByFramerate(int start, int end)
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i]?.Delete(start, end);
			}
		}

		/// <summary>
		/// Nodes are replayed in list order, and each one applies only the segments whose range
		/// contains framerate_index.
		/// </summary>
		public void DoObjectAnimation(int framerate_index)
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i] == null) continue;
				nodes[i].DoObjectAnimation(framerate_index);
			}
		}

		public void DoBackAni()
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i] == null) continue;
				nodes[i].DoBackAni();
			}
		}

		public void DoBackPlayVideos()
		{
			if (nodes == null) return;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i] == null) continue;
				nodes[i].DoBackPlayVideos();
			}
		}

		public void OnSetCurentFramerate()
		{
			int framerate_index = belong.curent_framerate;
			// Replays first and then clears the chosen node's segment selection, so a segment
			// chosen before the move is not kept.
			DoObjectAnimation(framerate_index);
			if (choose != null)
			{
				choose.OnSetCurentFramerate();
			}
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
}
