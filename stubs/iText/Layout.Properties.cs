// Stands in for iText.Layout.Properties (alignments, UnitValue, AreaBreakType) of iText 7.
namespace iText.Layout.Properties;

public enum TextAlignment
{
    LEFT,
    CENTER,
    RIGHT,
    JUSTIFIED,
}

public enum HorizontalAlignment
{
    LEFT,
    CENTER,
    RIGHT,
}

public enum VerticalAlignment
{
    TOP,
    MIDDLE,
    BOTTOM,
}

public enum AreaBreakType
{
    NEXT_AREA,
    NEXT_PAGE,
    LAST_PAGE,
}

public class UnitValue
{
    private UnitValue(float value, bool percent)
    {
        Value = value;
        IsPercent = percent;
    }

    public float Value { get; }

    public bool IsPercent { get; }

    public static UnitValue CreatePercentValue(float value) => new(value, true);

    public static UnitValue CreatePointValue(float value) => new(value, false);
}
