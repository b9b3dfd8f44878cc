/*
 * Each frame, keeps the probe at the main camera's x and z, with the camera's y negated, i.e.
 * mirrored through y = 0.
 */
using UnityEngine;

public class ProbeCtl : MonoBehaviour
{
    public ReflectionProbe probe;

    private void Update()
    {
        if (probe != null)
        {
            var _hight = -Camera.main.transform.position.y;
            probe.transform.position = new Vector3(Camera.main.transform.position.x, 0+ _hight, Camera.main.transform.position.z);
        }
    }
}
