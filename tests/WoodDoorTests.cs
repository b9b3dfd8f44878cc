using System.Collections.Generic;
using System.Reflection;
using Config;
using BelraDor;
using ModelClass;
using UnityEngine;
using Xunit;

// The wood door: opened from the home page, a door set (frame and casings) and a leaf put in from
// the catalogue (the models their bundles hold are art, so the test makes them), sized in the
// view's fields, opened, and saved as a scheme.
public class WoodDoorTests
{
    // Opened as the home page opens it: a door set and a leaf put in, the door made 1000 wide and
    // 2200 high in the view's fields, saved as a new scheme in a catalogue of door sets.
    [Fact]
    public void ADoorSetWithALeafSizedInTheViewIsSavedAsAScheme()
    {
        WoodDoorEditView view = Open();
        Add(view, DoorSet(), Config(21, "套装门"));
        Add(view, Leaf(), Config(22, "门扇"));
        view.inputWidth.onEndEdit.Invoke("1000");
        view.inputHeight.onEndEdit.Invoke("2200");
        Catalogue doors = ConfigDataManger.Instance.suitDoorRoot;
        ConfigDataManger.Instance.suitDoorRoot = new Catalogue(248, "Door sets", 0, null, new List<Catalogue> { new Catalogue(249, "Oak", 248) });
        try
        {
            view.btnSaveAsScheme.onClick.Invoke();
            PlayerLoop.RunFrames(1);
            SaveColumnArkView save = UIMgr.Instance.GetUI("SaveColumnArkView").GetComponent<SaveColumnArkView>();
            save.nameInput.text = "Oak door";
            save.btnConfirm.onClick.Invoke();
            // The thumbnail is taken half a second on.
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(10);
        }
        finally
        {
            ConfigDataManger.Instance.suitDoorRoot = doors;
            Time.captureDeltaTime = 0;
        }

        Assert.Equal(("Oak door", 249L, -1), (view.config.name, view.config.cid, view.config.mode));
        Assert.True(view.config.id < 0);
        Assert.Equal(new[] { 21L, 22L }, view.config.dependency.ToArray());
        ModelEdit door = ZalreRen.JsonHelper.ConvertClass<ModelEdit>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(view.config.storage_path)));
        Assert.Equal(9, door.type);
        Assert.Equal(new Vector3(1000, 2200, 40), door.componentModels[0].GetSize);
        Assert.Equal(new Vector3(880, 2140, 40), door.componentModels[0].components[0].GetSize);
        Assert.True(System.IO.File.Exists(CommFun.CommFuns.GetFileLoadOutPath(view.config.thumbnail)));
        Assert.True(UIMgr.Instance.IsOpen("AffirmFrameView"));
        UIMgr.Instance.Close("AffirmFrameView");
        Close(view);
    }

    static void Add(WoodDoorEditView view, GameObject model, BasicComponent config)
    {
        // What the catalogue's click hands on once DataPool has loaded the component's model.
        ConfigDataManger.Instance.AddCacheComponentDic(config);
        typeof(WoodDoorEditView).GetMethod("AddModel", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(view, new object[] { model, config, true, null, true });
        PlayerLoop.RunFrames(1);
    }

    // The home page's wood door button, from the program run to Main.
    static WoodDoorEditView Open()
    {
        MainStage.Start();
        Object.FindObjectOfType<HomePageView>().woodDoorButton.btnBig.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        return WoodDoorEditView.Instance;
    }

    // The view's return, confirmed, goes back to the home page.
    static void Close(WoodDoorEditView view)
    {
        view.Return();
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(1);
    }

    // The toggle opens the leaf about the axis the door set builds for it: a left-opening door
    // swings it one way, a right-opening one, its mirror, the other.
    [Fact]
    public void ARightOpeningDoorSwingsItsLeafTheOtherWay()
    {
        WoodDoorEditView view = Open();
        Add(view, DoorSet(), Config(21, "套装门"));
        Add(view, Leaf(), Config(22, "门扇"));
        ModelGroupCtl leaf = view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false)[0];

        float left = OpenAngle(view, leaf);
        view.modelFrames.GetComponent<DoorWindowAnimCtl>().doorWindowMode = DoorWindowAnimCtl.DoorWindowMode.右开;
        float right = OpenAngle(view, leaf);

        Assert.Equal(85, left, 3);
        Assert.Equal(275, right, 3);
        Close(view);
    }

    // The leaf's turn once the toggle has opened the door (a half-second swing), before it closes.
    static float OpenAngle(WoodDoorEditView view, ModelGroupCtl leaf)
    {
        Time.captureDeltaTime = 0.1f;
        view.togOpenDoor.isOn = true;
        PlayerLoop.RunFrames(10);
        float angle = leaf.transform.parent.localEulerAngles.y;
        view.togOpenDoor.isOn = false;
        PlayerLoop.RunFrames(10);
        Time.captureDeltaTime = 0;
        return angle;
    }

    // A leaf put in place of the first takes its place and size, and the door set swings only the
    // new one: the controller of the leaf taken away goes with it.
    [Fact]
    public void AReplacedLeafKeepsItsSizeAndIsTheOnlyOneSwung()
    {
        WoodDoorEditView view = Open();
        Add(view, DoorSet(), Config(21, "套装门"));
        Add(view, Leaf(), Config(22, "门扇"));
        view.inputWidth.onEndEdit.Invoke("1000");

        Add(view, Leaf(), Config(24, "门扇"));
        PlayerLoop.RunFrames(2);

        ModelGroupCtl leaf = Assert.Single(view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false));
        Assert.Equal(24, leaf.componentId);
        Assert.Equal(new Vector3(880, 2040, 40), leaf.GetSize);
        Assert.Same(leaf, Assert.Single(view.modelFrames.GetComponents<DoorWindowAnimCtl>()).target);
        Close(view);
    }

    // A new door set put in place of the first carries the leaf over, sized to its own opening.
    [Fact]
    public void AReplacedDoorSetCarriesTheLeafSizedToItsOpening()
    {
        WoodDoorEditView view = Open();
        Add(view, DoorSet(), Config(21, "套装门"));
        Add(view, Leaf(), Config(22, "门扇"));
        GameObject wide = DoorSet();
        wide.GetComponent<ModelGroupCtl>().thickness_Left = 100;

        Add(view, wide, Config(23, "套装门"));

        ModelGroupCtl leaf = Assert.Single(view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false));
        Assert.Equal(23, view.modelFrames.componentId);
        Assert.Equal(new Vector3(740, 2040, 40), leaf.GetSize);
        Close(view);
    }

    static BasicComponent Config(long id, string identity) => new BasicComponent { id = id, name = identity, identity = identity };

    // A door set 900 wide, 2100 high and 40 deep: its frame of 60 mm jambs and head.
    static GameObject DoorSet()
    {
        GameObject set = Group("套装门", 900, 2100, 40);
        ModelGroupCtl mgc = set.GetComponent<ModelGroupCtl>();
        mgc.thickness_Left = mgc.thickness_Right = mgc.thickness_Up = 60;
        Board(set, "左框", new Vector3(-0.45f, 0, 0), new Vector3(0, 0, -0.02f), new Vector3(0.06f, 2.1f, 0.02f), false, true, true);
        Board(set, "右框", new Vector3(0.45f, 0, 0), new Vector3(-0.06f, 0, -0.02f), new Vector3(0, 2.1f, 0.02f), false, true, true);
        Board(set, "上框", new Vector3(0, 2.1f, 0), new Vector3(-0.39f, -0.06f, -0.02f), new Vector3(0.39f, 0, 0.02f), true, false, true);
        return set;
    }

    static GameObject Leaf()
    {
        GameObject leaf = Group("门扇", 780, 2040, 40);
        Board(leaf, "板", Vector3.zero, new Vector3(-0.39f, 0, -0.02f), new Vector3(0.39f, 2.04f, 0.02f), true, true, true);
        return leaf;
    }

    static GameObject Group(string name, int w, int h, int d)
    {
        var go = new GameObject(name);
        var mgc = go.AddComponent<ModelGroupCtl>();
        mgc.realWidth = mgc.zoomWidth = w;
        mgc.realHigh = mgc.zoomHigh = h;
        mgc.realThick = mgc.zoomThick = d;
        mgc.isStretch_X = mgc.isStretch_Y = mgc.isStretch_Z = true;
        return go;
    }

    static ModelAttrModifier Board(GameObject parent, string name, Vector3 pivot, Vector3 min, Vector3 max, bool sx, bool sy, bool sz)
    {
        var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = pivot;
        var mesh = new Mesh();
        mesh.vertices = new[] { min, new Vector3(max.x, min.y, min.z), new Vector3(max.x, max.y, min.z), max };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        go.GetComponent<MeshFilter>().sharedMesh = mesh;
        var mam = go.AddComponent<ModelAttrModifier>();
        Vector3 size = (max - min) * 1000;
        mam.realWidth = mam.zoomWidth = Mathf.RoundToInt(size.x);
        mam.realHigh = mam.zoomHigh = Mathf.RoundToInt(size.y);
        mam.realThick = mam.zoomThick = Mathf.RoundToInt(size.z);
        mam.isStretch_X = sx; mam.isStretch_Y = sy; mam.isStretch_Z = sz;
        return mam;
    }
}
