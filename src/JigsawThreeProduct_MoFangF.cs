using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangF : JigsawBase
{
}
