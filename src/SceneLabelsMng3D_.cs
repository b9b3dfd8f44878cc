/*
 * Hands out pooled distance labels and keeps a list of label line point lists for the 3D view, and
 * returns both on Clear. SetComponents supplies four things: the camera, the parent that new
 * labels are created under, the controller whose b_active flag gates Draw and Check, and the label
 * prefab. Init creates the three lists, so it must run before Clear or GetUILableextSize3D. Clear
 * moves every non-null active label back to the pool, deactivated, and then empties the line list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneLabelsMng3D_ : SceneLabelsMngBase_
{
    private const int label_size_magin_sp = 30;
    private const int label_size_dx_sp = 30;
    private const int label_size_jt_sp = 30;

    private Transform lable_parent;
    private SceneController3D_ drawController;

    [SerializeField]
    private UILableextSize3D move_model_dis_prefab;
    private List<UILableextSize3D> lables_move_model_dis_pool { get; set; }
    public List<UILableextSize3D> labels_move_model_dis { get; private set; }


    #region 画线标签

    //lableline
    public List<List<Vector3>> lable_lines { get; private set; }

    #endregion

    /// <summary>
    /// This also overwrites the serialized prefab field, so a prefab set in the Inspector is
    /// replaced by whatever is passed here.
    /// </summary>
    public void SetComponents(Camera cam, 
        Transform lable_parent,
        SceneController3D_ drawController, 
        UILableextSize3D move_model_dis_prefab)
    {
        camera23D = cam;
        this.lable_parent = lable_parent;
        this.drawController = drawController;
        this.move_model_dis_prefab = move_model_dis_prefab;
    }

    protected override void Init()
    {
        lables_move_model_dis_pool = new List<UILableextSize3D>();
        labels_move_model_dis = new List<UILableextSize3D>();
        lable_lines = new List<List<Vector3>>();
    }

    #region draw

    public override void Draw()
    {
        if (!drawController.b_active) { return; }
    }
    #endregion

    #region check

    public override void Check()
    {
        if (!drawController.b_active) { return; }
    }
    #endregion

    public override void Clear()
    {
        ClearOnDrawLabelsMoveModelDis();
        ClearLines();
    }

    private void ClearLines()
    {
        lable_lines.Clear();
    }

    /// <summary>
    /// Labels are deactivated and pooled rather than destroyed, so GetUILableextSize3D reuses the
    /// same instances. Null entries are skipped and are dropped when the list is cleared.
    /// </summary>
    private void ClearOnDrawLabelsMoveModelDis()
    {
        for (int i = 0; i < labels_move_model_dis.Count; i++)
        {
            UILableBase3D group = this.labels_move_model_dis[i];
            if (group == null)
            {
                continue;
            }
            AddPool(group);
        }
        labels_move_model_dis.Clear();
    }

    #region pool

    /// <summary>
    /// The parameter is typed as object, but only UILableextSize3D instances are pooled. Null or
    /// any other type is ignored and is not deactivated.
    /// </summary>
    private void AddPool(object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is UILableextSize3D)
        {
            UILableextSize3D item = obj as UILableextSize3D;
            item.gameObject.SetActive(false);
            lables_move_model_dis_pool.Add(item);
        }
    }
    /// <summary>
    /// The oldest pooled label (index 0) is reused first, and a new one is instantiated under
    /// lable_parent only when the pool is empty. A reused label is still inactive from AddPool, so
    /// the caller has to activate it.
    /// </summary>
    private UILableextSize3D GetUILableextSize3D()
    {
        if (lables_move_model_dis_pool.Count == 0)
        {
            return GameObject.Instantiate(move_model_dis_prefab, lable_parent);
        }
        UILableextSize3D item = lables_move_model_dis_pool[0];
        this.lables_move_model_dis_pool.RemoveAt(0);
        return item;
    }
    #endregion
}
