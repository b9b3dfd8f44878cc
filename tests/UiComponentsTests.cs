using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CalculateButtonValue;

public class UiComponentsTests
{
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    // A vertical scroller 150 high over rows 50 high: three rows in view, a fourth scrolling in.
    static T Scroller<T>(GameObject parent) where T : UIMultiScroller
    {
        var scroll = Child<ScrollRect>(parent, "scroll");
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(100, 150);
        scroll.horizontal = false;
        scroll.content = Child<RectTransform>(scroll.gameObject, "content");
        var item = new GameObject("item", typeof(RectTransform));
        item.SetActive(false);
        ((RectTransform)item.transform).sizeDelta = new Vector2(100, 50);
        item.AddComponent<Button>();
        Child<Text>(item, "Text");
        var scroller = scroll.gameObject.AddComponent<T>();
        scroller.scrollRect = scroll;
        scroller.itemPrefab = item;
        return scroller;
    }

    static string[] Rows(UIMultiScroller scroller) =>
        scroller._itemList.OrderBy(i => i.Index).Select(i => i.transform.Find("Text").GetComponent<Text>().text).ToArray();

    [Fact]
    public void ProjectNameRowsFollowTheScrollAndTheTab()
    {
        var root = new GameObject("view", typeof(RectTransform));
        root.SetActive(false);
        var view = root.AddComponent<ProjectNameSelectView>();
        view.togAnKongJian = Child<Toggle>(root, "room");
        view.togAnGuiXing = Child<Toggle>(root, "cabinet");
        view.btnClose = Child<Button>(root, "close");
        view.btnCannel = Child<Button>(root, "cancel");
        view.uiScroller = Scroller<UIScroller>(root);
        root.SetActive(true);

        view.Open(_ => { });
        Assert.Equal(new[] { "入户", "客厅", "主卧", "次卧" }, Rows(view.uiScroller));
        Assert.Equal(500, view.uiScroller._content.rect.height);

        // At the bottom the first line in view is 7 (350 of 500 scrolled) and the rows stop at the
        // tenth name.
        view.uiScroller.scrollRect.verticalNormalizedPosition = 0;
        Assert.Equal(new[] { "阳台", "厨房", "浴室" }, Rows(view.uiScroller));
        Assert.Equal(new Vector2(0, -450), ((RectTransform)view.uiScroller._itemList.Single(i => i.Index == 9).transform).anchoredPosition);

        // The cabinet tab rebuilds the same scroller from the top.
        MainStage.Click(view.togAnGuiXing);
        Assert.Equal(new[] { "衣柜", "酒柜", "书柜", "衣帽间" }, Rows(view.uiScroller));
    }

    [Fact]
    public void DeletingARowMovesTheLaterDataUpAndAddingPutsItBack()
    {
        var root = new GameObject("view", typeof(RectTransform));
        var scroller = Scroller<UIMultiScroller>(root);
        scroller.maxPerLine = 2;
        var data = new List<string> { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };
        scroller.ACT_Add = (obj, num) => obj.transform.Find("Text").GetComponent<Text>().text = data[num];
        int deleted = -1;
        scroller.Act_Delete = (obj, num) => deleted = num;
        scroller.Init(data.Count);
        Assert.Equal("abcdefgh", string.Concat(Rows(scroller)));

        var b = scroller._itemList.Single(i => i.Index == 1);
        data.RemoveAt(1);
        scroller.DelItem(b);
        Assert.Equal(1, deleted);
        Assert.Equal("acdefghi", string.Concat(Rows(scroller)));
        Assert.Equal(250, scroller._content.rect.height);

        data.Insert(0, "b");
        scroller.AddItem(0);
        Assert.Equal("bacdefgh", string.Concat(Rows(scroller)));
        Assert.Equal(new Vector2(100, -50), ((RectTransform)scroller._itemList.Single(i => i.Index == 3).transform).anchoredPosition);
    }

