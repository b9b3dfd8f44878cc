using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Data.House.Client;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The wall's panel of the house editor (its layout gives it the scroll view above its content).
public class HouseWallPanelTests
{
    // A wall of a room drawn in a new house's plan, clicked there, shows its panel; a thickness typed
    // on the panel changes that wall alone, and one that is not a number changes nothing.
    [Fact]
    public void AThicknessTypedInTheWallsPanelChangesThatWall()
    {
        MainStage.Start();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = HouseDesignTests.OpenEditor(out HouseEditorControlMng editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            HouseDesignTests.DrawRoom(view, editor);

            // The front wall, on y = 0, clicked in the plan.
            HouseDesignTests.ClickPlan(editor, new Vector2(2000, 0));
            ObjInfoHouseWallView panel = view.GetComponentsInChildren<ObjInfoHouseWallView>().Single();
            var up = (InputField)typeof(ObjInfoHouseWallView).GetField("input_wall_hd_up", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            Assert.Equal("100", up.text);

            up.text = "150";
            up.onEndEdit.Invoke(up.text);
            Assert.Equal(new[] { 200, 200, 200, 300 }, Thicknesses(editor));
            up.text = "abc";
            up.onEndEdit.Invoke(up.text);
            Assert.Equal(new[] { 200, 200, 200, 300 }, Thicknesses(editor));
            Assert.Empty(errors);
        }
        finally { Time.captureDeltaTime = 0; }
    }

    // The front wall clicked in the plan, its panel's arc button makes it an arc in the house that
    // the editor saves; the other walls stay straight.
    [Fact]
    public void AWallTurnedIntoAnArcOnItsPanelIsSavedAsAnArc()
    {
        MainStage.Start();
        HouseDesignTests.CloseEditor();
        EditorView view = HouseDesignTests.OpenEditor(out HouseEditorControlMng editor);
        List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
        HouseDesignTests.DrawRoom(view, editor);
        HouseDesignTests.ClickPlan(editor, new Vector2(2000, 0));
        ObjInfoHouseWallView panel = view.GetComponentsInChildren<ObjInfoHouseWallView>().Single();
        MainStage.Click(panel.transform.Find("line_type_group/arc/btn").GetComponent<Button>());

        Assert.Equal(new[] { 1, 1, 1, 2 }, editor.GetSceneData().house.lines.Select(l => l.line.type));
        Assert.Empty(errors);
        HouseDesignTests.CloseEditor();
    }

    // The walls' thicknesses in the order drawn: left, back, right, front.
    static int[] Thicknesses(HouseEditorControlMng editor) => editor.mng.GetWalls().Select(w => (int)w.GetDataRef<CCenterLine>().thickness).ToArray();
}
