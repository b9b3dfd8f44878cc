using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangA : JigsawBase
{
}
