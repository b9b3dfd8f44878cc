using UnityEngine;

public class BestShowCtrl
{

    /// <summary>    
    /// camera: that the main camera      
    /// rendererBounds: 
    /// we need get half of the size to get a bounding spere    
    /// the radius is the half    
    /// then refer to the sphere    
    /// calculate the attach size    
    /// </summary>   
    public static float FocusCameraOnGameObject(Camera c, Bounds b)
    {
        // Half the box diagonal gives the radius of a sphere enclosing the bounds.
        float radius = b.size.magnitude / 2;

        // Horizontal FOV from vertical FOV and aspect; e.g. 60° vertical at aspect 0.5 gives about
        // 32°.
        float horizontalFov = 2 * Mathf.Atan(Mathf.Tan(c.fieldOfView * Mathf.Deg2Rad / 2) * c.aspect) * Mathf.Rad2Deg;

        // Fitting to the narrower angle keeps the sphere inside both axes.
        float fieldOfView = Mathf.Min(c.fieldOfView, horizontalFov);

        // Distance where the sphere touches the view edge: radius 1 and a 60° FOV give 1 / sin 30°
        // = 2.
        float dist = radius / (Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f)) * 1f;

        return dist;
    }
}
