/*
 * Carries the settings of one report item: category, field, aggregate, filters, display text,
 * colours, icon and time unit options. Every member is a plain settable property. Only IsStacked
 * and IsGrouped get explicit defaults, both false.
 */
namespace Pelbefen.Shared.Reports;

using System;

public class ReportDataParameters
{
    /// <summary>
    /// CMDB_CI: Name - Type of Organization (for publication), CMDB_CI: Name (Organizational Unit)
    /// </summary>
    public string CategoryField { get; set; }

    public string Field { get; set; }

    public string Aggregate { get; set; }

    public string MetricsItem { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    public string Filters { get; set; }

    public bool IsStacked { get; set; } = false;

    public bool IsGrouped { get; set; } = false;

    /// <summary>
    /// A double that reads 0 when unset, so an unset threshold cannot be told apart from a real
    /// zero.
    /// </summary>
    public double ConditionValue { get; set; }

    public string Condition { get; set; }

    public string Text { get; set; }
    public string Color { get; set; }

    public string ForegroundColor { get; set; }

    public string Icon { get; set; }

    public string CategoryFieldTitle { get; set; }

    public string FieldTitle { get; set; }

    public string MetricsItemTitle { get; set; }

    public string AggregateField { get; set; }

    public string SubAggregateField { get; set; }

    public string DateAggregate { get; set; }

    public int UnitType { get; set; }

    [Obsolete("Unused")] public string QuestionnaireCategoryField { get; set; }

    public string UnitTypeMask { get; set; }

    public string WorkLogColumn { get; set; }

    /// <summary>
    /// Nullable, so a missing link stays null rather than holding a default Guid.
    /// </summary>
    public Guid? UIViewDefinitionId { get; set; }
    public Guid? ScheduleDefinitionId { get; set; }
}
