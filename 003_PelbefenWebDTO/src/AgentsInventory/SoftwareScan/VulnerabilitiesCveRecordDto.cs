/*
 * Holds one CVE record with its description, publish time and CVSS scores.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A CVE record with its CVSS scores.
/// </summary>
public class VulnerabilitiesCveRecordDto : BaseDto
{
    public Guid Id { get; set; }
    public string CveId { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// One score per CVSS version, from 0.0 to 10.0; each is null when that version's score is
    /// absent.
    /// </summary>
    public double? CvssV31Score { get; set; }
    public double? CvssV30Score { get; set; }
    public double? CvssV2Score { get; set; }
    public DateTime? Published { get; set; }
}
