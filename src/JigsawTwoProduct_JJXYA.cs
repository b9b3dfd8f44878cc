using UnityEngine;

//双拼页页相扣铺
public class JigsawTwoProduct_JJXYA : JigsawBase
{

}
