	/*
	 * Adds a component, instantiated from a prefab, to the design in one of three ways. With a
	 * callback it goes under the first target's parent. Otherwise each selected target gets one:
	 * under a wall, as a replacement of a same-type part, or into a gap of the column ark that
	 * holds a frame part. With no target, only independently addable types are placed at a raycast
	 * hit. New instances queue in willBeSelectModelGroupCtl and replaced parts in
	 * willBeDeleteModelGroupCtl, and AddColumnArkOrComponentFinish then selects, deletes,
	 * refreshes the UI and records undo. Light-effect, door-direction and child-query helpers
	 * follow.
	 */
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using static ModelViewer;
	using TriLibCore.Samples;

	public partial class FCLDesignCrl : MonoBehaviour,IAIScene
	{
		/// <summary>
		/// _obj is the prefab to clone, and componentModel supplies the type that picks the branch.
		/// cm, when given, is filled in and drives initialisation in place of componentModel. hit
		/// holds the clicked point, which is used for placement when present. With a Call the new
		/// group is passed to it and nothing is queued; without one the batch ends in
		/// AddColumnArkOrComponentFinish.
		/// </summary>
		void AddComponent_Other(object _obj, BelraDor.BasicComponent componentModel, List<ModelGroupCtl> targetMgc, System.Action<ModelGroupCtl> Call = null, ModelClass.ComponentModel cm = null, RaycastHit? hit = null)
		{
			var componentType = componentModel.GetComponentType(); //模型 类型
			// A non-empty target list means adding relative to existing parts; an empty one falls
			// through to the independent-add path at the end.
			if (targetMgc.Count > 0)
			{
				if (Call != null)
				{
					// Only the first target's parent is used here, so with a callback any other
					// targets are ignored and exactly one instance is created.
					ModelGroupCtl parentCtl = targetMgc[0].parentModelGroupCtl;
					GameObject go = Instantiate(_obj as GameObject);
					ModelGroupCtl mgc = go.GetComponent<ModelGroupCtl>();
					ActivateModelViewer.AddModel(go, parentCtl.transform, true);
					// A supplied cm carries its own size and placement; otherwise the instance is
					// initialised from componentModel relative to the parent group.
					if (cm != null)
						JsonConvertModel.Instance.ModelGroupInit(go, cm);
					else
						JsonConvertModel.Instance.ModelGroupInit(go, componentModel, parentCtl);
                    // A new wall is registered with the room controller's group through AddMen,
                    // unless that group is the new instance itself.
                    if (mgc.componentType == ModelClass.ComponentType.墙体 && PELDALIA.RoomScene.RoomCtrl.Instance != null && PELDALIA.RoomScene.RoomCtrl.Instance.mgc != mgc)
                    {
						PELDALIA.RoomScene.RoomCtrl.Instance.mgc.AddMen(mgc);
					}
					if (Call != null)
						Call(mgc);
				}
				else
				{
					// count drops to 0 on the last target, which is where the batch is finished.
					// isBool records whether any target got an instance, so the skip branches
					// finish only if something was placed.
					var count = targetMgc.Count;
					bool isBool = false;
					foreach (ModelGroupCtl mgc in targetMgc)
					{
						count--;
						// Each target is resolved to the group returned by GetHaveIDModelGroupCtl,
						// and every type test below uses that group, not the raw target.
						ModelGroupCtl mgc2 =  mgc.GetHaveIDModelGroupCtl();
						//选中 单品 再添加
						if (mgc2.componentType == ModelClass.ComponentType.墙体)
						{
							GameObject go = Instantiate(_obj as GameObject);
							ModelGroupCtl go_mgc = go.GetComponent<ModelGroupCtl>();
							// Wall into wall: the new wall hangs from the wall's root group and is
							// registered there with AddMen. Any other type becomes a direct child
							// of the wall.
							if (componentType == ModelClass.ComponentType.墙体)
							{
								ModelGroupCtl mgc3 = mgc2.GetRootMGC();
								ActivateModelViewer.AddModel(go, mgc3.transform, true);
								mgc3.AddMen(go_mgc);
                            }
							else
								ActivateModelViewer.AddModel(go, mgc2.transform, true);
							if (cm != null)
							{
								go_mgc.componentType = componentType;
								// Defaults are measured against the first target for every target
								// in the batch. The position is scaled by 1000, the same factor
								// this code uses between cm or gap values and local positions.
								cm.SetSize(FCLComm.GetDefaultSize(targetMgc[0], go_mgc));
								cm.SetPos(FCLComm.GetDefaultPoint(targetMgc[0], go_mgc) * 1000);
								cm.SetRot(FCLComm.GetDefaultRot(targetMgc[0], go_mgc));
								JsonConvertModel.Instance.ModelGroupInit(go, cm);
							}
							else
								JsonConvertModel.Instance.ModelGroupInit(go, componentModel, targetMgc[0]);

							if (hit != null)
							{
								// The hit is taken into the new instance's local space, and its x
								// offset is applied along the instance's right axis in the wall's
								// space. The result slides the part sideways to the click, e.g. a
								// local x of 0.4 moves it 0.4 along the wall.
								var point = go_mgc.thisTran.InverseTransformPoint(hit.Value.point);
								var position = go_mgc.GetLocalPositon() + mgc2.thisTran.InverseTransformDirection(go_mgc.thisTran.right) * point.x;
								FCLComm.SetModelGroupCtlInfo(go_mgc, pos: position);
							}
							if (Call != null)
								Call(go_mgc);
							else
							{
								// Without a callback the instance is queued for selection, which
								// happens only once the last target has been handled.
								willBeSelectModelGroupCtl.Add(go_mgc);
								isBool = true;
								if (count == 0)
									AddColumnArkOrComponentFinish();
							}
						}
						else
						{
							///添加_的模型_如果_目标选中_和_模型_是同类型_就替换_不是同类型_就添加
							if (mgc2.componentType == ModelClass.ComponentType.None || mgc2.componentType == componentType)
							{

								// Replacement keeps the target's position, size, rotation and
								// mirror state, so the swapped part lands exactly where the old
								// one was.
								ModelGroupCtl _mgc = mgc2.GetHaveIDModelGroupCtl();
								GameObject go = Instantiate(_obj as GameObject);
								ModelGroupCtl go_mgc = go.GetComponent<ModelGroupCtl>();
								ActivateModelViewer.AddModel(go, mgc2.parentModelGroupCtl.transform, true);
								Vector3? pos = mgc2.GetLocalPositon();
								Vector3? size = new Vector3(mgc2.zoomWidth, mgc2.zoomHigh, mgc2.zoomThick);
								Vector3? rot = mgc2.transform.localEulerAngles;
								if (cm != null)
								{
									cm.SetPos(pos.Value * 1000);
									cm.SetRot(rot.Value);
									JsonConvertModel.Instance.ModelGroupInit(go, cm);
									// Init from cm applies cm's mirror flags; where they differ
									// from the target's, the axis is flipped once more to match
									// the target.
									if (cm.mirror_x != mgc2.mirrorXValue)
									{
										go_mgc.SetXMirror(-1, false, false);
									}
									if (cm.mirror_y != mgc2.mirrorYValue)
									{
										go_mgc.SetYMirror(-1, false, false);
									}
									FCLComm.SetModelGroupCtlInfo(go_mgc, null, mgc2.zoomWidth, mgc2.zoomHigh, mgc2.zoomThick);
								}
								else
									JsonConvertModel.Instance.ModelGroupInit(go, componentModel, mgc2 , pos, size, rot, mgc2.mirrorXValue, mgc2.mirrorYValue);

								// Per-type adjustment after init: the listed types copy only the
								// target's thickness, while 柜脚 copies all three sizes.
								switch (go_mgc.componentType)
								{
									case ModelClass.ComponentType.酒杯:
									case ModelClass.ComponentType.食盐存放架_底角柜:
										{
											FCLComm.SetModelGroupCtlInfo(go_mgc, thick: mgc2.zoomThick);
										}
										break;
									case ModelClass.ComponentType.柜脚:
										{
											FCLComm.SetModelGroupCtlInfo(go_mgc, null, mgc2.zoomWidth, mgc2.zoomHigh, mgc2.zoomThick);
										}
										break;
									default:
										break;
								}
								if (go_mgc.componentType == ModelClass.ComponentType.墙体 && PELDALIA.RoomScene.RoomCtrl.Instance != null && PELDALIA.RoomScene.RoomCtrl.Instance.mgc != go_mgc)
								{
									PELDALIA.RoomScene.RoomCtrl.Instance.mgc.AddMen(go_mgc);
								}
								// Corner widths carry over only when both the ID-bearing group and
								// the target report IsCornerColumnArk.
								if (_mgc.IsCornerColumnArk() && mgc2.IsCornerColumnArk())
								{
									go_mgc.SetLeftCornerWidth(_mgc.GetLeftCornerWidth());
									go_mgc.SetRightCornerWidth(_mgc.GetRightCornerWidth());
								}
								// The old part is queued for deletion, not removed now, so it
								// still exists while the remaining targets are processed.
								willBeDeleteModelGroupCtl.Add(mgc2);
								willBeSelectModelGroupCtl.Add(go_mgc);
								isBool = true;
								if (count == 0)
                                {
									AddColumnArkOrComponentFinish();
								}
							}
							else if (mgc2.componentType == ModelClass.ComponentType.外框 || mgc2.componentType == ModelClass.ComponentType.横板 || mgc2.componentType == ModelClass.ComponentType.竖板
								|| mgc2.componentType == ModelClass.ComponentType.平竖 || mgc2.componentType == ModelClass.ComponentType.叉框
								)
							{
								///外框添加组件
								if (componentType == ModelClass.ComponentType.套装门 || componentType == ModelClass.ComponentType.窗户 ||
									componentType == ModelClass.ComponentType.横梁 || componentType == ModelClass.ComponentType.柱子 || componentType == ModelClass.ComponentType.吊顶 || 
									componentType == ModelClass.ComponentType.墙体)
								{
									// These room-level types cannot go inside a cabinet frame; the
									// hint is shown and this target is skipped. The batch still
									// finishes on the last target if an earlier one succeeded.
									UIMgr.Instance.Open("HintFrameView", false, (obj1) =>
									{
										obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("137"), null);
									});
									if (count == 0 && isBool)
										AddColumnArkOrComponentFinish();
									continue;
								}
								// Frame-type targets put the new part into their column ark. mgc1
								// is its parent, and all gap and thickness values below are read
								// from it.
								ModelGroupCtl mgc1 = mgc2.GetCoumnArk();
								if (componentType == ModelClass.ComponentType.滑轨)
								{
									Debug.Log("添加滑轨");
									var alidingList = mgc1.GetMGCsForChildOnType(ModelClass.ComponentType.滑轨);
									// A slide rail needs existing rails or sliding doors on the
									// column ark; otherwise a hint is shown and this target is
									// skipped. Existing rails are then queued for deletion, so the
									// new one replaces them.
									if (alidingList.Count == 0 && mgc1 != null && mgc1.GetYiMens().Count == 0)
									{
										UIMgr.Instance.Open("HintFrameView", false, (obj1) =>
										{
											obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("58"), null);
										});
										if (count == 0 && isBool)
											AddColumnArkOrComponentFinish();
										continue;
									}
									foreach (var item in alidingList)
									{
										willBeDeleteModelGroupCtl.Add(item);
									}
								}
								// area stays null without a hit, and then no gap-based resizing or
								// placement happens.
								ModelClass.AreaInfo area = null;
								Vector3 point = Vector3.zero;
								if (hit != null)
								{
									//获取间隙范围
									List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>() { 
										ModelClass.ComponentType.横板, 
										ModelClass.ComponentType.竖板, 
										ModelClass.ComponentType.叉框, 
										ModelClass.ComponentType.免拉手,
									};
									// The hit goes into ark-local space and is scaled by 1000 for
									// the gap query, which treats the listed board types as gap
									// boundaries.
									point = mgc1.thisTran.InverseTransformPoint(hit.Value.point);
									area = FCLComm.GetInterspaceForArk(mgc1, types, point * 1000);
								}
								GameObject go = Instantiate(_obj as GameObject);
								ModelGroupCtl go_mgc = go.GetComponent<ModelGroupCtl>();
								ActivateModelViewer.AddModel(go, mgc1.transform, true);
								// Rails are moved to the first sibling slot under the ark.
								if (componentType == ModelClass.ComponentType.滑轨)
									go_mgc.thisTran.SetAsFirstSibling();
								go_mgc.InitInfo(componentModel);
								if (cm != null)
								{
									//根据情况设置组建大小
									//柜子
									if(PELDALIA.RoomScene.RoomCtrl.Instance != null && mgc1 == PELDALIA.RoomScene.RoomCtrl.Instance.mgc)
									{
										cm.SetSize(FCLComm.GetDefaultSize(targetMgc[0], go_mgc));
										cm.SetPos(FCLComm.GetDefaultPoint(targetMgc[0], go_mgc) * 1000);
										cm.SetRot(FCLComm.GetDefaultRot(targetMgc[0], go_mgc));
									} else
                                    {
										cm.SetSize(FCLComm.GetDefaultSize(mgc1, go_mgc));
										cm.SetPos(FCLComm.GetDefaultPoint(mgc1, go_mgc) * 1000);
										cm.SetRot(FCLComm.GetDefaultRot(mgc1, go_mgc));
									}
									JsonConvertModel.Instance.ModelGroupInit(go, cm);
								}else if (PELDALIA.RoomScene.RoomCtrl.Instance != null && mgc1 == PELDALIA.RoomScene.RoomCtrl.Instance.mgc)
                                {
									JsonConvertModel.Instance.ModelGroupInit(go, componentModel , targetMgc[0]);
								}
								else
									JsonConvertModel.Instance.ModelGroupInit(go, componentModel, mgc1);
								if (hit != null)
								{
									if (area != null)
									{
										// Gap x and y are measured from the ark's inner left and
										// bottom faces, and the ark's local x origin is its
										// centre. With zoomWidth 800, thickness_Left 18 and gap
										// centre x 300, x = (300+18-400)/1000 = -0.082.
										Vector3 pos = point;
										Vector3 size = Vector3.zero;
										switch (go_mgc.componentType)
										{
											case ModelClass.ComponentType.台面:
											case ModelClass.ComponentType.台面组件:
											case ModelClass.ComponentType.切角:
											case ModelClass.ComponentType.柜脚:
												// These types keep the position from initialisation;
												// pos is not applied to them.
												break;
											case ModelClass.ComponentType.竖板:
												// Vertical boards take the gap height and stay at
												// the clicked x, with y at the gap centre.
												pos =go_mgc.GetLocalPositon();
												go_mgc.SetHigh(Mathf.RoundToInt(area.Size.y));
												pos = new Vector3(point.x,(area.Center.y + mgc1.thickness_Down)/1000,pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.横板:
												// Horizontal boards take the gap width and stay at
												// the clicked y, centred across the gap.
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f)/1000, point.y, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.平竖:
											case ModelClass.ComponentType.护墙板:
												// Both sizes fill the gap, and the part is centred
												// in it with its initial depth kept.
												size = new Vector3(Mathf.RoundToInt(area.Size.x),
													Mathf.RoundToInt(area.Size.y), go_mgc.zoomThick);
												go_mgc.SetSize(size);

												pos = go_mgc.GetLocalPositon();
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f)/1000.0f, (area.Center.y + mgc1.thickness_Down)/1000.0f, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.叉框:
											case ModelClass.ComponentType.酒格:
												size = new Vector3(Mathf.RoundToInt(area.Size.x),
												Mathf.RoundToInt(area.Size.y), go_mgc.zoomThick);
												go_mgc.SetSize(size);

												pos = go_mgc.GetLocalPositon();
												// Non-stretching parts sit on the gap floor, raised
												// by the pivot's share of their height. With
												// minPoint.y 0, thickness_Down 18, pivot y 0.5 and
												// height 200, y = (0+18+100)/1000 = 0.118.
												float hPos = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
                                                if(go_mgc.isStretch_Y)
                                                {
													hPos = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
												} else
                                                {
													hPos = (area.minPoint.y + mgc1.thickness_Down + go_mgc.GetLocalPivot().y * go_mgc.zoomHigh) / 1000.0f;
												}
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f, hPos,
													pos.z);
												go_mgc.SetLocalPosition(pos);
												break;

											case ModelClass.ComponentType.外抽:
											case ModelClass.ComponentType.内抽:
												size = new Vector3(Mathf.RoundToInt(area.Size.x),
													Mathf.RoundToInt(area.Size.y), go_mgc.zoomThick);
												go_mgc.SetSize(size);

												pos = go_mgc.GetLocalPositon();
												// Same rule as above: stretchable parts are centred
												// vertically, fixed-height ones rest on the gap
												// bottom using the pivot fraction.
												float h = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
												if (go_mgc.isStretch_Y)
												{
													h = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
												}
												else
												{
													h = (area.minPoint.y + mgc1.thickness_Down + go_mgc.GetLocalPivot().y * go_mgc.zoomHigh) / 1000.0f;
												}
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f, h,
													pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.挂钩:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												// Hooks go 100 below the gap top, and their z is set
												// to the ark depth minus its front thickness rather
												// than kept.
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f)/1000.0f, (area.maxPoint.y - 100f + mgc1.thickness_Down)/1000.0f,(mgc1.zoomThick - mgc1.thickness_Front)/1000.0f);
												go_mgc.SetLocalPosition(pos);
											  break;
											case ModelClass.ComponentType.围栏:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												// Rests on the gap bottom: half the height up,
												// corrected by the model's centre offset.
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f, (area.minPoint.y + mgc1.thickness_Down + go_mgc.zoomHigh / 2.0f - go_mgc.GetCenterOffset().y)/1000.0f, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.楣板:
											case ModelClass.ComponentType.杯架:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												// Hangs from the gap top, so its top edge, after the
												// centre-offset correction, meets the gap ceiling.
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f,
													(area.maxPoint.y + mgc1.thickness_Down -
													 (go_mgc.zoomHigh / 2f + go_mgc.GetCenterOffset().y)) / 1000.0f, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.衣通:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												// 50 below the gap top, then lowered by the part of
												// the height above the pivot, e.g. pivot y 0.25 and
												// height 40 gives a further 30.
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f, (area.maxPoint.y + mgc1.thickness_Down - 50f - (1f - go_mgc.GetLocalPivot().y) * go_mgc.zoomHigh) / 1000.0f, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											case ModelClass.ComponentType.免拉手:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												float yPos = (area.Center.y + mgc1.thickness_Down) / 1000;
												// Vertical placement follows the axis type: 前下 puts
												// y at 0, 前中 at the gap centre, 前上 at the gap top.
												// The other axis types keep the centre value set
												// above.
												switch (go_mgc.axisType)
												{
													case ModelClass.AxisType.前下:
														yPos = 0;
														break;
													case ModelClass.AxisType.前中:
														yPos = (area.Center.y +
															mgc1.thickness_Down) /
														1000.0f;
														break;
													case ModelClass.AxisType.前上:
														yPos = (area.maxPoint.y +
															mgc1.thickness_Down) /
														1000.0f;
														break;
													case ModelClass.AxisType.中心:
														break;
													case ModelClass.AxisType.上中:
														break;
													case ModelClass.AxisType.后上:
														break;
													case ModelClass.AxisType.后中:
														break;
													case ModelClass.AxisType.后下:
														break;
													case ModelClass.AxisType.下中:
														break;

												}
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f,
													yPos, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
											default:
												go_mgc.SetWidth(Mathf.RoundToInt(area.Size.x));
												pos = go_mgc.GetLocalPositon();
												// Stretchable parts are centred vertically.
												// Otherwise bottom-anchored axis types rest on the
												// gap floor by pivot fraction, and top-anchored ones
												// are placed at the gap top; an axis type not listed
												// keeps the centre.
												var vPos = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
                                                if(go_mgc.isStretch_Y)
                                                {
													vPos = (area.Center.y + mgc1.thickness_Down) / 1000.0f;
                                                } else
                                                {
                                                    switch (go_mgc.axisType)
                                                    {
														case ModelClass.AxisType.中心:
														case ModelClass.AxisType.前下:
														case ModelClass.AxisType.前中:
														case ModelClass.AxisType.后中:
														case ModelClass.AxisType.后下:
														case ModelClass.AxisType.下中:
															vPos = (area.minPoint.y + mgc1.thickness_Down + go_mgc.GetLocalPivot().y * go_mgc.zoomHigh) / 1000.0f;
															break;
														case ModelClass.AxisType.前上:
														case ModelClass.AxisType.上中:
														case ModelClass.AxisType.后上:
															vPos = (area.maxPoint.y +
																	mgc1.thickness_Down) /
																1000.0f;
															break;
													}
												}
												pos = new Vector3((area.Center.x + mgc1.thickness_Left - mgc1.zoomWidth / 2f) / 1000.0f, vPos, pos.z);
												go_mgc.SetLocalPosition(pos);
												break;
										}
									}
									else if (hit.Value.normal.normalized == Vector3.up)
									{
										go_mgc.SetLocalPosition(
											(point + ((new Vector3(0, go_mgc.zoomHigh / 2f, 0) -
													  go_mgc.GetCenterOffset()) / 1000f)));
									}
								}
								// When the ark reports YiMens, parts not listed in
								// YiMenDoNotRetract are pushed back until their front edge is at
								// least addAlidingRetract deep. The retract also adds the pivot's
								// depth share, e.g. 10 for pivot z 0.5 and thickness 20.
								if (mgc1 != null && mgc1.GetYiMens().Count > 0)
								{
									if (!FCLComm.YiMenDoNotRetract.Contains(go_mgc.componentType))
									{
										if (go_mgc.GetLP.z - go_mgc.GetLocalPivot().z * go_mgc.zoomThick < FCLComm.addAlidingRetract)
										{
											FCLComm.SetModelGroupCtlInfo(go_mgc, retract: Mathf.RoundToInt(FCLComm.addAlidingRetract + go_mgc.GetLocalPivot().z * go_mgc.zoomThick));
										}
									}
								}
								if (Call != null)
									Call(go_mgc);
								else
								{
									// Rails are never queued for selection, though they still
									// count as a successful add.
									if (go_mgc.componentType != ModelClass.ComponentType.滑轨)
										willBeSelectModelGroupCtl.Add(go_mgc);
									isBool = true;
									if (count == 0)
										AddColumnArkOrComponentFinish();
								}
							}
							else
							{
								// Targets of any other type get a hint and no instance; the batch
								// still finishes on the last target if an earlier one succeeded.
								UIMgr.Instance.Open("HintFrameView", false, (obj) =>
								{
									obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("53"), null);
								});
								if (count == 0)
								{
									if (isBool)
										AddColumnArkOrComponentFinish();
								}
							}
						}
					}
				}
			}
			else
			{
				///只能独立添加的模型
				if (FCLComm.CanIndependentAdd.Contains(componentType))
				{
					// With no targets only types in CanIndependentAdd are placed, and only
					// directly when a hit point is known.
					if (hit != null)
					{
						// Independent parts become children of the design root.
						ModelGroupCtl mgc2 = rootMgc;
						GameObject go = Instantiate(_obj as GameObject);
						ModelGroupCtl go_mgc = go.GetComponent<ModelGroupCtl>();
						ActivateModelViewer.AddModel(go, mgc2.transform, true);
						go_mgc.InitInfo(componentModel);
						if (cm != null)
							JsonConvertModel.Instance.ModelGroupInit(go, cm);
						else
							JsonConvertModel.Instance.ModelGroupInit(go, componentModel , null, null, null, Vector3.zero);
						Vector3 normal = hit.Value.normal;
						// The part faces against the hit normal with the vertical component
						// dropped, so it stays upright on a wall.
						go_mgc.thisTran.forward = new Vector3(-normal.x, 0, -normal.z);
						// The bottom is kept above y = 0. With pivot y 0.5 and ZoomHigh 2000 the
						// offset is 1.0, so a hit at y 0.3 gives 0.3 - 1.0 < 0 and the part is
						// placed at y 1.0.
						if ((hit.Value.point.y - (go_mgc.GetLocalPivot().y * go_mgc.ZoomHigh / 1000f)) < 0)
						{
							go_mgc.SetPosition(new Vector3(hit.Value.point.x, go_mgc.GetLocalPivot().y * go_mgc.ZoomHigh / 1000f, hit.Value.point.z));
						}
						else
						{
							go_mgc.SetPosition(hit.Value.point);
						}

						willBeSelectModelGroupCtl.Add(go_mgc);
						// A single instance, so the batch is finished at once.
						AddColumnArkOrComponentFinish();
					}
					else
					{
						//提示  是否添加
						UIMgr.Instance.Open("AffirmFrameView", false, new AddModelConfirmContext { designer = this, _obj = _obj, componentModel = componentModel, cm = cm, componentType = componentType, hit = hit }.OnConfirmViewOpened);

					}
				}
				else
				{

					// Room-level types, 吊顶 and everything else each get their own hint when no
					// target is selected.
					if (componentType == ModelClass.ComponentType.横梁 || componentType == ModelClass.ComponentType.柱子 ||
						componentType == ModelClass.ComponentType.墙体 ||
						componentType == ModelClass.ComponentType.套装门 || componentType == ModelClass.ComponentType.窗户)
					{
						UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
						{
							obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("114")
							, 3);
						});
					}
					else if (componentType == ModelClass.ComponentType.吊顶)
					{
						UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
						{
							obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("115")
							, 3);
						});
					}
					else
					{
                        UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                        {
							obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("106")
							, 3);
						});
                    }
                }
			}
		}

		public void ShowLightEffect(bool IsShow)
		{
			// Toggles every LightEffectBase found under the root group.
			List<LightEffectBase> listLights = rootMgc.GetChildsComponent<LightEffectBase>();
			foreach(var item in listLights)
            {
				item.ChangeShow(IsShow);
			}
        }

		public void OpenDoorDirection(UIClass.DoorDirection dic)
        {
            // Only selected 平开门 parts take the new direction; other selected parts are left
            // unchanged.
            foreach (var item in selectModelGroupCtls)
            {
                if (item.componentType == ModelClass.ComponentType.平开门)
                {
					item.openDoorDirection = dic;
                }
            }
        }

		///获取和parentTran有父子关系的ModelGroupCtl， type=None时表示所有类型
		List<ModelGroupCtl> GetModelGroupCtl(Transform parentTran, ModelClass.ComponentType type = ModelClass.ComponentType.None)
		{
			List<ModelGroupCtl> mmgcs = new List<ModelGroupCtl>();
			// GetComponentsInChildren includes parentTran's own ModelGroupCtl and skips inactive
			// objects by default.
			ModelGroupCtl[] mgcs = parentTran.GetComponentsInChildren<ModelGroupCtl>();

			foreach (ModelGroupCtl mgc in mgcs)
			{
				if (type == ModelClass.ComponentType.None || type == mgc.componentType) mmgcs.Add(mgc);
			}

			return mmgcs;
		}


		/// <summary>
		/// Collects 内抽 and 外抽 parts under every selected column ark. The list named forbiden is
		/// used as the type filter, not an exclusion.
		/// </summary>
		List<ModelGroupCtl> GetChouTi()
        {
			List<ModelGroupCtl> therestList = new List<ModelGroupCtl>();
			foreach (ModelGroupCtl mgc in selectColumnArks)
			{
				var lstMGCs = new List<ModelGroupCtl>();
				//筛选类型
				List<ModelClass.ComponentType> forbiden = new List<ModelClass.ComponentType>()
				{
					ModelClass.ComponentType.内抽,
					ModelClass.ComponentType.外抽,

				};
				lstMGCs = mgc.GetMGCsForChildOnType(forbiden);

				// A null or empty result from an ark adds nothing.
				if (lstMGCs != null && lstMGCs.Count > 0) therestList.AddRange(lstMGCs);
			}
			return therestList;
		}

		/// <summary>
		/// Ends an add batch and must follow the queueing above. New parts are selected first,
		/// queued parts are deleted next, then the UI is refreshed and undo is recorded unless
		/// record is false.
		/// </summary>
		public void AddColumnArkOrComponentFinish(bool record = true)
		{
			isSet = false;
			if (willBeSelectModelGroupCtl.Count > 0)
			{
				// The current selection is cleared and replaced by the queued parts' modifiers;
				// the queue is emptied whether or not any modifiers were found.
				ActivateModelViewer.modelCtrl.ClearSelected(false);
				List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
				foreach (ModelGroupCtl mgc in willBeSelectModelGroupCtl)
				{
					mams.AddRange(mgc.SelectMAMs());
				}
				if (mams.Count > 0) ActivateModelViewer.modelCtrl.Select(mams, true);
				willBeSelectModelGroupCtl.Clear();
			}
			else
			{
				// If nothing was queued, the existing selection is re-applied through ClickEvt so
				// the views stay consistent.
				ClickEvt(ActivateModelViewer.modelCtrl.selectMgr.SelectList, true);
			}
			if (willBeDeleteModelGroupCtl.Count > 0)
			{
				// The deletion queue is walked from last to first, and each entry goes through
				// both DeleteComponent and the model controller's Delete.
				for (int i = willBeDeleteModelGroupCtl.Count-1; i >=0 ; i--)
					{
						DeleteComponent(willBeDeleteModelGroupCtl[i]);
						ActivateModelViewer.modelCtrl.Delete(willBeDeleteModelGroupCtl[i]);
					}
				willBeDeleteModelGroupCtl.Clear();
			}
			// The column-ark list, size marks and model view are rebuilt after the scene has
			// changed, so they reflect both the additions and the deletions.
			UIDesignCtl.Instance.SetColumnArks();
			SetSizeMark(togSizeMark.isOn);
			modelSelectView.InitModel();
			if(record)RecordUndo(false);
		}
	}
