/*
 * Declares packet structs with sequential layout and Pack = 1, so their marshaled fields sit back
 * to back with no padding. Also declares the callback signatures for file upload completion and
 * progress.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Five 8-byte fields give a marshaled size of 40 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ExtendDiskSpacePacket
{
    [MarshalAs(UnmanagedType.U8)]
    public ulong id;
    [MarshalAs(UnmanagedType.U8)]
    public ulong total;
    [MarshalAs(UnmanagedType.U8)]
    public ulong used;
    [MarshalAs(UnmanagedType.U8)]
    public ulong available;
    [MarshalAs(UnmanagedType.U8)]
    public ulong expire;
}

/// <summary>
/// The marshaled size is 86 bytes: three 4-byte ints (12), two bytes (2), four 16-byte arrays (64)
/// and an 8-byte long (8).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PacketHeader
{
    [MarshalAs(UnmanagedType.I4)]
    public int header;
    [MarshalAs(UnmanagedType.I4)]
    public int version;
    [MarshalAs(UnmanagedType.I4)]
    public int length;
    [MarshalAs(UnmanagedType.U1)]
    public byte action;
    [MarshalAs(UnmanagedType.U1)]
    public byte code;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] appid;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] hash;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] secret;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] signature;
    [MarshalAs(UnmanagedType.I8)]
    public long timestamp;
}

public delegate void FILE_UPLOAD_COMPLETED(string filename, API_ERROR status);

public delegate void FILE_UPLOAD_PROCESS(string filename, uint total, uint progress);
