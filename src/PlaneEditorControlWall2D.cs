/// <summary>
/// 2D control for the wall manager, keeping the as-cast manager after base Init.
/// </summary>
public class PlaneEditorControlWall2D : PlaneEditorControl2D
{
    private PlaneEditorControlWallMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlWallMng;
    }
}
