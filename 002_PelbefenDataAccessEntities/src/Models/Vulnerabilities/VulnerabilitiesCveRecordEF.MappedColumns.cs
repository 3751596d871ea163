/*
 * Entity Framework entity for one CVE record, with its description, CVSS v3.1, v3.0 and v2 scores,
 * severity, and dates; each score and date is nullable.
 */
namespace Pelbefen.DataAccess.Entities.Models.Vulnerabilities
{
    public class VulnerabilitiesCveRecordEF : HorizonEntityBase
    {
        public string? CveId { get; set; }
        public string? Description { get; set; }
        public double? CvssV31Score { get; set; }
        public double? CvssV30Score { get; set; }
        public double? CvssV2Score { get; set; }
        public string? Severity { get; set; }
        public DateTime? Published { get; set; }
        public DateTime? LastModified { get; set; }
        /// <summary>
        /// The list starts empty, so matches can be added to a new record without a null check.
        /// </summary>
        public List<VulnerabilitiesCpeMatchEF> VulnerabilitiesCpes { get; set; } = [];
    }
}
