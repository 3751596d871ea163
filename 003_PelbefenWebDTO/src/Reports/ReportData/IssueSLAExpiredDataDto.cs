/*
 * Holds counts of SLA breaches in response and in resolution for one group and an optional
 * sub-group.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueSLAExpiredDataDto : BaseDto
{
    public string? Group { get; set; }

    public string? SubGroup { get; set; }

    public int NumberOfExpierdInResponse { get; set; }

    public int NumberOfExpierdInResolution { get; set; }

    public IssueSLAExpiredDataDto()
    {

    }

    /// <summary>
    /// The sub-group comes last and is optional, so a group-only row can be built from three
    /// arguments, leaving SubGroup null.
    /// </summary>
    public IssueSLAExpiredDataDto(string group, int expiredInResponse, int expiredInResolution, string? subGroup = null)
    {
        Group = group;
        SubGroup = subGroup;
        NumberOfExpierdInResponse = expiredInResponse;
        NumberOfExpierdInResolution = expiredInResolution;
    }
}
