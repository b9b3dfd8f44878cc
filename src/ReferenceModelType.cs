/// <summary>
/// 参考模型类型: the catalogue identity of the reference models the spell-plate editor places on a
/// door area. The code the service gives lock-hole catalogues is not in the sources; 1 stands for it.
/// </summary>
public enum ReferenceModelType
{
    LockHole = 1,
}
