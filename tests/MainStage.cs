using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit.Sdk;

[assembly: PlayersThread]

// Each test calls the program on the player's thread, as Unity's scripts run: what a script that a
// test calls before its first frame awaits goes on in the frames, not on a thread of xunit's beside
// them (the AI tools' logos, animated after a delay, were added to the scene while a frame ran).
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class PlayersThreadAttribute : BeforeAfterTestAttribute
{
    SynchronizationContext m_Before;

    public override void Before(MethodInfo test)
    {
        m_Before = SynchronizationContext.Current;
        PlayerLoop.Join();
    }

    public override void After(MethodInfo test) => SynchronizationContext.SetSynchronizationContext(m_Before);
}

// The program started in the test's own process as host/ starts it, on a fresh player folder, with
// a design service stand-in holding a paid user, a catalogue category and the basic model that the
// Loading stage requires: the user signs in and the program is run to its Main stage. As in one
// play session, the tests of a class go on in the program and service that the first one started.
public static class MainStage
{
    static DesignService.Server s_Service;

    public static DesignService.Server Start(Action<DesignService.Server> fill = null, bool guide = false)
    {
        // The class's later tests find the program where the earlier left it, with the service's data
        // that it loaded (so every test of a class gives the same fill).
        if (s_Service != null) return s_Service;
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", Path.Combine(Path.GetTempPath(), "main-test-" + Guid.NewGuid().ToString("N")));
        s_Service = PaidUserService();
        fill?.Invoke(s_Service);
        s_Service.Start();
        Host.LoadFirstScene();
        Host.Run(1000, new[] { "13800000000", "secret1" }, () => UIMgr.Instance.IsOpen("HomePageView"));
        if (!UIMgr.Instance.IsOpen("HomePageView")) throw new InvalidOperationException("Main not reached: " + StageMgr.Instance.currentStage);
        // The home page's first frames, which start its buttons and the first start's novice guide;
        // the user closes the guide unless the test follows it.
        PlayerLoop.RunFrames(5);
        if (!guide)
        {
            UnityEngine.Object.FindObjectOfType<NoviceGuideView>().close.onClick.Invoke();
            PlayerLoop.RunFrames(1);
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        }
        return s_Service;
    }

    // A design service stand-in holding a paid user, and the catalogue category and basic model,
    // with its files, that the Loading stage requires; and the material catalogue, at the id the
    // program looks it up by, with the stone finish whose texture the default wall style takes,
    // which Main sets up.
    public static DesignService.Server PaidUserService()
    {
        var service = new DesignService.Server();
        service.AddUser("13800000000", "secret1");
        service.SetPaid("13800000000", DateTime.Now.AddDays(30));
        long category = service.Add("category", new { name = "Cabinets" });
        service.Add("component", new { name = "Panel", basic = true, cid = category, thumbnail = "panel.png", storage_path = "panel.zip" });
        service.PutFile("panel.png", new byte[] { 1 });
        service.PutFile("panel.zip", new byte[] { 2 });
        service.Add("category", new { id = 111, name = "Materials", children = new[] { new { id = 112, name = "Stone", pid = 111 } } });
        service.Add("component", new { name = "石材_亚光", cid = 112, remark = "1", thumbnail = "stone.png", storage_path = "stone.zip" });
        service.PutFile("stone.png", new byte[] { 1 });
        service.PutFile("stone.zip", new byte[] { 2 });
        return service;
    }

    // The messages of the given types that the program logs from here on (the player loop logs the
    // exceptions of its scripts).
    public static List<string> Logged(params LogType[] types)
    {
        var logged = new List<string>();
        Application.logMessageReceived += (text, stack, type) => { if (Array.IndexOf(types, type) >= 0) logged.Add(text + stack); };
        return logged;
    }

    // A toggle clicked unless it is on already, as by the user who wants it on.
    public static void TurnOn(UnityEngine.UI.Toggle toggle)
    {
        if (!toggle.isOn) Click(toggle);
    }

    // A pointer click on a toggle or button, as the user's, and the frames that follow it.
    public static void Click(Component target)
    {
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(2);
    }
}
