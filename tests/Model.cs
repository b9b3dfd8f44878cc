using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

// The catalogue's models as the service serves them: a component's file is a bundle, written here
// in the prefab layout form that the bundle stand-in loads (its objects, their components and
// members, each board's mesh given by its vertices and triangles).
internal sealed class Model
{
    readonly JObject m_Layout = new JObject();

    // A group of the given size in mm (ModelGroupCtl), stretching on every axis.
    internal Model(int width, int high, int thick, object members = null)
    {
        JObject group = Size(width, high, thick);
        Merge(group, members);
        m_Layout[""] = new JObject { ["ModelGroupCtl"] = group };
    }

    // A board (ModelAttrModifier) at a path under the group, its box mesh between min and max in
    // metres about its pivot, stretching on the axes given; its material is named for the finish
    // that its members give (materialName), else 亚光.
    internal Model Board(string path, Vector3 pivot, Vector3 min, Vector3 max, bool x, bool y, bool z, object members = null)
    {
        Vector3 size = (max - min) * 1000;
        JObject board = Size(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y), Mathf.RoundToInt(size.z));
        board["isStretch_X"] = x;
        board["isStretch_Y"] = y;
        board["isStretch_Z"] = z;
        Merge(board, members);
        var corners = new JArray();
        for (int i = 0; i < 8; i++)
            corners.Add(Vector(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
        m_Layout[path] = new JObject
        {
            ["Transform"] = new JObject { ["localPosition"] = Vector(pivot) },
            ["MeshFilter"] = new JObject { ["sharedMesh"] = new JObject { ["vertices"] = corners, ["triangles"] = new JArray(s_Box) } },
            ["MeshRenderer"] = new JObject { ["sharedMaterial"] = new JObject { ["name"] = (string)board["materialName"] ?? "亚光" } },
            ["ModelAttrModifier"] = board,
        };
        return this;
    }

    // A child group at a path under the group.
    internal Model Group(string path, Vector3 position, int width, int high, int thick, object members = null)
    {
        JObject group = Size(width, high, thick);
        Merge(group, members);
        m_Layout[path] = new JObject { ["Transform"] = new JObject { ["localPosition"] = Vector(position) }, ["ModelGroupCtl"] = group };
        return this;
    }

    // A cabinet's frame: its four 18 mm boards, the top and bottom between the sides, hanging from
    // their pivots on the frame's outer faces, and stretching front to back with the sides' 18 mm.
    internal static Model Cabinet(int width, int high, int thick)
    {
        float w = width / 2000f, h = high / 1000f, d = thick / 1000f, t = 0.018f;
        var inside = new { frontStretch_X = 18, backStretch_X = 18 };
        return new Model(width, high, thick, new { thickness_Left = 18, thickness_Right = 18, thickness_Up = 18, thickness_Down = 18 })
            .Board("左侧板", new Vector3(-w, 0, 0), Vector3.zero, new Vector3(t, h, d), false, true, true)
            .Board("右侧板", new Vector3(w, 0, 0), new Vector3(-t, 0, 0), new Vector3(0, h, d), false, true, true)
            .Board("顶板", new Vector3(0, h, 0), new Vector3(t - w, -t, 0), new Vector3(w - t, 0, d), true, false, true, inside)
            .Board("底板", Vector3.zero, new Vector3(t - w, 0, 0), new Vector3(w - t, t, d), true, false, true, inside);
    }

    // A shelf of one 18 mm board, which keeps its thickness.
    internal static Model Shelf(int width, int thick) => new Model(width, 18, thick, new { isStretch_Y = false })
        .Board("板", Vector3.zero, new Vector3(-width / 2000f, -0.009f, 0), new Vector3(width / 2000f, 0.009f, thick / 1000f), true, false, true);

    // A part of one board about its centre (a door, a drawer, a panel).
    internal static Model Panel(int width, int high, int thick, object members = null)
    {
        Vector3 max = new Vector3(width, high, thick) / 2000f;
        return new Model(width, high, thick, members).Board("板", Vector3.zero, -max, max, true, true, true);
    }

    // The model given to the service as the file of a component of the catalogue cid.
    // The made-to-measure design's room: a box of six 100 mm walls around a 1000 mm cube, each wall a
    // group named for its side.
    internal static Model Room()
    {
        var room = new Model(1200, 1200, 1200, new { thickness_Left = 100, thickness_Right = 100, thickness_Up = 100, thickness_Down = 100, thickness_Front = 100, thickness_Back = 100 });
        var sides = new (string name, Vector3 at, Vector3 half)[]
        {
            ("Left", new Vector3(-0.55f, 0.6f, 0.6f), new Vector3(0.05f, 0.6f, 0.6f)), ("Right", new Vector3(0.55f, 0.6f, 0.6f), new Vector3(0.05f, 0.6f, 0.6f)),
            ("Down", new Vector3(0, 0.05f, 0.6f), new Vector3(0.6f, 0.05f, 0.6f)), ("Up", new Vector3(0, 1.15f, 0.6f), new Vector3(0.6f, 0.05f, 0.6f)),
            ("Front", new Vector3(0, 0.6f, 0.05f), new Vector3(0.6f, 0.6f, 0.05f)), ("Behind", new Vector3(0, 0.6f, 1.15f), new Vector3(0.6f, 0.6f, 0.05f)),
        };
        foreach (var (name, at, half) in sides)
        {
            Vector3 size = half * 2000;
            room.Group(name, at, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y), Mathf.RoundToInt(size.z))
                .Board(name + "/墙", Vector3.zero, -half, half, true, true, true);
        }
        return room;
    }

    // A basic component's file is downloaded when the program loads.
    internal void Give(DesignService.Server service, long id, string name, long cid, string identity = null, bool basic = false)
    {
        service.PutFile("model" + id + ".bundle", Encoding.UTF8.GetBytes(m_Layout.ToString()));
        service.PutFile("model" + id + ".png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { id, name, cid, identity, basic, update_time = 1, storage_path = "model" + id + ".bundle", thumbnail = "model" + id + ".png" });
    }

    // A model picked from a view's catalogue list: the catalogue's tab, then its item clicked; the
    // component's model is downloaded and put in.
    internal static void Pick(ComponentListView list, string catalogue, string item)
    {
        MainStage.Click(list.GetComponentsInChildren<CatalogItem>().Single(c => c.name.StartsWith(catalogue)).GetComponent<Toggle>());
        PlayerLoop.RunFrames(1);
        list.GetComponentsInChildren<ComponentItem>().Single(i => i.textName.text == item).btnClik.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
        PlayerLoop.RunFrames(2);
    }

    // The twelve triangles of a box's six faces, on its corners numbered by x, y and z bits.
    static readonly int[] s_Box = { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };

    static JObject Size(int width, int high, int thick) => new JObject
    {
        ["realWidth"] = width, ["zoomWidth"] = width, ["realHigh"] = high, ["zoomHigh"] = high,
        ["realThick"] = thick, ["zoomThick"] = thick, ["isStretch_X"] = true, ["isStretch_Y"] = true, ["isStretch_Z"] = true,
    };

    static JObject Vector(Vector3 v) => new JObject { ["x"] = v.x, ["y"] = v.y, ["z"] = v.z };

    static void Merge(JObject into, object members)
    {
        if (members != null) into.Merge(JObject.FromObject(members));
    }
}
