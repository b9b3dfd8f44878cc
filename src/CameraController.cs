/*
 * Orbits a separately assigned monitor camera around this object. SetCamera places the camera and
 * aims it at the pivot. After that, on each frame where the left mouse button is held or the wheel
 * moves, Update turns it around the pivot's local Y axis and changes its distance.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    float rotateX = 0;
    float rotateY = 0;
    float rotateZ = -5;
    float zMin = -5;
    float zMax = -2;
    [HideInInspector]
    public Camera mornitorC;

    void Update()
    {
       
        RotateAroundCube();
    }

    void RotateAroundCube()
    {
        if (mornitorC==null)
        {
            return;
        }

        // Example: a wheel value of +0.2 adds 1 to rotateZ, moving a camera at -5 to -4; values
        // stay clamped to the range -5 to -2.
        if (Input.GetMouseButton(0) || Input.GetAxis("Mouse ScrollWheel")!=0)
        {
            float mouseX = Input.GetAxis("Mouse X");
            rotateX += mouseX * 5;
            Debug.Log("rotateX"+rotateX);
            Debug.Log("rotateY" + rotateY);
            rotateZ += Input.GetAxis("Mouse ScrollWheel") * 5;
            rotateZ = Mathf.Clamp(rotateZ, zMin, zMax);
            mornitorC.transform.position = transform.position + transform.rotation * (Quaternion.Euler(0, rotateX, 0) * (new Vector3(0.0f, 0.0f, rotateZ)));
            mornitorC.transform.LookAt(transform);
        }
      
    }

    /// <summary>
    /// 设置需要监视器。
    /// </summary>
    /// <param name="targetCamera">监视器</param>
    public void SetCamera(Camera targetCamera)
    {
        mornitorC = targetCamera;
        mornitorC.transform.position = transform.position + transform.rotation * (Quaternion.Euler(transform.rotation.y, transform.rotation.x , 0) * (new Vector3(0.0f, 2f, rotateZ)));      
        mornitorC.transform.LookAt(transform);
    }
}
