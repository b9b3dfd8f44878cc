/*
 * Nested helper classes of FCLDesignCrl that hold the state a UI or async callback needs, so a
 * handler can be passed as a plain delegate. UiCallbacks shows localized hint views and forwards a
 * few clicks. The panel-split classes share one SplitState whose num counts pending pieces; the
 * last placed piece deletes the source panel and reports completion. The dialog classes set up a
 * split view and, once a count or grid is chosen, run the split, queue the new groups for
 * selection and call AddColumnArkOrComponentFinish. Delegates are created once and cached through
 * `??` assignment, so repeated calls reuse the same instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;
using System;

using Newtonsoft.Json;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;

using System.Linq.Expressions;
using DG.Tweening;
using NativeWebSocket;
using BelraDor;
using ModelClass;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UIClass;




using Image = UnityEngine.UI.Image;
using TriLibCore;


/// <summary>
/// 逻辑处理
/// </summary>
public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
	private sealed partial class UiCallbacks
	{
		/// <summary>
		/// The null-conditional calls do nothing when there is no icon instance or it has no click
		/// action.
		/// </summary>
		internal void InvokeAIIconClick()
		{
			UIAIIcon.instance?.ActionClick?.Invoke();
		}
		internal void OpenSetToolView()
		{
			UIMgr.Instance.Open("SetToolView", false, null);
		}
		internal void ClearModelViewerSelection()
		{
			// Clears the selection on the active model viewer's controller, passing true.
			ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
		}
		/// <summary>
		/// Does nothing, so it can be handed over wherever a callback is required but no action is
		/// wanted.
		/// </summary>
		internal void DoNothing()
		{
		}
		/// <summary>
		/// Looks up the localized text for the numeric ID through MultilingualManage and passes it
		/// to the HintInfoView on obj with a 1.5 display value; obj must carry that component, or
		/// SetInit is called on null.
		/// </summary>
		internal void ShowHintInfo124(GameObject obj)
		{
			obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(124.ToString()), 1.5f);
		}
		/// <summary>
		/// Shows the text for ID 158 with a display value of 3, the same as the B and C variants.
		/// </summary>
		internal void ShowHintInfo158A(GameObject obj)
		{
			obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(158.ToString()), 3);
		}
		internal void ShowHintInfo158B(GameObject obj)
		{
			obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(158.ToString()), 3);
		}
		internal void ShowHintInfo158C(GameObject obj)
		{
			obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(158.ToString()), 3);
		}
		/// <summary>
		/// HintFrameView takes null as its second argument where HintInfoView takes a display
		/// value.
		/// </summary>
		internal void ShowHintFrame137(GameObject obj1)
		{
			obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(137.ToString()), null);
		}
		internal void ShowHintFrame58(GameObject obj1)
		{
			obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(58.ToString()), null);
		}
		internal void ShowHintFrame53(GameObject obj)
		{
			obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(53.ToString()), null);
		}
		internal void ShowHintInfo114(GameObject obj1)
		{
			obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(114.ToString()), 3);
		}
		internal void ShowHintInfo115(GameObject obj1)
		{
			obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(115.ToString()), 3);
		}
		internal void ShowHintInfo106(GameObject obj1)
		{
			obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(106.ToString()), 3);
		}
	}

	/// <summary>
	/// One instance is shared by every piece callback of a single split; num counts pieces not yet
	/// placed, and sPoint is the origin added to each area's minPoint.
	/// </summary>
	private sealed class SplitState
	{
		public Vector3 sPoint;
		public int num;
		public FCLDesignCrl owner;
		public int allNum;
		public int amendNum;
	}

	/// <summary>
	/// Pairs the panel being split (temp) with the shared state; temp supplies the coordinate on
	/// the fixed axis and one dimension, and is deleted after the last piece.
	/// </summary>
	private sealed class SplitSource
	{
		public ModelGroupCtl temp;
		public FCLDesignCrl.SplitState state;
	}

	private sealed class HorizontalPanelSplit
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.SplitSource source;
		/// <summary>
		/// Each piece is named and then placed: x is the area's centre, y is the source's local Y,
		/// and z is the area's minPoint.y, all divided by 1000. Example: sPoint.x 0, minPoint.x
		/// 200, Size.x 600 gives x = 200 + 300 = 500, so 0.5.
		/// </summary>
		internal void OnPanelCreated(ModelGroupCtl mgc)
		{
			FCLComm.SetComponentName(mgc);
			var pos = new Vector3(source.state.sPoint.x + areaInfo.minPoint.x + areaInfo.Size.x / 2, source.temp.GetLP_Y, source.state.sPoint.z + areaInfo.minPoint.y) / 1000;
			// Width and depth come from the area, rounded to int, and the height is kept from the
			// source panel.
			FCLComm.SetModelGroupCtlInfo(mgc, pos, (int)Mathf.RoundToInt(areaInfo.Size.x), source.temp.zoomHigh, (int)Mathf.RoundToInt(areaInfo.Size.y));
			// Pre-decrement means only the callback that takes num to zero deletes the source and
			// calls InterruptComplete; with num 3, the third callback does it, so the source
			// outlives every piece.
			if (--source.state.num == 0)
			{
				source.state.owner.DeleteComponent(source.temp);
				source.state.owner.InterruptComplete(ref source.state.allNum, source.state.amendNum);
			}
		}
	}

	/// <summary>
	/// Side variant: x stays at the source's local X, y is the area's vertical centre and z is its
	/// minPoint.x, so the area's x axis maps to depth.
	/// </summary>
	private sealed class SidePanelSplit
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.SplitSource source;
		internal void OnPanelCreated(ModelGroupCtl mgc)
		{
			FCLComm.SetComponentName(mgc);
			var pos = new Vector3(source.temp.GetLP_X, source.state.sPoint.y + areaInfo.minPoint.y + areaInfo.Size.y / 2,
				source.state.sPoint.z + areaInfo.minPoint.x) / 1000;
			// The source keeps its width; height is the area's y size and thickness is the area's
			// x size.
			FCLComm.SetModelGroupCtlInfo(mgc, pos, (int)source.temp.zoomWidth, (int)Mathf.RoundToInt(areaInfo.Size.y),
				(int)Mathf.RoundToInt(areaInfo.Size.x));
			if (--source.state.num == 0)
			{
				source.state.owner.DeleteComponent(source.temp);
				source.state.owner.InterruptComplete(ref source.state.allNum, source.state.amendNum);
			}
		}
	}

	/// <summary>
	/// Front variant: z stays at the source's local Z, x and y are the area's centre, and thickness
	/// is taken from the source.
	/// </summary>
	private sealed class FrontPanelSplitA
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.SplitSource source;
		internal void OnPanelCreated(ModelGroupCtl mgc)
		{
			FCLComm.SetComponentName(mgc);
			var pos = new Vector3(source.state.sPoint.x + areaInfo.minPoint.x + areaInfo.Size.x / 2,
				source.state.sPoint.y + areaInfo.minPoint.y + areaInfo.Size.y / 2,
				source.temp.GetLP_Z) / 1000;
			FCLComm.SetModelGroupCtlInfo(mgc, pos, (int)Mathf.RoundToInt(areaInfo.Size.x),
				(int)Mathf.RoundToInt(areaInfo.Size.y),
				(int)source.temp.zoomThick);
			if (--source.state.num == 0)
			{
				source.state.owner.DeleteComponent(source.temp);
				source.state.owner.InterruptComplete(ref source.state.allNum, source.state.amendNum);
			}
		}
	}

	/// <summary>
	/// Places pieces the same way as FrontPanelSplitA.
	/// </summary>
	private sealed class FrontPanelSplitB
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.SplitSource source;
		internal void OnPanelCreated(ModelGroupCtl mgc)
		{
			FCLComm.SetComponentName(mgc);
			var pos = new Vector3(source.state.sPoint.x + areaInfo.minPoint.x + areaInfo.Size.x / 2,
				source.state.sPoint.y + areaInfo.minPoint.y + areaInfo.Size.y / 2,
				source.temp.GetLP_Z) / 1000;
			FCLComm.SetModelGroupCtlInfo(mgc, pos, (int)Mathf.RoundToInt(areaInfo.Size.x),
				(int)Mathf.RoundToInt(areaInfo.Size.y),
				(int)source.temp.zoomThick);
			if (--source.state.num == 0)
			{
				source.state.owner.DeleteComponent(source.temp);
				source.state.owner.InterruptComplete(ref source.state.allNum, source.state.amendNum);
			}
		}
	}

	/// <summary>
	/// 分割
	/// </summary>
	private sealed class VerticalSplitResult
	{
		public List<ModelGroupCtl> listModelGroup;
		public FCLDesignCrl owner;
		public Action<bool, List<ModelGroupCtl>> onSplitDone;
		/// <summary>
		/// On success the first source group is added to the delete list, the returned groups
		/// become the pending selection, and AddColumnArkOrComponentFinish applies both; on failure
		/// nothing changes. The delete list must already exist, because it is appended to, not
		/// replaced.
		/// </summary>
		internal void OnSplitDone(bool isOK, List<ModelGroupCtl> mgcs)
		{
			if (isOK)
			{
				owner.willBeDeleteModelGroupCtl.Add(listModelGroup[0]);
				owner.willBeSelectModelGroupCtl = mgcs;
				owner.AddColumnArkOrComponentFinish();
			}
		}
	}

	private sealed class VerticalSplitDialog
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.VerticalSplitResult result;
		public Action<int> onCountSelected;
		/// <summary>
		/// Sets up the SplitAreaView on the vertical axis from the area size and the first group's
		/// zoomHigh; 18 is passed as is.
		/// </summary>
		internal void InitSplitView(GameObject obj)
		{
			obj.GetComponent<SplitAreaView>().Init(areaInfo.Size, GridLayoutGroup.Axis.Vertical,
				result.listModelGroup[0].zoomHigh, onCountSelected ?? (onCountSelected = OnCountSelected), 18);
		}
		internal void OnCountSelected(int num)
		{
			Debug.Log("均分数量为:" + num);
			// Splits the area into num pieces with the first group as the source; the result
			// handler is created on first use and reused after that.
			result.owner.AreaPanelSplit(areaInfo, GridLayoutGroup.Axis.Vertical, num, result.listModelGroup[0], result.onSplitDone ?? (result.onSplitDone = result.OnSplitDone));
		}
	}

	private sealed class HorizontalSplitResult
	{
		public List<ModelGroupCtl> listModelGroup;
		public FCLDesignCrl owner;
		public Action<bool, List<ModelGroupCtl>> onSplitDone;
		/// <summary>
		/// Same as the vertical result; both fields are set before AddColumnArkOrComponentFinish,
		/// so their order does not matter.
		/// </summary>
		internal void OnSplitDone(bool isOK, List<ModelGroupCtl> mgcs)
		{
			if (isOK)
			{
				owner.willBeSelectModelGroupCtl = mgcs;
				owner.willBeDeleteModelGroupCtl.Add(listModelGroup[0]);
				owner.AddColumnArkOrComponentFinish();
			}
		}
	}

	private sealed class HorizontalSplitDialog
	{
		public ModelClass.AreaInfo areaInfo;
		public FCLDesignCrl.HorizontalSplitResult result;
		public Action<int> onCountSelected;
		internal void InitSplitView(GameObject obj)
		{
			// The horizontal dialog passes zoomWidth where the vertical one passes zoomHigh.
			obj.GetComponent<SplitAreaView>().Init(areaInfo.Size, GridLayoutGroup.Axis.Horizontal,
				result.listModelGroup[0].zoomWidth, onCountSelected ?? (onCountSelected = OnCountSelected), 18);
		}
		internal void OnCountSelected(int num)
		{
			Debug.Log("均分数量为:" + num);
			result.owner.AreaPanelSplit(areaInfo, GridLayoutGroup.Axis.Horizontal, num, result.listModelGroup[0], result.onSplitDone ?? (result.onSplitDone = result.OnSplitDone));
		}
	}

	/// <summary>
	/// Carries the target ark for a move; the comparers sort groups by their position in the ark's
	/// local space.
	/// </summary>
	private sealed class ArkMoveContext
	{
		public ModelGroupCtl ark;
		public FCLDesignCrl owner;
		public DG.Tweening.TweenCallback correctAfterCenter;
		public DG.Tweening.TweenCallback correctAfterOffset;
		/// <summary>
		/// Sorts ascending by local x: returns 1 when x lies further right than y.
		/// </summary>
		internal int CompareByX(ModelGroupCtl x, ModelGroupCtl y)
		{
			return ark.thisTran.InverseTransformPoint(x.thisTran.position).x > ark.thisTran.InverseTransformPoint(y.thisTran.position).x ? 1 : -1;
		}
		internal void CorrectAfterCenter()
		{
			// Runs CorrectionAcrossAndGap on the ark as a coroutine of the owner, and calls
			// AddColumnArkOrComponentFinish once it reports back.
			owner.StartCoroutine(owner.CorrectionAcrossAndGap(ark, (mgcs) =>
			{
				owner.AddColumnArkOrComponentFinish();
			}));
		}
		/// <summary>
		/// Sorts descending by local y: returns 1 when y lies higher than x, so higher groups come
		/// first.
		/// </summary>
		internal int CompareByY(ModelGroupCtl x, ModelGroupCtl y)
		{
			return ark.thisTran.InverseTransformPoint(y.thisTran.position).y > ark.thisTran.InverseTransformPoint(x.thisTran.position).y ? 1 : -1;
		}
		internal void CorrectAfterOffset()
		{
			owner.StartCoroutine(owner.CorrectionAcrossAndGap(ark, (mgcs) =>
			{
				owner.AddColumnArkOrComponentFinish();
			}));
		}
	}

	private sealed class CenterMoveContext
	{
		public int num;
		public FCLDesignCrl.ArkMoveContext context;
		public Action<ModelGroupCtl> onMoved;
		/// <summary>
		/// num counts moved groups still to be handled; only the last one triggers the hide and the
		/// correction.
		/// </summary>
		internal void OnMoved(ModelGroupCtl mgc1)
		{
			var Ark = mgc1.GetCoumnArk();
			// x is half the ark's width and y is half its room height plus its bottom thickness.
			// Example: width 800, room height 2000, bottom 18 gives x 0.4 and y 1.018.
			var pos = new Vector3(Ark.zoomWidth / 2f, (Ark.GetRoomSize(false).y / 2 + Ark.thickness_Down), mgc1.GetLocalPositon().z) / 1000;
			FCLComm.SetModelGroupCtlInfo(mgc1, pos);
			// The group is placed first and then reparented from its current ark to the context
			// ark.
			mgc1.ChangeParent(Ark, context.ark, true);
			if (--num == 0)
			{
				foreach (var mgc in context.owner.selectModelGroupCtls) mgc.gameObject.SetActive(false);
				// The correction runs 0.2 s later through DOTween, after every selected group has
				// been hidden.
				DOVirtual.DelayedCall(0.2f, context.correctAfterCenter ?? (context.correctAfterCenter = context.CorrectAfterCenter));
			}
		}
	}

	private sealed class OffsetMoveContext
	{
		public int num;
		public FCLDesignCrl.ArkMoveContext context;
		public Action<ModelGroupCtl> onMoved;
		internal void OnMoved(ModelGroupCtl mgc1)
		{
			var Ark = mgc1.GetCoumnArk();
			// x is half the difference between the left and right thickness and y is zero.
			// Example: left 18, right 0 gives 9, so 0.009.
			var pos = new Vector3((Ark.thickness_Left - Ark.thickness_Right) / 2f, 0, mgc1.GetLocalPositon().z) / 1000;
			FCLComm.SetModelGroupCtlInfo(mgc1, pos);
			mgc1.ChangeParent(Ark, context.ark, true);
			if (--num == 0)
			{
				foreach (var mgc in context.owner.selectModelGroupCtls) mgc.gameObject.SetActive(false);
				DOVirtual.DelayedCall(0.2f, context.correctAfterOffset ?? (context.correctAfterOffset = context.CorrectAfterOffset));
			}
		}
	}

	private sealed class DrawerFaceSplit
	{
		public List<ModelGroupCtl> selectTargets;
		public FCLDesignCrl owner;
		public Action<UIClass.Direction, int, int, int, int> onSplitSelected;
		internal void OnSplitSelected(UIClass.Direction dic, int row, int rank, int steamH, int steamV)
		{
			// A grid split with fewer than two rows and fewer than two columns would change
			// nothing, so the call returns before the drawer body or any pending list is touched.
			if (dic == Direction.None && rank < 2 && row < 2) return;
			// The offsets measure how far the drawer face overhangs its body on each side; they
			// stay zero unless the target is a 抽面 whose parent is 外抽 or 内抽.
			int leftOff = 0, rightOff = 0, upOff = 0, downOff = 0;
			var parents = new List<ModelGroupCtl>();
			var mgcs = new List<ModelGroupCtl>();
			if (selectTargets[0].componentType == ComponentType.抽面)
			{
				var mgc = selectTargets[0].parentModelGroupCtl;
				if (mgc != null && (mgc.componentType == ComponentType.外抽 || mgc.componentType == ComponentType.内抽))
				{
					// Example: face width 620, body width 600, face local x 5 gives leftOff = 10 −
					// 5 = 5 and rightOff = 10 + 5 = 15.
					leftOff = Mathf.RoundToInt((selectTargets[0].zoomWidth - mgc.zoomWidth) / 2f - selectTargets[0].GetLP_X);
					rightOff = Mathf.RoundToInt((selectTargets[0].zoomWidth - mgc.zoomWidth) / 2f + selectTargets[0].GetLP_X);
					upOff = Mathf.RoundToInt((selectTargets[0].zoomHigh - mgc.zoomHigh) / 2f + selectTargets[0].GetLP_Y);
					downOff = Mathf.RoundToInt((selectTargets[0].zoomHigh - mgc.zoomHigh) / 2f - selectTargets[0].GetLP_Y);
					Debug.Log($"{leftOff}:{rightOff}:{upOff}:{downOff}");
					// The body takes the face's position and outline and becomes the group to
					// split; the face is then sized from the body and recentred at local zero.
					mgc.SetPosition(selectTargets[0].GetPositon());
					mgc.SetSize(new Vector3(selectTargets[0].zoomWidth, selectTargets[0].zoomHigh, mgc.zoomThick));
					parents.Add(mgc);

					selectTargets[0].SetSize(new Vector3(mgc.zoomWidth, mgc.zoomHigh, selectTargets[0].ZoomThick));
					selectTargets[0].SetLocalPosition(Vector3.zero);
				}
			}
			else
			{
				parents.AddRange(selectTargets);
			}
			// Direction.None is a grid split into rank columns and row rows with seams steamH and
			// steamV; any other direction uses the directional overload.
			if (dic == Direction.None)
			{
				var temp = new List<ModelGroupCtl>();
				temp.AddRange(parents);
				mgcs = UIDesignCtl.Instance.Split(temp, rank, row, steamH, steamV);
				if (selectTargets[0] != null && selectTargets[0].componentType == ComponentType.抽面)
				{
					for (int i = 0; i < rank; i++)
					{
						for (int j = 0; j < row; j++)
						{
							// Results are read column by column: with row 2, column 1 and row 0
							// give index 2. This relies on Split returning rank × row groups.
							var index = j + i * row;
							var mgc = mgcs[index];
							var tangs = mgcs[index].GetMGCsForChildOnType(ComponentType.抽面);
							var tang = tangs.Count > 0 ? tangs[0] : null;
							// With several columns, the outer columns lose half of minSize plus
							// their side's overhang and shift inward, and inner columns lose the
							// full minSize; each face gets back the width its body had before
							// shrinking.
							if (rank > 1)
							{
								if (i == 0)
								{
									mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize / 2 - leftOff);
									mgc.SetLocalPosition(mgc.GetLocalPositon() - Vector3.right * ((FCLComm.minSize / 4f - leftOff / 2f) / 1000));
									if (tang != null)
									{
										tang.SetWidth(mgc.zoomWidth + FCLComm.minSize / 2 + leftOff);
										tang.SetLocalPosition(tang.GetLocalPositon() + Vector3.right * ((FCLComm.minSize / 4f - leftOff / 2f) / 1000));
									}
								}
								else if (i == rank - 1)
								{
									mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize / 2 - rightOff);
									mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.right * ((FCLComm.minSize / 4f - rightOff / 2f) / 1000));
									if (tang != null)
									{
										tang.SetWidth(mgc.zoomWidth + FCLComm.minSize / 2 + rightOff);
										tang.SetLocalPosition(tang.GetLocalPositon() - Vector3.right * ((FCLComm.minSize / 4f - rightOff / 2f) / 1000));
									}
								}
								else
								{
									Debug.Log("左右缩小9！");
									mgc.SetWidth(mgc.zoomWidth - FCLComm.minSize);
									if (tang != null)
									{
										tang.SetWidth(mgc.zoomWidth + FCLComm.minSize);
									}
								}
							}
							else
							{
								// With one column the body loses both overhangs and shifts by
								// (leftOff − rightOff) / 2; the face shifts the opposite way.
								// Example: 5 and 15 move the body by −0.005.
								mgc.SetWidth(mgc.zoomWidth - leftOff - rightOff);
								mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.right * ((leftOff - rightOff) / 2f / 1000));
								if (tang != null)
								{
									tang.SetWidth(mgc.zoomWidth + leftOff + rightOff);
									tang.SetLocalPosition(tang.GetLocalPositon() + Vector3.right * ((rightOff - leftOff) / 2f / 1000));
								}
							}
							// Only the bottom row absorbs downOff and only the top row absorbs
							// upOff; the half shift is the offset divided by 2000.
							if (row > 1)
							{
								if (j == 0)
								{
									if (downOff != 0)
									{
										mgc.SetHigh(mgc.zoomHigh - downOff);
										mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.up * downOff / 2000);
										if (tang != null)
										{
											tang.SetHigh(mgc.zoomHigh + downOff);
											tang.SetLocalPosition(tang.GetLocalPositon() - Vector3.up * downOff / 2000);
										}
									}
								}
								else if (j == row - 1)
								{
									if (upOff != 0)
									{
										mgc.SetHigh(mgc.zoomHigh - upOff);
										mgc.SetLocalPosition(mgc.GetLocalPositon() - Vector3.up * upOff / 2000);
										if (tang != null)
										{
											tang.SetHigh(mgc.zoomHigh + upOff);
											tang.SetLocalPosition(tang.GetLocalPositon() + Vector3.up * upOff / 2000);
										}
									}
								}
							}
							else
							{
								// A single row absorbs both vertical overhangs at once.
								mgc.SetHigh(mgc.zoomHigh - downOff - upOff);
								mgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.up * (downOff - upOff) / 2000);
								if (tang != null)
								{
									tang.SetHigh(mgc.zoomHigh + downOff + upOff);
									tang.SetLocalPosition(tang.GetLocalPositon() + Vector3.up * (upOff - downOff) / 2000);
								}
							}
						}
					}
					if (rank > 1)
					{
						// Config ID 3 adds one part per gap between columns, but only when the
						// first result's parent is 外框.
						var config = ConfigDataManger.Instance.GetLocalComponentDicForID(3);
						if (config != null && mgcs[0].parentModelGroupCtl.componentType == ComponentType.外框)
						{
							for (int gapIndex = 0; gapIndex < rank - 1; gapIndex++)
							{
								// mode is the bottom body of column gapIndex, and each callback
								// keeps its own copy because mode is declared inside the loop.
								var mode = mgcs[gapIndex * row];
								FCLComm.AddComponent(config, mgcs[0].parentModelGroupCtl, (sb) =>
								{
									var size = new Vector3(sb.zoomWidth, selectTargets[0].parentModelGroupCtl.zoomHigh - downOff - upOff, Mathf.RoundToInt(mode.parentModelGroupCtl.GetRoomSize(false).z - selectTargets[0].parentModelGroupCtl.GetLocalPositon().z));
									sb.SetSize(size);
									// Each added part sits right of mode by half its width plus
									// half minSize. Its height is the parent's height minus both
									// overhangs, and its depth is the room depth minus the
									// parent's local z.
									sb.SetLocalPosition(new Vector3(mode.GetLocalPositon().x + ((mode.zoomWidth / 2f + FCLComm.minSize / 2f) / 1000), selectTargets[0].parentModelGroupCtl.GetLocalPositon().y, selectTargets[0].parentModelGroupCtl.GetLocalPositon().z) + Vector3.up * (downOff - upOff) / 2000);
								});
							}
						}
					}
				}
				// The grid branch replaces the delete list with the split sources; the directional
				// branch only sets the selection.
				owner.willBeDeleteModelGroupCtl = temp;
				owner.willBeSelectModelGroupCtl = mgcs;
			}
			else
			{
				var temp = new List<ModelGroupCtl>();
				temp.AddRange(parents);
				mgcs = UIDesignCtl.Instance.Split(temp, row, dic, steamH);
				owner.willBeSelectModelGroupCtl = mgcs;
			}
			// For a 抽面 target the selection is swapped for the 抽面 children of the results, so the
			// faces end up selected rather than the bodies.
			if (selectTargets[0] != null && selectTargets[0].componentType == ComponentType.抽面)
			{
				var drawerFaces = new List<ModelGroupCtl>();
				foreach (var item in owner.willBeSelectModelGroupCtl)
				{
					var faces = item.GetMGCsForChildOnType(ComponentType.抽面);
					if (faces.Count > 0)
					{
						drawerFaces.AddRange(faces);
					}
				}
				owner.willBeSelectModelGroupCtl = drawerFaces;
			}
			foreach (var item in owner.selectModelGroupCtls)
			{
				if (item != null)
				{
					// Reinitializes doors on the ark of each selected item, skipping null entries,
					// before the finish call.
					item.GetCoumnArk().InitDoors();
				}
			}
			owner.AddColumnArkOrComponentFinish();
		}
	}

	private sealed class SplitFrameSetup
	{
		public UIClass.RectTransfromData rect;
		public int rowNum;
		public int RankNum;
		public Vector2Int? seamValue;
		public FCLDesignCrl.DrawerFaceSplit split;
		internal void InitFrameView(GameObject obj)
		{
			// Passes the rect size, the row and rank counts and the optional seam to
			// SplitSelectFrameView, wiring the cached split handler as its callback.
			obj.GetComponent<SplitSelectFrameView>().SetInit(new Vector2(rect.Width, rect.Height), rowNum, RankNum,
				split.onSplitSelected ?? (split.onSplitSelected = split.OnSplitSelected), true, 18, null, seamValue);
		}
	}

	/// <summary>
	/// Holds the vertical overhangs together with the split whose first target supplies the parent
	/// frame.
	/// </summary>
	private sealed class DrawerOffsets
	{
		public int downOff;
		public int upOff;
		public FCLDesignCrl.DrawerFaceSplit split;
	}

	private sealed class ClosingPanelSetup
	{
		public ModelGroupCtl mode;
		public FCLDesignCrl.DrawerOffsets offsets;
		internal void OnPanelAdded(ModelGroupCtl sb)
		{
			// Uses the same size and placement as the added-part callback inside OnSplitSelected,
			// with the offsets read from DrawerOffsets.
			var size = new Vector3(sb.zoomWidth, offsets.split.selectTargets[0].parentModelGroupCtl.zoomHigh - offsets.downOff - offsets.upOff,
				Mathf.RoundToInt(mode.parentModelGroupCtl.GetRoomSize(false).z - offsets.split.selectTargets[0].parentModelGroupCtl.GetLocalPositon().z));
			sb.SetSize(size);
			sb.SetLocalPosition(new Vector3(mode.GetLocalPositon().x + ((mode.zoomWidth / 2f + FCLComm.minSize / 2f) / 1000)
				, offsets.split.selectTargets[0].parentModelGroupCtl.GetLocalPositon().y, offsets.split.selectTargets[0].parentModelGroupCtl.GetLocalPositon().z) + Vector3.up * (offsets.downOff - offsets.upOff) / 2000);
		}
	}

	private sealed partial class ComponentAddContext
	{
		/// <summary>
		/// Fields shared by the ComponentAddContext handlers: the classify type, the component
		/// configuration and the owning controller.
		/// </summary>
		public ModelClass.ClassifyType classifyType;
		public BasicComponent compontentConfig;
		public FCLDesignCrl owner;
	}
}
