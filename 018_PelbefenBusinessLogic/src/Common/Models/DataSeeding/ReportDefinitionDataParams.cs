using Pelbefen.Shared.AssetManagement;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Bag of chart and KPI settings serialized to JSON and stored as a report definition's
    /// DataParameters, so property names become JSON keys and renaming one changes the stored
    /// format. Every member is optional, and unset references serialize as null.
    /// </summary>
    internal class ReportDefinitionDataParams
    {
        /// <summary>
        /// Gets or sets the name of the category field used for categorization.
        /// </summary>
        public string? CategoryField { get; set; }

        /// <summary>
        /// Gets or sets the field that is evaluated; can be of any type.
        /// </summary>
        public object? Field { get; set; }

        /// <summary>
        /// Gets or sets the aggregation method applied to the data (e.g., Sum, Average, Count).
        /// </summary>
        public string? Aggregate { get; set; }

        /// <summary>
        /// Gets or sets the metric item that is evaluated; null indicates no specific metric.
        /// </summary>
        public string? MetricsItem { get; set; }

        /// <summary>
        /// Gets or sets the name of the report; null indicates default or unspecified name.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the title of the report; null indicates no title is set.
        /// </summary>
        public string? Title { get; set; }

        /// <summary>
        /// Gets or sets the JSON filters applied to the report; null indicates no filters.
        /// </summary>
        public string? Filters { get; set; }

        /// <summary>
        /// Gets or sets whether the chart should be stacked (e.g., for bar charts).
        /// </summary>
        public bool IsStacked { get; set; }

        /// <summary>
        /// Gets or sets whether the chart should be grouped (e.g., for bar charts).
        /// </summary>
        public bool IsGrouped { get; set; }

        /// <summary>
        /// Gets or sets the threshold value for conditional formatting or filtering.
        /// </summary>
        public double ConditionValue { get; set; }

        /// <summary>
        /// Gets or sets the condition that triggers formatting or filtering (e.g., "value &lt; 10").
        /// </summary>
        public object? Condition { get; set; }

        // KpiProperties

        /// <summary>
        /// Gets or sets the display text for a KPI (e.g., "Licznik").
        /// </summary>
        public string? Text { get; set; }

        /// <summary>
        /// Gets or sets the color for the KPI's icon background, in hex format (e.g., "3f6ba1").
        /// </summary>
        public string? Color { get; set; }

        /// <summary>
        /// Gets or sets the foreground color for the KPI, such as the icon color; null indicates default.
        /// </summary>
        public object? ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the icon name for a KPI, corresponding to FontAwesome (e.g., "fa-user-chart").
        /// </summary>
        public string? Icon { get; set; }

        // KpiFirstProperties

        /// <summary>
        /// Gets or sets the title of the category field used in KPIs or reports.
        /// </summary>
        public string? CategoryFieldTitle { get; set; }

        /// <summary>
        /// Gets or sets the title of the field evaluated; null indicates no specific title.
        /// </summary>
        public string? FieldTitle { get; set; }

        /// <summary>
        /// Gets or sets the title of the metric item; null indicates no specific title.
        /// </summary>
        public string? MetricsItemTitle { get; set; }

        /// <summary>
        /// Gets or sets the field used for aggregation (e.g., "Id" for counting assets).
        /// </summary>
        public string? AggregateField { get; set; }

        /// <summary>
        /// Gets or sets the field used for secondary aggregation, can be of any type; null indicates none.
        /// </summary>
        public object? SubAggregateField { get; set; }

        /// <summary>
        /// Gets or sets whether aggregation is applied by date; null indicates no date-based aggregation.
        /// </summary>
        public object? DateAggregate { get; set; }

        /// <summary>
        /// Gets or sets the unit type for the report data representation.
        /// </summary>
        public int UnitType { get; set; }

        /// <summary>
        /// Gets or sets the list of column fields included in grouped values for reports.
        /// </summary>
        public List<string>? ColumnFields { get; set; }
    }

}
