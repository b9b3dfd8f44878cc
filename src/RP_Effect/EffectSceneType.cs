/*
 * Kinds of effect scene, numbered from 0 in declared order.
 */
namespace RP_Effect
{
    /// <summary>
    /// 效果场景类型
    /// </summary>
    public enum EffectSceneType
    {
        EdtiorScene,
        house,
        plane,
        spellplate,
        plate,
        dzg,
        board,
    }
}
