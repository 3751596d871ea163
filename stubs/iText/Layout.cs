// Stands in for iText.Layout (Document, Canvas) of iText 7. Document lays paragraphs and tables
// out top to bottom with page breaks, and places texts on given pages (footers); the PDF is written
// by iTextSharp.LGPLv2.Core when the document is closed.
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout.Element;
using iText.Layout.Properties;
using S = iTextSharp.text;
using SP = iTextSharp.text.pdf;

namespace iText.Layout;

public class Document : IDisposable
{
    private const float DefaultFontSize = 12;
    private readonly PdfDocument pdfDocument;

    public Document(PdfDocument pdfDocument)
    {
        this.pdfDocument = pdfDocument;
    }

    public PdfDocument GetPdfDocument() => pdfDocument;

    public Document Add(IBlockElement element)
    {
        pdfDocument.Content.Add(element);
        return this;
    }

    public Document Add(AreaBreak areaBreak)
    {
        pdfDocument.Content.Add(areaBreak);
        return this;
    }

    /// <summary>
    /// Places the paragraph's text on the given page, anchored at (x, y) in points from the
    /// bottom-left corner; the angle is in radians.
    /// </summary>
    public Document ShowTextAligned(Paragraph paragraph, float x, float y, int pageNumber, TextAlignment textAlign, VerticalAlignment vertAlign, float radAngle)
    {
        pdfDocument.PlacedTexts.Add(new PlacedText(paragraph, x, y, pageNumber, textAlign, vertAlign, radAngle));
        return this;
    }

    public void Close()
    {
        pdfDocument.Close();
    }

    public void Dispose()
    {
        Close();
        GC.SuppressFinalize(this);
    }

    internal sealed record PlacedText(Paragraph Paragraph, float X, float Y, int Page, TextAlignment TextAlign, VerticalAlignment VertAlign, float Angle);

    /// <summary>
    /// Writes the document's content as a PDF to the stream (or only lays it out when the stream
    /// is null) and returns the size of every page.
    /// </summary>
    internal static List<PageSize> Render(PdfDocument pdf, Stream output)
    {
        var pageSizes = new List<PageSize>();
        // The first page takes the default size in force when content began.
        PageSize defaultSize = PageSize.A4;
        PageSize current = FirstPageSize(pdf.Content);
        var document = new S.Document(new S.Rectangle(current.GetWidth(), current.GetHeight()), 36, 36, 36, 36);
        Stream target = output ?? new MemoryStream();
        SP.PdfWriter writer = SP.PdfWriter.GetInstance(document, target);
        writer.PageEvent = new PageEvents(pdf.PlacedTexts, pageSizes);
        document.Open();
        PageSize requested = null;
        bool pageHasContent = false;
        foreach (object item in pdf.Content)
        {
            switch (item)
            {
                case PdfDocument.DefaultPageSizeChange change:
                    defaultSize = change.Size;
                    break;
                case PdfDocument.NewPageRequest request:
                    requested = request.Size;
                    break;
                // Every AreaBreak type starts a new page here; in iText, LAST_PAGE moves to the
                // document's last page instead.
                case AreaBreak:
                    current = requested ?? defaultSize;
                    requested = null;
                    document.SetPageSize(new S.Rectangle(current.GetWidth(), current.GetHeight()));
                    if (!pageHasContent)
                    {
                        document.Add(new S.Paragraph(" "));
                    }

                    document.NewPage();
                    pageHasContent = false;
                    break;
                case Paragraph paragraph:
                    document.Add(ToParagraph(paragraph));
                    pageHasContent = true;
                    break;
                case Table table:
                    document.Add(ToTable(table));
                    pageHasContent = true;
                    break;
            }
        }

        if (!pageHasContent)
        {
            document.Add(new S.Paragraph(" "));
        }

        document.Close();
        return pageSizes;
    }

    private static PageSize FirstPageSize(List<object> content)
    {
        PageSize size = PageSize.A4;
        foreach (object item in content)
        {
            if (item is PdfDocument.DefaultPageSizeChange change)
            {
                size = change.Size;
            }
            else if (item is not PdfDocument.NewPageRequest)
            {
                break;
            }
        }

        return size;
    }

    private static S.Font ToFont(PdfFont font, float size, Color color)
    {
        SP.BaseFont baseFont = (font ?? PdfFontFactory.Default).BaseFont;
        return new S.Font(baseFont, size, S.Font.NORMAL, color?.ToBaseColor() ?? S.BaseColor.Black);
    }

    private static int ToAlignment(TextAlignment? alignment) => alignment switch
    {
        TextAlignment.CENTER => S.Element.ALIGN_CENTER,
        TextAlignment.RIGHT => S.Element.ALIGN_RIGHT,
        TextAlignment.JUSTIFIED => S.Element.ALIGN_JUSTIFIED,
        _ => S.Element.ALIGN_LEFT,
    };

    private static S.Paragraph ToParagraph(Paragraph paragraph, PdfFont parentFont = null, float? parentSize = null, Color parentColor = null, TextAlignment? parentAlignment = null)
    {
        float size = paragraph.FontSizeValue ?? parentSize ?? DefaultFontSize;
        string text = string.IsNullOrEmpty(paragraph.Text) ? " " : paragraph.Text.Replace("\r\n", "\n");
        return new S.Paragraph(new S.Phrase(text, ToFont(paragraph.FontValue ?? parentFont, size, paragraph.FontColorValue ?? parentColor)))
        {
            Alignment = ToAlignment(paragraph.TextAlignmentValue ?? parentAlignment),
            Leading = size * 1.2f,
        };
    }

