/*
 * Holds one report's settings, mostly as strings. Its helpers turn aggregate codes stored as
 * numeric text into the Aggregate enum, to tell whether a sub-aggregation is date-based and to
 * pick the date grouping.
 */
using Pelbefen.Shared.Reports;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.Common.Reports
{
    public class ReportDataParameters
    {
        public string CategoryField { get; set; }
        public string QuestionnaireCategoryField { get; set; }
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

        public string CategoryFieldTitle { get; set; }
        public string FieldTitle { get; set; }
        public string MetricsItemTitle { get; set; }

        public string AggregateField { get; set; }
        public string SubAggregateField { get; set; }
        public string DateAggregate { get; set; }
        public EReportUnitType UnitType { get; set; }
        public List<string> ColumnFields { get; set; }
        public string WorklogColumn { get; set; }
        public string UnitTypeMask { get; set; }

        /// <summary>
        /// Only SubAggregateField is checked; AggregateField and DateAggregate play no part in this
        /// result.
        /// </summary>
        public bool IsDateSubAggregate() {
            return IsDateAggregate(this.SubAggregateField);
        }

        private bool IsDateAggregate(string aggregateField) {
            // Null, empty or non-numeric text gives false rather than throwing.
            if (!int.TryParse(aggregateField, out int aggregateValue)) return false;

            // The cast has no range check. For example, "7" becomes (Aggregate)7 and is true only
            // if 7 equals Day, Month, Quarter or Year.
            Aggregate aggregate = (Aggregate)aggregateValue;
            return aggregate == Pelbefen.Shared.Reports.Aggregate.Day || aggregate == Pelbefen.Shared.Reports.Aggregate.Month || aggregate == Pelbefen.Shared.Reports.Aggregate.Quarter || aggregate == Pelbefen.Shared.Reports.Aggregate.Year;
        }

        public Aggregate GetDateAggregate() {
            // Null or empty text defaults to Day. Other text goes to int.Parse, which throws
            // FormatException when it is not an integer.
            if (string.IsNullOrEmpty(this.DateAggregate)) return Pelbefen.Shared.Reports.Aggregate.Day;

            return (Aggregate)int.Parse(this.DateAggregate);
        }
    }
}
