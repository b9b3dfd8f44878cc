using System.Collections.Generic;
using System.Linq;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static HouseDesignTests;

// The designed house to be furnished from the home page: a room drawn in the house editor, its 3D
// view opened from the view group, and the editor's catalogue panel listing the service's sofa.
public class HouseFurnishingTests
{
    // The catalogue roots that the 3D view's catalogue panel reads: models (1) with its finished
    // (347, holding the sofas 349 with the service's sofa), hard-decoration (210), appliance (447)
    // and ornament (448) branches, textures (60), schemes (83) with the custom cabinets (84), and
    // the user's own models (745).
    static void Catalogues(DesignService.Server service)
    {
        service.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1, null, new List<Catalogue> { new Catalogue(349, "Sofas", 347) }), new Catalogue(210, "Hard", 1), new Catalogue(447, "Appliances", 1), new Catalogue(448, "Ornaments", 1) }));
        service.Add("category", new Catalogue(60, "Textures"));
        service.Add("category", new Catalogue(83, "Schemes", 0, null, new List<Catalogue> { new Catalogue(84, "Cabinets", 83) }));
        service.Add("category", new Catalogue(745, "Mine"));
        service.PutFile("sofa.bundle", new byte[] { 1 });
        service.PutFile("sofa.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { id = 21L, name = "Sofa", cid = 349, update_time = 1, storage_path = "sofa.bundle", thumbnail = "sofa.png" });
    }

    [Fact]
    public void TheDrawnRoomsThreeDViewListsTheServicesSofaInItsCatalogue()
    {
        MainStage.Start(Catalogues);
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnQFXT.btnBig.onClick.Invoke();
            EditorView view = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
            var editor = (HouseEditorControlMng)view.GetEditorControl();
            RunUntil(() => editor.state == EditorState.free);
            DrawRoom(view, editor);
            // The errors and exceptions that the editor and its panels log from here on.
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            Send(view.transform.Find("uiright/view_group/tog_3d/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => editor.viewtype == EditorViewType.e_3d && editor.state == EditorState.free);

            // The catalogue panel opens on the finished tab's first leaf, which lists the sofa.
            ComponentItem sofa = null;
            RunUntil(() => (sofa = view.GetComponentsInChildren<ComponentItem>().SingleOrDefault(i => i.textName.text == "Sofa")) != null);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
