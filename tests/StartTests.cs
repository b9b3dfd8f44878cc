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

    // The start with the design service's stand-in that the test runs itself: a wrong password is
    // refused at Login; the right one of a user the test has marked paid goes on to Main.
    [Fact]
    public void LoginIsRefusedWithAWrongPasswordAndReachesMainWithTheRightOne()
    {
        var service = MainStage.PaidUserService();
        try
        {
            string refused = RunHost(service.Start(), "300 --login 13800000000:secret2");
            Assert.Contains("wrong account or password", refused);
            Assert.Contains("stage: Login, LoginView open: True", refused);

            string output = RunHost(service.Url, "600 --login 13800000000:secret1");
            Assert.Contains("Stage: Login -> Loading", output);
            Assert.Contains("stage: Main,", output);
        }
        finally
        {
            service.Stop();
        }
    }

    // A drawing template that the service's configuration names but the service does not hold: its
    // download fails, and the Loading stage goes on to Main without it.
    [Fact]
    public void AMissingDrawingTemplateDoesNotHoldTheLoadingStage()
    {
        var service = MainStage.PaidUserService();
        service.AppConfig["dxf_template"] = DesignService.Server.FileHost + "template.dxf";
        try
        {
            string output = RunHost(service.Start(), "600 --login 13800000000:secret1");
            Assert.Contains("stage: Main,", output);
        }
        finally
        {
            service.Stop();
        }
    }

    // The README's command with a user given to the stand-in that the host starts: the user is
    // unpaid, so the login's pay check sends it to the pay page and the program stays at Login.
    [Fact]
    public void AnUnpaidUserIsSentToThePayPageAndStaysAtLogin()
    {
        string output = RunHost(null, "300 --user 13800000001:secret1 --login 13800000001:secret1");
        Assert.Contains("OpenURL: https://pay.", output);
        Assert.Contains("stage: Login, LoginView open: True", output);
        Assert.DoesNotContain("Stage: Login -> Loading", output);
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
