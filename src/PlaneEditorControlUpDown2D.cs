/// <summary>
/// 2D control for the up/down manager; Init stores the manager through an as cast, null for other
/// types.
/// </summary>
public class PlaneEditorControlUpDown2D : PlaneEditorControl2D
{
    private PlaneEditorControlUpDownMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlUpDownMng;
    }
}
