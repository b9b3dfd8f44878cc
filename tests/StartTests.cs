using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    // Runs the README's start command in a process of its own, on a fresh player folder, for a
    // few frames: App starts the stages, which end at Login with LoginView open.
    [Fact]
    public void StartReachesLoginWithLoginViewOpen()
    {
        string output = RunHost(null, "10");
        Assert.Contains("Stage: StartUp -> VersionUpdate", output);
        Assert.Contains("stage: Login, LoginView open: True", output);
    }

    static string RunHost(string serviceUrl, string arguments)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "host", "Host.csproj")))
        {
            root = Path.GetDirectoryName(root);
        }
        var info = new ProcessStartInfo("dotnet", "run --project host -- " + arguments)
        {
            WorkingDirectory = root,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["UNITY_PLAYER_DIR"] = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        info.Environment["DESIGN_SERVICE_URL"] = serviceUrl ?? "";
        using (Process host = Process.Start(info))
        {
            var error = host.StandardError.ReadToEndAsync();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.True(host.ExitCode == 0, output + error.Result);
            Assert.DoesNotContain("Exception:", error.Result);
            return output;
        }
    }
}
