/*
 * Issues global search widget parameters: a scope filter and an interval filter, both shared enums
 * that start at their default values.
 */
using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetIssuesGlobalSearchParametersVM : WidgetParametersVM
    {
        [Display(Name = "Scope filter")]
        public WidgetIssueSearchScopeFilter ScopeFilter { get; set; }

        [Display(Name = "Interval filter")]
        public WidgetIssueSearchIntervalFilter IntervalFilter { get; set; }
    }
}
