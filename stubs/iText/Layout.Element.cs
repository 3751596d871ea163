// Stands in for iText.Layout.Element (Paragraph, Cell, Table, AreaBreak) of iText 7: the
// elements keep their text and style; Document lays them out when the PDF is written.
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Layout.Properties;

namespace iText.Layout.Element;

public interface IElement
{
}

public interface IBlockElement : IElement
{
}

/// <summary>
/// Style shared by the elements; a value left unset is taken from the enclosing element.
/// </summary>
public abstract class BlockElement<T> : IBlockElement
    where T : BlockElement<T>
{
    internal TextAlignment? TextAlignmentValue { get; private set; }

    internal HorizontalAlignment? HorizontalAlignmentValue { get; private set; }

    internal VerticalAlignment? VerticalAlignmentValue { get; private set; }

    internal PdfFont FontValue { get; private set; }

    internal float? FontSizeValue { get; private set; }

    internal Color FontColorValue { get; private set; }

    internal Color BackgroundColorValue { get; private set; }

    internal UnitValue WidthValue { get; private set; }

    internal float? HeightValue { get; private set; }

    public T SetTextAlignment(TextAlignment alignment)
    {
        TextAlignmentValue = alignment;
        return (T)this;
    }

    /// <summary>
    /// Horizontal alignment is stored, but Document here never reads it; in iText it places the
    /// element itself, such as a table narrower than the page, left, centre or right.
    /// </summary>
    public T SetHorizontalAlignment(HorizontalAlignment alignment)
    {
        HorizontalAlignmentValue = alignment;
        return (T)this;
    }

    public T SetVerticalAlignment(VerticalAlignment alignment)
    {
        VerticalAlignmentValue = alignment;
        return (T)this;
    }

    public T SetFont(PdfFont font)
    {
        FontValue = font;
        return (T)this;
    }

    public T SetFontSize(float fontSize)
    {
        FontSizeValue = fontSize;
        return (T)this;
    }

    public T SetFontColor(Color color)
    {
        FontColorValue = color;
        return (T)this;
    }

    public T SetBackgroundColor(Color color)
    {
        BackgroundColorValue = color;
        return (T)this;
    }

    public T SetWidth(UnitValue width)
    {
        WidthValue = width;
        return (T)this;
    }

    public T SetWidth(float width)
    {
        WidthValue = UnitValue.CreatePointValue(width);
        return (T)this;
    }

    public T SetHeight(float height)
    {
        HeightValue = height;
        return (T)this;
    }
}

public class Paragraph : BlockElement<Paragraph>
{
    private readonly System.Text.StringBuilder text = new();

    public Paragraph()
    {
    }

    public Paragraph(string text)
    {
        this.text.Append(text);
    }

    internal string Text => text.ToString();

    public Paragraph Add(string value)
    {
        text.Append(value);
        return this;
    }
}

public class Cell : BlockElement<Cell>
{
    public Cell()
        : this(1, 1)
    {
    }

    public Cell(int rowspan, int colspan)
    {
        Rowspan = rowspan;
        Colspan = colspan;
    }

    internal int Rowspan { get; }

    internal int Colspan { get; }

    internal List<Paragraph> Paragraphs { get; } = new();

    public Cell Add(Paragraph paragraph)
    {
        Paragraphs.Add(paragraph);
        return this;
    }
}

public class Table : BlockElement<Table>
{
    public Table(int numColumns)
        : this(numColumns, false)
    {
    }

    public Table(int numColumns, bool largeTable)
    {
        // largeTable is ignored; in iText it lets rows be written out while more are still being
        // added, and the table then needs Complete().
        NumberOfColumns = numColumns;
    }

    internal int NumberOfColumns { get; }

    internal List<Cell> Cells { get; } = new();

    public Table AddCell(Cell cell)
    {
        Cells.Add(cell);
        return this;
    }
}

public class AreaBreak : IElement
{
    public AreaBreak(AreaBreakType type)
    {
        Type = type;
    }

    internal AreaBreakType Type { get; }
}
