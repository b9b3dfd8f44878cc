/*
 * Each time the attached camera finishes rendering, fills the mesh-collider geometry of the
 * currently selected models with a configured color using the inherited DrawFill_Perspective.
 */
using DrawObjs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 选择的模型显示
/// </summary>
public class DrawSelectGLCtl : SceneGLBase {
    private List<ModelAttrModifier> selectMam = new List<ModelAttrModifier>();

    protected void DrawSelect(List<ModelAttrModifier> mamList) {
        if (mamList == null || mamList.Count == 0) {
            return;
        }
        Color cl = DrawConfig.GetColorByType(DrawColorType.color_white_change_a);
        List<Vector3> points = new List<Vector3>();
        List<int> trianglePoints = new List<int>();

        // 找出所有当前选中的模型
        foreach (ModelAttrModifier mam in mamList) {
            // Skips null entries, inactive objects, disabled renderers and models without a
            // collider mesh.
            if (mam != null
                && mam.gameObject.activeInHierarchy
                && mam.thisRenderer.enabled
                && mam.meshCollider != null
                && mam.meshCollider.sharedMesh != null) {
                // The points list is rebuilt for each model, so each draw call receives a single
                // mesh.
                points = new List<Vector3>();
                List<Vector3> vector3s = new List<Vector3>();
                mam.meshCollider.sharedMesh.GetVertices(vector3s);
                foreach (Vector3 v in vector3s) {
                    Vector3 p = mam.thisTran.TransformPoint(v);
                    // Vertices are moved to world space and then multiplied by 1000 before
                    // drawing; triangle indices are passed unchanged.
                    points.Add(p * 1000);
                }
                trianglePoints = mam.meshCollider.sharedMesh.triangles.ToList();
                // Logs once per drawn model on every rendered frame.
                Debug.Log("绘制：" + mam.name);
                DrawFill_Perspective(points, trianglePoints, cl, false);
            }
        }
        
    }

    public void SetSelect(List<ModelAttrModifier> list) {
        // Stores the caller's list itself, so later changes to it show up in the next draws. A
        // null or empty list stops drawing.
        selectMam = list;
    }


    void OnPostRender() {
        if (selectMam != null && selectMam.Count > 0) {
            DrawSelect(selectMam);
        }
    }

    
}
