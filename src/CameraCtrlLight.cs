using UnityEngine;

public class CameraCtrlLight : MonoBehaviour
{

    Transform thisTran;
    private Light subsidiaryLight;
    public Light light;
    // Start is called before the first frame update
    void Start()
    {
        thisTran = transform;
    }
    public float lightValue = 0.7f;
    float anglesX;
    // Update is called once per frame
    void Update()
    {
        if (light != null)
        {
            // Maps 0..360 pitch to -180..180 so looking up gives a negative angle.
            if (thisTran.localEulerAngles.x > 180)
                anglesX = thisTran.localEulerAngles.x - 360;
            else
                anglesX = thisTran.localEulerAngles.x;
            // Adds at most 0.1 to lightValue: a 0° pitch gives 45/180*0.1 = 0.025, so intensity is
            // 0.725.
            light.intensity = lightValue + Mathf.Abs(anglesX % 180 - (-45)) % 180 / 180 * 0.1f;
        }
    }
}
