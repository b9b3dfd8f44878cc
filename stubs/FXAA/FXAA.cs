// Stand-in for the FXAA image effect (fast approximate anti-aliasing on a camera): a component with nothing to draw.
using UnityEngine;

public partial class FXAA : MonoBehaviour
{
}
