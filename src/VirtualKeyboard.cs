using System.Diagnostics;
using System.IO;

/// <summary>
/// The Windows touch keyboard (TabTip) for players without a physical keyboard: shown by starting
/// it, hidden by ending it.
/// </summary>
public class VirtualKeyboard
{
    const string tabTipPath = @"C:\Program Files\Common Files\microsoft shared\ink\TabTip.exe";

    public void ShowTouchKeyboard()
    {
        if (File.Exists(tabTipPath))
        {
            Process.Start(new ProcessStartInfo(tabTipPath) { UseShellExecute = true });
        }
    }

    public void HideTouchKeyboard()
    {
        foreach (var process in Process.GetProcessesByName("TabTip"))
        {
            process.Kill();
        }
    }
}
