// Stands in for iText.Kernel.Pdf.Canvas.PdfCanvas of iText 7: drawing operations on a page of
// a document being stamped, replayed over the page when the document is written.
using iText.Kernel.Colors;

namespace iText.Kernel.Pdf.Canvas;

public class PdfCanvas
{
    /// <summary>
    /// Calls are only recorded and replayed when the document closes; iText 7 writes each operator
    /// into the page's content stream at once.
    /// </summary>
    public PdfCanvas(PdfPage page)
    {
        Page = page;
    }

    internal PdfPage Page { get; }

    public PdfCanvas SaveState()
    {
        Page.Operations.Add(c => c.SaveState());
        return this;
    }

    public PdfCanvas RestoreState()
    {
        Page.Operations.Add(c => c.RestoreState());
        return this;
    }

    public PdfCanvas ConcatMatrix(float a, float b, float c, float d, float e, float f)
    {
        Page.Operations.Add(content => content.ConcatCtm(a, b, c, d, e, f));
        return this;
    }

    public PdfCanvas SetLineWidth(float width)
    {
        Page.Operations.Add(c => c.SetLineWidth(width));
        return this;
    }

    public PdfCanvas SetStrokeColor(Color color)
    {
        Page.Operations.Add(c => c.SetColorStroke(color.ToBaseColor()));
        return this;
    }

    public PdfCanvas Rectangle(float x, float y, float width, float height)
    {
        Page.Operations.Add(c => c.Rectangle(x, y, width, height));
        return this;
    }

    public PdfCanvas Stroke()
    {
        Page.Operations.Add(c => c.Stroke());
        return this;
    }
}
