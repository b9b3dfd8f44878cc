/*
 * Keeps axis-drag state for the 3D house editor: a plane index starting at -1, the mouse-down ray
 * and target positions, the prior position and rotation, and a list of model groups.
 */
using DG.Tweening;
using GLDraw;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public partial class HouseEditorControl3D : EditorControl3D
{
    private int prve_plane = -1;

    private Vector3 mouse_down_ray_pos = Vector3.zero;
    private Vector3 mouse_down_target_position = Vector3.zero;

    private Vector3 old_pos = Vector3.zero;
    private Vector3 old_eulerAngles = Vector3.zero;

    private List<ModelGroupCtl> temp_models = new List<ModelGroupCtl>();

}
