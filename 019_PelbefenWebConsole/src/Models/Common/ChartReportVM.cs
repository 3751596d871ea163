/*
 * Declares an empty view model that has only a parameterless constructor.
 */
namespace Pelbefen.Web.Console.Models.Common
{
    public class ChartReportVM
    {
        public ChartReportVM()
        {
        }
    }
}
