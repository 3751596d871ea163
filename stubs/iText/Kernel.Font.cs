// Stands in for iText.Kernel.Font (PdfFont, PdfFontFactory) of iText 7: a font is an
// iTextSharp base font (a standard PDF font or a TrueType file).
using SP = iTextSharp.text.pdf;

namespace iText.Kernel.Font;

public class PdfFont
{
    internal PdfFont(SP.BaseFont baseFont)
    {
        BaseFont = baseFont;
    }

    internal SP.BaseFont BaseFont { get; }

    /// <summary>
    /// Width in points of the text at the given font size.
    /// </summary>
    public float GetWidth(string text, float fontSize) => BaseFont.GetWidthPoint(text ?? string.Empty, fontSize);
}

public static class PdfFontFactory
{
    public enum EmbeddingStrategy
    {
        FORCE_EMBEDDED,
        FORCE_NOT_EMBEDDED,
        PREFER_EMBEDDED,
        PREFER_NOT_EMBEDDED,
    }

    /// <summary>
    /// A standard font ("Helvetica", ...) or a font file, in the given encoding ("CP1250",
    /// "Identity-H", ...).
    /// </summary>
    public static PdfFont CreateFont(string fontProgram, string encoding)
    {
        return CreateFont(fontProgram, encoding, EmbeddingStrategy.PREFER_NOT_EMBEDDED);
    }

    public static PdfFont CreateFont(string fontProgram, string encoding, EmbeddingStrategy embeddingStrategy)
    {
        string sharpEncoding = string.Equals(encoding, "Identity-H", StringComparison.OrdinalIgnoreCase) ? SP.BaseFont.IDENTITY_H : encoding;
        bool embedded = embeddingStrategy is EmbeddingStrategy.FORCE_EMBEDDED or EmbeddingStrategy.PREFER_EMBEDDED;
        return new PdfFont(SP.BaseFont.CreateFont(fontProgram, sharpEncoding, embedded));
    }

    internal static PdfFont Default { get; } = CreateFont("Helvetica", "CP1250");
}
