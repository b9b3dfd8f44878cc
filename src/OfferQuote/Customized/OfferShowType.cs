/*
 * Categories for showing quote items. Values count from 0 in declared order, so inserting a name
 * shifts every later number.
 */
namespace OfferQuote.Customized
{
    /// <summary>
    /// 报价显示分类
    /// </summary>
    public enum OfferShowType
    {
        外框,
        叉框,
        横板,
        竖板,
        平竖,
        楣板,
        平开门,
        见光板,
        铰链,
        拉手,
        灯带,
        移门,
        酒格,
        杯架,
        抽屉,
        功能件,
        衣通,
        免拉挡条,
        弧形工艺,
        门板,
        成品家具,
        其他,
    }
}
