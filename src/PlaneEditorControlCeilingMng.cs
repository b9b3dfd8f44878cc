/*
 * Sets up a plane editor for ceilings. CreateControl attaches the manager to the camera object,
 * wraps the planes and outlines in a PlaneData, initialises it, applies the saved camera view and
 * backs up the initial history. InitControls pairs it with 2D and 3D controls that keep a typed
 * reference back to it. RefreshMeshObjs rebuilds one downward-facing mesh kit per usable plane,
 * and RefreshMeshTargetBounds aims the cameras up at the ceiling.
 */
using BelraDor;
using GLDraw;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Data.House.Client;


public class PlaneEditorControlCeiling2D : PlaneEditorControl2D
{
    /// <summary>
    /// Null when Init receives a manager of another type.
    /// </summary>
    private PlaneEditorControlCeilingMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p as PlaneEditorControlCeilingMng;
    }
}

public class PlaneEditorControlCeiling3D : PlaneEditorControl3D
{
    private PlaneEditorControlCeilingMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);

        controlmng = p as PlaneEditorControlCeilingMng;
    }
}

public class PlaneEditorControlCeilingMng : PlaneEditorControlUpDownMng
{
    public override CustomCombination.CustomCombinationBelongType belong_type { get { return CustomCombination.CustomCombinationBelongType.ceiling; } }
    public static PlaneEditorControlCeilingMng CreateControl(GameObject obj_camera, Light _light2d, Light _light3dmy, Transform label_parent, EditorControlMng parent,
        List<CPlane> data, List<List<Vector2>> list, BasicComponent com,
        Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType intype, FileInfo[] infos = null,
        EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null)
    {
        PlaneEditorControlCeilingMng contrlmng = obj_camera.AddComponent<PlaneEditorControlCeilingMng>();
        // SetData must come before Init, and the history backup comes last so the first snapshot
        // follows data, initialisation and camera setup.
        contrlmng.SetData(_light2d, _light3dmy, label_parent, parent, new PlaneData(EditorModelType.e_model, EditorTabType.e_plane_cut, 0, data, list), com, reference_holes, intype, editor_editor_type, liulan_icon_info);
        contrlmng.Init();
        contrlmng.ApplyDataSaveViewCameraInfo(null);
        contrlmng.history.BackUpInitHistory(infos);

        return contrlmng;
    }

    protected override void InitControls()
    {
        contrl2d = gameObject.AddComponent<PlaneEditorControlCeiling2D>();
        contrl3d = gameObject.AddComponent<PlaneEditorControlCeiling3D>();
        contrl2d.Init(this);
        contrl3d.Init(this);
    }

    protected override void RefreshMeshObjs(bool b_show)
    {
        // Old kits are destroyed before the data check, so null data leaves no meshes at all.
        DestroyCustomMeshMng();

        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.planes.Count; i++)
        {
            PlaneDataSinge p = data.planes[i];
            // Planes that lack data or an outline are skipped and get no kit.
            if (p == null || p.data == null || p.pol == null)
            {
                continue;
            }

            List<Vector2> vs = Data.Common.FPoint2.Conversion(p.pol);

            NewPlaneMeshKitUpDown kit = new GameObject("kit").AddComponent<NewPlaneMeshKitUpDown>();
            kit.SetDataRef(p.data);
            kit.SetPlaneType(PlaneType.ceiling);
            // The ceiling kit is given the fixed value 2800 and a downward normal, where the
            // ground kit is given 0 and an upward normal.
            kit.SetDataBase(vs, 2800, Vector3.down, null);
            kit.Init();

            mngs.Add(kit);
        }

        // The new kits are shown or hidden as a group according to b_show.
        if (b_show)
        {
            ShowTargetMng();
        }
        else
        {
            HideTargetMng();
        }
    }

    protected override void RefreshMeshTargetBounds()
    {
        base.RefreshMeshTargetBounds();

        // Euler(-85, 0, 0) turns forward to about (0, 0.996, 0.087), which looks almost straight
        // up, 5 off vertical; the 2D camera looks straight up with -z as its up.
        camera_3d_forward = Quaternion.Euler(-(90f - 5f), 0.0f, 0.0f) * Vector3.forward;
        camera_2d_forward = Vector3.up;
        camera_2d_up = -Vector3.forward;
    }
}
