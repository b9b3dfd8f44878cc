/*
 * A singleton UI overlay that edits the first point of a bend through draggable handles. Open
 * stores the target model, the bend and a path-node index, places and turns the overlay against
 * the model's bounds, then Init copies the stored positions into the handles. Each handle reports
 * drags to OnChange, which writes handle positions back into the bend data, recomputes chamfer
 * sizes and cut handles for path nodes, and hands the bend to the callback given to Open.
 * SetAdsorbPoints gathers snap targets from the other handles, and Update rescales the handles
 * whenever the main camera moves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIBendCtl : ZalreRen.SingletonMono<UIBendCtl>
{

	/// <summary>
	/// Filled on first read of thisTran; if the transform is not a RectTransform the cast yields
	/// null and the lookup repeats on every read.
	/// </summary>
	private RectTransform _thisTran;
	[HideInInspector]
	public RectTransform thisTran
	{
		get
		{
			if (_thisTran == null)
			{
				_thisTran = transform as RectTransform;
			}
			return _thisTran;
		}
	}

	/// <summary>
	/// start and end mirror the bend's sP and eP, startPoint and endPoint mirror the bend point's
	/// sP and eP, and point1 and point2 hold the shape nodes.
	/// </summary>
	public RectDragItem start, end, startPoint, endPoint, point1, point2;
	public RectDragItem cutPoint1, cutPoint2;//折弯工性的两个方向的半径点

	/// <summary>
	/// Set by Open and read by OnChange, SetAdsorbPoints and Init; SetAdsorbPoints and Init
	/// dereference currBend without a null check, so Open must run first.
	/// </summary>
	private ModelGroupCtl currTarget;
    private ModelClass.Bend currBend;
	private ModelClass.BendPoint currBendPoint;

	/// <summary>
	/// Cleared by Close so later drags no longer reach the previous caller.
	/// </summary>
	private Action<ModelClass.Bend> CallBack;

    public List<Vector2> adsorbPoints = new List<Vector2>();

    public RectTransform adsorbIconRoot;
    public RectTransform adsorbXRect, adsorbYRect;

	/// <summary>
	/// Index into currBendPoint.path.paths of the node that point1 edits.
	/// </summary>
	private int currPathPoint=0;

    /// <summary>
    /// Last main camera position seen by Update; null makes the first Update rescale the handles.
    /// </summary>
    private Vector3? cameraPos = null;

    // Use this for initialization
    void Start()
    {
        // All eight handles share one handler, which receives the item that moved.
        startPoint.OnChange = OnChange;
        endPoint.OnChange = OnChange;
        point1.OnChange = OnChange;
        point2.OnChange = OnChange;

        start.OnChange = OnChange;
        end.OnChange = OnChange;
        cutPoint1.OnChange = OnChange;
        cutPoint2.OnChange = OnChange;
    }

    /// <summary>
    /// Rebuilds the snap list on each call: the origin, then half and full zoomed size along the
    /// bend axis, then every other handle. With axial (0,1,0) and zoomHigh 200 it starts (0,0),
    /// (0,100), (0,200).
    /// </summary>
    public void SetAdsorbPoints(RectDragItem pointItem)
    {
        adsorbPoints.Clear();
        adsorbPoints.Add(new Vector2(0, 0));
        // The x test comes first, so if both x and y are positive the width is used.
        if (currBend.axial.x > 0)
        {
            adsorbPoints.Add(new Vector2(0, currTarget.zoomWidth / 2));
            adsorbPoints.Add(new Vector2(0, currTarget.zoomWidth));
        }
        else if (currBend.axial.y > 0)
        {
            adsorbPoints.Add(new Vector2(0, currTarget.zoomHigh / 2));
            adsorbPoints.Add(new Vector2(0, currTarget.zoomHigh));
        }
        else
        {
            adsorbPoints.Add(new Vector2(0, currTarget.zoomThick / 2));
            adsorbPoints.Add(new Vector2(0, currTarget.zoomThick));
        }
        // The dragged item is skipped so it cannot snap to itself; start and end are added even
        // when inactive, the others only when active.
        if (pointItem != start)
        {
            adsorbPoints.Add(new Vector2(start.thisRect.anchoredPosition.x, start.thisRect.anchoredPosition.y));
        }
        if (pointItem != end)
        {
            adsorbPoints.Add(new Vector2(end.thisRect.anchoredPosition.x, end.thisRect.anchoredPosition.y));
        }
        if (pointItem != startPoint && startPoint.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(startPoint.thisRect.anchoredPosition.x, startPoint.thisRect.anchoredPosition.y));
        }
        if (pointItem != endPoint && endPoint.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(endPoint.thisRect.anchoredPosition.x, endPoint.thisRect.anchoredPosition.y));
        }
        if (pointItem != point1 && point1.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(point1.thisRect.anchoredPosition.x, point1.thisRect.anchoredPosition.y));
        }
        if (pointItem != point2 && point2.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(point2.thisRect.anchoredPosition.x, point2.thisRect.anchoredPosition.y));
        }
        if (pointItem != cutPoint1 && cutPoint1.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(cutPoint1.thisRect.anchoredPosition.x, cutPoint1.thisRect.anchoredPosition.y));
        }
        if (pointItem != cutPoint2 && cutPoint2.gameObject.activeSelf)
        {
            adsorbPoints.Add(new Vector2(cutPoint2.thisRect.anchoredPosition.x, cutPoint2.thisRect.anchoredPosition.y));
        }

        //获取其他折弯矩阵点位
        if (currBendPoint != null && currBendPoint.type == (int)CubAbility.PointKind.path && currBendPoint.path != null && currBendPoint.path.paths.Count > 0)
        {
            // Only path-type bend points add their other nodes; the node being edited is left out.
            for (int g = 0; g < currBendPoint.path.paths.Count; g++)
            {
                if (g != currPathPoint)
                {
                    ModelClass.MVector2 vector2 = currBendPoint.path.paths[g].point;
                    adsorbPoints.Add(new Vector2(vector2.x, vector2.y));//使用折弯矩阵的点
                }
            }
        }
    }

    /// <summary>
    /// A null item hides the whole icon root; the two flags toggle the axis markers independently.
    /// </summary>
    public void SetAdsorbIcon(RectDragItem pointItem,bool adsorbX=false,bool adsorbY=false)
    {
        Debug.Log("pointItem:"+pointItem+adsorbX+adsorbY);
        adsorbIconRoot.gameObject.SetActive(pointItem != null);
        if(pointItem!=null)
        adsorbIconRoot.anchoredPosition = pointItem.thisRect.anchoredPosition;
        adsorbXRect.gameObject.SetActive(adsorbX);
        adsorbYRect.gameObject.SetActive(adsorbY);
    }

    /// <summary>
    /// 点改变更新视图
    /// </summary>
    private void OnChange(RectDragItem target)
    {
        // If Open has not supplied both objects, no data is written but the callback below still
        // runs.
        if (currBend != null && currBendPoint != null)
        {
			// Endpoints are written first because InitCutPoint reads currBend.sP and eP as the
			// outer neighbours.
			currBend.sP.Set(start.thisRect.anchoredPosition);
			currBend.eP.Set(end.thisRect.anchoredPosition);

			currBendPoint.sP.Set(startPoint.thisRect.anchoredPosition);
			currBendPoint.eP.Set(endPoint.thisRect.anchoredPosition);

			switch (currBendPoint.type)
            {
				case (int)CubAbility.PointKind.path:
					// point2 is shown only for bezier; every other kind hides it on each change.
					point2.gameObject.SetActive(false);
					if (currBendPoint.path != null && currBendPoint.path.paths != null && currBendPoint.path.paths.Count > currPathPoint)
                    {
						// The node point is stored before the cut handles are rebuilt, since
						// InitCutPoint measures from it.
						currBendPoint.path.SetPathNode(new ModelClass.MVector2(point1.thisRect.anchoredPosition), currPathPoint);

						// When the node itself moved, the cut handles are first repositioned from
						// the stored sizes, so the distances measured below stay unchanged and the
						// handles follow the node.
						if (target == point1)
						{
							InitCutPoint(currBendPoint, currPathPoint);
						}

						float d=0;
						float e=0;
						switch (currBendPoint.path.paths[currPathPoint].type)
						{
							case (int)CubAbility.ChamferKind.straight:

								break;
							case (int)CubAbility.ChamferKind.chamfer:
								// When a cut handle was dragged, its distance from the node
								// becomes the size: node (0,0) and cutPoint1 (30,40) give d 50,
								// stored as radius 50.
								d = Vector2.Distance(point1.thisRect.anchoredPosition, cutPoint1.thisRect.anchoredPosition);
								currBendPoint.path.paths[currPathPoint].radius = Mathf.RoundToInt(d);
								break;
							case (int)CubAbility.ChamferKind.arc://角度r
								d = Vector2.Distance(point1.thisRect.anchoredPosition, cutPoint1.thisRect.anchoredPosition);
								currBendPoint.path.paths[currPathPoint].radius = Mathf.RoundToInt(d);
								break;
							case (int)CubAbility.ChamferKind.curveAngle:
							case (int)CubAbility.ChamferKind.chamferAngle:
								// These two kinds keep separate sizes, size1 toward the left
								// neighbour and size2 toward the right.
								d = Vector2.Distance(point1.thisRect.anchoredPosition, cutPoint1.thisRect.anchoredPosition);
								currBendPoint.path.paths[currPathPoint].size1 = Mathf.RoundToInt(d);

								e = Vector2.Distance(point1.thisRect.anchoredPosition, cutPoint2.thisRect.anchoredPosition);
								currBendPoint.path.paths[currPathPoint].size2 = Mathf.RoundToInt(e);
								break;
						}

						
					}
					// Runs again after the sizes are rounded, snapping the cut handles back onto
					// their guide lines at whole-number distances; InitCutPoint does its own
					// bounds check.
					InitCutPoint(currBendPoint, currPathPoint);
					break;
				case (int)CubAbility.PointKind.arc:
					point2.gameObject.SetActive(false);

					if (currBendPoint.arc != null)
					{
						currBendPoint.arc.node.Set(point1.thisRect.anchoredPosition);
					}
					break;
				case (int)CubAbility.PointKind.bezier:
					point2.gameObject.SetActive(true);

					if (currBendPoint.bezier != null)
					{
						currBendPoint.bezier.node1.Set(point1.thisRect.anchoredPosition);
						currBendPoint.bezier.node2.Set(point2.thisRect.anchoredPosition);
					}
					break;
				case (int)CubAbility.PointKind.sinCurve:
					point2.gameObject.SetActive(false);
					if (currBendPoint.sin != null)
					{
						currBendPoint.sin.node.Set(point1.thisRect.anchoredPosition);
					}
					break;
			}

			// Stores the edited point back into slot 0, the slot Open read it from.
			currBend.points[0] = currBendPoint;
        }

        // Fires on every handle change, including when the data step was skipped.
        CallBack?.Invoke(currBend);
    }

	public void Update()
	{
		//update放大缩小箭头
		if (Camera.main == null)
		{
			return;
		}
		// Skips rescaling while the camera has moved less than 0.01 since the last rescale.
		if (Camera.main != null && cameraPos!=null && Vector3.Distance(cameraPos.Value, Camera.main.transform.position) < 0.01f)
		{
			return;
		}
		cameraPos = Camera.main.transform.position;
		SetArrowZoom();
	}

	/// <summary>
	///  设置3d箭头的放大
	/// </summary>
	public void SetArrowZoom()
	{
		if (ModelViewer.ActivateModelViewer == null || ModelViewer.ActivateModelViewer.cameraCtrl == null)
		{
			return;
		}
		// Scale is distance times field of view over 60 times 0.8, so 5 units at 60 degrees gives
		// 4, while 1 unit gives 0.8, raised to 1 below.
		var zoom = Vector3.Distance(ModelViewer.ActivateModelViewer.cameraCtrl.transform.position, this.transform.position)*(ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView / 60f)* 0.8f;
		if (zoom < 1)
		{
			zoom = 1;
		}
		if (start != null)
			start.thisRect.localScale = (Vector3.one) * zoom;
		if (end != null)
			end.thisRect.localScale = (Vector3.one) * zoom;
		if (startPoint != null)
			startPoint.thisRect.localScale = (Vector3.one) * zoom;
		if(endPoint!=null)
		endPoint.thisRect.localScale = (Vector3.one) * zoom;
		if (point1 != null)
			point1.thisRect.localScale = (Vector3.one) * zoom;
		if (point2 != null)
			point2.thisRect.localScale = (Vector3.one) * zoom;
		if (cutPoint1 != null)
			cutPoint1.thisRect.localScale = (Vector3.one) * zoom;
		if (cutPoint2 != null)
			cutPoint2.thisRect.localScale = (Vector3.one) * zoom;
	}

	/// <summary>
	/// 打开折弯控件
	/// </summary>
	public void Open(ModelGroupCtl target, ModelClass.Bend bend, Action<ModelClass.Bend> _CallBack = null, int _currPathPoint=0)
    {
        // A rejected call leaves the previous state, callback and visibility untouched.
        if (target == null || bend == null || bend.points == null)
        {
            return;
        }

		currPathPoint = _currPathPoint;//如果显示折弯路径，则是折弯路径点索引

        currTarget = target;
        currBend = bend;
        currBendPoint = bend.points[0];//获取当前折弯参数

        CallBack = _CallBack;

        gameObject.SetActive(true);

        // lv[0] and lv[1] are combined as opposite corners in the target's local space, then
        // transformed to world and scaled by 1000.
        List<Vector3> lv = target.GetMinAndMaxPoint(true,true);

        // Default placement, centred on x at the lv[0] y and z, kept when no axis branch below
        // matches.
        thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3((lv[0].x + lv[1].x) / 2, lv[0].y, lv[0].z)) * 1000;
        // Moves the overlay to the end of its parent's children so it draws over its siblings.
        transform.SetAsLastSibling();
		//以下为目标模型，在 路径允许缩放的情况（例如：长方体可以缩放 ），计算位置方位，使其在视角正面且方便调节
        if (currBend.axial.x > 0)
        {
            if (!target.isStretch_Y)
            {
                thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3(lv[0].x, (lv[0].y + lv[1].y) / 2, lv[0].z)) * 1000;
                thisTran.rotation = Quaternion.LookRotation(-target.thisTran.forward, target.thisTran.right);
            }else if (target.isStretch_X)
            {
                thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3(lv[0].x, lv[1].y, (lv[0].z + lv[1].z) / 2)) * 1000;
                thisTran.rotation = Quaternion.LookRotation(target.thisTran.up, target.thisTran.right);
            }
        }
        else if (currBend.axial.y > 0)
        {
            if (target.isStretch_Y)
            {
                if (!target.isStretch_X)
                {
                    thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3((lv[0].x + lv[1].x) / 2, lv[0].y, lv[0].z)) * 1000;
                    thisTran.rotation = Quaternion.LookRotation(target.thisTran.forward, target.thisTran.up);
                }
                else
                {
                    thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3(lv[1].x, lv[0].y, (lv[0].z + lv[1].z) / 2)) * 1000;
                    thisTran.rotation = Quaternion.LookRotation(-target.thisTran.right, target.thisTran.up);
                }               
            }
        }
        else
        {
            if (!target.isStretch_Y)
            {
                thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3(lv[1].x, (lv[0].y + lv[1].y) / 2, lv[0].z)) * 1000;
                thisTran.rotation = Quaternion.LookRotation(target.thisTran.right, target.thisTran.forward);
            }
            else if (!target.isStretch_X)
            {
                thisTran.anchoredPosition3D = target.thisTran.TransformPoint(new Vector3((lv[0].x + lv[1].x) / 2, lv[1].y, lv[0].z)) * 1000;
                thisTran.rotation = Quaternion.LookRotation(-target.thisTran.up, target.thisTran.forward);
            }
        }
        
        // Handles are filled only after placement; Init reads currBend, which was set above.
        Init(currBendPoint, currPathPoint);
    }

    public void Close()
    {
        CallBack = null;
        gameObject.SetActive(false);
    }

    //根据矩阵点初始化，倒角点所在位置，进行创建
	private void InitCutPoint(ModelClass.BendPoint bend, int num = 0)
	{
		if (bend != null && bend.path != null && bend.path.paths != null && bend.path.paths.Count > num)
		{
			var onePath = bend.path.paths[num];
			Vector2 left = Vector2.zero;
			Vector2 right = Vector2.zero;
			if (num == 0)
			{
				left = currBend.sP.Get();
			}
			else
			{
				left = bend.path.paths[num - 1].GetRightPoint(onePath.point);
			}

			if (num == bend.path.paths.Count - 1)
			{
				right = currBend.eP.Get();
			}
			else
			{
				right = bend.path.paths[num + 1].GetLeftPoint(onePath.point);
			}

			// Midpoint of the two neighbours: node (0,0), left (10,0) and right (0,10) give (5,5).
			Vector2 opLeft = (left + right) / 2;
			
			// Both are hidden first so kinds not listed below leave them hidden.
			cutPoint1.gameObject.SetActive(false);
			cutPoint2.gameObject.SetActive(false);

			switch (onePath.type)
			{
				case (int)CubAbility.ChamferKind.straight:
					cutPoint1.gameObject.SetActive(false);
					cutPoint2.gameObject.SetActive(false);
					break;
				case (int)CubAbility.ChamferKind.chamfer://勒高
				case (int)CubAbility.ChamferKind.arc://角度r
					cutPoint1.gameObject.SetActive(true);
					// Set along the direction to the midpoint at radius: with the example above
					// and radius 10 the handle lands near (7.07, 7.07); if the midpoint equals the
					// node, normalized is zero and the handle sits on the node.
					cutPoint1.thisRect.anchoredPosition = onePath.point.Get() + (opLeft - onePath.point.Get()).normalized * onePath.radius;
					break;
				case (int)CubAbility.ChamferKind.curveAngle:
				case (int)CubAbility.ChamferKind.chamferAngle:
					cutPoint1.gameObject.SetActive(true);
					cutPoint2.gameObject.SetActive(true);
					// Each handle runs along its own neighbour's direction, so the two sizes are
					// set independently.
					cutPoint1.thisRect.anchoredPosition = onePath.point.Get() + (left - onePath.point.Get()).normalized * onePath.size1;
					cutPoint2.thisRect.anchoredPosition = onePath.point.Get() + (right - onePath.point.Get()).normalized * onePath.size2;
					break;
			}
		}

	}

    /// <summary>
    /// 使用折弯数据初始化.currPathPoint:点折弯在折弯路径数组下标位置
    /// </summary>
	public void Init(ModelClass.BendPoint bend, int currPathPoint = 0)
    {
        // start and end come from currBend rather than the argument, so Open must have set it.
        if (bend == null)
        {
            return;
        }

        start.thisRect.anchoredPosition = currBend.sP.Get();
        end.thisRect.anchoredPosition = currBend.eP.Get();
        // The endpoint handles are hidden only for type 0, judged from currBendPoint.
        startPoint.gameObject.SetActive(currBendPoint.type != 0);
        endPoint.gameObject.SetActive(currBendPoint.type != 0);
        startPoint.thisRect.anchoredPosition = bend.sP.Get();
        endPoint.thisRect.anchoredPosition = bend.eP.Get();

        // All shape handles start hidden, and each kind below shows only the ones it uses.
        point1.gameObject.SetActive(false);
        point2.gameObject.SetActive(false);
        cutPoint1.gameObject.SetActive(false);
        cutPoint2.gameObject.SetActive(false);

        switch (bend.type)
        {
			case (int)CubAbility.PointKind.path:
				// If the index is out of range, point1 stays hidden and no cut handles are shown.
				if (bend.path != null && bend.path.paths != null && bend.path.paths.Count > currPathPoint)
                {
					point1.gameObject.SetActive(true);
					point1.thisRect.anchoredPosition = bend.path.paths[currPathPoint].point.Get();
					InitCutPoint(bend, currPathPoint);
				}
                break;
			case (int)CubAbility.PointKind.arc:
				if (bend.arc != null)
                {
					point1.gameObject.SetActive(true);
					point1.thisRect.anchoredPosition = bend.arc.node.Get();
				}
                break;
			case (int)CubAbility.PointKind.bezier:
				if (bend.bezier != null)
                {
					point1.gameObject.SetActive(true);
					point2.gameObject.SetActive(true);
					point1.thisRect.anchoredPosition = bend.bezier.node1.Get();
					point2.thisRect.anchoredPosition = bend.bezier.node2.Get();
				}
				break;
			case (int)CubAbility.PointKind.sinCurve:			
				if (bend.sin != null)
                {
					point1.gameObject.SetActive(true);
					point1.thisRect.anchoredPosition = bend.sin.node.Get();
                }
                break;
        }
    }
}
