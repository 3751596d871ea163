/*
 * Lists report units from seconds to days, plus CustomMask at 4.
 */
namespace Pelbefen.Shared.Reports
{
    public enum EReportUnitType
    {
        Seconds = 0,
        Minutes = 1,
        Hours = 2,
        Days = 3,
        CustomMask = 4,
    }
}
