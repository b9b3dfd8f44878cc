public partial class HouseEditorControlMng : EditorControlMng
{
}
