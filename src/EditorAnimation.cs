/*
 * Tweens an editor camera between an orthographic 2D view, a free perspective 3D view and a
 * player-attached perspective view, using DOTween with a fixed 0.3 second step. Each public entry
 * checks its inputs, sets the camera's parent and reads its targets from a CameraInfo. It then
 * hands the position, direction and field of view to a protected overload of the same name. When
 * the projection must change, the camera first moves along targetforward from c to the distance
 * where both projections frame the same height, swaps projection there and then finishes its move,
 * so the switch shows little jump. Callbacks run once the last tween of the chain completes, or at
 * once when an input is null.
 */
using DG.Tweening;
using BelraDor;
using ModelClass;
using System;
using System.Collections.Concurrent;
using UnityEngine;

public class EditorAnimation : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of each single tween step; chained steps add up, so a projection switch
    /// takes two or three of them.
    /// </summary>
    const float animation_time = 0.3f;

    /// <summary>
    /// Switches to orthographic and snaps rotation to q; the near plane of -1000 keeps geometry
    /// behind the camera position inside the orthographic box.
    /// </summary>
    protected static void ChangeCameraTypeOrthographic(Camera camera23D, float orthographicSize, Quaternion q)
    {
        camera23D.nearClipPlane = -1000;
        camera23D.farClipPlane = 1000;
        camera23D.orthographic = true;
        camera23D.orthographicSize = orthographicSize;
        camera23D.transform.eulerAngles = q.eulerAngles;
    }
    /// <summary>
    /// Switches to perspective with the given field of view and resets the clip planes to 0.01 and
    /// 400, replacing the negative near plane that the orthographic setup uses.
    /// </summary>
    protected static void ChangeCameraTypePerspective(Camera camera23D, float fieldOfView)
    {
        camera23D.orthographic = false;
        camera23D.fieldOfView = fieldOfView;
        camera23D.nearClipPlane = 0.01f;      /// 近平面距离（前）
        camera23D.farClipPlane = 400;   /// 远平面距离（后）
    }

    /// <summary>
    /// Returns the point at distance orthographic / tan(fov/2) + other_h from c along forward,
    /// where a perspective camera sees the same half-height as an orthographic camera of that size.
    /// Example: fov 60, size 5 and other_h 0 give tan 30° ≈ 0.577 and a distance of about 8.66.
    /// </summary>
    protected static Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic, Vector3 c, Vector3 forward, float other_h)
    {
        // PI / 180 converts degrees to radians, because Mathf.Tan takes radians.
        float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);
        float v_distance = orthographic / tan + other_h;

        Vector3 r = c + forward.normalized * v_distance;
        return r;
    }
    protected static void DoCamera2D(Camera camera23D, float orthographicSize, Vector3 pos, Vector3 dir, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        if (camera23D == null)
        {
            if (callback != null)
                callback();
            return;
        }
        Quaternion q = Quaternion.LookRotation(dir, Vector3.up);
        // Already orthographic: size, rotation and position tween together, and the projection
        // settings are applied again once the move ends.
        if (camera23D.orthographic)
        {
            camera23D.DOOrthoSize(orthographicSize, animation_time);
            camera23D.transform.DORotateQuaternion(q, animation_time);
            camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypeOrthographic(camera23D, orthographicSize, q);
                if (callback != null)
                    callback();
            });
        }
        else
        {
            // Perspective start: rotate while moving to the matching-height point, switch to
            // orthographic there, then move to the final pos.
            camera23D.transform.DORotateQuaternion(q, animation_time);
            Vector3 targetPos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize, c, targetforward, other_h);
            camera23D.transform.DOMove(targetPos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypeOrthographic(camera23D, orthographicSize, q);
                camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
                {
                    if (callback != null)
                        callback();
                });
            });
        }
    }
    protected static void DoCamera3D(Camera camera23D, float fieldOfView, Vector3 pos, Vector3 dir, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        if (camera23D == null)
        {
            if (callback != null)
                callback();
            return;
        }

        Quaternion q = Quaternion.LookRotation(dir, Vector3.up);
        // Already perspective: rotate first, then apply the new field of view, then move; both
        // steps are linear.
        if (!camera23D.orthographic)
        {
            camera23D.transform.DORotate(q.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
            {
                ChangeCameraTypePerspective(camera23D, fieldOfView);
                camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (callback != null)
                        callback();
                });
            });
        }
        else
        {
            // Orthographic start: the current size fixes the matching-height point, which is
            // computed with the camera's field of view before it changes.
            float orthographicSize = camera23D.orthographicSize;
            Vector3 targetPos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize, c, targetforward, other_h);

            camera23D.transform.DOMove(targetPos, animation_time).OnComplete(() =>
            {
                // After the switch, position and rotation tween in parallel; the callback hangs on
                // the rotation, which has the same duration.
                ChangeCameraTypePerspective(camera23D, fieldOfView);
                camera23D.transform.DOMove(pos, animation_time);
                camera23D.transform.DORotate(q.eulerAngles, animation_time).OnComplete(() =>
                {
                    if (callback != null)
                        callback();
                });
            });
        }
    }

    /// <param name="lookat_point"> 观察点</param>
    protected static void DoCameraMY(Camera camera23D, float fieldOfView, Vector3 pos, Vector3 lookat_point, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        if (camera23D == null)
        {
            if (callback != null)
                callback();
            return;
        }

        // Read before any switch; only the orthographic branch uses it.
        float orthographicSize = camera23D.orthographicSize;


        if (!camera23D.orthographic)
        {
            // 当前摄像机的朝向变到挪动后的朝向需要的欧拉角
            Vector3 lookdir = lookat_point - camera23D.transform.position;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);

            // Turns toward the look point from the current position first, then moves; during the
            // move OnUpdate re-aims every frame, because the direction to the point changes as the
            // camera travels.
            camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
            {
                camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    lookdir = lookat_point - camera23D.transform.position;
                    float angle = GeometryHelper.Angle(lookdir.normalized, camera23D.transform.forward);
                    // Re-aims only while GeometryHelper.Angle reports under 90 and the camera is
                    // more than 0.1 units from the point, which keeps LookRotation away from a
                    // near-zero vector.
                    if (angle < 90 && lookdir.magnitude > 0.1f)
                    {
                        lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                        camera23D.transform.eulerAngles = lookq.eulerAngles;
                    }
                }).OnComplete(() =>
                {
                    // The camera is already perspective here, so this call mainly sets the new
                    // field of view at the end of the move.
                    ChangeCameraTypePerspective(camera23D, fieldOfView);
                    if (callback != null)
                        callback();
                });
            });

        }
        else
        {
            // Orthographic start: move to the matching-height point, switch to perspective, then
            // turn and move with the same per-frame re-aiming as the branch above.
            Vector3 targetPos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize, c, targetforward, other_h);
            camera23D.transform.DOMove(targetPos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypePerspective(camera23D, fieldOfView);

                // 当前摄像机的朝向变到挪动后的朝向需要的欧拉角
                Vector3 lookdir = lookat_point - camera23D.transform.position;
                Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    //平滑的朝向问题。 摄像机的朝向与当前朝向向量有差异
                    camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        lookdir = lookat_point - camera23D.transform.position;
                        float angle = GeometryHelper.Angle(lookdir.normalized, camera23D.transform.forward);
                        if (angle < 90 && lookdir.magnitude > 0.1f)
                        {
                            lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                            camera23D.transform.eulerAngles = lookq.eulerAngles;
                        }
                    }).OnComplete(() =>
                    {
                        // The field of view was already applied after the first move; this applies
                        // it again at the end.
                        ChangeCameraTypePerspective(camera23D, fieldOfView);
                        if (callback != null)
                            callback();
                    });
                });
            });
        }
    }

    /// <summary>
    /// 按摄像机信息移动摄像机
    /// </summary>
    public static void DoCameraMY(Camera camera23D, CameraInfo target, Transform player, Vector3 look_pos, float height, float fieldOfView, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        // Any null input skips the animation, but the callback still runs.
        if (camera23D == null || player == null || target == null)
        {
            if (callback != null)
                callback();
            return;
        }

        //*****据摄像机目标情况，先整好碰撞体的高度*********
        Vector3 playereulerbak = player.eulerAngles;
        player.eulerAngles = new Vector3(target.xRotation, target.yRotation, 0);
        player.eulerAngles = playereulerbak;

        // The tween ends at the stored camera_pos, and look_pos decides the final direction.
        Vector3 v3 = target.camera_pos.ToVector3();

        // The height goes to the player's CharacterController when there is one, before the camera
        // is attached.
        CharacterController w = player.gameObject?.GetComponent<CharacterController>();
        if (w != null)
            w.height = height;
        //*********************************************

        camera23D.transform.SetParent(player, true);//把相机作为主角的子类运动

        // The camera was parented to player with its world position kept, so it follows the
        // player; DOMove still tweens in world space toward v3.
        DoCameraMY(camera23D, fieldOfView, v3, look_pos, c, targetforward, other_h, callback);
    }

    /// <summary>
    /// 从自由视角看
    /// </summary>
    public static void DoCamera3D(Camera camera23D, CameraInfo target, float fieldOfView, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        if (camera23D == null || target == null)
        {
            if (callback != null)
                callback();
            return;
        }

        Vector3 v3 = target.camera_pos.ToVector3();
        Vector3 dir = target.camera_dir.ToVector3();

        // Detaching keeps the world position, so a camera that DoCameraMY attached to the player
        // moves freely from where it is.
        camera23D.transform.SetParent(null, true);

        DoCamera3D(camera23D, fieldOfView, v3, dir, c, targetforward, other_h, callback);
    }

    /// <summary>
    /// 从2D视角看
    /// </summary>
    public static void DoCamera2D(Camera camera23D, CameraInfo target, Vector3 c, Vector3 targetforward, float other_h, Action callback)
    {
        if (camera23D == null || target == null)
        {
            if (callback != null)
                callback();
            return;
        }

        camera23D.transform.SetParent(null, true);
        // The 2D size comes from target, while DoCamera3D takes its field of view from the caller.
        DoCamera2D(camera23D, target.orthographicSize, target.camera_pos.ToVector3(), target.camera_dir.ToVector3(), c, targetforward, other_h, callback);

    }

    /// <summary>
    /// Hangs the model just created (go) on every selected face: a plane mesh takes it itself, a
    /// kit on each of its areas, or on its root face when it has none. The model is kept as data
    /// on each face, which builds its own copy, so go is destroyed.
    /// </summary>
    public static void ReceiveModelToSelectMesh<T>(System.Collections.Generic.List<T> targets, GameObject go) where T : class
    {
        if (targets == null || go == null) return;
        ModelGroupCtl controller = go.GetComponent<ModelGroupCtl>();
        // Without a ModelGroupCtl the method returns before go is destroyed.
        if (controller == null) return;
        // Converted before Destroy, so the model data no longer depends on go.
        ComponentModel com = ModelConvertJson.ConvertComponent(controller, false);
        Destroy(go);
        var meshes = new System.Collections.Generic.List<NewCustomPlaneMesh>();
        // Targets of any other type are skipped, and a face reached twice, directly and through a
        // kit, receives the model twice.
        foreach (var target in targets)
        {
            if (target is NewCustomPlaneMesh mesh)
            {
                meshes.Add(mesh);
            }
            else if (target is NewPlaneMeshKit kit)
            {
                // The count snapshot tells whether the kit added any cut or close areas, and the
                // root is used only if it added none. Example: 2 cut areas and no close ones add 2
                // faces and skip the root.
                int count = meshes.Count;
                if (kit.GetZdyCut() != null) meshes.AddRange(kit.GetZdyCut());
                if (kit.GetZdyClose() != null) meshes.AddRange(kit.GetZdyClose());
                if (meshes.Count == count && kit.GetZdyRoot() != null) meshes.Add(kit.GetZdyRoot());
            }
        }
        foreach (var mesh in meshes)
        {
            // Each face gets the result of its own CopyData call; null entries from the kit lists
            // are skipped.
            if (mesh != null) mesh.SetMeshModel(Tool.Copy.CopyData(com));
        }
    }
}
