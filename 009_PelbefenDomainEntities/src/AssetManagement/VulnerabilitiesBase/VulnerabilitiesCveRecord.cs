/*
 * Entity for one CVE entry: its identifier, description, optional CVSS scores for three versions,
 * severity, publication dates and the CPE matches that belong to it.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;

public class VulnerabilitiesCveRecord : BaseModel
{
    public VulnerabilitiesCveRecord()
    {
        Id = Guid.NewGuid();
    }

    public string CveId { get; set; }
    public string Description { get; set; }
    public double? CvssV31Score { get; set; }
    public double? CvssV30Score { get; set; }
    public double? CvssV2Score { get; set; }
    public string Severity { get; set; }
    public DateTime? Published { get; set; }
    public DateTime? LastModified { get; set; }


    /// <summary>
    /// Starts as an empty list, so matches can be added to a new record without a null check.
    /// </summary>
    public List<VulnerabilitiesCpeMatch> VulnerabilitiesCpes { get; set; } = new();
}
