/*
 * Finds this process's top-level window through Win32 calls and changes its show state or topmost
 * order. GetProcessWnd enumerates top-level windows and keeps the first one whose owning process
 * is this one. GetSelfWindow caches that handle for the maximize, minimize and restore helpers,
 * while the topmost helpers look the window up again on each call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;

public class WindowsHelper
{
    [DllImport("user32.dll", EntryPoint = "EnumWindows", SetLastError = true)]
    public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

    [DllImport("user32.dll", EntryPoint = "GetParent", SetLastError = true)]
    public static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
    public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

    [DllImport("kernel32.dll", EntryPoint = "SetLastError")]
    public static extern void SetLastError(uint dwErrCode);

    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool SetWindowPos(
        IntPtr hWnd,
        IntPtr hPos,
        int x,
        int y,
        int cx,
        int cy,
        uint nflags);
    /// <summary>
    /// Win32 insert-after handles: 0 places the window at the top, -1 makes it topmost, and -2 ends
    /// topmost.
    /// </summary>
    static IntPtr HWND_TOP = new IntPtr(0);
    static IntPtr HWND_TOPMOST = new IntPtr(-1);
    static IntPtr HWND_NORMAL = new IntPtr(-2);

    const int SW_SHOWMINIMIZED = 2;

    const int SW_SHOWMAXIMIZED = 3;

    const int SW_SHOWRESTORE = 1;

    const uint SWP_NOSIZE = 0x0001;

    const uint SWP_NOMOVE = 0x0002;

    public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);

    public static IntPtr GetProcessWnd()
    {
        IntPtr ptrWnd = IntPtr.Zero;
        uint pid = (uint)Process.GetCurrentProcess().Id;
        // The process id goes in as lParam. Returning false stops the enumeration at the first
        // parentless window whose owning process matches.
        bool bResult = EnumWindows(new WNDENUMPROC((hwnd,lParam)=> {

            uint id = 0;
            if (GetParent(hwnd) == IntPtr.Zero)
            {
                GetWindowThreadProcessId(hwnd, ref id);
                if (id == lParam)
                {
                    ptrWnd = hwnd;
                    // Clearing the last error lets the caller tell a stop caused by a match from a
                    // failure, since EnumWindows returns false in both cases.
                    SetLastError(0);
                    return false;
                }
            }
            return true;
        }), pid);

        // True means no window matched; false with a nonzero error means the enumeration failed.
        if (bResult || Marshal.GetLastWin32Error() != 0)
        {
            return IntPtr.Zero;
        }
        return ptrWnd;
    }

    private static IntPtr selfWindow;
    private static IntPtr GetSelfWindow()
    {
        // Only a nonzero handle is cached, so a failed lookup is retried on the next call.
        if (selfWindow == IntPtr.Zero)
            selfWindow = GetProcessWnd();

        return selfWindow;
    }

    /// <summary>
    /// 最大
    /// </summary>
    public static void ShowMaxWindow()
    {
        ShowWindow(GetSelfWindow(), SW_SHOWMAXIMIZED);
    }

    /// <summary>
    /// 最小
    /// </summary>
    public static void ShowMinWindow()
    {
        ShowWindow(GetSelfWindow(), SW_SHOWMINIMIZED);
    }

    /// <summary>
    /// 默认
    /// </summary>
    public static void ShowRestoreWindow()
    {
        ShowWindow(GetSelfWindow(), SW_SHOWRESTORE);
    }

    /// <summary>
    /// 窗体置顶
    /// </summary>
    public static void ShowTopWindow()
    {
        // SWP_NOMOVE and SWP_NOSIZE make the zero position and size ignored, so only the z-order
        // changes.
        SetWindowPos(GetProcessWnd(), HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
    }

    public static void CancelTopWindow()
    {
        SetWindowPos(GetProcessWnd(), HWND_NORMAL, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
    }
}
