using UnityEngine;

//双拼横竖铺
public class JigsawTwoProduct_HengShuC : JigsawBase
{
}
