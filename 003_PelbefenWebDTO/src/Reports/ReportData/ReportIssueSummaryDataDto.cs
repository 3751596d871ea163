/*
 * Extends the generic report point with issue summary counts for a group and an optional
 * sub-group. It counts new and not responded, in progress, and closed issues, each beside its
 * SLA-expired count, plus an average resolution time. The inherited Field, CategoryField and Data
 * stay at their defaults unless set separately.
 */
using Pelbefen.Shared;


namespace Pelbefen.Web.DTO.Reports.ReportData;

public class ReportIssueSummaryDataDto : ReportDataDto
{
    public ReportIssueSummaryDataDto() : base()
    {

    }
    /// <summary>
    /// Takes the counts in column order, with the optional subGroup last. SubGroupingObjectId is
    /// left null.
    /// </summary>
    public ReportIssueSummaryDataDto(string group, string groupingObjectId, int newNotResponded, int newNotRespondedSLAExipred,
        int inProgress, int expiredInProgress, int closed, int closedSlaExpired, double avgResolutionTime,
        string? subGroup = null)
    {
        Group = group;
        GroupingObjectId = groupingObjectId;
        SubGroup = subGroup;
        NewNotResponded = newNotResponded;
        NewNotRespondedSLAExipred = newNotRespondedSLAExipred;
        InProgress = inProgress;
        ExpiredInProgress = expiredInProgress;
        Closed = closed;
        ClosedSLAExpired = closedSlaExpired;
        AvarageResolutionTime = avgResolutionTime;
    }


    public string? Group { get; set; }

    /// <summary>
    /// Hides the base class's property of the same name, so which value is read or written depends
    /// on whether the object is handled as this type or as ReportDataDto.
    /// </summary>
    public string? GroupingObjectId { get; set; }

    public string? SubGroup { get; set; }
    public string? SubGroupingObjectId { get; set; }

    public int NewNotResponded { get; set; }

    public int NewNotRespondedSLAExipred { get; set; }

    public int InProgress { get; set; }

    public int ExpiredInProgress { get; set; }

    public int Closed { get; set; }

    public int ClosedSLAExpired { get; set; }

    public double AvarageResolutionTime { get; set; }
}
