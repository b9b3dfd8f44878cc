using UnityEngine;

/// <summary>
/// 两款产品：大砖嵌小砖铺2.4
/// </summary>
public class JigsawTwoProduct_BigInSmallD : JigsawBase
{
}
