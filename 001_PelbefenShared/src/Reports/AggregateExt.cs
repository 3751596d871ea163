/*
 * Returns true only for 0 through 4; any other value returns false.
 */
namespace Pelbefen.Shared.Reports;

public class AggregateExt
{
    public static bool IsDate(int v)
    {
        return v == 0 || v == 1 || v == 2 || v == 3 || v == 4;
    }
}
