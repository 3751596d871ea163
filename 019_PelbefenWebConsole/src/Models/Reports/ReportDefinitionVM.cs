/*
 * Carries one report definition to and from its modal view: translated name, description, filter,
 * chart type, module and chart configuration. Helper methods classify the report by its type
 * system code and map its module to a grid key.
 */
using System.ComponentModel.DataAnnotations;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;

namespace Pelbefen.Web.Console.Models.Reports;

public class ReportDefinitionVM : ModalContentVM, IPelbefenCloneable
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]//not needed, for display
    public string NameTranslated { get; set; }

    [Required]
    [Display(Name = "Name")] //neccessary for validations
    public Guid? NameId { get; set; }

    [TranslationRequired]
    [Display(Name = "Name")] //neccessary for validations
    public TranslationInlineVM Name { get; set; }

    [Display(Name = "Description")]
    public string Description { get; set; }

    [Display(Name = "Filter")]
    public IFilter Filter { get; set; }
    


    public ChartType ChartType { get; set; }

    public ChartReportModule Module { get; set; }

    public int? BusinessObject { get; set; }
    public ChartConfigurationVM Configuration { get; set; }

    public string DataParameters { get; set; }

    public Guid? ReportDefinitionTypeSystemCode { get; set; }
    /// <summary>
    /// Kept out of JSON; must be filled before GetReportTypes is called.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<ReportDefinitionTypeDto> ReportTypes { get;set; }
    /// <summary>
    /// Turns each report type into an option that shows its translated name and uses its system
    /// code as the value.
    /// </summary>
    public IEnumerable<SelectListItem> GetReportTypes()
    {
        return this.ReportTypes.Select(x => new SelectListItem {Text = x.NameTranslated, Value = x.SystemCode.ToString()});
    }
    public int Step { get; set; }

    public bool IsPredefined { get; set; }
    /// <summary>
    /// Fixes the modal view path; the other constructor chains here.
    /// </summary>
    public ReportDefinitionVM() : base("Reports/ReportDefinitionView")
    {
    }

    /// <summary>
    /// Seeds Name with a translation model built for the given languages.
    /// </summary>
    public ReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        this.Name = new TranslationInlineVM(avalaibleLanguages);
    }

    public bool IsUserDefined(){
        return this.ReportDefinitionTypeSystemCode == SystemReportDefinitionTypeCode.UserDefined;
    }
    /// <summary>
    /// True only for a pie chart of the issues open/close type whose configuration sub-aggregates
    /// by date. Configuration is read only when the first two checks pass, so it must be set in
    /// that case.
    /// </summary>
    public bool IsNewCloseDynamic()
    {
        return this.ChartType == ChartType.Pie && this.ReportDefinitionTypeSystemCode == SystemReportDefinitionTypeCode.IssuesOpenClose && Configuration.IsDateSubAggregate();
    }

    /// <summary>
    /// Desktop and mobile agents share the agent grid; modules without a case map to an empty
    /// string.
    /// </summary>
    public string GetViewCode()
    {
        return Module switch
        {
            ChartReportModule.Issues => HorizonGridKey.GridIssues,
            ChartReportModule.AssetManagement => HorizonGridKey.GridAssets,
            ChartReportModule.Document => HorizonGridKey.GridDocuments,
            ChartReportModule.DesktopAgents => HorizonGridKey.GridAgent,
            ChartReportModule.CMDB => HorizonGridKey.GridConfigurationItems,
            ChartReportModule.MobileAgent => HorizonGridKey.GridAgent,
            _ => ""
        };
    }
    
}
