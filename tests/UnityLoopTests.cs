using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player loop is one per process, as in Unity: no two tests may run frames at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UnityLoopTests
{
    [Fact]
    public void CoroutineRunsToItsFirstYieldInStartAndFinishesNextFrame()
    {
        var log = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (text.Length == 1) log.Add(text); };
        Application.logMessageReceived += onLog;
        var go = new GameObject("Test");
        try
        {
            go.AddComponent<Test>();
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { "1", "3", "4", "2" }, log);
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { "1", "3", "4", "2", "5", "6" }, log);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void FollowerTakesItsCameraInAwakeAndFollowsEachUpdate()
    {
        var leader = new GameObject("Leader").AddComponent<Camera>();
        var go = new GameObject("Follower", typeof(Camera));
        try
        {
            var follow = go.AddComponent<CameraFollow>();
            follow.followCamera = leader;
            follow.isPosition = true;
            leader.fieldOfView = 30f;
            leader.transform.position = new Vector3(1f, 2f, 3f);
            PlayerLoop.RunFrame();
            Assert.Equal(30f, go.GetComponent<Camera>().fieldOfView);
            Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.position);

            leader.transform.position = new Vector3(4f, 5f, 6f);
            PlayerLoop.RunFrame();
            Assert.Equal(new Vector3(4f, 5f, 6f), go.transform.position);
        }
        finally
        {
            Object.DestroyImmediate(go);
            Object.DestroyImmediate(leader.gameObject);
        }
    }

    [Fact]
    public void InvokeRepeatingShowsTheNextObjectEachPeriod()
    {
        var go = new GameObject("Chart");
        var turn = go.AddComponent<ChartAnim_TurnShow>();
        turn.waitTime = 0.9f;
        for (int i = 0; i < 3; i++) turn.objs.Add(new GameObject("Item" + i));
        Time.captureDeltaTime = 0.5f;
        try
        {
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { true, false, false }, turn.objs.ConvertAll(o => o.activeSelf));
            PlayerLoop.RunFrame();
            Assert.True(turn.objs[0].activeSelf);
            for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();
            Assert.Equal(new[] { false, false, true }, turn.objs.ConvertAll(o => o.activeSelf));
            for (int i = 0; i < 2; i++) PlayerLoop.RunFrame();
            Assert.Equal(new[] { true, false, false }, turn.objs.ConvertAll(o => o.activeSelf));
        }
        finally
        {
            Time.captureDeltaTime = 0f;
            foreach (GameObject o in turn.objs) Object.DestroyImmediate(o);
            Object.DestroyImmediate(go);
        }
    }
}
