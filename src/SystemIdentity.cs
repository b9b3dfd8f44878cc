/// <summary>
/// 系统目录标识: the catalogue identity of plain models, the only ones the plane editor hangs on a
/// selected face. The code the service gives such catalogues is not in the sources; 0 stands for it.
/// </summary>
public enum SystemIdentity
{
    Model = 0,
}
