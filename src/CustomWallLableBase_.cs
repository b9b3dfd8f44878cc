using UnityEngine;

/// <summary>
/// Base type for the per-view label drawers. Check runs every frame from Update and Draw runs after
/// the camera renders.
/// </summary>
public class CustomWallLableBase_ : GLBase
{
    /// <summary>
    /// Draws this instance.
    /// </summary>
    public virtual void Draw()
    {
    }

    public virtual void Check()
    {
    }
}
