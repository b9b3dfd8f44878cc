/// <summary>
/// 特殊目录: the combination kinds by belong_type (1 wall tiles, 2 floor, 3 ceiling), and the wall-gap catalogue.
/// </summary>
public enum CatalogueSpecialClass
{
    customTileHouse = 1,
    customFloor = 2,
    customCeiling = 3,
    wallGap = 4,
}
