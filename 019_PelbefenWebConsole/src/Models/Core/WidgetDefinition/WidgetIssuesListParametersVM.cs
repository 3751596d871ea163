/*
 * Parameters shared by the issues list and client issues list widgets: filters, sort settings and
 * a view template, all held as plain strings.
 */
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetIssuesListParametersVM : WidgetParametersVM
    {
        public string? Filters { get; set; }
        public string? Sort { get; set; }
        public string? SortAttrribute { get; set; }
        public string? SortOrder { get; set; }
        public string? ViewTemplate { get; set; }
    }
}
