/*
 * Turns a loaded furniture model into openable groups. Init stores the part data and, when asked,
 * indexes the model's children by a key taken from their names (InitTran). It then builds one
 * group transform per grouped object in the data (SetLevel). Each new group is sized from the
 * data, and door or drawer names get a hinge or drawer controller on an Axis child. Matching child
 * and hardware transforms are then registered as targets of the group's opening animation.
 * SetLevel looks parts up in dicTran, so InitTran must run first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZalreRen;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BraveNia;

/// <summary>
/// 定制模型数据
/// </summary>
public class BraveNiaCrl : MonoBehaviour
{
	// 子物体名称前缀
	private string prefix = "default.group";
	private Transform _thisTran;
	private Transform thisTran
	{
		get
		{
			if (_thisTran == null)
			{
				_thisTran = transform;
			}
			return _thisTran;
		}
	}
	/// <summary>
	/// CustomModelManager reads this from a pooled source model and passes it to each clone.
	/// </summary>
	public ShareMobileFurniture jsonData = new ShareMobileFurniture();
	/// <summary>
	/// Maps the key parsed from each child name to that child; InitTran rebuilds it from scratch.
	/// </summary>
	private Dictionary<string, Transform> dicTran = new Dictionary<string, Transform>();
	public void Init(ShareMobileFurniture data,bool initTran = false)
	{
		jsonData = data;
		// Without initTran only the data is stored, as LoadModel does for the pooled source;
		// clones are built with initTran set.
		if (initTran)
		{
			InitTran();
			SetLevel();
		}
	}

	private Transform GetDicTran(string key)
	{
		if (dicTran.ContainsKey(key))
		{
			return dicTran[key];
		}
		return null;
	}

	private void SetLevel()
	{
		foreach (PartData partData in jsonData.Data)
		{
			foreach (ObjData objData in partData.ObjInfo)
			{
				// Only grouped objects get a group transform; if a child already uses the Guid as
				// its key, that transform is reused without the setup below.
				if (objData.IsGroup == 1)
				{
					var _tran = GetDicTran(objData.Guid);
					if (_tran == null)
					{
						_tran = new GameObject(objData.Name + "_" + objData.Guid).transform;
						_tran.SetParent(thisTran);
						_tran.localPosition = Vector3.zero;
						_tran.localScale = Vector3.one;
						// Turns the group half a turn about Y, less the part rotation; e.g.
						// GetRotate() of (0, 90, 0) gives (0, 90, 0).
						_tran.localEulerAngles = Vector3.up * 180 - partData.GetRotate();

						var _temp = _tran.gameObject.AddMissingComponent<ModelGroupCtl>();
						_temp.realWidth = Mathf.RoundToInt(objData.Width);
						_temp.realHigh = Mathf.RoundToInt(objData.Height);
						_temp.realThick = Mathf.RoundToInt(objData.Depth);
						_temp.isStretch_X = false;
						_temp.isStretch_Y = false;
						_temp.isStretch_Z = false;
						_temp.zoomWidth = _temp.realWidth;
						_temp.zoomHigh = _temp.realHigh;
						_temp.zoomThick = _temp.realThick;
						

						if (objData.Name == "左开" || objData.Name == "右开" || objData.Name == "上开" || objData.Name == "下开")
						{
							_temp.componentType = ModelClass.ComponentType.平开门;
							_temp.axisType = ModelClass.AxisType.中心;
							if (objData.Name == "左开" || objData.Name == "右开")
                            {
								_temp.openDoorDirection = UIClass.DoorDirection.LeftOrRight;
                                // 左开 and 上开 give 1, 右开 and 下开 give -1.
                                _temp.mirrorXValue = objData.Name == "左开" ? 1 : -1;
                            }
                            else
                            {
								_temp.openDoorDirection = UIClass.DoorDirection.UpOrDown;
								_temp.mirrorXValue = objData.Name == "上开" ? 1 : -1;
							}

							Transform _axis;
							if (null == (_axis = _temp.transform.Find("Axis")))
							{
								var obj = new GameObject("Axis");
								_axis = obj.transform;
								obj.transform.SetParent(_temp.transform);
							}
							_temp.thisTran.AddMissingComponent<JiaoLianCtl>().Init(_axis, 1);
							
						}

						if (objData.Name.Contains("抽屉"))
						{
							_temp.componentType = ModelClass.ComponentType.外抽;
							_temp.axisType = ModelClass.AxisType.中心;
							Transform _axis;
							if (null == (_axis = _temp.transform.Find("Axis")))
							{
								var obj = new GameObject("Axis");
								_axis = obj.transform;
								obj.transform.SetParent(_temp.transform);
							}
							_temp.thisTran.AddMissingComponent<ChouTiCtl>().Init(_axis, 1);
						}
							
					}

					// This is null when the group has no OpenAnimationBase, and the
					// null-conditional calls below then register nothing. The first child's offset
					// is still applied.
					var open = _tran.GetComponent<OpenAnimationBase>();
					int index = 0;
					foreach (ObjData objData1 in objData.Children)
					{
						var _temp1 = GetDicTran(objData1.Guid);

						// Hardware named 铰链 is skipped. Other hardware becomes a target only when
						// both it and its owning child were found among the model's children.
						foreach (ObjData objData2 in objData1.HardwaresInfo)
						{
							if (objData2.Name == "铰链")
							{
								continue;
							}
							var _temp2 = GetDicTran(objData2.Guid);
							if (_temp1 != null && _temp2 != null)
							{
								open?.AddTarget(_temp2);
							}
						}
						if (_temp1 != null && _tran != null)
						{
							// Only the first listed child positions the group, by its
							// ModelAttrModifier CenterOffset. index also counts children that were
							// not found, so a missing first child means no offset is set.
							if (index == 0)
							{
								var local = _temp1.GetComponent<ModelAttrModifier>();
								if (local != null)
								{
									_tran.gameObject.GetComponent<ModelGroupCtl>().SetLocalPosition(local.CenterOffset);
								}
							}
							open?.AddTarget(_temp1);
						}
						index++;
					}
				}
			}
		}
	}

	private void InitTran()
	{
		dicTran = new Dictionary<string, Transform>();

		for (int i = 0; i < thisTran.childCount; i++)
		{
			Transform tran = thisTran.GetChild(i);
			// Assumes each child name starts with prefix and drops that many characters; the key
			// then ends at the first underscore, e.g. "default.group12_a" gives "12".
			string name = tran.name.Substring(prefix.Length);

			int index = name.IndexOf('_');
			if (index != -1)
			{
				name = name.Substring(0, index);
			}

			// With duplicate keys the later child replaces the earlier one.
			if (!dicTran.ContainsKey(name))
			{
				dicTran.Add(name, tran);
			}
			else
			{
				dicTran[name] = tran;
			}
		}
	}
}
