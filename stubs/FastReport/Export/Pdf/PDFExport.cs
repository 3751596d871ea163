// Stands in for FastReport.Export.Pdf.PDFExport: writes the prepared pages as a PDF with
// iTextSharp.LGPLv2.Core (Helvetica in code page 1250, so Polish letters print).
using FastReport.Export;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace FastReport.Export.Pdf;

public class PDFExport : ExportBase
{
    public string Subject { get; set; }

    public string Title { get; set; }

    public bool Compressed { get; set; } = true;

    public bool AllowPrint { get; set; } = true;

    public bool EmbeddingFonts { get; set; }

    internal override void Export(Report report, Stream stream)
    {
        if (report.PreparedPages.Count == 0)
        {
            throw new InvalidOperationException("The report is not prepared.");
        }

        var first = report.PreparedPages[0];
        using var document = new Document(new Rectangle(first.Width, first.Height), 0, 0, 0, 0);
        var writer = PdfWriter.GetInstance(document, new NonClosingStream(stream));
        writer.CompressionLevel = Compressed ? PdfStream.BEST_COMPRESSION : PdfStream.NO_COMPRESSION;
        if (!string.IsNullOrEmpty(Title))
        {
            document.AddTitle(Title);
        }

        if (!string.IsNullOrEmpty(Subject))
        {
            document.AddSubject(Subject);
        }

        document.Open();
        BaseFont regular = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
        BaseFont bold = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
        bool firstPage = true;
        foreach (var page in report.PreparedPages)
        {
            document.SetPageSize(new Rectangle(page.Width, page.Height));
            if (!firstPage)
            {
                document.NewPage();
            }
            else
            {
                // The first page needs content before it exists; an empty chunk starts it.
                document.Add(new Chunk(" "));
            }

            firstPage = false;
            PdfContentByte canvas = writer.DirectContent;
            foreach (var item in page.Items)
            {
                BaseFont font = item.Bold ? bold : regular;
                float lineHeight = item.FontSize * 1.2f;
                float y = page.Height - item.Top - item.FontSize;
                foreach (string line in item.Text.Replace("\r\n", "\n").Split('\n'))
                {
                    if (y < 0)
                    {
                        break;
                    }

                    float x = item.Align switch
                    {
                        Element.ALIGN_CENTER => item.Left + item.Width / 2,
                        Element.ALIGN_RIGHT => item.Left + item.Width,
                        _ => item.Left,
                    };
                    canvas.BeginText();
                    canvas.SetFontAndSize(font, item.FontSize);
                    canvas.ShowTextAligned(item.Align, line, x, y, 0);
                    canvas.EndText();
                    y -= lineHeight;
                }
            }
        }

        document.Close();
    }

    /// <summary>
    /// The PDF writer closes its stream when the document closes; callers read the stream after
    /// export, so closing is not passed on.
    /// </summary>
    private sealed class NonClosingStream(Stream inner) : Stream
    {
        public override bool CanRead => inner.CanRead;
        public override bool CanSeek => inner.CanSeek;
        public override bool CanWrite => inner.CanWrite;
        public override long Length => inner.Length;
        public override long Position { get => inner.Position; set => inner.Position = value; }
        public override void Flush() => inner.Flush();
        public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
        public override void SetLength(long value) => inner.SetLength(value);
        public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
        protected override void Dispose(bool disposing) => inner.Flush();
    }
}
