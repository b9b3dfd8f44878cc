/*
 * Turns cabinet drawing data into a DXF layout built with DXFWriter. Each sheet is a frame block
 * taken from a template DXF, plus title and order text. Inside the frame go the view's rectangles,
 * filled areas, template blocks, text labels and dimension lines. FullFCLConvertDXF is the entry
 * point: it calls Init to load the template and the layer colours, registers the layers on a new
 * writer, then lays the sheets out in rows, one sheet after another along X. DrawAllTopPage and
 * the page-level DrawPage draw the frames and pick the scales, and the view-level DrawPage draws
 * the geometry. The static DXFTemplate and EvvoDexLayerData are shared by all methods and must be
 * filled by Init before any frame is drawn; several methods also read DrawCADView.instance.
 */
using System;
using System.Collections.Generic;
using EvvoDex;
using netDxf;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using netDxf.Blocks;
using netDxf.Collections;
using netDxf.Entities;
using UnityEngine;

public class DataConvertDXF
{
    /// <summary>
    /// Read by Init: when true, Init returns at once and loads neither the template nor the layer
    /// table.
    /// </summary>
    public static bool isInit = false;
    /// <summary>
    /// Maps each layer enum value to the colour it gets in the output. The enum's ToString() is
    /// used as the DXF layer name everywhere in this class.
    /// </summary>
    public static Dictionary<EvvoDexLayer, Color> EvvoDexLayerData = new Dictionary<EvvoDexLayer, Color>();

    /// <summary>
    /// Clears the table before adding, because Dictionary.Add throws on a duplicate key. Without
    /// the clear, a second call would fail on the first entry.
    /// </summary>
    public static void InitLayer()
    {
        EvvoDexLayerData.Clear();
        EvvoDexLayerData.Add(EvvoDexLayer.图框, Color.white);
        EvvoDexLayerData.Add(EvvoDexLayer.标题, Color.white);
        EvvoDexLayerData.Add(EvvoDexLayer.墙体, Color.white);
        EvvoDexLayerData.Add(EvvoDexLayer.柜体, Color.white);
        EvvoDexLayerData.Add(EvvoDexLayer.门板, Color.green);
        EvvoDexLayerData.Add(EvvoDexLayer.拉手, Color.green);
        EvvoDexLayerData.Add(EvvoDexLayer.填充墙体, Color.white);
        EvvoDexLayerData.Add(EvvoDexLayer.遮挡填充, Color.black);
        EvvoDexLayerData.Add(EvvoDexLayer.尺寸标注, Color.yellow);
        EvvoDexLayerData.Add(EvvoDexLayer.文字标注, Color.yellow);
        EvvoDexLayerData.Add(EvvoDexLayer.装饰, Color.grey);
        EvvoDexLayerData.Add(EvvoDexLayer.灯, Color.yellow);
    }

    /// <summary>
    /// Template document loaded by Init. Blocks named "0" to "5" are looked up by name when frames,
    /// doors, glass doors, corners, right-angle corners and arcs are drawn. It is null until Init
    /// has run, so DrawBorder and DrawPage need Init first.
    /// </summary>
    private static DxfDocument DXFTemplate;

