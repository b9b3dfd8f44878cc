/// <summary>
/// 类型标识: catalogue identities written as numbers. A handle's identity is the number of
/// ComponentType.拉手, which ConfigDataManger.GetComponentType parses back.
/// </summary>
public enum TypeIdentity
{
    Handle = (int)ModelClass.ComponentType.拉手,
}
