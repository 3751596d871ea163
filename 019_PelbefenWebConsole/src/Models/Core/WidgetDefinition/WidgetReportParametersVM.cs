/*
 * Report widget parameters: the id of the report to show, which is null until one is picked.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetReportParametersVM : WidgetParametersVM
    {
        [Display(Name = "Report")]
        public Guid? ReportId { get; set; }
    }
}
