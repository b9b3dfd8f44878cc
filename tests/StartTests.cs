using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    // Runs the README's start command in a process of its own, on a fresh player folder, for a
    // few frames: App starts the stages, which end at Login with LoginView open.
    [Fact(Skip = "App and the managers it adds do not compile yet (Program.csproj leaves them out)")]
    public void StartReachesLoginWithLoginViewOpen()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "host", "Host.csproj")))
        {
            root = Path.GetDirectoryName(root);
        }
        var info = new ProcessStartInfo("dotnet", "run --project host -- 10")
        {
            WorkingDirectory = root,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["UNITY_PLAYER_DIR"] = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        using (Process host = Process.Start(info))
        {
            var error = host.StandardError.ReadToEndAsync();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.True(host.ExitCode == 0, output + error.Result);
            Assert.DoesNotContain("Exception:", error.Result);
            Assert.Contains("stage: Login, LoginView open: True", output);
        }
    }
}
