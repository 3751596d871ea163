// Stands in for iText.IO.Font.Constants.StandardFonts of iText 7.
namespace iText.IO.Font.Constants;

public static class StandardFonts
{
    public const string HELVETICA = "Helvetica";
    public const string HELVETICA_BOLD = "Helvetica-Bold";
    public const string TIMES_ROMAN = "Times-Roman";
    public const string COURIER = "Courier";
}
