// Stands in for Telerik.Windows.Documents.Spreadsheet.Model cell styles: named styles (border, fill,
// font colour, bold, horizontal alignment) applied to ClosedXML cells.
using ClosedXML.Excel;
using Telerik.Documents.Common.Model;

namespace Telerik.Windows.Documents.Spreadsheet.Model;

public enum CellBorderStyle
{
    None,
    Hair,
    Dotted,
    DashDotDot,
    DashDot,
    Dashed,
    Thin,
    MediumDashDotDot,
    SlantDashDot,
    MediumDashDot,
    MediumDashed,
    Medium,
    Thick,
    Double,
}

public enum RadHorizontalAlignment
{
    General,
    Left,
    Center,
    Right,
    Fill,
    Justify,
    CenterContinuous,
    Distributed,
}

public class CellBorder
{
    public CellBorder(CellBorderStyle style, ThemableColor color)
    {
        Style = style;
        Color = color;
    }

    public CellBorderStyle Style { get; }

    public ThemableColor Color { get; }

    internal XLBorderStyleValues ToXL() => Style switch
    {
        CellBorderStyle.None => XLBorderStyleValues.None,
        CellBorderStyle.Hair => XLBorderStyleValues.Hair,
        CellBorderStyle.Dotted => XLBorderStyleValues.Dotted,
        CellBorderStyle.DashDotDot => XLBorderStyleValues.DashDotDot,
        CellBorderStyle.DashDot => XLBorderStyleValues.DashDot,
        CellBorderStyle.Dashed => XLBorderStyleValues.Dashed,
        CellBorderStyle.Thin => XLBorderStyleValues.Thin,
        CellBorderStyle.MediumDashDotDot => XLBorderStyleValues.MediumDashDotDot,
        CellBorderStyle.SlantDashDot => XLBorderStyleValues.SlantDashDot,
        CellBorderStyle.MediumDashDot => XLBorderStyleValues.MediumDashDot,
        CellBorderStyle.MediumDashed => XLBorderStyleValues.MediumDashed,
        CellBorderStyle.Medium => XLBorderStyleValues.Medium,
        CellBorderStyle.Thick => XLBorderStyleValues.Thick,
        _ => XLBorderStyleValues.Double,
    };
}

public interface IFill
{
}

public class PatternFill : IFill
{
    private PatternFill(ThemableColor color)
    {
        PatternColor = color;
    }

    public ThemableColor PatternColor { get; }

    public static PatternFill CreateSolidFill(ThemableColor color) => new(color);
}

public class CellStyle
{
    internal CellStyle(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public CellBorder BottomBorder { get; set; }

    public RadHorizontalAlignment HorizontalAlignment { get; set; }

    public IFill Fill { get; set; }

    public ThemableColor ForeColor { get; set; }

    public bool IsBold { get; set; }

    internal void ApplyTo(IXLStyle style)
    {
        if (BottomBorder != null)
        {
            style.Border.BottomBorder = BottomBorder.ToXL();
            if (BottomBorder.Color != null)
                style.Border.BottomBorderColor = BottomBorder.Color.ToXLColor();
        }

        style.Alignment.Horizontal = HorizontalAlignment switch
        {
            RadHorizontalAlignment.Left => XLAlignmentHorizontalValues.Left,
            RadHorizontalAlignment.Center => XLAlignmentHorizontalValues.Center,
            RadHorizontalAlignment.Right => XLAlignmentHorizontalValues.Right,
            RadHorizontalAlignment.Fill => XLAlignmentHorizontalValues.Fill,
            RadHorizontalAlignment.Justify => XLAlignmentHorizontalValues.Justify,
            RadHorizontalAlignment.CenterContinuous => XLAlignmentHorizontalValues.CenterContinuous,
            RadHorizontalAlignment.Distributed => XLAlignmentHorizontalValues.Distributed,
            _ => XLAlignmentHorizontalValues.General,
        };

        if (Fill is PatternFill pattern && pattern.PatternColor != null)
        {
            style.Fill.PatternType = XLFillPatternValues.Solid;
            style.Fill.BackgroundColor = pattern.PatternColor.ToXLColor();
        }

        if (ForeColor != null)
            style.Font.FontColor = ForeColor.ToXLColor();
        style.Font.Bold = IsBold;
    }
}

public class CellStyleCollection
{
    private readonly Dictionary<string, CellStyle> styles = new(StringComparer.Ordinal);

    public CellStyle this[string name] => styles.TryGetValue(name, out var style) ? style : null;

    public CellStyle Add(string name)
    {
        if (styles.ContainsKey(name))
            throw new ArgumentException($"A style named '{name}' already exists.", nameof(name));
        var style = new CellStyle(name);
        styles[name] = style;
        return style;
    }
}
