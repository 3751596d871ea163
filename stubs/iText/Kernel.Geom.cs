// Stands in for iText.Kernel.Geom (Rectangle, PageSize) of iText 7.
namespace iText.Kernel.Geom;

public class Rectangle
{
    public Rectangle(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public Rectangle(float width, float height)
        : this(0, 0, width, height)
    {
    }

    protected float X { get; }

    protected float Y { get; }

    protected float Width { get; }

    protected float Height { get; }

    public float GetX() => X;

    public float GetY() => Y;

    public float GetWidth() => Width;

    public float GetHeight() => Height;
}

public class PageSize : Rectangle
{
    public static readonly PageSize A4 = new(595f, 842f);

    public PageSize(float width, float height)
        : base(width, height)
    {
    }

    /// <summary>
    /// The same size turned by 90 degrees (landscape for a portrait size).
    /// </summary>
    public PageSize Rotate() => new(Height, Width);
}
