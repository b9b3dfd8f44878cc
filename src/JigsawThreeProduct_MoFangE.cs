using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangE : JigsawBase
{
}
