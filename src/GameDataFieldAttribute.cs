using System;

/// <summary>
/// 数据管理器对应的数据命令类型: marks which kinds of house data a manager class handles.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public class GameDataFieldAttribute : Attribute
{
    public CommandType type { get; private set; }

    public GameDataFieldAttribute(CommandType type)
    {
        this.type = type;
    }
}
