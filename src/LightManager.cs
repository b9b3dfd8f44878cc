/*
 * Aims one directional Light from two stored angles: a tilt about the X axis, then a turn about
 * the world vertical axis. Init unparents the light and resets its scale and position. It also
 * records the current clock time and a fixed latitude, then applies the stored angles. The setters
 * store an angle and reapply both angles. The view callbacks reapply the stored angles, except
 * OnView2D, which applies a fixed pair and leaves the stored values unchanged.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class LightManager : MonoBehaviour
{
    public float sun_horizontal_angle { get; private set; } = 45;
    public float sun_position_angle { get; private set; } = 225;
    [SerializeField] Light D_public_light;
    #region properties of sun and sky

    public int hours { get; private set; }
    public int minutes { get; private set; }//1小时中
    public int seconds { get; private set; }//1分钟中
    public float latitude { get; private set; }//纬度

    #endregion
    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
        // Unparenting means later rotation and position are no longer combined with a parent
        // transform.
        D_public_light.transform.parent = null;
        D_public_light.transform.localScale = Vector3.one;
        D_public_light.transform.position = Vector3.zero;

        hours = System.DateTime.Now.Hour;
        minutes = System.DateTime.Now.Minute;
        seconds = System.DateTime.Now.Second;
        latitude = 31;
        ApplyLightParmeter();
    }

    private void ApplyLightParmeter()
    {
        ApplyLightParmeter(sun_horizontal_angle, sun_position_angle);
    }

    /// <summary>
    /// The parameters hide the properties of the same names, so callers can apply temporary angles
    /// without overwriting the stored ones. Order matters: Euler sets the elevation, then Rotate
    /// adds the heading around world up. With the defaults (45, 225), the light tilts 45° down and
    /// is then swung 225° around the vertical.
    /// </summary>
    private void ApplyLightParmeter(float sun_horizontal_angle, float sun_position_angle)
    {
        D_public_light.transform.rotation = Quaternion.Euler(sun_horizontal_angle, 0, 0);
        D_public_light.transform.Rotate(Vector3.up, sun_position_angle, Space.World);
    }

    public void SetEnabled(bool b)
    {
        D_public_light.enabled = b;
    }
    public void SetSunHorizontalAngle(float v)
    {
        sun_horizontal_angle = v;
        ApplyLightParmeter();
    }
    public void SetSunPositionAngle(float v)
    {
        this.sun_position_angle = v;
        ApplyLightParmeter();
    }


    public Light GetLight()
    {
        return D_public_light;
    }

    private void SetAmbientColor(Color c)
    {
    }

    public void OnExitRender()
    {
        SetAmbientColor(Color.white / 255f * 180f);
    }

    public void OnView2D()
    {
        SetAmbientColor(Color.white / 255f * 180f);
        // The 2D view gets a fixed 15° elevation and 0° heading. Because the stored angles are
        // untouched, OnView3D restores the user's angles.
        ApplyLightParmeter(15, 0);
    }
    public void OnView3D()
    {
        SetAmbientColor(Color.white / 255f * 180f);
        ApplyLightParmeter();
    }
    public void OnViewMY()
    {
        SetAmbientColor(Color.white / 255f * 180f);
        ApplyLightParmeter();
    }

    public void OnRenderView3D()
    {
        SetAmbientColor(Color.black);
        ApplyLightParmeter();
    }
    public void OnRenderViewMY()
    {
        SetAmbientColor(Color.black);
        ApplyLightParmeter();
    }
}
