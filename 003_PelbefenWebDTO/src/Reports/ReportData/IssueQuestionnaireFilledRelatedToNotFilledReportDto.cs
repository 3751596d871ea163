/*
 * Holds one group's questionnaire fill rate. It compares how many issues had the questionnaire
 * filled against the issue total, and derives Percent from those two counts on every read.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueQuestionnaireFilledRelatedToNotFilledReportDto : BaseDto
{
    /// <summary>
    /// Sets the group label, its id and both counts in a single call.
    /// </summary>
    public IssueQuestionnaireFilledRelatedToNotFilledReportDto(string aggregateData, string aggregateDataId, int filled, int notFilled)
    {
        AggregateField = aggregateData;
        AggregateFieldId = aggregateDataId;
        Filled = filled;
        TotalIssues = notFilled;
    }

    public IssueQuestionnaireFilledRelatedToNotFilledReportDto()
    {

    }

    [Display(Name = "Group")]
    public string? AggregateField { get; set; }

    [ExcelIgnore]
    public string? AggregateFieldId { get; set; }

    public int Filled { get; set; }
    public int TotalIssues { get; set; }

    /// <summary>
    /// Gives the filled share of TotalIssues as a percentage rounded to two places; for example, 1
    /// of 3 gives 33.33. Because the division is done in double, a TotalIssues of zero yields NaN
    /// or infinity rather than throwing an exception.
    /// </summary>
    public double Percent
    {
        get { return Math.Round((double)Filled * 100 / TotalIssues, 2); }
    }
}
