using UnityEngine;

/// <summary>
/// One straight segment of a DXF drawing, drawn by a LineRenderer in its layer's material.
/// </summary>
public class GoLine : MonoBehaviour
{
    public GoLayer Layer;

    /// <summary>
    /// Points are scaled by ScaleX and ScaleY and stay local to this object. The segment takes
    /// ParentColor; without a layer the default material is used.
    /// </summary>
    public void Set(GoLayer layer, netDxf.Vector2 start, netDxf.Vector2 end, Color ParentColor, float ScaleX = 1, float ScaleY = 1)
    {
        Layer = layer;
        LineRenderer line = GetComponent<LineRenderer>();
        if (line == null)
        {
            line = gameObject.AddComponent<LineRenderer>();
        }
        line.useWorldSpace = false;
        if (layer != null)
        {
            line.sharedMaterial = layer.LayerMaterial;
        }
        line.startColor = line.endColor = ParentColor;
        line.positionCount = 2;
        line.SetPosition(0, new Vector3((float)start.X * ScaleX, (float)start.Y * ScaleY, 0));
        line.SetPosition(1, new Vector3((float)end.X * ScaleX, (float)end.Y * ScaleY, 0));
    }
}
