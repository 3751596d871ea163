/*
 * Holds one group's SLA percentages: the issue count plus the met and missed shares for both
 * response and resolution. Two constructors fill the same values, one for group-only rows and one
 * that also takes a sub-group. Neither sets GroupObjectId or SubGroupObjectId, so both stay null
 * unless assigned afterwards.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueSLAPercentageDataDto : BaseDto
{
    public string? Group { get; set; }

    public string? GroupObjectId { get; set; }

    public string? SubGroup { get; set; }
    public string? SubGroupObjectId { get; set; }

    public int IssueCount { get; set; }

    public double PercentOKInResponse { get; set; }

    public double PercentOKInResolution { get; set; }

    public double PercentNOKInResponse { get; set; }

    public double PercentNOKInResolution { get; set; }

    public IssueSLAPercentageDataDto()
    {

    }

    /// <summary>
    /// Group-only form. SubGroup is left null, and the four percentages follow the count in the
    /// order met response, met resolution, missed response, missed resolution.
    /// </summary>
    public IssueSLAPercentageDataDto(string group, int issueCount, double okInResponse, double okInResolution, double nOKInResponse, double nOKInResolution)
    {
        Group = group;
        IssueCount = issueCount;
        PercentOKInResponse = okInResponse;
        PercentOKInResolution = okInResolution;
        PercentNOKInResponse = nOKInResponse;
        PercentNOKInResolution = nOKInResolution;
    }

    /// <summary>
    /// Same as the group-only form, except that SubGroup is set from the second argument.
    /// </summary>
    public IssueSLAPercentageDataDto(string group, string subGroup, int issueCount, double okInResponse, double okInResolution, double nOKInResponse, double nOKInResolution)
    {
        Group = group;
        SubGroup = subGroup;
        IssueCount = issueCount;
        PercentOKInResponse = okInResponse;
        PercentOKInResolution = okInResolution;
        PercentNOKInResponse = nOKInResponse;
        PercentNOKInResolution = nOKInResolution;
    }
}
