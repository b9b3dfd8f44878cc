using UnityEngine;
//双拼磨坊铺
public class JigsawTwoProduct_MoFangC : JigsawBase
{

}