    /// <summary>
    /// Loads the template from SystemConfig/DXFTemplate.dxf through
    /// CommFun.CommFuns.GetFileLoadOutPath, then rebuilds the layer colour table.
    /// </summary>
    public static void Init()
    {
        if (isInit) return;
        DXFTemplate = DxfDocument.Load(CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"));
        InitLayer();
    }

    /// <summary>
    /// Registers every entry of EvvoDexLayerData on the writer, so the entities written later can
    /// name these layers. Call it after Init (or InitLayer()) has filled the table, otherwise no
    /// layers are added.
    /// </summary>
    public static void InitLayer(DXFWriter writer)
    {
        foreach (var item in EvvoDexLayerData)
        {
            writer.AddLayer(item.Key.ToString(), item.Value);
        }
    }

    /// <summary>
    /// Unscaled frame size in drawing units, 29700 by 21000. Multiplied by a page scale to step
    /// between sheets, e.g. scale 2 gives a 59400-wide sheet.
    /// </summary>
    private static int BorderWidth = 297 * 100; // A3图框宽度
    private static int BorderHeight = 210 * 100; // A3图框高度

    /// <summary>
    /// Gap left between neighbouring sheets, both along a row (X) and between rows (Y).
    /// </summary>
    private static int BorderInterval = 1 * 1000; // A3图框间隔
    /// <summary>
    /// Drawing area inside the frame, before scaling. Its centre sits 3000 + 15000/2 = 10500 units
    /// from the frame origin on each axis, and DrawPage centres each view on that point.
    /// </summary>
    private static Vector2 startDrawPoint = new Vector2(30 * 100, 30 * 100);
    private static Vector2 DrawSize = new Vector2(15 * 1000, 15 * 1000);

    /// <summary>
    /// Divisors that turn an item's size into block scale factors. menTemplateSize serves door,
    /// glass-door and corner blocks, and rectTemplateSize serves right-angle-corner and arc blocks.
    /// </summary>
    private static Vector2 menTemplateSize = new Vector2(2000, 5000);
    private static Vector2 rectTemplateSize = new Vector2(2000, 2000);

    /// <summary>
    /// Base text height for dimension lines; it is multiplied by the page scale where used.
    /// </summary>
    private static int frontSize = 200;
    /// <summary>
    /// Draws one sheet frame. It inserts template block "0" at (startX, startY) with a uniform
    /// scale, writes the title, then the order info. If block "0" is missing, it only logs, and
    /// neither title nor info is written.
    /// </summary>
    public static void DrawBorder(DXFWriter writer, int startX, int startY, string title, float scale = 1)
    {
        if (DXFTemplate.Blocks.Contains(0.ToString()))
        {
            writer.InsertBlock(DXFTemplate.Blocks[0.ToString()],
            new Vector2(startX, startY),
            Vector3.one * 1 * scale, EvvoDexLayer.图框.ToString());
            // Title goes 10000 units right and 250 units up from the frame origin, at text height
            // 500, with all three scaled, so it stays in place as the frame grows.
            writer.WriteText(title,
            new Vector2(startX + 10000f * scale, startY + 250 * scale), 500 * scale, EvvoDexLayer.标题.ToString());
            DrawInfo(writer, startX, startY, scale);
        }
        else
        {
            Debug.Log(EvvoDexBlock.图框.ToString() + ":" + 0.ToString() + ":" + "块，不存在！");
        }
    }

    /// <summary>
    /// Writes the order fields from the text inputs of DrawCADView.instance.drawCADInfo at fixed
    /// offsets from the frame origin, all multiplied by scale. DrawCADView.instance must exist
    /// here. The user name is large (800) at (20500, 18400). Fourteen fields follow at x 23300,
    /// stepping down 1000 from y 17200 for inputOrderID to y 4200 for inputTime, each at height
    /// 400.
    /// </summary>
    public static void DrawInfo(DXFWriter writer, int startX, int startY, float scale = 1)
    {

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputUserName.text,
        new Vector2(startX + 20500f * scale, startY + 18400 * scale), 800 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputOrderID.text,
        new Vector2(startX + 23300f * scale, startY + 17200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputCustomerName.text,
        new Vector2(startX + 23300f * scale, startY + 16200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputInstallAddress.text,
        new Vector2(startX + 23300f * scale, startY + 15200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputFCLName.text,
        new Vector2(startX + 23300f * scale, startY + 14200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputMaterial.text,
        new Vector2(startX + 23300f * scale, startY + 13200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputColor.text,
        new Vector2(startX + 23300f * scale, startY + 12200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputMainboard.text,
        new Vector2(startX + 23300f * scale, startY + 11200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputBackboard.text,
        new Vector2(startX + 23300f * scale, startY + 10200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputHingedDoorStyle.text,
        new Vector2(startX + 23300f * scale, startY + 9200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputHingedDoorColor.text,
        new Vector2(startX + 23300f * scale, startY + 8200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputSlidingDoorStyle.text,
        new Vector2(startX + 23300f * scale, startY + 7200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());
        writer.WriteText(DrawCADView.instance.drawCADInfo.inputSlidingDoorColor.text,
        new Vector2(startX + 23300f * scale, startY + 6200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputHardware.text,
        new Vector2(startX + 23300f * scale, startY + 5200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        writer.WriteText(DrawCADView.instance.drawCADInfo.inputTime.text,
        new Vector2(startX + 23300f * scale, startY + 4200 * scale), 400 * scale, EvvoDexLayer.标题.ToString());

        // The remark is broken into lines of 22 characters by GetStrInsertGap and written as
        // multi-line text at height 300, below the last single-line field.
        writer.WriteMulityLineText(DataConvertDXF.GetStrInsertGap(DrawCADView.instance.drawCADInfo.inputRemark.text, 22),
        new Vector2(startX + 20100f * scale, startY + 3600 * scale), 300 * scale, EvvoDexLayer.标题.ToString());
    }

    /// <summary>
    /// Builds a new string that appends gap after every num-th character, counting from one.
    /// Example: "abcdef" with num 2 gives "ab\ncd\nef\n"; a trailing gap appears whenever the
    /// length is a multiple of num. An empty content returns "", null content throws on
    /// content.Length, and num 0 throws DivideByZeroException from the modulus.
    /// </summary>
    public static string GetStrInsertGap(string content, int num, string gap = "\n")
    {
        string result = "";
        for (int i = 0; i < content.Length; i++)
        {
            if ((i + 1) % num == 0)
            {
                result += content[i].ToString() + gap;
            }
            else
            {
                result += content[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Rotates p1 in place about center by angle in radians. With these signs a positive angle
    /// turns clockwise: center (0,0), p1 (1,0) and angle π/2 give (0,-1).
    /// </summary>
    public static void PointRotate(Vector2 center, ref Vector2 p1, float angle)
    {
        //计算旋转后的坐标
        float x = (p1.x - center.x) * Mathf.Cos(angle) + (p1.y - center.y) * Mathf.Sin(angle) + center.x;
        float y = -(p1.x - center.x) * Mathf.Sin(angle) + (p1.y - center.y) * Mathf.Cos(angle) + center.y;
        p1.x = x;
        p1.y = y;
    }

    /// <summary>
    /// Draws one view into the frame at (startX, startY). Every item position is taken relative to
    /// the centre of the scaled drawing area. drawRects become outlines, fills and blocks;
    /// rulerLines become dimension lines. The page's scale affects the label and dimension sizes;
    /// item positions and sizes are added unscaled.
    /// </summary>
    public static void DrawPage(DXFWriter writer, int startX, int startY, DrawCADBase drawCADBace, float scale)
    {
        // The centre of the drawing area for this scale: with scale 1 and origin (0,0) this is
        // (10500, 10500). DrawAllTopPageWall computes the same point, so walls and items line up.
        Vector2 cent_point = new Vector2(startX + (startDrawPoint.x + DrawSize.x / 2f) * scale,
        startY + (startDrawPoint.x + DrawSize.x / 2f) * scale);

        // Size of the whole view, used to put the edge dimension rows just outside its bounds.
        Vector2 borderSize = new Vector2(drawCADBace.zoomWidth, drawCADBace.zoomHight);
        foreach (var item in drawCADBace.drawRects)
        {
            Vector2 drawPoint = cent_point + item.minPoint;
            // Item origins are rounded to whole units before drawing. Ruler origins below are not
            // rounded.
            drawPoint = new Vector2(Mathf.RoundToInt(drawPoint.x), Mathf.RoundToInt(drawPoint.y));
            List<Vector2> vector2s = new List<Vector2>();
            Vector2 onvector2 = Vector2.one;
            // An item with a bend in its deformation data is drawn only as its deformed path,
            // shifted to the item's origin and closed, on the cabinet layer.
            if (item.deformed != null && item.deformed.bend != null)
            {
                List<Vector2> path = item.GetDeformedPath();
                for (int i = 0; i < path.Count; i++)
                {
                    path[i] += drawPoint;
                }
                writer.WriteLines(path, true, EvvoDexLayer.柜体.ToString());
                // Skips both the type switch and the info label for deformed items.
                continue;
            }
            // Only the types listed here draw geometry. Any other drawType, 墙体 included, reaches
            // only the info label below; walls come from DrawAllTopPageWall.
            switch (item.drawType)
            {
                case DrawCAD.DrawType.线框:
                    writer.WriteRect(
                        drawPoint,
                        item.Size.x, item.Size.y, item.angle,EvvoDexLayer.柜体.ToString());
                    break;
                case DrawCAD.DrawType.门板:
                case DrawCAD.DrawType.玻璃门:
                    vector2s.Clear();
                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(item.Size.x, 0));
                    vector2s.Add(drawPoint + item.Size);
                    vector2s.Add(drawPoint + new Vector2(0, item.Size.y));
                    // Doors and glass doors first get a filled rectangle on the 遮挡填充 layer (black
                    // in the layer table) with angle 0. The door block is then inserted over it.
                    writer.WriteColorArea(vector2s, false, null, 0, EvvoDexLayer.遮挡填充.ToString());
                    //向量
                    onvector2 = item.Size;

                    if (item.drawType == DrawCAD.DrawType.玻璃门)
                    {
                        if (DXFTemplate.Blocks.Contains(2.ToString()))
                        {
                           
                            // Block "2" is stretched to the item size: a 600 by 2000 door gives
                            // scale (600/2000, 2000/5000, 1) = (0.3, 0.4, 1). Its insertion point
                            // is the rectangle's lower-left corner.
                            writer.InsertBlock(DXFTemplate.Blocks[2.ToString()],
                            drawPoint,
                            new Vector3(onvector2.x / menTemplateSize.x, onvector2.y / menTemplateSize.y, 1), EvvoDexLayer.门板.ToString());
                        }
                        else
                        {
                            Debug.Log(EvvoDexBlock.玻璃门.ToString() + ":" + 2.ToString() + ":" + "块，不存在！");
                        }
                       
                    }

                    if (item.drawType == DrawCAD.DrawType.门板)
                    {
                        if (DXFTemplate.Blocks.Contains(1.ToString()))
                        {
                            writer.InsertBlock(DXFTemplate.Blocks[1.ToString()],
                              drawPoint,
                              new Vector3(onvector2.x / menTemplateSize.x, onvector2.y / menTemplateSize.y, 1), EvvoDexLayer.门板.ToString());
                        }
                        else
                        {
                            Debug.Log(EvvoDexBlock.门.ToString() + ":" + 1.ToString() + ":" + "块，不存在！");
                        }
                    }
                    break;
                case DrawCAD.DrawType.挡板:
                    vector2s.Clear();
                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(item.Size.x, 0));
                    vector2s.Add(drawPoint + item.Size);
                    vector2s.Add(drawPoint + new Vector2(0, item.Size.y));
                    // Unlike doors, the 挡板 fill is given the item's angle. An outline on the
                    // cabinet layer follows, drawn over the fill.
                    writer.WriteColorArea(vector2s, false, null, item.angle, EvvoDexLayer.遮挡填充.ToString());
                    writer.WriteRect(
                      drawPoint,
                      item.Size.x, item.Size.y, item.angle, EvvoDexLayer.柜体.ToString());
                    break;
                case DrawCAD.DrawType.拉手:
                    vector2s.Clear();
                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(item.Size.x, 0));
                    vector2s.Add(drawPoint + item.Size);
                    vector2s.Add(drawPoint + new Vector2(0, item.Size.y));
                    // Handles are a single filled rectangle on the 拉手 layer, with the flag
                    // argument set to true and no block.
                    writer.WriteColorArea(vector2s, true, null, 0, EvvoDexLayer.拉手.ToString());
                    break;
                case DrawCAD.DrawType.转角:
                    vector2s.Clear();
                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(item.Size.x, 0));
                    vector2s.Add(drawPoint + item.Size);
                    vector2s.Add(drawPoint + new Vector2(0, item.Size.y));
                    writer.WriteColorArea(vector2s, false, null, 0, EvvoDexLayer.遮挡填充.ToString());
                    //向量
                    onvector2 = item.Size;
                    // Block "3" is scaled against menTemplateSize, the same divisors as the door
                    // blocks. It is drawn on the cabinet layer after a 遮挡填充 fill.
                    if (DXFTemplate.Blocks.Contains(3.ToString())) 
                    {
                        writer.InsertBlock(DXFTemplate.Blocks[3.ToString()],
                       drawPoint,
                       new Vector3(onvector2.x / menTemplateSize.x, onvector2.y / menTemplateSize.y, 1), EvvoDexLayer.柜体.ToString());
                    }
                    else
                    {
                        Debug.Log(EvvoDexBlock.转角.ToString() + ":" + 3.ToString() + ":" + "块，不存在！");
                    }
                    break;
                case DrawCAD.DrawType.直角转角:
                    //向量
                    onvector2 = item.Size;
                    // Block "4" can be mirrored on each axis through a negative scale factor.
                    if (DXFTemplate.Blocks.Contains(4.ToString()))
                    {
                        float mirrorX = 1;
                        float mirrorY = 1;
                        if (item.mirrorX)
                        {
                            mirrorX = -1;
                            // A negative X scale flips the block to the left of its insertion
                            // point, so the point moves right by the width to keep it covering the
                            // same rectangle. The Y shift does the same upward.
                            drawPoint += new Vector2(item.Size.x, 0);
                        }
                        if (item.mirrorY)
                        {
                            mirrorY = -1;
                            drawPoint += new Vector2(0, item.Size.y);
                        }
                        // Example: a 400 by 400 item with mirrorX gives scale (-0.2, 0.2, 1) and
                        // an insertion point 400 units right of its origin.
                        writer.InsertBlock(DXFTemplate.Blocks[4.ToString()],
                       drawPoint,
                       new Vector3(onvector2.x * mirrorX / rectTemplateSize.x, onvector2.y * mirrorY / rectTemplateSize.y, 1), EvvoDexLayer.柜体.ToString());
                    }
                    else
                    {
                        Debug.Log(EvvoDexBlock.直角转角.ToString() + ":" + 4.ToString() + ":" + "块，不存在！");
                    }
                    break;
                case DrawCAD.DrawType.圆弧:
                    //向量
                    onvector2 = item.Size;
                    // Same mirroring rule as 直角转角, with block "5".
                    if (DXFTemplate.Blocks.Contains(5.ToString()))
                    {
                        float mirrorX = 1;
                        float mirrorY = 1;
                        if (item.mirrorX)
                        {
                            mirrorX = -1;
                            drawPoint += new Vector2(item.Size.x, 0);
                        }
                        if (item.mirrorY)
                        {
                            mirrorY = -1;
                            drawPoint += new Vector2(0, item.Size.y);
                        }
                        writer.InsertBlock(DXFTemplate.Blocks[5.ToString()],
                       drawPoint,
                       new Vector3(onvector2.x * mirrorX / rectTemplateSize.x, onvector2.y * mirrorY / rectTemplateSize.y, 1), EvvoDexLayer.柜体.ToString());
                    }
                    else
                    {
                        Debug.Log(EvvoDexBlock.圆弧.ToString() + ":" + 5.ToString() + ":" + "块，不存在！");
                    }
                    break;
                case DrawCAD.DrawType.衣通:
                    // Clothes rail as one 12-point outline: two 30-wide uprights at the ends, full
                    // height, joined by a bar from 25% to 75% of the height. Example: size 600 by
                    // 100 gives a bar from x 30 to 570 and from y 25 to 75.
                    float width = 30;
                    onvector2 = item.Size;
                    vector2s.Clear();
                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(0, onvector2.y));
                    vector2s.Add(drawPoint + new Vector2(width, onvector2.y));
                    vector2s.Add(drawPoint + new Vector2(width, onvector2.y * 0.75f));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x - width, onvector2.y * 0.75f));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x - width, onvector2.y));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x, onvector2.y));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x, 0));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x - width, 0));
                    vector2s.Add(drawPoint + new Vector2(onvector2.x - width, (onvector2.y * 0.25f)));
                    vector2s.Add(drawPoint + new Vector2(width, (onvector2.y * 0.25f)));
                    vector2s.Add(drawPoint + new Vector2(width, 0));
                    writer.WriteColorArea(vector2s, true, null, 0, EvvoDexLayer.装饰.ToString());
                    break;
            }
            // Label centred on the item, pulled back by half its 200*scale height on both axes.
            // For mirrored 直角转角 and 圆弧 items, drawPoint has already been moved by the size at this
            // point, so the label is placed from the moved point.
            if (!string.IsNullOrEmpty(item.info))
            {
                writer.WriteText(item.info,
                drawPoint + item.Size / 2f - Vector2.one * 100 * scale, 200 * scale, EvvoDexLayer.文字标注.ToString());
            }
        }

        // Rulers are drawn after all rectangles, from the same view centre.
        foreach (DrawCAD.RulerLine item in drawCADBace.rulerLines)
        {
            Vector2 drawPoint = cent_point + item.minPoint;
            // A rotated ruler is measured along the midline of its box and then turned about the
            // box centre.
            if (item.angle != 0)
            {
                Vector2 centVercor = Vector2.zero;
                Vector2 startVercor = Vector2.zero;
                Vector2 endVercor = Vector2.zero;
                switch (item.drawType)
                {
                    case DrawCAD.DrawType.横标尺:
                        startVercor = drawPoint + new Vector2(0, item.Size.y / 2);
                        endVercor = drawPoint + new Vector2(item.Size.x, item.Size.y / 2);
                        break;
                    case DrawCAD.DrawType.竖标尺:
                        startVercor = drawPoint + new Vector2(item.Size.x / 2, 0);
                        endVercor = drawPoint + new Vector2(item.Size.x / 2, item.Size.y);
                        break;
                }
                // item.angle is negated before the clockwise PointRotate, so the ruler turns
                // counterclockwise by item.angle degrees. A drawType other than the two ruler
                // types leaves both ends at Vector2.zero before rotation.
                PointRotate(drawPoint + new Vector2(item.Size.x, item.Size.y) / 2, ref startVercor, -item.angle * Mathf.Deg2Rad);
                PointRotate(drawPoint + new Vector2(item.Size.x, item.Size.y) / 2, ref endVercor, -item.angle * Mathf.Deg2Rad);
                // Every dimension here passes 0, then 20*scale, then a text height of
                // frontSize*scale (200*scale).
                writer.WriteLineDimension(startVercor, endVercor, 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
            }
            else
            {
                // An unrotated ruler is placed by drawLineType. The interior types use the ruler's
                // own box, and the edge types align to the view bounds through borderSize.
                switch (item.drawLineType)
                {
                    // Horizontal rulers sit a quarter up their box and vertical rulers a quarter
                    // across it.
                    case DrawCAD.DrawLineType.内部:
                        switch (item.drawType)
                        {
                            case DrawCAD.DrawType.横标尺:
                                writer.WriteLineDimension(new Vector2(drawPoint.x, drawPoint.y + item.Size.y / 4),
                                new Vector2(drawPoint.x + item.Size.x, drawPoint.y + item.Size.y / 4),
                                0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                                break;
                            case DrawCAD.DrawType.竖标尺:
                                writer.WriteLineDimension(new Vector2(drawPoint.x + item.Size.x / 4, drawPoint.y),
                                new Vector2(drawPoint.x + item.Size.x / 4, drawPoint.y + item.Size.y),
                                0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                                break;
                        }
                        break;
                    // Inner edge rows sit 300*scale beyond the view's half-size from the centre.
                    // Example: scale 1 with zoomHight 3000 puts the 上内 row at cent_point.y + 1500
                    // + 300.
                    case DrawCAD.DrawLineType.上内:
                        writer.WriteLineDimension(new Vector2(drawPoint.x, cent_point.y + borderSize.y / 2 +
                        300 * scale), new Vector2(drawPoint.x + item.Size.x, cent_point.y + borderSize.y / 2 +
                        300 * scale), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.下内:
                        writer.WriteLineDimension(new Vector2(drawPoint.x, cent_point.y - borderSize.y / 2 -
                        300 * scale), new Vector2(drawPoint.x + item.Size.x, cent_point.y - borderSize.y / 2 -
                        300 * scale), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.左内:
                        writer.WriteLineDimension(new Vector2(cent_point.x - borderSize.x / 2 -
                        300 * scale, drawPoint.y), new Vector2(cent_point.x - borderSize.x / 2 -
                        300 * scale, drawPoint.y + item.Size.y), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.右内:
                        writer.WriteLineDimension(new Vector2(cent_point.x + borderSize.x / 2 +
                        300 * scale, drawPoint.y), new Vector2(cent_point.x + borderSize.x / 2 +
                        300 * scale, drawPoint.y + item.Size.y), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    // Outer rows use 600*scale, so they land outside the matching inner row and
                    // the two do not overlap.
                    case DrawCAD.DrawLineType.上外:
                        writer.WriteLineDimension(new Vector2(drawPoint.x, cent_point.y + borderSize.y / 2 +
                        600 * scale), new Vector2(drawPoint.x + item.Size.x, cent_point.y + borderSize.y / 2 +
                        600 * scale), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.下外:
                        writer.WriteLineDimension(new Vector2(drawPoint.x, cent_point.y - borderSize.y / 2 -
                        600 * scale), new Vector2(drawPoint.x + item.Size.x, cent_point.y - borderSize.y / 2 -
                        600 * scale), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.左外:
                        writer.WriteLineDimension(new Vector2(cent_point.x - borderSize.x / 2 -
                        600 * scale, drawPoint.y), new Vector2(cent_point.x - borderSize.x / 2 -
                        600 * scale, drawPoint.y + item.Size.y), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    case DrawCAD.DrawLineType.右外:
                        writer.WriteLineDimension(new Vector2(cent_point.x + borderSize.x / 2 +
                        600 * scale, drawPoint.y), new Vector2(cent_point.x + borderSize.x / 2 +
                        600 * scale, drawPoint.y + item.Size.y), 0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                        break;
                    // Same as 内部, except that vertical rulers sit three quarters across the box.
                    case DrawCAD.DrawLineType.内部右:
                        switch (item.drawType)
                        {
                            case DrawCAD.DrawType.横标尺:
                                writer.WriteLineDimension(new Vector2(drawPoint.x, drawPoint.y + item.Size.y / 4),
                                new Vector2(drawPoint.x + item.Size.x, drawPoint.y + item.Size.y / 4),
                                0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                                break;
                            case DrawCAD.DrawType.竖标尺:
                                writer.WriteLineDimension(new Vector2(drawPoint.x + item.Size.x * 3 / 4, drawPoint.y),
                                new Vector2(drawPoint.x + item.Size.x * 3 / 4, drawPoint.y + item.Size.y),
                                0, 20 * scale, frontSize * scale, EvvoDexLayer.尺寸标注.ToString());
                                break;
                        }
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Scale is set by the longer side of the view, compared with the same side of the drawing
    /// area. Example: view 30000 by 20000 against 15000 by 15000 gives 30000/15000 = 2. Ties go to
    /// the width.
    /// </summary>
    public static float GetDrawBorderScale(Vector2 zoomSize, Vector2 drawSize)
    {
        //水平横排
        float scale = 1;
        if (zoomSize.x >= zoomSize.y)
        {
            scale = zoomSize.x / drawSize.x;
        }
        else
        {
            scale = zoomSize.y / drawSize.y;
        }
        return scale;
    }
    //返回页面大小比例
    public static float DrawAllTopPage(DXFWriter writer, int startX, int startY, string title, DrawCADPage drawCADPage)
    {
        // Draws the overall top sheet from cadAllTop, titled with "顶" appended. It returns that
        // sheet's scale so the caller can size the row.
        float scale = GetDrawBorderScale(new Vector2(drawCADPage.cadAllTop.zoomWidth,
        drawCADPage.cadAllTop.zoomHight), DrawSize);
        float minScale = scale;
        DrawBorder(writer, startX, startY, title + "顶", scale);

        // Walls come from DrawCADView.instance.drawCadPage, not from the drawCADPage argument.
        // They are skipped when any link in that chain is null.
        if (DrawCADView.instance != null
        && DrawCADView.instance.drawCadPage != null
        && DrawCADView.instance.drawCadPage.cadAllTop != null)
        {
            DrawAllTopPageWall(DrawCADView.instance.drawCadPage.cadAllTop, writer, startX, startY, scale);
        }

        // Walls are written before the view's items, so items come later in the output.
        DrawPage(writer, startX, startY, drawCADPage.cadAllTop, scale);
        return minScale;
    }

    /// <summary>
    /// Draws only the 墙体 items of a view, each as a dot-hatched fill plus an outline on the 墙体
    /// layer. Both use the item's angle. A null drawCADBase draws nothing.
    /// </summary>
    public static void DrawAllTopPageWall(DrawCADBase drawCADBase, DXFWriter writer, int startX, int startY, float scale)
    {
        if (drawCADBase != null)
        {
            Vector2 cent_point = new Vector2(startX + (startDrawPoint.x + DrawSize.x / 2f) * scale,
            startY + (startDrawPoint.x + DrawSize.x / 2f) * scale);
            foreach (var item in drawCADBase.drawRects)
            {
                if (item.drawType == DrawCAD.DrawType.墙体)
                {
                    Vector2 drawPoint = cent_point + item.minPoint;
                    drawPoint = new Vector2(Mathf.RoundToInt(drawPoint.x), Mathf.RoundToInt(drawPoint.y));

                    List<Vector2> vector2s = new List<Vector2>();

                    vector2s.Add(drawPoint);
                    vector2s.Add(drawPoint + new Vector2(item.Size.x, 0));
                    vector2s.Add(drawPoint + item.Size);
                    vector2s.Add(drawPoint + new Vector2(0, item.Size.y));
                    writer.WriteColorArea(vector2s, false, HatchPattern.Dots, item.angle, EvvoDexLayer.墙体.ToString());

                    writer.WriteRect(
                        drawPoint,
                        item.Size.x, item.Size.y, item.angle, EvvoDexLayer.墙体.ToString());
                }
            }
        }
    }


    //返回页面大小比例
    public static float DrawPage(DXFWriter writer, int startX, int startY, string title, DrawCADPage drawCADPage)
    {
        // Draws one row of sheets: 外, 内, 顶, 左, 右 from cadFrontDoor, cadFront, cadUp, cadLeft and
        // cadRight. Each one is scaled to its own view and placed right of the previous one. One
        // plate sheet follows for each front-door item that has a cPlate. startX is a copy, so the
        // caller's X is not advanced.
        float scale = GetDrawBorderScale(new Vector2(drawCADPage.cadFrontDoor.zoomWidth,
        drawCADPage.cadFrontDoor.zoomHight), DrawSize);
        float minScale = scale;
        DrawBorder(writer, startX, startY, title + "外", scale);
        DrawPage(writer, startX, startY, drawCADPage.cadFrontDoor, scale);

        // The next sheet starts after the current frame's scaled width plus the gap. Example:
        // scale 2 moves X by ceil(29700*2) + 1000 = 60400.
        startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;
        scale = GetDrawBorderScale(new Vector2(drawCADPage.cadFront.zoomWidth,
        drawCADPage.cadFront.zoomHight), DrawSize);
        // minScale keeps the largest scale in the row, so the caller's row height clears the
        // tallest frame.
        minScale = Mathf.Max(scale, minScale);
        DrawBorder(writer, startX, startY, title + "内", scale);
        DrawPage(writer, startX, startY, drawCADPage.cadFront, scale);

        startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;
        scale = GetDrawBorderScale(new Vector2(drawCADPage.cadUp.zoomWidth,
        drawCADPage.cadUp.zoomHight), DrawSize);
        minScale = Mathf.Max(scale, minScale);
        DrawBorder(writer, startX, startY, title + "顶", scale);

        // Only the 顶 sheet gets walls, read from DrawCADView.instance.drawCadPage.cadUp.
        if (DrawCADView.instance != null
        && DrawCADView.instance.drawCadPage != null
        && DrawCADView.instance.drawCadPage.cadUp != null)
        {
            DrawAllTopPageWall(DrawCADView.instance.drawCadPage.cadUp, writer, startX, startY, scale);
        }

        DrawPage(writer, startX, startY, drawCADPage.cadUp, scale);

        startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;
        scale = GetDrawBorderScale(new Vector2(drawCADPage.cadLeft.zoomWidth,
        drawCADPage.cadLeft.zoomHight), DrawSize);
        minScale = Mathf.Max(scale, minScale);
        DrawBorder(writer, startX, startY, title + "左", scale);
        DrawPage(writer, startX, startY, drawCADPage.cadLeft, scale);

        startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;
        scale = GetDrawBorderScale(new Vector2(drawCADPage.cadRight.zoomWidth,
        drawCADPage.cadRight.zoomHight), DrawSize);
        minScale = Mathf.Max(scale, minScale);
        DrawBorder(writer, startX, startY, title + "右", scale);
        DrawPage(writer, startX, startY, drawCADPage.cadRight, scale);

        startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;

        // Plate sheets are drawn by Plate.PlateDXF with its own zoom. That zoom also feeds the row
        // maximum and the X step.
        foreach (var item in drawCADPage.cadFrontDoor.drawRects)
        {
            if (item.cPlate != null)
            {
                scale = Plate.PlateDXF.GetZoom(item.cPlate.length, item.cPlate.width);
                minScale = Mathf.Max(scale, minScale);
                // Unlike the views above, no DrawBorder call is made here; the plate sheet goes
                // through Plate.PlateDXF.ToDXFWriter instead.
                Plate.PlateDXF.ToDXFWriter(item.cPlate, startX, startY, item.info, ref writer);
                startX += Mathf.CeilToInt(BorderWidth * scale) + BorderInterval;
            }
        }

        // Largest scale used by any sheet in this row.
        return minScale;
    }

    /// <summary>
    /// Builds the complete DXF for all entries in fullFCL and returns the writer. Sheets are laid
    /// out in rows, with startY growing upward by each row's scaled frame height plus gaps.
    /// drawCADPage is re-initialized for every sheet and restored to currFclPage at the end.
    /// </summary>
    public static DXFWriter FullFCLConvertDXF(Dictionary<int, DrawCAD.FullFCL> fullFCL, DrawCADPage drawCADPage,DrawCAD.FCLPage currFclPage)
    {
        Init();
        int startX = 0;
        int startY = 0;
        DXFWriter writer = new DXFWriter();
        InitLayer(writer);
        // isSaveCAD is set for the whole export and cleared just before returning. No try/finally
        // wraps the loop, so an exception leaves it set and drawCADPage on the last page
        // initialized.
        DrawCADView.isSaveCAD = true;
        foreach (var item in fullFCL)
        {
            // Only entries with more than one dicMgc item get an overall top row before their
            // per-item rows.
            if (item.Value.dicMgc.Count > 1)
            {
                //每个柜体有总立面和平面
                if (item.Value.isAmbry)
                {
                    float minScale = 1;
                    if (item.Value.downFCLPage != null)
                    {
                        drawCADPage.Init(item.Value.downFCLPage);
                        // Both overall sheets of a 柜 entry get the title "<key+1>-0". The top page
                        // is drawn right of the bottom page.
                        minScale = DrawAllTopPage(writer, startX, startY, (item.Key + 1).ToString() + "-" + 0.ToString(), drawCADPage);
                        startX += Mathf.CeilToInt(BorderWidth * minScale) + BorderInterval;
                    }

                    if (item.Value.topFCLPage != null)
                    {
                        drawCADPage.Init(item.Value.topFCLPage);
                        minScale = DrawAllTopPage(writer, startX, startY, (item.Key + 1).ToString() + "-" + 0.ToString(), drawCADPage);
                    }

                    // The row height uses the scale of the last overall sheet drawn, or 1 if
                    // neither page exists.
                    startY += Mathf.CeilToInt(BorderHeight * minScale) + BorderInterval;
                }
                else
                {
                    drawCADPage.Init(item.Value);
                    float minScale = DrawAllTopPage(writer, startX, startY, (item.Key + 1).ToString() + "-" + 0.ToString(), drawCADPage);
                    startY += Mathf.CeilToInt(BorderHeight * minScale) + BorderInterval;
                }

                // The next row starts at X 0, with one extra gap in Y on top of the gap already
                // added.
                startX = 0;
                startY += BorderInterval;
            }
            // Each dicMgc item gets its own row of sheets from the page-level DrawPage, always
            // starting at X 0.
            foreach (var item_1 in item.Value.dicMgc)
            {
                drawCADPage.Init(item_1.Value);
                // Titles are one-based: entry key 0 with item key 2 gives "1-3".
                float minScale = DrawPage(writer, startX, startY, (item.Key + 1).ToString() + "-" + (item_1.Key + 1).ToString(), drawCADPage);

                // The row height comes from the largest scale in that row. Example: scales 1 and 2
                // give ceil(21000*2) + 1000 = 43000.
                startY += Mathf.CeilToInt(BorderHeight * minScale) + BorderInterval;
            }
            startX = 0;
            startY += BorderInterval;
        }
        DrawCADView.isSaveCAD = false;
        // Puts drawCADPage back on the page that was shown before the export.
        drawCADPage.Init(currFclPage);
        return writer;
    }
}
