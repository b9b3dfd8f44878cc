using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The jobs that the program runs against its design service, here the stand-in on this machine:
// signed in through APIRequest.UserLogin, each job goes through the program's own request code.
public class DesignServiceTests : IDisposable
{
    readonly DesignService.Server m_Service = new DesignService.Server();
    readonly string m_PlayerDir = Environment.GetEnvironmentVariable("UNITY_PLAYER_DIR");
    readonly string m_TestDir = Path.Combine(Path.GetTempPath(), "service-test-" + Guid.NewGuid().ToString("N"));
    readonly GameObject m_App;

    public DesignServiceTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", m_TestDir);
        m_Service.AddUser("13800000001", "secret1");
        m_Service.AddUser("13800000002", "secret2");
        m_Service.Start();
        // The App object as the first scene holds it: Awake adds the managers. It stays disabled,
        // so that its Start does not run the stages.
        m_App = new GameObject("App");
        m_App.AddComponent<App>().enabled = false;
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(m_App);
        m_Service.Stop();
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", m_PlayerDir);
    }

    // Runs frames until the request's callback has come.
    static T Wait<T>(Action<Action<T>> request)
    {
        bool done = false;
        T result = default;
        request(r => { result = r; done = true; });
        for (var clock = System.Diagnostics.Stopwatch.StartNew(); !done && clock.Elapsed.TotalSeconds < 20; Thread.Sleep(2))
            PlayerLoop.RunFrame();
        Assert.True(done, "no answer");
        return result;
    }

    static LoginReturn SignIn(string phone, string password) =>
        Wait<LoginReturn>(done => APIRequest.Instance.UserLogin(new Login { phone = phone, password = password }, done));

    static List<AlbumData> Albums() =>
        Wait<List<AlbumData>>(done => APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumData>>(
            "http://v2.api.shop.example/album/getAlbumList", new ReqAlbum(), (ok, list) => done(list)));

    static AlbumData SaveAlbum(string name) =>
        Wait<AlbumData>(done => APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>(
            "http://v2.api.shop.example/album/saveAlbumItem", new AlbumData { name = name }, (ok, data) => done(data)));

    static RemoveRetData RemoveAlbum(AlbumData album) =>
        Wait<RemoveRetData>(done => APIRequest.Instance.APIRequestForJson<AlbumData, RemoveRetData>(
            "http://v2.api.example/album/removeAlbumItem", album, (ok, data) => done(data)));

    static FileData Upload(string name, byte[] data) =>
        Wait<FileData>(done => APIRequest.Instance.FileUpload(
            new List<IMultipartFormSection> { new MultipartFormFileSection("file", data, name, "application/octet-stream") }, done));

    // Downloads as the program's download queue does, into a file of the player's folder.
    string Download(string url)
    {
        string path = Path.Combine(Application.persistentDataPath, Guid.NewGuid().ToString("N"));
        Wait<UnityWebRequest>(done => m_App.AddComponent<DataDownTask>().AddDownItem(url, path, done));
        return File.ReadAllText(path);
    }

    // Sends a scheme kept on this machine as ExUploadManager does; returns the kept one.
    static BasicComponent SaveScheme(BasicComponent scheme) =>
        Wait<BasicComponent>(done => ExUploadManager.instance.UpdataComponent(scheme, (ok, saved) => done(ok ? saved : null)));

    static List<BasicComponent> Backpack() =>
        Wait<List<BasicComponent>>(done => APIRequest.Instance.GetBackpackComponents(new ReCategory { cateid = 7 }, done));

    // A scheme as SaveGroupModel keeps it on this machine: its item, its file and its thumbnail.
    BasicComponent LocalScheme(string name, string json)
    {
        m_Service.Add("property", new { id = 5, cid = 7, key = "width" });
        var scheme = new BasicComponent { id = -1001, name = name, cid = 7, mode = -1, dependency = new List<long>(),
            thumbnail = "Component/-1001_Thumbnail.png", storage_path = "Component/-1001_Path.json" };
        ConfigDataManger.Instance.AddLocalComponent(scheme, true);
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(scheme.storage_path), json);
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(scheme.thumbnail), new Texture2D(4, 4).EncodeToPNG());
        return scheme;
    }

    [Fact]
    public void SchemeIsSavedListedAndDownloaded()
    {
        SignIn("13800000001", "secret1");
        Assert.NotNull(SaveScheme(LocalScheme("Kitchen", "{\"walls\":4}")));

        BasicComponent listed = Assert.Single(Backpack());
        Assert.Equal("Kitchen", listed.name);
        BasicComponent item = Wait<BasicComponent>(done => APIRequest.Instance.GetComponentItem(new ReComponent(listed.id), done));
        Assert.Equal("{\"walls\":4}", Download(CommFun.CommFuns.GetUrlForFileName(item.storage_path)));
    }

    // Saved again after a change (kept on this machine as SaveGroupModel keeps it), the scheme goes
    // with its packet_id and replaces the kept one.
    [Fact]
    public void SchemeSavedAgainReplacesTheKeptOne()
    {
        SignIn("13800000001", "secret1");
        BasicComponent saved = SaveScheme(LocalScheme("Kitchen", "{}"));
        saved.name = "Kitchen 2";
        saved.isNeedUp = true;
        ConfigDataManger.Instance.AddLocalComponent(saved, true);
        Assert.NotNull(SaveScheme(saved));
        Assert.Equal(new[] { "Kitchen 2" }, Backpack().Select(c => c.name));
    }

    // An undo step of the editor holds the scheme kept on this machine by its id: once the scheme
    // is saved, the step holds the service's id, and the numbers that merely begin with the old id
    // stay as they were.
    [Fact]
    public void SchemeSavedTakesTheServicesIdInTheUndoStepsAndNothingElse()
    {
        SignIn("13800000001", "secret1");
        string step = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.UndoPath + "/1.json");
        CommFun.CommFuns.SaveFile(step, "{\"id\":-1001,\"x\":-1001.5,\"y\":-10010}");
        BasicComponent saved = SaveScheme(LocalScheme("Kitchen", "{}"));
        Assert.Equal("{\"id\":" + saved.id + ",\"x\":-1001.5,\"y\":-10010}", File.ReadAllText(step));
    }

    [Fact]
    public void AlbumIsSavedListedAndRemoved()
    {
        SignIn("13800000001", "secret1");
        AlbumData album = SaveAlbum("Living room");
        var image = new ReqAlbumImage { albumId = album.id, title = "Sofa", url = Upload("sofa.png", new byte[] { 1 }).url };
        Wait<AlbumImage>(done => APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>(
            "http://api.example/album/saveImageItem", image, (ok, data) => done(data)));
        Assert.Equal(new[] { "Living room" }, Albums().Select(a => a.name));
        List<AlbumImage> images = Wait<List<AlbumImage>>(done => APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumImage>>(
            "http://v2.api.shop.example/album/getAlbumImageList", new ReqAlbum { albumId = album.id }, (ok, list) => done(list)));
        Assert.Equal(("Sofa", album.id), (Assert.Single(images).title, images[0].album_id));

        Assert.Equal(1, RemoveAlbum(album).detail_removed_count);
        Assert.Empty(Albums());
    }

    [Fact]
    public void RenderTaskIsCreatedAndItsStateReadBack()
    {
        SignIn("13800000001", "secret1");
        var render = new ReqCreateRenderTaskItem { name = "Bedroom" };
        Assert.True(Wait<bool>(done => APIRequestManager.Instance.APIRequestJieTuPanorama(new Render.Project(), render, new Texture2D(8, 4), done)));

        List<RenderTask> tasks = Wait<List<RenderTask>>(done => APIRequest.Instance.GetRenderTaskHistory(new ReqRenderTaskHistory(), (list, data) => done(list)));
        RenderTask task = Assert.Single(tasks);
        Assert.Equal(("Bedroom", 2), (task.name, task.status));
        Assert.Contains("\"render\"", Download(task.project));
        Assert.NotEmpty(Download(task.output_file));
    }

    [Fact]
    public void FileIsUploadedAndServedBackUnderTheFileHost()
    {
        SignIn("13800000001", "secret1");
        FileData file = Upload("note.txt", Encoding.UTF8.GetBytes("hello"));
        Assert.StartsWith(APIConfig.FileURL, file.url);
        Assert.Equal("hello", Download(file.url));
    }

    // A request without a session is answered 10000: ApiRequest signs in again with the account the
    // login view saved, and sends the request once more.
    [Fact]
    public void RequestWithoutSessionSignsInWithTheSavedAccountAndIsSentAgain()
    {
        ConfigDataManger.Instance.userConfig.userName = "13800000001";
        ConfigDataManger.Instance.userConfig.userPassword = CommFun.Crypt.EncryptDES("secret1", APIConfig.Keys);
        Assert.Equal("Hall", SaveAlbum("Hall").name);
        Assert.Equal("Hall", Assert.Single(Albums()).name);
    }

    [Fact]
    public void SomeoneElsesAlbumIsNeitherListedNorRemoved()
    {
        SignIn("13800000002", "secret2");
        AlbumData theirs = SaveAlbum("Theirs");
        SignIn("13800000001", "secret1");
        Assert.Empty(Albums());
        Assert.Null(RemoveAlbum(theirs));
        SignIn("13800000002", "secret2");
        Assert.Single(Albums());
    }
}
