using UnityEngine;
using SingleShotPuzzle;

public class JigsawThreeProduct_MoFangG : JigsawBase
{
}
