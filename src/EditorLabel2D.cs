/*
 * Adds 2D-view helpers to the base label drawer. After the base Init, it walks from the label
 * manager to its control manager and on to contrl2d, keeping each one for later calls. The
 * Vector2ToVector3 overloads map flat points to world positions through the control manager. They
 * then shift the results back along camera_2d_forward by the order count, so each order sits at
 * its own depth. AddFillWorld and AddFillWorldLinePath convert their inputs this way before
 * passing them to the world-space fill calls they inherit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static System.Collections.Specialized.BitVector32;

public class EditorLabel2D : EditorLabel
{
    private EditorLabelMng lablemng;
    private EditorControlMng conmng;
    private EditorControl2D con;
    /// <summary>
    /// Colour channels are given in the 0-255 range and divided down to Unity's 0-1 range; the
    /// alpha value is 1.
    /// </summary>
    protected static Color color_chutu = new Color(254f / 255, 59f / 255, 0 / 255, 1f);    
    /// <summary>
    /// 出图模式上下的边距高度
    /// </summary>
    public float lable_lead_up_magin
    {
        get;
        protected set;
    }
    /// <summary>
    /// 出图模式下外边不需要的范围值
    /// </summary>
    public float lable_out_up_magin
    {
        get;
        protected set;
    }
    public float lable_out_down_magin
    {
        get;
        protected set;
    }
    public float lable_out_left_magin
    {
        get;
        protected set;
    }
    public float lable_out_right_magin
    {
        get;
        protected set;
    }
    public virtual void TakeUIOnCaptureScreenBeforeChuTu()
    {

    }
    public virtual void TakeUIOnCaptureScreenAfterChuTu()
    {

    }
    public override void Init(EditorLabelMng mng, Transform label_parent)
    {
        base.Init(mng, label_parent);
        // If the manager or its control manager is missing, conmng and con stay null, and the
        // conversion helpers then return zero or null.
        lablemng = GetLabelMng<EditorLabelMng>();
        if (lablemng != null)
        {
            conmng = lablemng.GetEditorControlMng<EditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d;
            }
        }
    }
    protected Dictionary<SkinColor, bool> dic_kin_temp = new Dictionary<SkinColor, bool>();
    protected Dictionary<object, Color> dic_text_color = new Dictionary<object, Color>();
    #region 小函数
    protected Vector3 Vector2ToVector3(Vector2 target, int order)
    {
        if (conmng == null)
        {
            return Vector3.zero;
        }
        // Example: with order 2, the point is moved by minus twice camera_2d_forward, and order 0
        // leaves it where it is.
        return conmng.Vector2ToVector3(target) - conmng.camera_2d_forward * order;
    }
    protected List<Vector3> Vector2ToVector3(List<Vector2> target, int order)
    {
        if (target == null)
        {
            return null;
        }
        if (conmng == null)
        {
            return null;
        }
        var lsts = conmng.Vector2ToVector3(target);
        // Shifts every converted point by the same depth offset, so the path stays flat.
        GeometryHelper.Move(-conmng.camera_2d_forward * order, ref lsts);
        return lsts;
    }
    protected List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target, int order)
    {
        if (target == null)
        {
            return null;
        }
        if (conmng == null)
        {
            return null;
        }
        var lsts = conmng.Vector2ToVector3(target);
        GeometryHelper.Move(-conmng.camera_2d_forward * order, ref lsts);
        return lsts;
    }

    protected void AddFillWorldLinePath(int order, List<Vector2> path_mm, Vector2? dpos_mm, Color c, int line_w_sp = 4, bool change_a = false)
    {
        if (path_mm == null)
        {
            return;
        }
        // When no offset is given, dpos stays zero; otherwise the offset is converted with the
        // same order as the path.
        Vector3 dpos = Vector3.zero;
        if (dpos_mm != null)
        {
            dpos = Vector2ToVector3(dpos_mm.Value, order);
        }
        // A null result from the conversion, which happens when conmng is missing, is still passed
        // on to the base fill call.
        var var_path = Vector2ToVector3(path_mm, order);
        AddFillWorldLinePath(var_path, dpos, c, line_w_sp, change_a);

    }

    protected void AddFillWorld(int order, List<Vector2> list_mm, List<int> trs, Vector2? dpos_mm, Color c, bool change_a = false)
    {
        if (list_mm == null)
        {
            return;
        }
        Vector3 dpos = Vector3.zero;
        if (dpos_mm != null)
        {
            dpos = Vector2ToVector3(dpos_mm.Value, order);
        }
        var list = Vector2ToVector3(list_mm, order);
        AddFillWorld(list, trs, dpos, c, change_a);
    }
    #endregion
}
