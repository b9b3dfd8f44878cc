using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BelraDor;
using Config;
using UnityEngine;
using Xunit;

// The model catalogue: the tree and the components that the loader fetches from the design
// service (its stand-in here), the catalogue view listing a category's models, and the materials.
public class CatalogTests : IDisposable
{
    readonly DesignService.Server m_Service = new DesignService.Server();
    readonly string m_PlayerDir = Environment.GetEnvironmentVariable("UNITY_PLAYER_DIR");
    readonly GameObject m_App;

    public CatalogTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", Path.Combine(Path.GetTempPath(), "catalog-test-" + Guid.NewGuid().ToString("N")));
        m_Service.AddUser("13800000001", "secret1");
        m_Service.Start();
        m_App = new GameObject("App");
        m_App.AddComponent<App>().enabled = false;
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(m_App);
        m_Service.Stop();
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", m_PlayerDir);
    }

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

    // A small tree as the service holds it: the models' root (1) with a sofa category and a table
    // category holding dining tables, the roots that the asset view lists beside them, and the
    // materials' root (111) with a wood category.
    void GiveCatalogue()
    {
        m_Service.Add("category", new Catalogue(1, "模型", 0, null, new List<Catalogue>
        {
            new Catalogue(2, "沙发", 1), new Catalogue(3, "桌子", 1, null, new List<Catalogue> { new Catalogue(4, "餐桌", 3) })
        }));
        foreach (long root in new long[] { 84, 85, 408, 502, 658, 700 })
            m_Service.Add("category", new Catalogue(root, "Root " + root));
        m_Service.Add("category", new Catalogue(111, "材质", 0, null, new List<Catalogue> { new Catalogue(112, "木纹", 111) }));
        Component(21, "Sofa", 2);
        Component(41, "Dining table", 4);
        Component(51, "木纹_亚光", 112, "42");
        Component(52, "石材_亚光", 112, "43");
    }

    void Component(long id, string name, long cid, string remark = "")
    {
        m_Service.PutFile("c" + id + ".json", new byte[] { (byte)'{', (byte)'}' });
        m_Service.PutFile("c" + id + ".png", new Texture2D(16, 16).EncodeToPNG());
        m_Service.Add("component", new { id, name, cid, remark, basic = true, update_time = 1,
            storage_path = DesignService.Server.FileHost + "c" + id + ".json", thumbnail = DesignService.Server.FileHost + "c" + id + ".png" });
    }

    [Fact]
    public void CatalogueIsLoadedAndACategorysModelsListed()
    {
        GiveCatalogue();
        Wait<LoginReturn>(done => APIRequest.Instance.UserLogin(new Login { phone = "13800000001", password = "secret1" }, done));
        DefaultDataDown loader = UnityEngine.Object.Instantiate(Resources.Load<DefaultDataDown>("DefaultDataDown"));
        Assert.True(Wait<bool>(done => loader.Init(done)));

        // The asset view as the home page opens it; a click on its model tab lists the catalogue, and a
        // click on a category, even one shown before, lists its models.
        MyAssetsView assets = Wait<GameObject>(done => UIMgr.Instance.Open("MyAssetsView", done)).GetComponent<MyAssetsView>();
        assets.Init(true, true, true, true, true);
        MainStage.Click(assets.togModel);
        CatalogComView view = assets.catalogComView;
        Click(view, 2);
        Assert.Equal(new[] { "Sofa" }, Shown(view));
        Click(view, 3);
        Assert.Equal(new[] { "Dining table" }, Shown(view));
        Click(view, 2);
        Assert.Equal(new[] { "Sofa" }, Shown(view));

        // A design opened sets the material presets up from the material components: the wood
        // preset takes the texture that its component names.
        MaterialManager.Instance.Init(false);
        Assert.Equal(42, MaterialManager.Instance.GetDicMaterialToTexture("木纹_亚光").textureId);
        Assert.Equal("木纹_亚光", MaterialManager.Instance.GetBCForMaterialName("木纹_亚光").name);
    }

    // The tree as ConfigDataManger keeps it once loaded, with the finished products' root (347).
    static ConfigDataManger Tree()
    {
        ConfigDataManger config = ConfigDataManger.Instance;
        config.allCatalogue = new List<Catalogue>
        {
            new Catalogue(1, "模型", 0, null, new List<Catalogue>
            {
                new Catalogue(2, "沙发", 1), new Catalogue(3, "桌子", 1, null, new List<Catalogue> { new Catalogue(4, "餐桌", 3) })
            }),
            new Catalogue(347, "成品", 0, null, new List<Catalogue> { new Catalogue(348, "衣柜", 347) }),
            new Catalogue(111, "材质", 0, null, new List<Catalogue> { new Catalogue(112, "木纹", 111) }),
        };
        config.GetAllCatalogue();
        return config;
    }

    [Fact]
    public void ComponentsAncestryFollowsTheTreeUpward()
    {
        ConfigDataManger config = Tree();
        Assert.True(config.JudgeBasicComponentIsSonForCid(4, 1));
        Assert.True(config.JudgeBasicComponentIsSonForCid(4, 4));
        Assert.False(config.JudgeBasicComponentIsSonForCid(2, 3));
        Assert.False(config.JudgeBasicComponentIsSonForCid(99, 1));
        Assert.False(config.JudgeBasicComponentIsSonForCid(0, 0));
        Assert.True(config.IsFinishedProduct(348));
        Assert.False(config.IsFinishedProduct(4));
        Assert.Equal(ModelClass.ClassifyType.模型, config.GetClassifyTypeForCatalogueID(4));
        Assert.Equal(ModelClass.ClassifyType.材质, config.GetClassifyTypeForCatalogueID(112));
        Assert.Equal(ModelClass.ClassifyType.None, config.GetClassifyTypeForCatalogueID(99));
        Assert.Equal("模型/桌子/餐桌", config.GetStringPathForCatalogue(config.GetCatalogueForID(4)));
        // A category holds the components of the leaves below it: an inner node is not one of them.
        Catalogue models = config.GetCatalogueForID(1);
        Assert.True(models.IsSon(4));
        Assert.False(models.IsSon(3));
    }

    [Fact]
    public void CategoryListsTheComponentsOfTheLeavesBelowIt()
    {
        ConfigDataManger config = Tree();
        var sofa = new BasicComponent { id = 21, name = "Sofa", cid = 2 };
        var table = new BasicComponent { id = 41, name = "Table", cid = 4 };
        var moved = new BasicComponent { id = 42, name = "Moved", cid = 2, directory_id = 4 };
        var unsaved = new BasicComponent { id = -1, name = "Unsaved", cid = 4 };
        config.InitComponent(new List<BasicComponent> { sofa, table, moved, unsaved });

        Assert.Equal(new[] { table, moved, unsaved }, config.GetLoadComponentDicForCatalogue(config.GetCatalogueForID(3)));
        Assert.Equal(new[] { table, moved }, config.GetLoadComponentDicForCatalogue(config.GetCatalogueForID(3), false));
        Assert.Equal(new[] { sofa, table, moved, unsaved }, config.GetLoadComponentDicForCatalogue(config.GetCatalogueForID(1)));
        Assert.Equal(new[] { table, moved, unsaved }, config.GetLocalComponentForCID(4));
        Assert.Equal(new[] { sofa }, config.FilterComponentsForCatalogue(new List<BasicComponent> { sofa, table }, new List<Catalogue> { config.GetCatalogueForID(2) }));
        // Found by name, a component is shown under the category that lists it.
        var found = config.GetComponentForSearchCatalogues(new List<Catalogue> { config.GetCatalogueForID(1) }, "o");
        Assert.Equal(new[] { sofa }, found[2]);
        Assert.Equal(new[] { moved }, found[4]);
    }

    // A component that a scheme's download kept in the cache, then added to the device's list, is
    // in that list and stays there once the cache lets it go.
    [Fact]
    public void ACachedComponentAddedLocallyJoinsTheList()
    {
        ConfigDataManger config = Tree();
        config.InitComponent(new List<BasicComponent>());
        var sofa = new BasicComponent { id = 21, name = "Sofa", cid = 2 };
        config.AddCacheComponentDic(sofa);
        config.AddLocalComponent(sofa, true);
        Assert.Equal(new long[] { 21 }, config.localComponents.Select(c => c.id));
        Assert.False(config.IsCacheComponent(21));
        Assert.Equal("Sofa", config.GetLocalComponentDicForID(21)?.name);
    }

    // The enterprise's rights rename categories and hide others with all below them, as the
    // catalogue view shows its copy of the tree.
    [Fact]
    public void EnterpriseRenamesAndMasksCategories()
    {
        ConfigDataManger config = Tree();
        var permission = new EnterprisePermission();
        permission.SetRename(2, "Sofas");
        permission.SetRename(3, "Tables");
        permission.SetRename(3, "");
        permission.CatalogueMask.Add(4);
        config.enterpriseConfig = new EnterpriseConfig { Permission = permission };
        permission.SetRename(ref config.allCatalogueDic);

        List<Catalogue> shown = CommFun.CommFuns.DeepCopyJson(new List<Catalogue> { config.GetCatalogueForID(1) });
        config.SetCatalogueMask(ref shown);
        Assert.Equal(new[] { "Sofas", "桌子" }, shown[0].children.Select(c => c.GetName()));
        Assert.Empty(shown[0].children[1].children);
        Assert.Single(config.GetCatalogueForID(3).children);
    }

    [Fact]
    public void MaterialPresetIsChosenByName()
    {
        PlayerLoop.RunFrame();
        MaterialManager materials = MaterialManager.Instance;
        materials.Init(true);
        Assert.Equal("木纹_亚光", materials.GetTestMater("木纹_亚光").name);
        Assert.Same(materials.defaultMaterial, materials.GetTestMater("木纹_未知"));

        // Each model (id) gets its own copy of the preset, whatever the instance suffix of the name.
        Material wood = materials.GetMaterialPool("木纹_亚光 (Instance)", "7");
        Assert.Same(wood, materials.GetMaterialPool("木纹_亚光", "7"));
        Assert.NotSame(wood, materials.GetMaterialPool("木纹_亚光", "8"));
        Assert.NotSame(materials.GetTestMater("木纹_亚光"), wood);
        // An unknown name, or none, gives a copy of the default kept under the default's name.
        Assert.Same(materials.GetMaterialPool("木纹_未知", "9"), materials.GetMaterialPool(null, "9"));
        Assert.Same(materials.GetMaterialPool(null, "9"), materials.poolMaterial["Standard"]["9"]);
    }

    static void Click(CatalogComView view, long id) =>
        MainStage.Click(view.GetComponentsInChildren<CatalogItem>().First(i => i.currCata?.id == id).togOnClick);

    static IEnumerable<string> Shown(CatalogComView view) =>
        view.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name);
}
