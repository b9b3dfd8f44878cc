using UnityEngine;

//双拼交错铺
public class JigsawTwoProduct_JiaoCuoF : JigsawBase
{

}
