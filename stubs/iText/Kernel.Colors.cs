// Stands in for iText.Kernel.Colors (Color, DeviceRgb, ColorConstants) of iText 7.
namespace iText.Kernel.Colors;

public class Color
{
    internal Color(int red, int green, int blue)
    {
        Red = red;
        Green = green;
        Blue = blue;
    }

    internal int Red { get; }

    internal int Green { get; }

    internal int Blue { get; }

    internal iTextSharp.text.BaseColor ToBaseColor() => new(Red, Green, Blue);
}

public class DeviceRgb : Color
{
    public DeviceRgb(int red, int green, int blue)
        : base(red, green, blue)
    {
    }
}

public static class ColorConstants
{
    public static readonly Color BLACK = new DeviceRgb(0, 0, 0);
    public static readonly Color WHITE = new DeviceRgb(255, 255, 255);
    public static readonly Color RED = new DeviceRgb(255, 0, 0);
}
