/*
 * Parses an int and returns 0 when the text is null or is not a valid integer.
 */
namespace Pelbefen.Utilities.Others;

public class Parsing
{
    public static int Int32TryParse(string value)
    {
        int @int;
        return !int.TryParse(value, out @int) ? 0 : @int;
    }
}
