/*
 * Three short formats for a grid date or time column.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    public enum GridDataColumnFormat
    {
        ShortTime,
        ShortDate,
        ShortDateTime,
    }
}
