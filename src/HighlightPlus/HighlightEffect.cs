using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace HighlightPlus
{
    /// <summary>
    /// Quality level (use lower quality if raycasting so you have enough FPS)
    /// </summary>
    public enum QualityLevel
    {
        /// <summary>
        /// Declared order is not quality order: Medium comes last, so its underlying value is 3,
        /// above Highest.
        /// </summary>
        Fastest,
        High,
        Highest,
        Medium,
    }

    /// <summary>
    /// Controls whether objects in front of the target are masked.
    /// </summary>
    public enum SeeThroughMode
    {
        /// <summary>
        /// Occluders only receives the see-through effect when the target is highlighted
        /// </summary>
        WhenHighlighted,

        /// <summary>
        /// If an occluder comes in-between the target and the camera, the see-through effect will be applied by default (without the highlight light)
        /// </summary>
        AlwaysWhenOccluded,

        /// <summary>
        /// Occluders are never masked from a highlighted object (See-Through won't be applied)
        /// </summary>
        Never
    }

    /// <summary>
    /// Chooses which renderers take the highlight.
    /// </summary>
    public enum TargetOptions
    {
        /// <summary>
        /// Highlights all children of this object.
        /// </summary>
        Children,
        /// <summary>
        /// Highlight just this gameobject
        /// </summary>
        OnlyThisObject,

        /// <summary>
        /// Highlight children and optionally the root object, if a HighlightableObject script is attached
        /// </summary>
        RootToChildren,

        /// <summary>
        /// Highlights objects in the scene that have a specific layer, from this object to children.
        /// The layer is specified in the Layer mask variable
        /// </summary>
        LayerInScene,

        /// <summary>
        /// Highlights the renderers of the children of this gameobject that belong to a specified layer
        /// </summary>
        LayerInChildren,

        /// <summary>
        /// Only the object(s) which you tag via scripting will be highlighted. Use 'ob.AddTarget(GameObject target) to highlight other objects in your scripts'
        /// </summary>
        Scripting
    }

    /// <summary>
    /// Specifies how an _effect is triggered
    /// </summary>
    public enum TriggerMode
    {
        /// <summary>
        /// Manages the collision of the attached collider (either OnMouse* events or collider OnCollision* events depending on the 'raycast' option)
        /// Position relative to the collider affects the visualization of the highlight
        /// </summary>
        ColliderEventsOnlyOnThisObject,
        /// <summary>
        /// Uses raycasts against this object and its children in place of collider events.
        /// </summary>
        RaycastOnThisObjectAndChildren,

        /// <summary>
        /// Use my own trigger system to detect entry and exit points and handle highlight accordingly.
        /// Useful for a target that has many colliders attached.
        /// Target is only highlighted when the player is entirely inside the volume. 
        /// </summary>
        Volume,
    }

    /// <summary>
    /// Specifies the visibility condition of the object in the screen. If not visible, the effect is not processed.
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Only affect highlight constraints. If it's too far away, off-screen or occluded the effect is not processed.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Always processes the effect of the target even if the target is not visible or cannot be highlight by other constraints (ie. too far away or occluded).
        /// </summary>
        AlwaysOnTop = 1,

        /// <summary>
        /// Processes the effect if the target is highlighted but is occluded. Use this for hidden target indicators.
        /// </summary>
        OnlyWhenOccluded = 2
    }

    /// <summary>
    /// Specifies how the normals should be calculated when the outline param or glowWidth is > 0
    /// </summary>
    public enum NormalsOption
    {
        /// <summary>
        /// If the mesh do not contains smooth normals (for ex. already exported with flat normals - from Blender or 3DSMax), the normals will be recalculated smoothed
        /// </summary>
        Smooth,
        /// <summary>
        /// Normals are preserved
        /// </summary>
        PreserveOriginal,
        /// <summary>
        /// If the mesh do not contains smooth normals recalculates them smoothed and re-aligned with original
        /// </summary>
        Reorient
    }

    /// <summary>
    /// Returning false from the start event cancels the highlight.
    /// </summary>
    public delegate bool OnObjectHighlightStartEvent(GameObject obj);
    public delegate void OnObjectHighlightEndEvent(GameObject obj);

    /// <summary>
    /// Per renderer filter: return false to leave that renderer out.
    /// </summary>
    public delegate bool OnRendererHighlightEvent(Renderer renderer);

    /// <summary>
    /// One glow pass: an offset, an alpha and a colour; serializable so it can be edited in the
    /// inspector.
    /// </summary>
    [Serializable]
    public struct GlowPassData {
        public float offset;
        public float alpha;
        public Color color;
    }

    /// <summary>
    /// Renderer with its submesh count, so each submesh can be drawn once.
    /// </summary>
    public struct MeshData {
        public Renderer renderer;
        public int subMeshCount;
    }


    /// <summary>
    /// Stencil or raycast is used to decide what is highlighted.
    /// </summary>
    public enum DetectionMethod {
        Stencil,
        RayCast
    }

    /// <summary>
    /// The origin a raycast takes its direction from.
    /// </summary>
    public enum RayCastSource {
        MousePosition,
        CameraDirection
    }

    /// <summary>
    /// Animation hook: t is the progress and the refs let the handler move, turn or scale the
    /// target.
    /// </summary>
    public delegate void OnTargetAnimatesEvent(ref Vector3 center, ref Quaternion rotation, ref Vector3 scale, float t);

}
