/*
 * Each frame after updates, copies the camera target's local rotation and keeps this object
 * distance units ahead of targetForCamera, facing it.
 */
using DG.Tweening;
using PELDALIA.RoomScene;
using UnityEngine;
using void_CommFun = CommFun.CommFuns;

public class ReferModelCtrl : MonoBehaviour
{
    public DoTweenFreeCamera modelCamera;
    public Transform targetForCamera;
    public float distance;
    private void LateUpdate()
    {
        if (modelCamera.TargetForCamera == null) return;
        targetForCamera.localEulerAngles = modelCamera.TargetForCamera.localEulerAngles;

        transform.position = targetForCamera.forward * distance + targetForCamera.position;
        transform.LookAt(targetForCamera, Vector3.up);
    }

}
