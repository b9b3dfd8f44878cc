/// <summary>
/// 目录标识: the catalogue identities the editors compare as text (135 door, 136 window, 137 plate/cabinet).
/// </summary>
public enum E_CatalogueIdentity
{
    D_DOOR = 135,
    D_WINDOW = 136,
    D_CABINET = 137,
}
