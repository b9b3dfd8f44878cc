/*
 * Turns the attached light on only while the main camera is within the light's range, checked
 * every frame.
 */
using UnityEngine;

public class LightDistanceShow : MonoBehaviour
{
    Light curLight;
    void Start()
    {
        curLight = GetComponent<Light>();
    }

    void Update()
    {
        if (curLight != null && Camera.main != null)
        {
            curLight.enabled = Vector3.Distance(curLight.transform.position, Camera.main.transform.position) <= curLight.range;
        }
    }
}
