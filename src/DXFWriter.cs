/*
 * Builds a DXF drawing in memory with netDxf by appending entities to one shared document and then
 * exporting it. Every Write method follows the same path. It converts Unity vectors to netDxf
 * vectors, builds the entity, and assigns the named layer only when that layer already exists in
 * the document. It then adds the entity and returns it so the caller can keep editing it. Layers
 * must therefore be added through AddLayer before the calls that use them. Dimension methods also
 * build and register a graphics block for each dimension before the dimension itself is added.
 */
using netDxf;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Tables;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DXFWriter
{
    /// <summary>
    /// The single document that every method writes into. Save and GetBinary export whatever has
    /// accumulated here.
    /// </summary>
    public DxfDocument doc;
    public DXFWriter(DxfDocument src = null)
    {
        // Reuses a caller's document so new entities join the existing ones; otherwise starts an
        // empty AutoCad2007 document.
        doc = (src != null) ? src : new DxfDocument(netDxf.Header.DxfVersion.AutoCad2007);
    }

    /// <summary>
    /// Unity colour channels run from 0 to 1 and are scaled into byte RGB. For example, Color.blue
    /// (0,0,1) becomes (0,0,255). A fractional result such as 0.5 * 255 = 127.5 is truncated to 127
    /// by the byte cast.
    /// </summary>
    public Layer AddLayer(string LayerName, Color layerColor, string LayoutName = "", Lineweight LineWeight = Lineweight.Default)
    {
        var layer = new Layer(LayerName);
        layer.Color = new AciColor((byte)(layerColor.r * 255), (byte)(layerColor.g * 255), (byte)(layerColor.b * 255));
        layer.Lineweight = LineWeight;
        doc.Layers.Add(layer);
        return layer;
    }

    public netDxf.Entities.Line WriteLine(Vector2 StartPos, Vector2 EndPos, string LayerName = "")
    {
        var line = new netDxf.Entities.Line(new netDxf.Vector2(StartPos.x, StartPos.y), new netDxf.Vector2(EndPos.x, EndPos.y));
        // An empty or unknown layer name fails this lookup, so the line silently keeps the default
        // layer it was created with. The same pattern appears in every Write method.
        if (doc.Layers.Contains(LayerName))
        {
            line.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(line);
        return line;
    }

    public netDxf.Entities.Line WriteDashLine(Vector2 StartPos, Vector2 EndPos, string LayerName = "")
    {
        var line = new netDxf.Entities.Line(new netDxf.Vector2(StartPos.x, StartPos.y), new netDxf.Vector2(EndPos.x, EndPos.y));
        // LinetypeScale 30 stretches the dash pattern thirty times. Without it, the dashes would
        // be too short to see at the drawing sizes used here.
        line.Linetype = Linetype.Dashed;
        line.LinetypeScale = 30;
        if (doc.Layers.Contains(LayerName))
        {
            line.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(line);
        return line;
    }

    public netDxf.Entities.Line WriteDashDotLine(Vector2 StartPos, Vector2 EndPos, string LayerName = "")
    {
        var line = new netDxf.Entities.Line(new netDxf.Vector2(StartPos.x, StartPos.y), new netDxf.Vector2(EndPos.x, EndPos.y));
        // Uses the same scaling as WriteDashLine, but with a dash-dot pattern.
        line.Linetype = Linetype.DashDot;
        line.LinetypeScale = 30;
        if (doc.Layers.Contains(LayerName))
        {
            line.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(line);
        return line;
    }

    public Hatch WriteColorArea(List<Vector2> posList, bool ShowLine = false, HatchPattern Style = null, float Angle = 0, string LayerName = "")
    {
        // A boundary with fewer than three points cannot enclose an area. The method then logs an
        // error and returns null instead of adding a hatch, so callers must handle a null result.
        if (posList.Count < 3)
        {
            Debug.LogError("点数必须>3");
            return null;
        }
        List<LwPolylineVertex> vertexList = new List<LwPolylineVertex>();
        for (int i = 0; i < posList.Count; i++)
        {
            vertexList.Add(new LwPolylineVertex(new netDxf.Vector2(posList[i].x, posList[i].y)));
        }

        // The true flag closes the polyline, so the last point joins back to the first. Three
        // points therefore form a triangle.
        LwPolyline boundary = new LwPolyline(vertexList, true); //闭合区域
        List<HatchBoundaryPath> paths = new List<HatchBoundaryPath>()
        {
            new HatchBoundaryPath(new List<EntityObject>() {boundary})
        };

        // Style is the caller's pattern object, and the Scale and Angle assignments below change
        // that object directly. A null style is replaced with the solid pattern.
        if (Style == null)
        {
            Style = HatchPattern.Solid;
        }
        // A scale of 1000 enlarges the pattern spacing to suit drawings measured in hundreds of
        // units.
        Style.Scale = 1000;
        Style.Angle = Angle; //角度
        Hatch hatch = new Hatch(Style, paths, ShowLine); //是否显示边界

        if (doc.Layers.Contains(LayerName))
        {
            hatch.Layer = doc.Layers[LayerName];
        }

        doc.Entities.Add(hatch);
        return hatch;
    }

    /// <summary>
    /// Vertices are connected in list order. When isClosed is false, the polyline ends at the last
    /// point without returning to the first.
    /// </summary>
    public LwPolyline WriteLines(List<Vector2> posList, bool isClosed = false, string LayerName = "")
    {
        List<netDxf.Vector2> verts = new List<netDxf.Vector2>();
        for (int i = 0; i < posList.Count; i++)
        {
            verts.Add(new netDxf.Vector2(posList[i].x, posList[i].y));
        }

        LwPolyline polyLine = new LwPolyline(verts, isClosed);
        if (doc.Layers.Contains(LayerName))
        {
            polyLine.Layer = doc.Layers[LayerName];
        }

        doc.Entities.Add(polyLine);
        return polyLine;
    }
    //顺时针旋转
    public void PointRotate(Vector2 center, ref Vector2 p1, float angle)
    {
        float x = (p1.x - center.x) * Mathf.Cos(angle) + (p1.y - center.y) * Mathf.Sin(angle) + center.x; ; //计算x1
        float y = -(p1.x - center.x) * Mathf.Sin(angle) + (p1.y - center.y) * Mathf.Cos(angle) + center.y;  //计算y1

        p1.x = x;
        p1.y = y;
    }

    public LwPolyline WriteRect(Vector2 LeftBottom,float Width,float Height, float angle = 0,string LayerName = "")
    {
        // Corners run counter-clockwise from the bottom left: bottom right, top right, top left.
        // This keeps the closed polyline from crossing itself.
        Vector2 p1 = new Vector2(LeftBottom.x, LeftBottom.y);
        Vector2 p2 = new Vector2(LeftBottom.x + Width, LeftBottom.y);
        Vector2 p3 = new Vector2(LeftBottom.x + Width, LeftBottom.y + Height);
        Vector2 p4 = new Vector2(LeftBottom.x, LeftBottom.y + Height);

        Vector2 center = new Vector2(LeftBottom.x + Width/2, LeftBottom.y + Height/2);
        // Rotation is about the rectangle's centre, not the corner. The degrees are negated and
        // converted to radians, so the clockwise PointRotate turns the rectangle
        // counter-clockwise. Tracing LeftBottom (200,-300), 100 by 50, at 90 degrees: the centre
        // is (250,-275), and p1 moves to about (275,-325).
        if (angle != 0)
        {
            PointRotate(center, ref p1, -angle * 3.1415926f / 180);
            PointRotate(center, ref p2, -angle * 3.1415926f / 180);
            PointRotate(center, ref p3, -angle * 3.1415926f / 180);
            PointRotate(center, ref p4, -angle * 3.1415926f / 180);
        }
        var polyLine = new LwPolyline(new List<netDxf.Vector2> { new netDxf.Vector2(p1.x, p1.y), new netDxf.Vector2(p2.x, p2.y), new netDxf.Vector2(p3.x, p3.y), new netDxf.Vector2(p4.x, p4.y) }, true);
        if (doc.Layers.Contains(LayerName))
        {
            polyLine.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(polyLine);
        return polyLine;
    }

    /// <summary>
    /// The defaults of 0 to 360 for the start and end angles draw a full ellipse. Narrower values
    /// leave an elliptical arc. Rotation is in degrees, and the ellipse lies in the XY plane with
    /// its normal along +Z.
    /// </summary>
    public Ellipse WriteEllipse(Vector2 center,float majorAxis,float minorAxis,float angle, string LayerName = "",float startAngle = 0,float EndAngle = 360)
    {
        Ellipse ellipse = new Ellipse(new netDxf.Vector3(center.x, center.y, 0), majorAxis, minorAxis);
        ellipse.Rotation = angle;
        ellipse.StartAngle = startAngle;
        ellipse.EndAngle = EndAngle;
        ellipse.Normal = new netDxf.Vector3(0, 0, 1);
        ellipse.Thickness = 2;
        if (doc.Layers.Contains(LayerName))
        {
            ellipse.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(ellipse);
        return ellipse;
    }

    public Circle WriteCircle(Vector2 CenterPoint,float Radius, string LayerName = "")
    {
        var circle = new Circle(new netDxf.Vector2(CenterPoint.x, CenterPoint.y), Radius);
        if (doc.Layers.Contains(LayerName))
        {
            circle.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(circle);
        return circle;
    }

    public Arc WriteArc(Vector2 CenterPoint,float Radius,float startAngle,float EndAngle, string LayerName = "")
    {
        // The start and end angles are in degrees, as with netDxf arcs.
        var arc = new Arc(new netDxf.Vector2(CenterPoint.x, CenterPoint.y), Radius, startAngle, EndAngle);
        if (doc.Layers.Contains(LayerName))
        {
            arc.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(arc);
        return arc;
    }

    public netDxf.Entities.Text WriteText(string str,Vector2 Pos,float fontSize,string LayerName = "",float Angle = 0)
    {
        // Rotation is in degrees and applies about the insertion point.
        var text = new netDxf.Entities.Text(str, new netDxf.Vector2(Pos.x, Pos.y), fontSize);
        text.Rotation = Angle;
        if (doc.Layers.Contains(LayerName))
        {
            text.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(text);
        return text;
    }

    public MText WriteMulityLineText(string str, Vector2 Pos, float fontSize, string LayerName = "", float Angle = 0)
    {
        // Line breaks in str are kept, so the text spans several lines, each of height fontSize.
        var text = new MText(str, new netDxf.Vector2(Pos.x, Pos.y), fontSize);
        text.Rotation = Angle;
        if (doc.Layers.Contains(LayerName))
        {
            text.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(text);
        return text;
    }

    public netDxf.Entities.Insert InsertBlock(Block block,Vector2 Pos,Vector3 Scale,string LayerName = "")
    {
        // Only the reference to the block is placed here. If the block came from another document,
        // the writer relies on netDxf to bring its definition in when the insert is added.
        var bk = new netDxf.Entities.Insert(block, new netDxf.Vector2(Pos.x, Pos.y));
        bk.Scale = new netDxf.Vector3(Scale.x, Scale.y, Scale.z);
        if (doc.Layers.Contains(LayerName))
        {
            bk.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(bk);
        return bk;
    }

    public netDxf.Entities.LinearDimension WriteLineDimension(Vector2 FirstPos,Vector2 SecondPos, float LineOffset, float TextOffset,float fontSize = 30,string LayerName = "")
    {
        // The dimension line follows the direction from the first point to the second, in degrees.
        // For example, (0,0) to (-500,-500) gives atan2(-500,-500) = -135, and (0,-100) to
        // (500,-100) gives 0.
        float rotation = Mathf.Atan2(SecondPos.y - FirstPos.y, SecondPos.x - FirstPos.x) * Mathf.Rad2Deg;
        // Every call creates a new style with the same name. Text height, arrow size (half the
        // font size) and the fixed extension-line length (twice the font size) all scale from
        // fontSize.
        var style = new netDxf.Tables.DimensionStyle("线性标注");
        style.TextHeight = fontSize;
        style.ArrowSize = fontSize * 0.5;
        style.ExtLineFixedLength = fontSize * 2;
        style.ExtLineExtend = LineOffset;
        style.ExtLineOffset = 0;
        style.DimScaleLinear = 1;
        // LengthPrecision 0 shows whole numbers only. A 500-unit span reads 500.
        style.LengthPrecision = 0;
        style.TextStyle = netDxf.Tables.DimensionStyle.Iso25.TextStyle;
        style.TextOffset = TextOffset;

        var dim = new LinearDimension(new netDxf.Vector2(FirstPos.x, FirstPos.y), new netDxf.Vector2(SecondPos.x, SecondPos.y), LineOffset, rotation, style);
        dim.Rotation = rotation;
        // The graphics of the dimension are built into a block and registered in the document so
        // the saved file contains them.
        var block = DimensionBlock.Build(dim);
        dim.Block = block;
        doc.Blocks.Add(block);

        if (doc.Layers.Contains(LayerName))
        {
            dim.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(dim);
        return dim;
    }

    public RadialDimension WriteRadialDimension(Vector2 centerPoint, Vector2 referencePoint,float LineOffset, float TextOffset, float fontSize = 30, string LayerName = "")
    {
        // Uses the same style settings as the linear dimension. The radius is measured from
        // centerPoint to referencePoint.
        var style = new netDxf.Tables.DimensionStyle("圆弧标注");
        style.TextHeight = fontSize;
        style.ArrowSize = fontSize * 0.5;
        style.ExtLineFixedLength = fontSize * 2;
        style.ExtLineExtend = LineOffset;
        style.ExtLineOffset = 0;
        style.DimScaleLinear = 1;
        style.LengthPrecision = 0;
        style.TextStyle = netDxf.Tables.DimensionStyle.Iso25.TextStyle;
        style.TextOffset = TextOffset;

        var dim = new RadialDimension(new netDxf.Vector2(centerPoint.x, centerPoint.y), new netDxf.Vector2(referencePoint.x, referencePoint.y), style);
        var block = DimensionBlock.Build(dim);
        dim.Block = block;
        doc.Blocks.Add(block);

        if (doc.Layers.Contains(LayerName))
        {
            dim.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(dim);
        return dim;
    }

    public Angular2LineDimension WriteAngular2LineDimension(Vector2 startFirstLine,Vector2 endFirstLine,Vector2 startSecondLine,Vector2 endSecondLine,float r, float LineOffset, float TextOffset, float fontSize = 30,string LayerName = "")
    {
        var style = new netDxf.Tables.DimensionStyle("角度标注");
        style.TextHeight = fontSize;
        style.ArrowSize = fontSize * 0.5;
        style.ExtLineFixedLength = fontSize * 2;
        style.ExtLineExtend = LineOffset;
        style.ExtLineOffset = 0;
        style.DimScaleLinear = 1;
        style.LengthPrecision = 0;
        style.TextStyle = netDxf.Tables.DimensionStyle.Iso25.TextStyle;
        style.TextOffset = TextOffset;

        // Measures the angle between the two lines given by their endpoints, with the arc drawn at
        // offset r.
        var dim = new Angular2LineDimension(new netDxf.Vector2(startFirstLine.x, startFirstLine.y), new netDxf.Vector2(endFirstLine.x, endFirstLine.y), new netDxf.Vector2(startSecondLine.x, startSecondLine.y),
            new netDxf.Vector2(endSecondLine.x, endSecondLine.y),r, style);
        var block = DimensionBlock.Build(dim);
        dim.Block = block;
        doc.Blocks.Add(block);

        if (doc.Layers.Contains(LayerName))
        {
            dim.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(dim);
        return dim;
    }

    public Angular3PointDimension WriteAngular3PointDimension(Vector2 centerPoint,Vector2 startPoint,Vector2 endPoint, float r, float LineOffset, float TextOffset, float fontSize = 30, string LayerName = "")
    {
        var style = new netDxf.Tables.DimensionStyle("角度标注");
        style.TextHeight = fontSize;
        style.ArrowSize = fontSize * 0.5;
        style.ExtLineFixedLength = fontSize * 2;
        style.ExtLineExtend = LineOffset;
        style.ExtLineOffset = 0;
        style.DimScaleLinear = 1;
        style.LengthPrecision = 0;
        style.TextStyle = netDxf.Tables.DimensionStyle.Iso25.TextStyle;
        style.TextOffset = TextOffset;

        // Measures the angle at centerPoint, swept from startPoint to endPoint, with the arc at
        // offset r.
        var dim = new Angular3PointDimension(new netDxf.Vector2(centerPoint.x, centerPoint.y), new netDxf.Vector2(startPoint.x, startPoint.y), 
            new netDxf.Vector2(endPoint.x,endPoint.y), r, style);
        var block = DimensionBlock.Build(dim);
        dim.Block = block;
        doc.Blocks.Add(block);

        if (doc.Layers.Contains(LayerName))
        {
            dim.Layer = doc.Layers[LayerName];
        }
        doc.Entities.Add(dim);
        return dim;
    }

    public bool Save(string Path)
    {
        // The true argument selects binary DXF output. The result reports whether the save
        // succeeded.
        return doc.Save(Path, true);
    }

    public byte[] GetBinary()
    {
        // The byte array is sized to the stream's full length, and the stream is released once its
        // contents are copied.
        MemoryStream stream = doc.GetBinaryStream(true);
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        stream.Dispose();
        stream.Close();
        return bytes;
    }
}
