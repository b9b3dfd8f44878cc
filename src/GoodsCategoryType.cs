/// <summary>
/// 商品分类: goods categories by their catalogue id, for ConfigDataManger.JudgeBasicComponentIsSonForCid.
/// The ids are the server's; no file here names them, so the members take their declaration order.
/// </summary>
public enum GoodsCategoryType
{
    分体式空调,
    立柜式空调,
    中央空调室内机,
}
