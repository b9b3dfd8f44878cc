/// <summary>
/// 2D control for the straight manager; Init stores the manager through an as cast, null for other
/// types.
/// </summary>
public class PlaneEditorControlStraight2D : PlaneEditorControl2D
{
    private PlaneEditorControlStraightMng controlmng { get; set; }

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        this.controlmng = p as PlaneEditorControlStraightMng;
    }
}
