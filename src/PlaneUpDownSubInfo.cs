/*
 * Describes an element lying on a horizontal plane. Its geometry is built as in PlaneUpDownInfo
 * from a given outline and height. The owning plane is kept in pplane and the typed sub-element
 * data in a private field, so CtrlDelete can ask that plane to delete it.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 上下平面上的子元素的数据
/// </summary>
public class PlaneUpDownSubInfo : PlaneUpDownInfo
{
    private Data.House.Client.CPlaneSub _data { get; set; }
    public PlaneUpDownSubInfo(Data.House.Client.CPlaneSub _data, PlaneInfo _parent, PlaneType planetype
        , List<Vector2> list2, float y, Vector3 forward, Dictionary<object, List<Hole>> holes)
    {
        // The typed copy of the reference is what CtrlDelete passes to the owning plane.
        this._data = _data;
        data = _data;
        parent = _parent;
        pplane = _parent;
        SetPlaneType(planetype);
        zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }

    protected override void __InitPlaneBase()
    {
        InitPlaneBaseInfo();
        __InitList2AtParentPlane_Template();
    }
    #region 转换
    public void __InitList2AtParentPlane_Template()
    {

    }
    #endregion

    #region 设计器直接修改数据
    /// <summary>
    /// 删除这个【子元素】
    /// </summary>
    /// <returns></returns>
    public bool CtrlDelete()
    {
        // Returns false with no owning plane; otherwise it returns the owning plane's Delete
        // result.
        if (pplane == null)
        {
            return false;
        }
        return pplane.Delete(_data);
    }
    #endregion
}
