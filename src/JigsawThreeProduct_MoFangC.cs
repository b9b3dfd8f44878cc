using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangC : JigsawBase
{
}
