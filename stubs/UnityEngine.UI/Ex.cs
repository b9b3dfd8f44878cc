// Stand-in for the UnityEngine.UI.Ex toggle extension package: a Toggle and a ToggleGroup under their own names.
namespace UnityEngine.UI.Ex
{
    public partial class ToggleEx : Toggle { }

    public partial class ToggleGroupEx : ToggleGroup { }
}
