/*
 * Undo record holding either a house-level set (house component, server scene, server plane) or a
 * single plane component; each constructor fills one set and sets the other to null.
 */
using BelraDor;
using ModelClass;
using ServerData;

public class CustomUndoClass
{
    public BasicComponent house_fclConfig;
    public SceneData server_scene;
    public SPlane server_plane;

    public BasicComponent Plane_fclConfig;

    public CustomUndoClass(BasicComponent fclConfig, SceneData server_scene, SPlane server_plane)
    {
        this.house_fclConfig = fclConfig;
        this.server_scene = server_scene;
        this.server_plane = server_plane;
        this.Plane_fclConfig = null;
    }
    public CustomUndoClass(BasicComponent Plane_fclConfig)
    {
        this.house_fclConfig = null;
        this.server_scene = null;
        this.server_plane = null;
        this.Plane_fclConfig = Plane_fclConfig;
    }
}
