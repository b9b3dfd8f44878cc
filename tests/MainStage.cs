using System;
using System.IO;
using UnityEngine;

// The program started in the test's own process as host/ starts it, on a fresh player folder, with
// a design service stand-in holding a paid user, a catalogue category and the basic model that the
// Loading stage requires: the user signs in and the program is run to its Main stage.
public static class MainStage
{
    public static DesignService.Server Start(Action<DesignService.Server> fill = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", Path.Combine(Path.GetTempPath(), "main-test-" + Guid.NewGuid().ToString("N")));
        var service = new DesignService.Server();
        service.AddUser("13800000000", "secret1");
        service.SetPaid("13800000000", DateTime.Now.AddDays(30));
        long category = service.Add("category", new { name = "Cabinets" });
        service.Add("component", new { name = "Panel", basic = true, cid = category, thumbnail = "panel.png", storage_path = "panel.zip" });
        service.PutFile("panel.png", new byte[] { 1 });
        service.PutFile("panel.zip", new byte[] { 2 });
        fill?.Invoke(service);
        service.Start();
        Host.LoadFirstScene();
        Host.Run(1000, new[] { "13800000000", "secret1" }, () => UIMgr.Instance.IsOpen("HomePageView"));
        if (!UIMgr.Instance.IsOpen("HomePageView")) throw new InvalidOperationException("Main not reached: " + StageMgr.Instance.currentStage);
        return service;
    }
}
