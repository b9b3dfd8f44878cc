using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangD : JigsawBase
{
}
