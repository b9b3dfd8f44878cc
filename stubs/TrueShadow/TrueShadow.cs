// Stand-in for TrueShadow (LeTai.TrueShadow): a UI shadow component that is only switched on and off; nothing is drawn.
using UnityEngine;

namespace LeTai.TrueShadow
{
    public partial class TrueShadow : MonoBehaviour { }
}
