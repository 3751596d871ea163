// Stands in for Telerik.Windows.Documents.Spreadsheet.Model's Workbook, Worksheet, cell and column
// selections, ranges, filter and sort state: a ClosedXML workbook underneath. Row and column indexes
// count from 0, as in Telerik's model; column widths are in pixels.
using System.Globalization;
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model;

public class Workbook
{
    public Workbook()
    {
        Worksheets = new WorksheetCollection(this);
    }

    internal XLWorkbook XL { get; } = new();

    public CellStyleCollection Styles { get; } = new();

    public WorksheetCollection Worksheets { get; }
}

public class WorksheetCollection
{
    private readonly Workbook workbook;
    private readonly List<Worksheet> sheets = new();

    internal WorksheetCollection(Workbook workbook)
    {
        this.workbook = workbook;
    }

    public int Count => sheets.Count;

    public Worksheet this[int index] => sheets[index];

    public Worksheet Add()
    {
        int number = sheets.Count + 1;
        while (workbook.XL.Worksheets.Contains($"Sheet{number}"))
            number++;
        var sheet = new Worksheet(workbook, workbook.XL.Worksheets.Add($"Sheet{number}"));
        sheets.Add(sheet);
        return sheet;
    }
}

public class Worksheet
{
    internal Worksheet(Workbook workbook, IXLWorksheet xl)
    {
        Workbook = workbook;
        XL = xl;
        Cells = new Cells(this);
        Columns = new Columns(this);
        Filter = new AutoFilter(this);
        SortState = new SortState();
    }

    public Workbook Workbook { get; }

    internal IXLWorksheet XL { get; }

    public Cells Cells { get; }

    public Columns Columns { get; }

    public AutoFilter Filter { get; }

    public SortState SortState { get; }
}

public class Cells
{
    private readonly Worksheet worksheet;

    internal Cells(Worksheet worksheet)
    {
        this.worksheet = worksheet;
    }

    public CellSelection this[int rowIndex, int columnIndex] => new(worksheet, worksheet.XL.Cell(rowIndex + 1, columnIndex + 1));
}

public class CellSelection
{
    private readonly Worksheet worksheet;
    private readonly IXLCell cell;

    internal CellSelection(Worksheet worksheet, IXLCell cell)
    {
        this.worksheet = worksheet;
        this.cell = cell;
    }

    /// <summary>Numbers (in the current culture) are stored as numbers, anything else as text.</summary>
    public void SetValue(string value)
    {
        if (string.IsNullOrEmpty(value))
            cell.Clear(XLClearOptions.Contents);
        else if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
            cell.Value = number;
        else
            cell.Value = value;
    }

    public void SetIsWrapped(bool value) => cell.Style.Alignment.WrapText = value;

    public void SetStyleName(string styleName)
    {
        CellStyle style = worksheet.Workbook.Styles[styleName]
            ?? throw new ArgumentException($"No style named '{styleName}'.", nameof(styleName));
        style.ApplyTo(cell.Style);
    }
}

public class Columns
{
    private readonly Worksheet worksheet;

    internal Columns(Worksheet worksheet)
    {
        this.worksheet = worksheet;
    }

    public ColumnSelection this[int columnIndex] => new(worksheet.XL.Column(columnIndex + 1));
}

public class ColumnWidth
{
    public ColumnWidth(double value, bool isCustom)
    {
        Value = value;
        IsCustom = isCustom;
    }

    /// <summary>Width in pixels.</summary>
    public double Value { get; }

    public bool IsCustom { get; }
}

public class RangePropertyValue<T>
{
    internal RangePropertyValue(bool isIndeterminate, T value)
    {
        IsIndeterminate = isIndeterminate;
        Value = value;
    }

    public bool IsIndeterminate { get; }

    public T Value { get; }
}

public class ColumnSelection
{
    // Excel column widths count characters of the default font (about 7 pixels each, plus 5 of padding).
    private const double PixelsPerCharacter = 7;
    private const double Padding = 5;
    private readonly IXLColumn column;

    internal ColumnSelection(IXLColumn column)
    {
        this.column = column;
    }

    public void SetWidth(ColumnWidth width)
    {
        column.Width = Math.Max(0, (width.Value - Padding) / PixelsPerCharacter);
    }

    public void AutoFitWidth()
    {
        column.AdjustToContents();
    }

    public RangePropertyValue<ColumnWidth> GetWidth() =>
        new(false, new ColumnWidth(column.Width * PixelsPerCharacter + Padding, true));
}

public class CellRange
{
    public CellRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex)
    {
        FromIndex = (fromRowIndex, fromColumnIndex);
        ToIndex = (toRowIndex, toColumnIndex);
    }

    public (int RowIndex, int ColumnIndex) FromIndex { get; }

    public (int RowIndex, int ColumnIndex) ToIndex { get; }

    internal bool IsEmpty => ToIndex.RowIndex < FromIndex.RowIndex || ToIndex.ColumnIndex < FromIndex.ColumnIndex;

    internal IXLRange ToXL(IXLWorksheet sheet) =>
        sheet.Range(FromIndex.RowIndex + 1, FromIndex.ColumnIndex + 1, ToIndex.RowIndex + 1, ToIndex.ColumnIndex + 1);
}

public class AutoFilter
{
    private readonly Worksheet worksheet;
    private CellRange filterRange;

    internal AutoFilter(Worksheet worksheet)
    {
        this.worksheet = worksheet;
    }

    /// <summary>Setting a range puts Excel's filter buttons on its first row.</summary>
    public CellRange FilterRange
    {
        get => filterRange;
        set
        {
            filterRange = value;
            if (worksheet.XL.AutoFilter.IsEnabled)
                worksheet.XL.AutoFilter.Clear();
            if (value != null && !value.IsEmpty)
                value.ToXL(worksheet.XL).SetAutoFilter();
        }
    }
}

/// <summary>The range a sort applies to; set without sort conditions, it orders nothing.</summary>
public class SortState
{
    public CellRange SortRange { get; private set; }

    public void Set(CellRange sortRange)
    {
        SortRange = sortRange;
    }
}
