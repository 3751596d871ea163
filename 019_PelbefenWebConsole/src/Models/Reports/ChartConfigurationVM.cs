/*
 * Holds the settings of one report chart and the option lists used to edit them. The settings
 * cover what is grouped, measured and aggregated, and how the chart is titled, coloured and given
 * an icon. Each option-list property calls a virtual Get method on every read. The base versions
 * return empty sequences, so a derived type has to override them to offer choices. The lists carry
 * JsonIgnore, so ToJson writes only the chosen values and flags.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Web.Console.Models.Reports;

public class ChartConfigurationVM : IChartConfiguration
{
    /// <summary>
    /// Computed anew on each access; JsonIgnore keeps this and the other option lists out of the
    /// serialized configuration.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<SelectListItem> CategoryFileds => GetCategoryFileds();
    [JsonIgnore]
    public IEnumerable<SelectListItem> Fields => GetFileds();
    [JsonIgnore]
    public IEnumerable<SelectListItem> MetricsItems => GetMetricsItems();
    [JsonIgnore]
    public IEnumerable<SelectListItem> Conditions => GetConditions();
    [JsonIgnore]
    public IEnumerable<SelectListItem> DateAggregates => GetDateAggregates();
    [JsonIgnore]
    public IEnumerable<SelectListItem> Aggregates => GetAggregates();
    [JsonIgnore]
    public IEnumerable<SelectListItem> SubAggregates => GetSubAggregates();
    [JsonIgnore]
    public IEnumerable<SelectListItem> UnitTypes => GetUnitTypes();
    [JsonIgnore]
    public IEnumerable<SelectListItem> WorkLogColumns => GetWorkLogColumns();
    /// <summary>
    /// Starts as hours, so a configuration that never sets it stays in hours, including JSON that
    /// lacks this property.
    /// </summary>
    public EReportUnitType UnitType { get; set; } = EReportUnitType.Hours;
    public string CategoryField { get; set; }
    public string Field { get; set; }
    public string Aggregate { get; set; }
    public string MetricsItem { get; set; }
    public string Name { get; set; }
    public string Title { get; set; }
    public string Filters { get; set; }
    public bool IsStacked { get; set; }
    public bool IsGrouped { get; set; }
    public double ConditionValue { get; set; }
    public string Condition { get; set; }
    public string Text { get; set; }
    public string Color { get; set; }
    public string ForegroundColor { get; set; }
    public string Icon { get; set; }

    /// <summary>
    /// A value containing a space is taken as a full class list and returned unchanged. A single
    /// token gets the "fas" prefix, and null or whitespace gives an empty string. For example,
    /// "fa-chart-pie" becomes "fas fa-chart-pie", while "far fa-star" comes back as is. An
    /// all-space value also takes the first branch and is returned unchanged.
    /// </summary>
    public string GetIcon()
    {
        if (Icon?.Contains(' ') ?? false)
        {
            return Icon;
        }
        else
        {
            return string.IsNullOrWhiteSpace(Icon) ? "" : $"fas {Icon}";
        }
    }

    public string CategoryFieldTitle { get; set; }
    public string FieldTitle { get; set; }
    public string MetricsItemTitle { get; set; }
    public string AggregateField { get; set; }
    public string SubAggregateField { get; set; }
    public string DateAggregate { get; set; }
    public string UnitTypeMask { get; set; }
    public string WorkLogColumn { get; set; }
    public Guid? UIViewDefinitionId { get; set; }

    public Guid? ScheduleDefinitionId { get; set; }
    /// <summary>
    /// Base versions return empty sequences; override them to supply options for the matching
    /// property above.
    /// </summary>
    public virtual IEnumerable<SelectListItem> GetCategoryFileds() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetFileds() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetMetricsItems() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetConditions() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetDateAggregates() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetAggregates() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetSubAggregates() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetUnitTypes() { return new List<SelectListItem>(); }
    public virtual IEnumerable<SelectListItem> GetWorkLogColumns() { return Enumerable.Empty<SelectListItem>(); }


    /// <summary>
    /// No-op in the base class; overrides can use it to receive a localizer.
    /// </summary>
    public virtual void SetLocalizer(IStringLocalizer localizer) { }

    /// <summary>
    /// Serializes the public properties except those marked JsonIgnore, so the option lists are
    /// left out.
    /// </summary>
    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }

    public virtual IChartConfiguration FromJson(string value)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// True when SubAggregateField holds the number of the Day, Week, Month, Quarter or Year
    /// aggregate.
    /// </summary>
    public bool IsDateSubAggregate()
    {
        return IsDateAggregate(SubAggregateField);
    }

    /// <summary>
    /// Null or non-numeric input returns false. A number is cast to Aggregate without checking that
    /// the value is defined, so an unknown number just fails the match.
    /// </summary>
    bool IsDateAggregate(string aggregateField)
    {
        if (!int.TryParse(aggregateField, out int result)) return false;
        else
        {
            var aggregate = (Pelbefen.Shared.Reports.Aggregate)result;
            return aggregate is Pelbefen.Shared.Reports.Aggregate.Day or Pelbefen.Shared.Reports.Aggregate.Week or Pelbefen.Shared.Reports.Aggregate.Month or Pelbefen.Shared.Reports.Aggregate.Quarter or Pelbefen.Shared.Reports.Aggregate.Year;
        }
    }
}
