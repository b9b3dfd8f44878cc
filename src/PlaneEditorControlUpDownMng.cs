/// <summary>
/// Up/down plane manager that uses PlaneEditorControlMng's behaviour without any overrides.
/// </summary>
public class PlaneEditorControlUpDownMng : PlaneEditorControlMng
{
}
