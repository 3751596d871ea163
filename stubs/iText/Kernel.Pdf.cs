// Stands in for iText.Kernel.Pdf (PdfWriter, PdfReader, PdfDocument, PdfPage) of iText 7. A new
// document is laid out and written when it is closed; a document opened with a reader is written
// back with the drawings made on its pages (PdfCanvas) stamped over them.
using iText.Kernel.Geom;
using iText.Layout.Element;
using SP = iTextSharp.text.pdf;

namespace iText.Kernel.Pdf;

public class PdfWriter : IDisposable
{
    public PdfWriter(Stream stream)
    {
        Stream = stream;
    }

    internal Stream Stream { get; }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

public class PdfReader : IDisposable
{
    public PdfReader(Stream stream)
    {
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        Reader = new SP.PdfReader(copy.ToArray());
    }

    internal SP.PdfReader Reader { get; }

    public void Dispose()
    {
        Reader.Close();
        GC.SuppressFinalize(this);
    }
}

public class PdfPage
{
    internal PdfPage(PageSize size)
    {
        Size = size;
    }

    internal PageSize Size { get; }

    internal List<Action<SP.PdfContentByte>> Operations { get; } = new();

    public Rectangle GetPageSize() => Size;
}

public class PdfDocument : IDisposable
{
    private readonly PdfWriter writer;
    private readonly PdfReader reader;
    private readonly List<PdfPage> stampedPages = new();
    private bool closed;

    public PdfDocument(PdfWriter writer)
    {
        this.writer = writer;
    }

    public PdfDocument(PdfReader reader, PdfWriter writer)
    {
        this.reader = reader;
        this.writer = writer;
        for (int i = 1; i <= reader.Reader.NumberOfPages; i++)
        {
            var size = reader.Reader.GetPageSizeWithRotation(i);
            stampedPages.Add(new PdfPage(new PageSize(size.Width, size.Height)));
        }
    }

    /// <summary>
    /// Content added through the layout Document, in order (elements, page breaks, requested
    /// pages).
    /// </summary>
    internal List<object> Content { get; } = new();

    internal List<Layout.Document.PlacedText> PlacedTexts { get; } = new();

    public void SetDefaultPageSize(PageSize pageSize)
    {
        Content.Add(new DefaultPageSizeChange(pageSize));
    }

    /// <summary>
    /// Asks for a new page of this size; the next page break of the layout starts it.
    /// </summary>
    public PdfPage AddNewPage(PageSize pageSize)
    {
        Content.Add(new NewPageRequest(pageSize));
        return new PdfPage(pageSize);
    }

    public int GetNumberOfPages()
    {
        return reader != null ? stampedPages.Count : Layout.Document.Render(this, null).Count;
    }

    public PdfPage GetPage(int pageNumber)
    {
        if (reader != null)
        {
            return stampedPages[pageNumber - 1];
        }

        return new PdfPage(Layout.Document.Render(this, null)[pageNumber - 1]);
    }

    public void Close()
    {
        if (closed)
        {
            return;
        }

        closed = true;
        if (reader == null)
        {
            Layout.Document.Render(this, writer.Stream);
            return;
        }

        var stamper = new SP.PdfStamper(reader.Reader, writer.Stream);
        for (int i = 0; i < stampedPages.Count; i++)
        {
            if (stampedPages[i].Operations.Count == 0)
            {
                continue;
            }

            SP.PdfContentByte content = stamper.GetOverContent(i + 1);
            foreach (var operation in stampedPages[i].Operations)
            {
                operation(content);
            }
        }

        stamper.Close();
    }

    public void Dispose()
    {
        Close();
        GC.SuppressFinalize(this);
    }

    internal sealed record NewPageRequest(PageSize Size);

    internal sealed record DefaultPageSizeChange(PageSize Size);
}
