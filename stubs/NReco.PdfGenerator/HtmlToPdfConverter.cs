// Stands in for NReco.PdfGenerator.HtmlToPdfConverter (wkhtmltopdf wrapper): the HTML is laid out
// by iTextSharp.LGPLv2.Core's simple HTML parser on A4 pages.
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;

namespace NReco.PdfGenerator;

public class HtmlToPdfConverter
{
    public byte[] GeneratePdf(string htmlContent)
    {
        using var output = new MemoryStream();
        var document = new Document(PageSize.A4, 36, 36, 36, 36);
        PdfWriter.GetInstance(document, output);
        document.Open();
        var worker = new HtmlWorker(document);
        using (var reader = new StringReader(htmlContent ?? string.Empty))
        {
            worker.Parse(reader);
        }
        document.Close();
        return output.ToArray();
    }
}
