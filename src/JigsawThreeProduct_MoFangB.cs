using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangB : JigsawBase
{
}