    [Fact]
    public void TagRowRebuildDestroysTheTogglesItMadeBefore()
    {
        var root = new GameObject("row", typeof(RectTransform));
        root.SetActive(false);
        var row = root.AddComponent<TagGroupItem>();
        row.tagGroupName = Child<Text>(root, "title");
        row.selectItem = Child<TagSelectItem>(root, "tag");
        row.selectItem.tagName = Child<Text>(row.selectItem.gameObject, "name");
        row.selectItem.togSelect = row.selectItem.gameObject.AddComponent<Toggle>();
        root.SetActive(true);
        var group = new BelraDor.ComTagGroup { group_title = "style" };
        group.tag.Add(new BelraDor.ComTag { title = "modern" });
        group.tag.Add(new BelraDor.ComTag { title = "classic" });

        row.Init(group, null, new List<string> { "classic" });
        var first = row.tagSelects.ToArray();
        row.Init(group, null, new List<string>());
        PlayerLoop.RunFrame();

        Assert.All(first, t => Assert.True(t == null));
        Assert.Equal(new[] { "modern", "classic" }, row.tagSelects.Select(t => t.tagName.text));
        Assert.Equal(2, root.GetComponentsInChildren<TagSelectItem>().Length);
    }

    // The keypad calculator goes on from a result: after "=", a second operator in a row is
    // ignored, as after a number, a negative result keeps its sign, and one shown in exponent form
    // goes on as that number; an operator after an infinite result is ignored, as on an empty
    // calculator, and submit on a cleared calculator hands on 0; a point after a decimal number
    // whose operator was deleted is ignored, as in that number before; and where the decimal
    // separator is a comma, 1.5+1 is 2.5 and goes on as 2.5; a point after the result of a
    // calculation that went on from one starts a new number.
    [Fact]
    public void CalculatorGoesOnFromTheResult()
    {
        if (UIMgr.Instance == null) new GameObject("ui").AddComponent<UIMgr>();
        var root = new GameObject("view", typeof(RectTransform));
        var view = root.AddComponent<CalculatorView>();
        view.baseImage = Child<Image>(root, "mask");
        view.inputText = Child<Text>(root, "input");
        view.resultText = Child<Text>(root, "result");
        double submitted = -1;
        view.Init(v => submitted = v);
        void Keys(params CalculateButtonValue[] keys) { foreach (var key in keys) view.MakeSureOperation(key); }

        Keys(num_2, add, num_3, result, add, mul, num_4, result);
        Assert.Equal("=9", view.resultText.text);
        Keys(sub, num_1, num_2, result, add, num_4, result);
        Assert.Equal("=1", view.resultText.text);
        Keys(num_1, div, num_2, num_0, num_0, num_0, num_0, result);
        Assert.Equal("=" + 5E-05, view.resultText.text);
        Keys(mul, num_4, result);
        Assert.Equal("=0.0002", view.resultText.text);
        Keys(num_1, div, num_0, result, add, num_2, result);
        Assert.Equal("=2", view.resultText.text);
        Keys(num_5, result, clear, sumit);
        Assert.Equal(0, submitted);
        Keys(num_1, point, num_5, add, backspace, point, num_5, result);
        Assert.Equal("=1.55", view.resultText.text);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Keys(clear, num_1, point, num_5, add, num_1, result, mul, num_2, sumit); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(5, submitted);
        Keys(num_1, add, num_2, result, add, num_3, result, point, num_5, result);
        Assert.Equal("=0.5", view.resultText.text);
    }

    // Picking another view reports that view alone, not the one the pick turned off.
    [Fact]
    public void ViewGroupReportsOnlyTheViewPicked()
    {
        var root = new GameObject("views", typeof(RectTransform));
        root.SetActive(false);
        var group = root.AddComponent<UIHouseSceneViewGroup>();
        var toggles = root.AddComponent<ToggleGroup>();
        var items = new List<UIHouseSceneViewGroupItem>();
        void Set(object o, string name, object value) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        foreach (var type in new[] { HouseSceneViewGroupType.e_2d, HouseSceneViewGroupType.e_3d })
        {
            var item = Child<UIHouseSceneViewGroupItem>(root, type.ToString());
            var tog = item.gameObject.AddComponent<Toggle>();
            tog.group = toggles;
            Set(item, "type", type);
            Set(item, "tog", tog);
            items.Add(item);
        }
        Set(group, "items", items);
        root.SetActive(true);
        PlayerLoop.RunFrame();
        var picks = new List<HouseSceneViewGroupType>();
        group.OnClick = picks.Add;

        MainStage.Click(items[1]);
        Assert.Equal(new[] { HouseSceneViewGroupType.e_3d }, picks);
    }
}
