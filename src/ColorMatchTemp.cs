using UnityEngine;

/// <summary>
/// 配色项: one entry of a colour-match list, the part's name and the texture chosen for it.
/// ModelConvertJson.ColorPackageConvert turns a list of them into a colour package.
/// </summary>
public class ColorMatchTemp : MonoBehaviour
{
    public ModelClass.MatchType nameStr;
    public long curID;
}
