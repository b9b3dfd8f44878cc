/*
 * Mirrors another camera each frame: the field of view is always copied, and position and rotation
 * are copied only when their flags are set. Nothing happens while followCamera is null.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Camera followCamera;
    private Camera thisCamera;
    public bool isPosition;
    public bool isRotation;


    public void Awake() {
        thisCamera = GetComponent<Camera>();
    }




    private void Update() {
        if( followCamera != null ) {
            thisCamera.fieldOfView = followCamera.fieldOfView;
            if( isPosition ) transform.position = followCamera.transform.position;
            if( isRotation ) transform.eulerAngles = followCamera.transform.eulerAngles;
        }
    }
}
