/*
 * Builds a material row in code and drives it with pointer clicks. It checks that Init wires the
 * delete button and the select toggle to the callbacks it is given, and that the toggle state
 * shows or hides the delete button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static void Click(Component target) =>
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

    [Fact]
    public void MaterialRowDeletesAndSelectsThroughTheListenersItAdds()
    {
        var row = new GameObject("row", typeof(RectTransform));
        row.SetActive(false);
        var item = row.AddComponent<MaterialBlendentItem>();
        item.textName = Child<Text>(row, "name");
        item.togSelect = Child<Toggle>(row, "select");
        item.btnDelete = Child<Button>(row, "delete");
        row.SetActive(true);
        string deleted = null;
        (bool, string) selected = default;
        // The toggle callback receives the new state and the name, and the delete callback
        // receives the name only.
        item.Init("oak", true, (on, value) => selected = (on, value), value => deleted = value);

        Click(item.btnDelete);
        Assert.Equal("oak", deleted);

        // Selecting the row hides its delete button; deselecting shows it again.
        Click(item.togSelect);
        Assert.Equal((true, "oak"), selected);
        Assert.False(item.btnDelete.gameObject.activeSelf);
        Click(item.togSelect);
        Assert.Equal((false, "oak"), selected);
        Assert.True(item.btnDelete.gameObject.activeSelf);
    }
}