    private static SP.PdfPTable ToTable(Table table)
    {
        // A width in points is dropped here and the table spans the full width, while iText gives
        // the table that width.
        var result = new SP.PdfPTable(table.NumberOfColumns)
        {
            WidthPercentage = table.WidthValue is { IsPercent: true } width ? width.Value : 100,
        };

        // Column widths follow the percent widths of the first row's cells, where all are given.
        var firstRow = table.Cells.Take(table.NumberOfColumns).ToList();
        if (firstRow.Count == table.NumberOfColumns && firstRow.All(c => c.Colspan == 1 && c.WidthValue is { IsPercent: true, Value: > 0 }))
        {
            result.SetWidths(firstRow.Select(c => c.WidthValue.Value).ToArray());
        }

        foreach (Cell cell in table.Cells)
        {
            // Cells take the table's font size but not its font, colour or text alignment here;
            // iText passes all of these down from the table to its cells.
            float size = cell.FontSizeValue ?? table.FontSizeValue ?? DefaultFontSize;
            var phrase = new S.Phrase();
            foreach (Paragraph paragraph in cell.Paragraphs)
            {
                float paragraphSize = paragraph.FontSizeValue ?? size;
                string text = (paragraph.Text ?? string.Empty).Replace("\r\n", "\n").TrimEnd('\n');
                phrase.Add(new S.Chunk(text, ToFont(paragraph.FontValue ?? cell.FontValue, paragraphSize, paragraph.FontColorValue ?? cell.FontColorValue)));
            }

            var pdfCell = new SP.PdfPCell(phrase)
            {
                Colspan = cell.Colspan,
                Rowspan = cell.Rowspan,
                HorizontalAlignment = ToAlignment(cell.TextAlignmentValue ?? cell.Paragraphs.FirstOrDefault()?.TextAlignmentValue),
                VerticalAlignment = (cell.VerticalAlignmentValue ?? VerticalAlignment.TOP) switch
                {
                    VerticalAlignment.MIDDLE => S.Element.ALIGN_MIDDLE,
                    VerticalAlignment.BOTTOM => S.Element.ALIGN_BOTTOM,
                    _ => S.Element.ALIGN_TOP,
                },
                Padding = 2,
            };
            if (cell.BackgroundColorValue != null)
            {
                pdfCell.BackgroundColor = cell.BackgroundColorValue.ToBaseColor();
            }

            if (cell.HeightValue.HasValue)
            {
                pdfCell.MinimumHeight = cell.HeightValue.Value;
            }

            result.AddCell(pdfCell);
        }

        result.CompleteRow();
        return result;
    }

    /// <summary>
    /// Records page sizes and draws the placed texts of each page as it ends.
    /// </summary>
    private sealed class PageEvents(List<PlacedText> placedTexts, List<PageSize> pageSizes) : SP.PdfPageEventHelper
    {
        public override void OnEndPage(SP.PdfWriter writer, S.Document document)
        {
            pageSizes.Add(new PageSize(document.PageSize.Width, document.PageSize.Height));
            int page = writer.PageNumber;
            foreach (PlacedText placed in placedTexts.Where(p => p.Page == page))
            {
                float size = placed.Paragraph.FontSizeValue ?? DefaultFontSize;
                var phrase = new S.Phrase(placed.Paragraph.Text ?? string.Empty, ToFont(placed.Paragraph.FontValue, size, placed.Paragraph.FontColorValue));
                // The vertical alignment is ignored here and y is always the text's baseline;
                // iText places the text's box so that its top, middle or bottom sits at y.
                SP.ColumnText.ShowTextAligned(writer.DirectContent, ToAlignment(placed.TextAlign), phrase, placed.X, placed.Y, (float)(placed.Angle * 180 / Math.PI));
            }
        }
    }
}

/// <summary>
/// Text placed inside a rectangle of a stamped page (see PdfCanvas); positions are in the canvas'
/// current coordinates.
/// </summary>
public class Canvas : IDisposable
{
    private readonly Kernel.Pdf.Canvas.PdfCanvas canvas;
    private PdfFont font;
    private float fontSize = 12;
    private Color fontColor;

    public Canvas(Kernel.Pdf.Canvas.PdfCanvas canvas, Rectangle rootArea)
    {
        // rootArea is ignored; an iText Canvas lays out the elements added to it inside that
        // rectangle.
        this.canvas = canvas;
    }

    public Canvas SetFont(PdfFont value)
    {
        font = value;
        return this;
    }

    public Canvas SetFontSize(float value)
    {
        fontSize = value;
        return this;
    }

    public Canvas SetFontColor(Color value)
    {
        fontColor = value;
        return this;
    }

    public Canvas ShowTextAligned(Paragraph paragraph, float x, float y, TextAlignment textAlign)
    {
        SP.BaseFont baseFont = (paragraph.FontValue ?? font ?? PdfFontFactory.Default).BaseFont;
        float size = paragraph.FontSizeValue ?? fontSize;
        S.BaseColor color = (paragraph.FontColorValue ?? fontColor)?.ToBaseColor() ?? S.BaseColor.Black;
        string text = paragraph.Text ?? string.Empty;
        int align = textAlign switch
        {
            TextAlignment.CENTER => SP.PdfContentByte.ALIGN_CENTER,
            TextAlignment.RIGHT => SP.PdfContentByte.ALIGN_RIGHT,
            _ => SP.PdfContentByte.ALIGN_LEFT,
        };
        canvas.Page.Operations.Add(c =>
        {
            c.BeginText();
            c.SetFontAndSize(baseFont, size);
            c.SetColorFill(color);
            c.ShowTextAligned(align, text, x, y, 0);
            c.EndText();
        });
        return this;
    }

    public void Close()
    {
    }

    public void Dispose()
    {
        Close();
        GC.SuppressFinalize(this);
    }
}
