/// <summary>
/// 数据命令类型
/// </summary>
public enum CommandType
{
    s_door,
    s_straightprism,
    s_yandao,
    s_zhuzi,
}
