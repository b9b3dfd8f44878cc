/*
 * Builds and maintains one door or window inside a wall: four edge plane managers (top, bottom,
 * left, right) made from the matching sub-infos of its data, plus one 3D model made from a
 * component ID. Init rebuilds an edge manager only when its info object has changed, then
 * recreates the model through a creation callback. When the model arrives, it is parented, sized,
 * placed along the parent wall line and set open or closed at once. Each edit to the model
 * re-serializes it into _info.data.coms, so that field holds the model's saved state. SetData must
 * run before Init.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using BelraDor;
using UnityEngine;

public class DoorWindowDefualtMng : DoorWindowMng
{
	/// <summary>
	/// Blocks a new animated open/close while one is running; it is cleared before the animation
	/// starts and set back in its completion callback.
	/// </summary>
	private bool b_is_ok = true;

	/// <summary>
	/// Typed view of the data; SetData also stores the same object in the base-class info.
	/// </summary>
	private DoorWindowDefualtInfo _info { get; set; }

	public DWPlaneUpDownMng up { get; private set; }

	public DWPlaneUpDownMng down { get; private set; }

	public DWPlaneStraightMng left { get; private set; }

	public DWPlaneStraightMng right { get; private set; }

	public ModelGroupCtl model { get; private set; }

	public WallMng _belong { get; private set; }

	public void SetData(DoorWindowDefualtInfo _info, WallMng _belong)
	{
		this._info = _info;
		// The base-class info is what GetIsOpen, SetIsOpen and ChangeOpenCloseState read, so both
		// fields must be assigned.
		info = _info;
		SetBelong(_belong);
		this._belong = _belong;
	}

	public override void Init()
	{
		// When an update is flagged, every edge manager and the model are destroyed first, which
		// forces a full rebuild below.
		if (b_update_mng)
		{
			ClearChildMng();
		}
		InitUpMng();
		InitDownMng();
		InitLeftMng();
		InitRightMng();
		// The model is assigned inside a creation callback, so it can still be null when
		// OnUpdateFinish runs.
		CreateModel();
		OnUpdateFinish();
	}

	/// <summary>
	/// Keeps the current top manager and only re-inits it while it still holds the same up_info.
	/// Otherwise it destroys the old one and builds a new one. With no _info it destroys and
	/// creates nothing.
	/// </summary>
	private void InitUpMng()
	{
		if (up == null || _info == null || up.info != _info.up_info)
		{
			DestroyMeshsUp();
			if (_info != null)
			{
				up = CreateGameObject().AddComponent<DWPlaneUpDownMng>();
				up.SetData(_info.up_info, this);
				up.Init();
			}
		}
		else
		{
			up.Init();
		}
	}

	/// <summary>
	/// Follows the same rebuild-or-reinit rule as InitUpMng; the bottom uses DWPlaneUpDownMng and
	/// the sides below use DWPlaneStraightMng.
	/// </summary>
	private void InitDownMng()
	{
		if (down == null || _info == null || down.info != _info.down_info)
		{
			DestroyMeshsDown();
			if (_info != null)
			{
				down = CreateGameObject().AddComponent<DWPlaneUpDownMng>();
				down.SetData(_info.down_info, this);
				down.Init();
			}
		}
		else
		{
			down.Init();
		}
	}

	private void InitLeftMng()
	{
		if (left == null || _info == null || left.info != _info.left_info)
		{
			DestroyMeshsLeft();
			if (_info != null)
			{
				left = CreateGameObject().AddComponent<DWPlaneStraightMng>();
				left.SetData(_info.left_info, this);
				left.Init();
			}
		}
		else
		{
			left.Init();
		}
	}

	private void InitRightMng()
	{
		if (right == null || _info == null || right.info != _info.right_info)
		{
			DestroyMeshsRight();
			if (_info != null)
			{
				right = CreateGameObject().AddComponent<DWPlaneStraightMng>();
				right.SetData(_info.right_info, this);
				right.Init();
			}
		}
		else
		{
			right.Init();
		}
	}

	/// <summary>
	/// Picks the component ID. With no saved coms, or with a componentID string that is not
	/// numeric, it uses the per-type default. For example, the string "24752" parses to 24752,
	/// while "abc" falls back to the default.
	/// </summary>
	private void CreateModel()
	{
		DestroyModels();
		if (_info != null && _info.data != null)
		{
			long componentID = -1L;
			if (_info.data.coms == null)
			{
				componentID = DefaultDWComponentModelID();
			}
			else
			{
				long result2 = -1L;
				if (!long.TryParse(_info.data.coms.componentID, out result2))
				{
					componentID = DefaultDWComponentModelID();
				}
				else
				{
					componentID = result2;
				}
			}
			CreateModel(componentID);
		}
	}

	/// <summary>
	/// Returns false with no data, or when the saved coms already name this ID (compared as text).
	/// Clearing coms makes CreateModel build from the component's defaults rather than the saved
	/// state. True means creation was requested, not that the model exists yet.
	/// </summary>
	public override bool ChangeDoorWindowModel(long componentID)
	{
		if (_info == null)
		{
			return false;
		}
		if (_info.data == null)
		{
			return false;
		}
		if (_info.data.coms != null)
		{
			if (_info.data.coms.componentID == componentID.ToString())
			{
				return false;
			}
		}
		_info.data.coms = null;
		if (model != null)
		{
			UnityEngine.Object.Destroy(model.gameObject);
		}
		model = null;
		CreateModel(componentID);
		return true;
	}

	/// <summary>
	/// After a successful change, the model is re-serialized into coms so the saved data matches
	/// what is shown. The result is then passed on. The material, UV-rotate and UV-zoom methods
	/// below follow the same pattern.
	/// </summary>
	public override void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
	{
		HouseUtils.UModel.ChangeTexture(model, fier, compontentConfig, delegate(bool b)
		{
			if (b)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
			action?.Invoke(b);
		});
	}

	public override void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
	{
		HouseUtils.UModel.ChangeMaterial(model, fier, compontentConfig, delegate(bool b)
		{
			if (b)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
			action?.Invoke(b);
		});
	}

	public override void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
	{
		HouseUtils.UModel.ChangeUVRotate(model, fier, delegate(bool b)
		{
			if (b)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
			action?.Invoke(b);
		});
	}

	public override void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
	{
		HouseUtils.UModel.ChangeUVZoom(model, fier, delegate(bool b)
		{
			if (b)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
			action?.Invoke(b);
		});
	}

	/// <summary>
	/// Does nothing without a model; after applying the lock position, it re-serializes the model
	/// into coms.
	/// </summary>
	public override void SetDoorLock(Vector2Int _pos)
	{
		if (!(model == null))
		{
			FCLComm.SetDoorLock(model, _pos);
			if (_info != null && _info.data != null)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
		}
	}

	/// <summary>
	/// Sets the front-side cover height; SetMenMeiHouH does the same for the back side.
	/// </summary>
	public override void SetMenMeiQianH(int h)
	{
		if (!(model == null))
		{
			FCLComm.SetDoorCover(model, h, ModelClass.DirectionWorld.Front);
			if (_info != null && _info.data != null)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
		}
	}

	public override void SetMenMeiHouH(int h)
	{
		if (!(model == null))
		{
			FCLComm.SetDoorCover(model, h, ModelClass.DirectionWorld.Back);
			if (_info != null && _info.data != null)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
		}
	}

	/// <summary>
	/// Maps the data type to a default component ID; any type not listed yields -1.
	/// </summary>
	private long DefaultDWComponentModelID()
	{
		long result = -1L;
		switch ((DWGJType)_info.data.type)
		{
		case DWGJType.e_door_dk:
			result = 3715L;
			break;
		case DWGJType.e_door_sk:
			result = 24967L;
			break;
		case DWGJType.e_door_zm:
			result = 24752L;
			break;
		case DWGJType.e_door_tl:
			result = 3843L;
			break;
		case DWGJType.e_win_yz:
			result = 8799L;
			break;
		case DWGJType.e_win_ld:
			result = 8812L;
			break;
		}
		return result;
	}

	/// <summary>
	/// If the component lookup returns null, nothing is created and model stays null. With saved
	/// coms, those are passed in to restore the model's state. In both branches the callback
	/// ignores a null object, stores the ModelGroupCtl, re-serializes it and runs InitModel.
	/// </summary>
	private void CreateModel(long componentID)
	{
		BasicComponent basicComponent = SceneInterfaceFunHelper.GetBasicComponent(componentID);
		if (basicComponent != null)
		{
			if (_info.data.coms == null)
			{
				SceneInterfaceFunHelper.CreateModelDW(basicComponent, delegate(GameObject _obj)
				{
					if (!(_obj == null))
					{
						model = _obj.GetComponent<ModelGroupCtl>();
						_info.data.coms = ModelConvertJson.ConvertComponent(model);
						InitModel();
					}
				}, base.transform);
			}
			else
			{
				SceneInterfaceFunHelper.CreateModelDW(basicComponent, _info.data.coms, delegate(GameObject _obj)
				{
					if (!(_obj == null))
					{
						model = _obj.GetComponent<ModelGroupCtl>();
						_info.data.coms = ModelConvertJson.ConvertComponent(model);
						InitModel();
					}
				}, base.transform);
			}
		}
	}

	/// <summary>
	/// The order matters. Size is applied before GetModelSize, so the measured center belongs to
	/// the resized model that InitModelPosition subtracts.
	/// </summary>
	private void InitModel()
	{
		model.transform.parent = base.transform;
		int l = 0;
		int h = 0;
		GetDWModelLengthHeight(ref l, ref h);
		InitModelLocalScale(l, h);
		float _width = 0f;
		float _height = 0f;
		float _depth = 0f;
		Vector3 center = Vector3.zero;
		SceneInterfaceFunHelper.GetModelSize(model.gameObject, ref _width, ref _height, ref _depth, ref center);
		InitModelPosition(h, center);
		InitModelOpenClose();
	}

	/// <summary>
	/// Starts from the data length and height and adds the front and back stretch of the
	/// ModelAttrModifier on the first child carrying BooleanRTCtl. For example, length 900 with
	/// stretches 50 and 50 gives l = 1000. Without data, l and h stay 0.
	/// </summary>
	private void GetDWModelLengthHeight(ref int l, ref int h)
	{
		if (_info != null && _info.data != null)
		{
			l = _info.data.length;
			h = _info.data.high;
			BooleanRTCtl componentInChildren = model.GetComponentInChildren<BooleanRTCtl>();
			if (componentInChildren != null)
			{
				ModelAttrModifier component = componentInChildren.gameObject.GetComponent<ModelAttrModifier>();
				if (component != null)
				{
					l += component.frontStretch_X + component.backStretch_X;
					h += component.frontStretch_Y + component.backStretch_Y;
				}
			}
		}
	}

	/// <summary>
	/// A "right" forward type mirrors X and an "up" type mirrors Z; any other value leaves the
	/// scale as it was. The size then uses l, h and the wall thickness.
	/// </summary>
	private void InitModelLocalScale(int l, int h)
	{
		if (!(model == null) && _info != null && _info.data != null)
		{
			DWForwardType dWForwardType = (DWForwardType)_info.data.forward_type;
			float x = 1f;
			float y = 1f;
			float z = 1f;
			switch (dWForwardType)
			{
			case DWForwardType.leftup:
				model.transform.localScale = new Vector3(x, y, 0f - z);
				break;
			case DWForwardType.rightup:
				model.transform.localScale = new Vector3(0f - x, y, 0f - z);
				break;
			case DWForwardType.leftdown:
				model.transform.localScale = new Vector3(x, y, z);
				break;
			case DWForwardType.rightdown:
				model.transform.localScale = new Vector3(0f - x, y, z);
				break;
			}
			int x2 = l;
			int y2 = h;
			int thickness = _belong.GetWallThickness();
			model.SetSize(new Vector3(x2, y2, thickness));
		}
	}

	/// <summary>
	/// y centers the model vertically. For example, layer start 0, start_high 900 and h 1200 give 0
	/// + 900 + 600 = 1500. Horizontally the point lies dis along the wall line from its start. It
	/// is pushed perpendicular by a quarter of (thickness - thickness_down) using integer division.
	/// It is then shifted by the model center and divided by 1000.
	/// </summary>
	private void InitModelPosition(int h, Vector3 center)
	{
		if (!(model == null) && _info != null && _info.parent != null && _info.parent.data != null && _info.parent.data.line != null && _info.data != null)
		{
			// h / 2 is integer division, so an odd height drops half a unit.
			int y = GetLayerStartHigh() + _info.data.start_high + h / 2;
			Vector2 normalized = _info.parent.data.line.end.ToVector2() - _info.parent.data.line.start.ToVector2();
			normalized.Normalize();
			Vector2 vector = _info.parent.data.line.start.ToVector2() + normalized * _info.data.dis;
			Vector2 normalized2 = GeometryHelper.Rotate(normalized, 90f).normalized;
			vector += (float)((_info.parent.data.thickness - _info.parent.data.thickness_down) / 4) * normalized2;
			Vector3 position = (new Vector3(vector.x, y, vector.y) - center) / 1000f;
			model.transform.position = position;
			Vector3 forward = new Vector3(normalized.x, 0f, normalized.y);
			// The model faces along the wall direction turned 90° about the up axis.
			forward = GeometryHelper.RotateAngleAxis(forward, 90f, Vector3.up);
			model.transform.eulerAngles = Quaternion.LookRotation(forward, Vector3.up).eulerAngles;
		}
	}

	/// <summary>
	/// Applies the stored open state without animation so a freshly built model matches the data.
	/// </summary>
	private void InitModelOpenClose()
	{
		DoorWindowAnimCtlOpen(GetIsOpen(), immediately: true);
	}

	public void ChangeOpenCloseState(bool immediately, Action<bool> OnComplete = null, Action OnUpdate = null)
	{
		if (info != null && info.data != null)
		{
			SetOpenClose(!GetIsOpen(), immediately, OnComplete, OnUpdate);
		}
	}

	/// <summary>
	/// Immediate requests always go through, while animated ones are dropped while another is
	/// running. The open flag and coms change only when the animation reports success.
	/// </summary>
	private void SetOpenClose(bool curent_open, bool immediately, Action<bool> OnComplete = null, Action OnUpdate = null)
	{
		if (!immediately)
		{
			if (!b_is_ok)
			{
				return;
			}
		}
		b_is_ok = false;
		DoorWindowAnimCtlOpen(curent_open, immediately, delegate(bool b1)
		{
			b_is_ok = true;
			if (b1)
			{
				SetOpenCloseData(curent_open);
				OnComplete?.Invoke(obj: true);
			}
			else
			{
				OnComplete?.Invoke(obj: false);
			}
		}, OnUpdate);
	}

	/// <summary>
	/// Reports false at once when there is no model or no DoorWindowAnimCtl on it; otherwise it
	/// installs the callbacks and starts the animation.
	/// </summary>
	private void DoorWindowAnimCtlOpen(bool curent_open, bool immediately, Action<bool> OnComplete = null, Action OnUpdate = null)
	{
		if (model == null || model.transform == null)
		{
			OnComplete?.Invoke(obj: false);
			return;
		}
		DoorWindowAnimCtl component = model.gameObject.GetComponent<DoorWindowAnimCtl>();
		if (component == null)
		{
			OnComplete?.Invoke(obj: false);
			return;
		}
		component.CompleteCallBack = delegate
		{
			OnComplete?.Invoke(obj: true);
		};
		component.UpdateCallBack = delegate
		{
			OnUpdate?.Invoke();
		};
		component.Open(curent_open, immediately);
	}

	private void SetOpenCloseData(bool b)
	{
		if (info != null && info.data != null)
		{
			SetIsOpen(b);
			if (_info != null && _info.data != null)
			{
				_info.data.coms = ModelConvertJson.ConvertComponent(model);
			}
		}
	}

	protected override void OnDestroyDo()
	{
		DestroyObjs();
	}

	/// <summary>
	/// Destroys the edge managers and the model as well, so Init rebuilds everything.
	/// </summary>
	protected override void ClearChildMng()
	{
		base.ClearChildMng();
		DestroyObjs();
	}

	private void DestroyObjs()
	{
		DestroyMeshs();
		DestroyModels();
	}

	private void DestroyMeshs()
	{
		DestroyMeshsUp();
		DestroyMeshsDown();
		DestroyMeshsLeft();
		DestroyMeshsRight();
	}

	/// <summary>
	/// Nulls the reference after destroying, so the null check in InitUpMng builds a new one.
	/// </summary>
	private void DestroyMeshsUp()
	{
		if (up != null)
		{
			up.Destroy();
			up = null;
		}
	}

	private void DestroyMeshsDown()
	{
		if (down != null)
		{
			down.Destroy();
			down = null;
		}
	}

	private void DestroyMeshsLeft()
	{
		if (left != null)
		{
			left.Destroy();
			left = null;
		}
	}

	private void DestroyMeshsRight()
	{
		if (right != null)
		{
			right.Destroy();
			right = null;
		}
	}

	private void DestroyModels()
	{
		if (model != null)
		{
			UnityEngine.Object.Destroy(model.gameObject);
			model = null;
		}
	}

	/// <summary>
	/// Only edges with no zdys_cut entries contribute their root mesh. The bottom root goes to mkss
	/// for doors and to ctss otherwise, while top, left and right roots go to dws. The Contains
	/// checks keep repeated calls with the same lists from adding duplicates.
	/// </summary>
	public override void GetDoorWindowCustomMesh(ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
	{
		if (down != null && down.kit != null)
		{
			if (down.kit.zdys_cut == null || down.kit.zdys_cut.Count == 0)
			{
				if (down.kit.root != null)
				{
					if (CheckIsDoor())
					{
						if (!mkss.Contains(down.kit.root))
						{
							mkss.Add(down.kit.root);
						}
					}
					else if (!ctss.Contains(down.kit.root))
					{
						ctss.Add(down.kit.root);
					}
				}
			}
		}
		if (up != null && up.kit != null && (up.kit.zdys_cut == null || up.kit.zdys_cut.Count == 0) && up.kit.root != null && !dws.Contains(up.kit.root))
		{
			dws.Add(up.kit.root);
		}
		if (left != null && left.kit != null && (left.kit.zdys_cut == null || left.kit.zdys_cut.Count == 0) && left.kit.root != null && !dws.Contains(left.kit.root))
		{
			dws.Add(left.kit.root);
		}
		if (right != null && right.kit != null && (right.kit.zdys_cut == null || right.kit.zdys_cut.Count == 0) && right.kit.root != null && !dws.Contains(right.kit.root))
		{
			dws.Add(right.kit.root);
		}
	}

	/// <summary>
	/// Creates the list if it is null and appends each edge root that is a T; unlike
	/// GetDoorWindowCustomMesh, it does no duplicate check.
	/// </summary>
	public override void FindChildBorthersMesh<T>(ref List<CustomMesh> ms)
	{
		if (ms == null)
		{
			ms = new List<CustomMesh>();
		}
		if (up != null && up.kit != null && up.kit.root != null && up.kit.root is T)
		{
			ms.Add((CustomMesh)(object)up.kit.root);
		}
		if (down != null && down.kit != null && down.kit.root != null && down.kit.root is T)
		{
			ms.Add((CustomMesh)(object)down.kit.root);
		}
		if (left != null && left.kit != null && left.kit.root != null && left.kit.root is T)
		{
			ms.Add((CustomMesh)(object)left.kit.root);
		}
		if (right != null && right.kit != null && right.kit.root != null && right.kit.root is T)
		{
			ms.Add((CustomMesh)(object)right.kit.root);
		}
	}

	public override ModelGroupCtl GetModel()
	{
		return model;
	}

	/// <summary>
	/// Returns false when there is no info.
	/// </summary>
	public bool GetIsOpen()
	{
		if (info == null)
		{
			return false;
		}
		return info.GetIsOpen();
	}

	/// <summary>
	/// Returns false when there is no info; otherwise it returns the info's own result.
	/// </summary>
	public bool SetIsOpen(bool b)
	{
		if (info == null)
		{
			return false;
		}
		return info.SetIsOpen(b);
	}
}
