/*
 * Wall variant of the straight plane manager. A static factory attaches it to the camera object,
 * and it supplies the wall 2D and 3D controls, the wall belong type and the camera directions.
 */
using Data.Common;
using BelraDor;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlaneEditorControlWallMng : PlaneEditorControlStraightMng
{
    public override CustomCombination.CustomCombinationBelongType belong_type
    {
        get
        {
            return CustomCombination.CustomCombinationBelongType.wall;
        }
    }

    /// <summary>
    /// Adds the manager to obj_camera and sets its data with a PlaneData wrapping data and list. It
    /// then runs Init and applies the saved camera view, and backs up the initial history from
    /// infos last.
    /// </summary>
    public static PlaneEditorControlWallMng CreateControl(GameObject obj_camera, Light _light2d, Light _light3dmy,
            Transform label_parent, EditorControlMng parent, Data.House.Client.CPlane data,
            List<Vector2> list, BasicComponent com,
            Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType intype, FileInfo[] infos = null, EditorEditorType editor_editor_type = EditorEditorType.e_editor,
            ResWebSchemeInfo liulan_icon_info = null)
    {
        var mng = obj_camera.AddComponent<PlaneEditorControlWallMng>();

        mng.SetData(_light2d, _light3dmy, label_parent, parent, new PlaneData(EditorModelType.e_model, EditorTabType.e_plane_cut, 0, data, list), com, reference_holes, intype, editor_editor_type, liulan_icon_info);
        mng.Init();
        mng.ApplyDataSaveViewCameraInfo(null);

        mng.history.BackUpInitHistory(infos);

        return mng;
    }

    protected override void InitControls()
    {
        // Both controls live on this GameObject and receive this manager in Init, where they keep
        // it as their typed controlmng.
        this.contrl2d = this.gameObject.AddComponent<PlaneEditorControlWall2D>();
        this.contrl3d = this.gameObject.AddComponent<PlaneEditorControlWall3D>();

        this.contrl2d.Init(this);
        this.contrl3d.Init(this);
    }

    protected override void RefreshMeshTargetBounds()
    {
        base.RefreshMeshTargetBounds();

        // The 3D view is turned 15 degrees about the y axis, giving about (0.26, 0, 0.97), while
        // the 2D view faces +z with +y up.
        this.camera_3d_forward = Quaternion.Euler(0, 15, 0) * Vector3.forward;
        this.camera_2d_forward = Vector3.forward;
        this.camera_2d_up = Vector3.up;
    }
}
