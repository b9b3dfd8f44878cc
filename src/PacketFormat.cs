/*
 * Describes a disk-information packet. DiskInfo is laid out sequentially with 1-byte packing, so
 * its fields follow the PacketHeader in declared order with no padding. DiskInfoResult carries the
 * same counts plus a list of ExtendDiskSpacePacket entries.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// 磁盘信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DiskInfo
{
    public PacketHeader header;                 // 数据包头
    [MarshalAs(UnmanagedType.U2)]
    public ushort extends;                      // 额外存储空间个数
    [MarshalAs(UnmanagedType.I8)]
    public ulong total;                         // 空间总容量
    [MarshalAs(UnmanagedType.I8)]
    public ulong used;                          // 已用空间
    [MarshalAs(UnmanagedType.I8)]
    public ulong available;                     // 可用空间
};

/// <summary>
/// 获取磁盘信息结果
/// </summary>
public struct DiskInfoResult
{
    public ushort extends;
    public ulong total;
    public ulong used;
    public ulong available;
    public List<ExtendDiskSpacePacket> additionals;
};
