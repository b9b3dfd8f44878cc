/*
 * Drives Unity components through PlayerLoop.RunFrame and checks what happens in each frame: a
 * coroutine started in Start, setup in Awake, timed InvokeRepeating, and destruction deferred to
 * the end of the frame. It also checks JSON reading into default values and base64 picture
 * decoding. Each test removes its objects in finally and restores any global it changed, because
 * the loop, the log and Time are shared.
 */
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
        // Only one-character messages are kept, so other log output cannot enter the sequence.
        Application.LogCallback onLog = (text, stack, type) => { if (text.Length == 1) log.Add(text); };
        Application.logMessageReceived += onLog;
        var go = new GameObject("Test");
        try
        {
            go.AddComponent<Test>();
            PlayerLoop.RunFrame();
            // One frame covers Start and the coroutine up to its first yield.
            Assert.Equal(new[] { "1", "3", "4", "2" }, log);
            PlayerLoop.RunFrame();
            // Only the next frame brings the messages that follow that yield.
            Assert.Equal(new[] { "1", "3", "4", "2", "5", "6" }, log);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            // DestroyImmediate removes the object now rather than at the end of the frame, so
            // nothing carries into the next test.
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
            // The leader is assigned after AddComponent has run Awake, so Awake must only pick up
            // the follower's own Camera.
            follow.followCamera = leader;
            follow.isPosition = true;
            leader.fieldOfView = 30f;
            leader.transform.position = new Vector3(1f, 2f, 3f);
            PlayerLoop.RunFrame();
            // The first frame copies the field of view and, with isPosition true, the position.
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
        // Every frame now advances the clock by exactly 0.5 s, whatever the real time.
        Time.captureDeltaTime = 0.5f;
        try
        {
            PlayerLoop.RunFrame();
            // The first frame runs at time 0 and shows only the first object.
            Assert.Equal(new[] { true, false, false }, turn.objs.ConvertAll(o => o.activeSelf));
            PlayerLoop.RunFrame();
            Assert.True(turn.objs[0].activeSelf);
            for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();
            // Turns fall due at 0.9 and 1.8, which land in the frames at 1.0 and 2.0, so after the
            // fifth frame the third object shows.
            Assert.Equal(new[] { false, false, true }, turn.objs.ConvertAll(o => o.activeSelf));
            for (int i = 0; i < 2; i++) PlayerLoop.RunFrame();
            // The turn at 2.7 lands in the seventh frame, at 3.0, and wraps back to the first
            // object.
            Assert.Equal(new[] { true, false, false }, turn.objs.ConvertAll(o => o.activeSelf));
        }
        finally
        {
            // captureDeltaTime is global, and 0 returns frames to real time for later tests.
            Time.captureDeltaTime = 0f;
            foreach (GameObject o in turn.objs) Object.DestroyImmediate(o);
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void AddChildCopiesThePrefabWithItsInnerReferencesAndDestroyChildrenClearsTheParent()
    {
        var prefab = new GameObject("Rig", typeof(Camera));
        var eye = new GameObject("Eye", typeof(Camera));
        eye.transform.SetParent(prefab.transform, false);
        eye.transform.localPosition = new Vector3(0f, 2f, 0f);
        prefab.AddComponent<CameraFollow>().followCamera = eye.GetComponent<Camera>();
        var parent = new GameObject("Parent") { layer = 8 };
        parent.transform.position = new Vector3(5f, 0f, 0f);
        try
        {
            // The eye, at local (0, 2, 0) under the copy, lands at world (5, 2, 0) because the
            // copy sits at the parent's position.
            GameObject copy = ZalreRen.CommonToolkit.AddChild(parent, prefab);
            Assert.Same(parent.transform, copy.transform.parent);
            Assert.Equal(8, copy.layer);
            Transform copyEye = copy.transform.Find("Eye");
            Assert.Equal(new Vector3(5f, 2f, 0f), copyEye.position);
            // Instantiating remaps references inside the copied hierarchy, so the copy follows its
            // own eye, not the prefab's.
            Assert.Same(copyEye.GetComponent<Camera>(), copy.GetComponent<CameraFollow>().followCamera);

            ZalreRen.CommonToolkit.DestroyChildren(parent.transform);
            // The children are detached at once but destroyed only at the end of the frame, so the
            // copy still exists until RunFrame.
            Assert.Equal(0, parent.transform.childCount);
            Assert.False(copy == null);
            PlayerLoop.RunFrame();
            Assert.True(copy == null);
        }
        finally
        {
            Object.DestroyImmediate(prefab);
            Object.DestroyImmediate(parent);
        }
    }

    [Fact]
    public void ServerReplyReadByJsonUtilityKeepsDefaultsForMissingKeys()
    {
        // The reply has no "status" key and no "ip" key, so those fields keep the values the
        // classes give them.
        var reply = ZalreRen.JsonHelper._ConvertClass<Response<UserItem>>("{\"result\":{\"platform\":2,\"online\":true},\"message\":\"busy\"}");
        Assert.Equal("ok", reply.status);
        Assert.Equal("busy", reply.message);
        Assert.Equal(2, reply.result.platform);
        Assert.True(reply.result.online);
        Assert.Equal("", reply.result.ip);
        // Malformed JSON gives null instead of throwing.
        Assert.Null(ZalreRen.JsonHelper._ConvertClass<Response<UserItem>>("{not json"));
    }

    [Fact]
    public void PictureSentAsBase64DecodesToItsPixelsOrLeavesThePlaceholder()
    {
        var tex = new Texture2D(4, 2);
        tex.SetPixel(0, 0, Color.red);
        tex.SetPixel(3, 1, Color.blue);
        // PNG is lossless, so the two set pixels read back exactly.
        Texture2D back = ClientFrame.PubUtil.Base64StringToTexture2D(System.Convert.ToBase64String(tex.EncodeToPNG()));
        Assert.Equal(4, back.width);
        Assert.Equal(Color.red, back.GetPixel(0, 0));
        Assert.Equal(Color.blue, back.GetPixel(3, 1));

        Texture2D turned = ClientFrame.PubUtil.Rotate90(back);
        // The result is 2 x 4, and pixel (x, y) moves to (y, 3 - x): (0, 0) goes to (0, 3) and (3,
        // 1) goes to (1, 0).
        Assert.Equal(Color.red, turned.GetPixel(0, 3));
        Assert.Equal(Color.blue, turned.GetPixel(1, 0));

        // Bytes that are not a picture do not throw, and a placeholder texture comes back.
        Texture2D placeholder = ClientFrame.PubUtil.Base64StringToTexture2D(System.Convert.ToBase64String(new byte[] { 1, 2, 3 }));
        Assert.Equal(4, placeholder.height);
    }
}
