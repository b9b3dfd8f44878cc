/*
 * Unity behaviour that exercises DXF reading and writing from two IMGUI buttons. The first button
 * checks the DXF version of a fixed test file, loads it with netDxf and passes the document to the
 * assigned GoView. The second builds a sample drawing through DXFWriter, borrows a block from the
 * same test file, and saves the result. Nothing happens at startup, because Start is empty; all
 * work waits for a button press.
 */
using UnityEngine;
using netDxf;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using System.Collections.Generic;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;


public class DXFDemo : MonoBehaviour
{
    /// <summary>
    /// Receives the loaded document. It must be assigned before the read button is pressed, because
    /// LoadDXF calls it with no null check.
    /// </summary>
    public GoView GoView;

    // Start is called before the first frame update
    void Start()
    {
    }
    
    /// <summary>
    /// Reads only the version header first, so an unsupported file is rejected with a logged error
    /// before any full load. The range check is inclusive at both ends, so AutoCad2007 and
    /// AutoCad2018 files both pass.
    /// </summary>
    void LoadDXF(string file)
    {
        DxfVersion version = DxfDocument.CheckDxfFileVersion(file);
        Debug.Log("dxfversion is  :" + version.ToString());
        if (version < DxfVersion.AutoCad2007 || version > DxfVersion.AutoCad2018)
        {
            Debug.LogError(version.ToString() + " is Not Support DXFVersion,Please Convert it to AutoCad2007 ~ AutoCad2018");
            return;
        }
        var doc = DxfDocument.Load(file);
        GoView.SetDocment(doc);
    }

    public void OnGUI()
    {
        // OnGUI can run several times per frame, but GUI.Button reports true only for the event of
        // the click itself, so each press runs its block once.
        if (GUI.Button(new Rect(10, 75, 75, 20), "读取文件"))
        {
            LoadDXF(Application.dataPath + "/DXFParse/Test.dxf");
        }
        if (GUI.Button(new Rect(100, 75, 75, 20), "写文件"))
        {
            // Passing null makes the writer create a fresh AutoCad2007 document instead of
            // extending an existing one.
            var writer = new DXFWriter(null);
            // Layers are added before the entities that name them, because the writer assigns a
            // layer only when it already exists. The second text below passes an empty name and so
            // keeps its default layer.
            writer.AddLayer("TestLayer1", Color.blue);
            writer.WriteLine(new Vector2(0, 0), new Vector2(0, 600), "TestLayer1");
            writer.WriteLine(new Vector2(500, 0), new Vector2(500, 600), "TestLayer1");

            writer.AddLayer("Text", Color.red);
            writer.WriteText("千亿红", new Vector2(250, 250), 30, "Text", 45);
            writer.WriteText("千亿白", new Vector2(50, 50), 30, "", 0);
            var points = new List<Vector2>
            {
                new Vector2(100, 100),
                new Vector2(200, 200),
                new Vector2(200, 300),
                new Vector2(300, 600)
            };
            writer.WriteLines(points, false,"TestLayer1");
            writer.WriteCircle(new Vector2(250, 250), 50, "TestLayer1");

            var src = DxfDocument.Load(Application.dataPath + "/DXFParse/Test.dxf");
            // The block is inserted only when the source file defines it, scaled to 0.2 on each
            // axis and placed on the Text layer.
            if(src.Blocks.Contains("950"))
            {
                writer.InsertBlock(src.Blocks["950"],new Vector2(600,0),new Vector3(0.2f, 0.2f, 0.2f), "Text");
            }
            // No layer name is given, so the rectangle, and the ellipse after it, stay on their
            // default layer.
            writer.WriteRect(new Vector2(200, -300), 100, 50);


            writer.WriteEllipse(new Vector2(0, 0), 200, 100, 30);
            writer.WriteArc(new Vector2(0, 0), 300, 45, 270, "TestLayer1");
            writer.WriteLineDimension(new Vector2(0, -100), new Vector2(500, -100), 25, 20,30);
            writer.WriteLineDimension(new Vector2(0, 0), new Vector2(-500, -500), 30, 120, 20, "TestLayer1");

            points = new List<Vector2> { new Vector2(-100, -100), new Vector2(-200, -200), new Vector2(-200, -300) };
            // A null style falls back to a solid fill. The calls that follow draw triangles spaced
            // 200 units apart in x, and each one varies the pattern, the angle or the boundary
            // flag.
            writer.WriteColorArea(points, false, null, 0, "TestLayer1");

            points = new List<Vector2> { new Vector2(100, -100), new Vector2(0, -200), new Vector2(0, -300) };
            writer.WriteColorArea(points,true, HatchPattern.Line, 0, "TestLayer1");

            points = new List<Vector2> { new Vector2(300, -100), new Vector2(200, -200), new Vector2(200, -300) };
            writer.WriteColorArea(points, true, HatchPattern.Line,90, "TestLayer1");

            points = new List<Vector2> { new Vector2(500, -100), new Vector2(400, -200), new Vector2(400, -300) };
            writer.WriteColorArea(points, true, HatchPattern.Line, 45, "TestLayer1");

            points = new List<Vector2> { new Vector2(700, -100), new Vector2(600, -200), new Vector2(600, -300) };
            writer.WriteColorArea(points, false, HatchPattern.Line, -45, "TestLayer1");
            
            points = new List<Vector2> { new Vector2(900, -100), new Vector2(800, -200), new Vector2(800, -300) };
            writer.WriteColorArea(points, false, HatchPattern.Net, 0, "TestLayer1");

            points = new List<Vector2> { new Vector2(1100, -100), new Vector2(1000, -200), new Vector2(1000, -300) };
            writer.WriteColorArea(points, false, HatchPattern.Net, 45, "TestLayer1");

            // The returned bytes are discarded here. Entities written after this call still go
            // into the same document, so they appear in the saved file.
            writer.GetBinary();

            writer.WriteMulityLineText("这是一个\n一个多行文本", new Vector2(250, 50), 30, "Text", 45);

            writer.WriteDashLine(new Vector2(0,0), new Vector2(500, 0));

            // Application.dataPath is the Assets folder in the editor, so the file is saved one
            // level above it.
            writer.Save(Application.dataPath + "/../A1.dxf");
            Debug.Log("写入文件："+Application.dataPath + "/../A1.dxf");
        }
    }
}
