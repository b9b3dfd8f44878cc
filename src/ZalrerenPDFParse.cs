using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

/// <summary>
/// 图纸导出PDF: one A4 page per image, written to the path given to Create; Completion closes
/// the file.
/// </summary>
public class ZalrerenPDFParse
{
    private Document document;
    private FileStream stream;

    public void Create(string path)
    {
        stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        document = new Document(PageSize.A4);
        PdfWriter.GetInstance(document, stream);
        document.Open();
    }

    /// <summary>
    /// The image file at path, scaled to fit width by height points with its proportions kept.
    /// </summary>
    public Image GetImage(string path, float width, float height)
    {
        Image image = Image.GetInstance(path);
        image.ScaleToFit(width, height);
        return image;
    }

    public void AddImage(Image image)
    {
        if (document == null || image == null) return;
        document.NewPage();
        document.Add(image);
    }

    public void Completion()
    {
        if (document != null) document.Close();
        if (stream != null) stream.Dispose();
        document = null;
        stream = null;
    }
}
