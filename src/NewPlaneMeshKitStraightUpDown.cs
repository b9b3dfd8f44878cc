/*
 * Describes planar surfaces in 3D and maps points between each surface and a 2D working plane.
 * NewPlaneMeshKitStraight builds its plane from a direction, start and end points and an offset.
 * V32Helper derives the outline and forward for it, and the side directions then come from the
 * first two outline corners. NewPlaneMeshKitUpDown takes a 2D outline and maps it to 3D using a
 * fixed y value. Both build a key string from rounded parameters and hole points, followed by the
 * base key, and the ceiling variant shifts its extents along -forward by the layer height.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewPlaneMeshKitStraight : NewPlaneMeshKit
{
    /// <summary>
    /// Inputs of the straight plane. Together with the hole points they determine ToKey, and
    /// changes take effect only through SetDataBase, which rebuilds the outline.
    /// </summary>
    private Vector3 belong_forward;
    private Vector3 start;
    private Vector3 end;
    private float d_offset;

    protected override string ToKey()
    {
        // Forward components keep two decimals, while positions and the offset are rounded to
        // whole units, so start.x values of 1000.4 and 999.6 both write 1000.
        string stringParam = "";
        stringParam += belong_forward.x.ToString("f2") + "_";
        stringParam += belong_forward.y.ToString("f2") + "_";
        stringParam += belong_forward.z.ToString("f2") + "_";
        stringParam += Mathf.RoundToInt(start.x).ToString() + "_";
        stringParam += Mathf.RoundToInt(start.y).ToString() + "_";
        stringParam += Mathf.RoundToInt(start.z).ToString() + "_";
        stringParam += Mathf.RoundToInt(end.x).ToString() + "_";
        stringParam += Mathf.RoundToInt(end.y).ToString() + "_";
        stringParam += Mathf.RoundToInt(end.z).ToString() + "_";
        stringParam += Mathf.RoundToInt(d_offset).ToString() + "_";
        // Hole points are appended in the dictionary's enumeration order with no separator between
        // holes; null lists are skipped.
        if (holes_pols2_dic != null) foreach (var v in holes_pols2_dic)
            {
                var list1 = v.Value;
                if (list1 != null)
                    for (int i = 0; i < list1.Count; i++)
                    {
                        var list2 = list1[i];
                        if (list2 != null)
                            for (int j = 0; j < list2.Count; j++)
                            {
                                var one2 = list2[j];
                                stringParam += Mathf.RoundToInt(one2.x).ToString() + "_";
                                stringParam += Mathf.RoundToInt(one2.y).ToString() + "_";
                            }
                    }
            }
        stringParam += base.ToKey();
        return stringParam;
    }

    protected void InitPlaneBaseInfo()
    {
        Vector3 fwd = Vector3.forward;
        List<Vector3> v3_outss = new List<Vector3>();
        List<Vector2> v2_outss = new List<Vector2>();
        // The helper fills both outlines and replaces fwd. forward is assigned before InitVector3
        // because back, up and down are derived from it.
        V32Helper.GetOtherPlaneInfo(belong_forward, start, end, d_offset, ref v3_outss, ref v2_outss, ref fwd);
        forward = fwd;
        InitBounds(v2_outss, v3_outss);
        InitVector3();
    }

    protected void InitVector3()
    {
        InitVector3Back();
        InitVector3Up();
        InitVector3Down();
        IniteVector3Left();
        InitVector3Right();
    }

    protected void InitVector3Back()
    {
        back = -forward;
    }

    protected void InitVector3Up()
    {
        // Needs exactly four outline corners, otherwise up keeps its previous value; the same
        // check guards down, left and right.
        if (template_outs3 == null || template_outs3.Count != 4)
            return;
        // Up is perpendicular to forward and to the first edge. For example, forward (0,0,1) with
        // corner0 minus corner1 = (1,0,0) gives up (0,1,0); down uses the reversed edge and so
        // equals -up.
        var s1 = template_outs3[0] - template_outs3[1];
        up = (Vector3.Cross(forward, s1.normalized)).normalized;
    }

    protected void InitVector3Down()
    {
        if (template_outs3 == null || template_outs3.Count != 4)
            return;
        var s1 = template_outs3[1] - template_outs3[0];
        down = (Vector3.Cross(forward, s1.normalized)).normalized;
    }
    protected void IniteVector3Left()
    {
        if (template_outs3 == null || template_outs3.Count != 4)
            return;
        // Left points from corner 1 to corner 0 and right is its opposite; in the example above,
        // left is (1,0,0).
        var s1 = template_outs3[0] - template_outs3[1];
        left = s1.normalized;
    }

    protected void InitVector3Right()
    {
        if (template_outs3 == null || template_outs3.Count != 4)
            return;
        var s1 = template_outs3[1] - template_outs3[0];
        right = s1.normalized;
    }

    /// <summary>
    /// Full setup: stores every input, including holes, and rebuilds the outline and directions.
    /// </summary>
    public void SetDataBase(Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset, Dictionary<object, List<List<Vector2>>> holes_pols2_dic)
    {
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        this.holes_pols2_dic = holes_pols2_dic;
        InitPlaneBaseInfo();
    }

    /// <summary>
    /// Same as above, but the current holes stay in place.
    /// </summary>
    public void SetDataBase(Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset)
    {
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        InitPlaneBaseInfo();
    }

    /// <summary>
    /// Only replaces the holes. The outline and directions are not rebuilt, though the key changes.
    /// </summary>
    public void SetDataBase(Dictionary<object, List<List<Vector2>>> holes_pols2_dic)
    {
        this.holes_pols2_dic = holes_pols2_dic;
    }

    public Vector3 GetStart()
    {
        return start;
    }

    public Vector3 GetEnd()
    {
        return end;
    }

    public Vector3 GetBelongForward()
    {
        return belong_forward;
    }

    public override Vector2 Vector3ToVector2(Vector3 target)
    {
        return V32Helper.Vector3ToVector2Other(template_outs3, template_outs2, target);
    }

    public override Vector3 Vector2ToVector3(Vector2 target)
    {
        return V32Helper.Vector2ToVector3Other(template_outs3, template_outs2, target);
    }
}

public class NewPlaneMeshKitUpDown : NewPlaneMeshKit
{
    public float y { get; protected set; }

    /// <summary>
    /// Starts with y, then the 2D outline (read without a null check), then the hole points and the
    /// base key.
    /// </summary>
    protected override string ToKey()
    {
        string stringParam = "";
        stringParam += Mathf.RoundToInt(y).ToString() + "_";
        for (int i = 0; i < template_outs2.Count; i++)
        {
            var one2 = template_outs2[i];
            stringParam += Mathf.RoundToInt(one2.x).ToString() + "_";
            stringParam += Mathf.RoundToInt(one2.y).ToString() + "_";
        }
        if (holes_pols2_dic != null) foreach (var v in holes_pols2_dic)
            {
                var list1 = v.Value;
                if (list1 != null)
                    for (int i = 0; i < list1.Count; i++)
                    {
                        var list2 = list1[i];
                        if (list2 != null)
                            for (int j = 0; j < list2.Count; j++)
                            {
                                var one2 = list2[j];
                                stringParam += Mathf.RoundToInt(one2.x).ToString() + "_";
                                stringParam += Mathf.RoundToInt(one2.y).ToString() + "_";
                            }
                    }
            }
        stringParam += base.ToKey();
        return stringParam;
    }

    /// <summary>
    /// left and right are set before up because up is the cross of right with forward, and down
    /// negates up. For example, right (1,0,0) and forward (0,1,0) give up (0,0,1).
    /// </summary>
    protected void InitVector3()
    {
        InitVector3Back();
        IniteVector3Left();
        InitVector3Right();
        InitVector3Up();
        InitVector3Down();
    }

    protected void InitVector3Back()
    {
        back = -forward;
    }

    protected void InitVector3Up()
    {
        up = Vector3.Cross(right, forward);
    }

    protected void InitVector3Down()
    {
        down = -up;
    }
    protected void IniteVector3Left()
    {
        left = Vector3.left;
    }

    protected void InitVector3Right()
    {
        right = Vector3.right;
    }

    public void SetDataBase(List<Vector2> list2, float y, Vector3 forward, Dictionary<object, List<List<Vector2>>> holes_pols2_dic)
    {
        // y and forward are stored before the outline is converted and the directions are derived,
        // since the single-point conversion reads this.y and up uses forward.
        this.y = y;
        this.forward = forward;
        this.holes_pols2_dic = holes_pols2_dic;
        var outs3 = Vector2ToVector3(list2);
        InitBounds(list2, outs3);
        InitVector3();
    }

    public override Vector2 Vector3ToVector2(Vector3 target)
    {
        // Takes no height, while the reverse conversion supplies this.y.
        return V32Helper.Vector3ToVector2UpDown(target);
    }

    public override Vector3 Vector2ToVector3(Vector2 target)
    {
        return V32Helper.Vector2ToVector3UpDown(target, this.y);
    }
}

public class NewPlaneMeshKitUpDownCeiling : NewPlaneMeshKitUpDown
{
    public override Vector3 GetMinPointMM()
    {
        var m = this.FindMngByParents<NewHouseOneLayerMng>();
        if (m == null)
            return base.GetMinPointMM();
        // The ceiling extents are moved against forward by the layer start height plus the layer
        // height, both in millimetres. Example: 3000 + 2800 gives a shift of 5800
        // along -forward.
        return base.GetMinPointMM() - GetForward() * (m.GetLayerStartHeight() + m.GetLayerHeight());
    }

    public override Vector3 GetMaxPointMM()
    {
        var m = this.FindMngByParents<NewHouseOneLayerMng>();
        if (m == null)
            return base.GetMaxPointMM();
        // Same shift as the min point, so both extents move together.
        return base.GetMaxPointMM() - GetForward() * (m.GetLayerStartHeight() + m.GetLayerHeight());
    }

    public override Vector3 GetCenter_M()
    {
        return base.GetCenter_M();
    }
}

public class NewPlaneMeshKitUpDownGround : NewPlaneMeshKitUpDown
{


}
