/*
 * Entity Framework entity for one CPE match of a vulnerability record: a CPE 2.3 URI, vendor,
 * product, version and version bounds, and a vulnerable flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Vulnerabilities
{
    public class VulnerabilitiesCpeMatchEF : HorizonEntityBase
    {
        public string? Cpe23Uri { get; set; }
        public string? Vendor { get; set; }
        public string? Product { get; set; }
        public string? Version { get; set; }
        /// <summary>
        /// As the names state, the start bound is inclusive and the end bound exclusive; both are
        /// nullable text.
        /// </summary>
        public string? VersionStartIncluding { get; set; }
        public string? VersionEndExcluding { get; set; }
        public bool Vulnerable { get; set; }

        /// <summary>
        /// This key is required, so each match belongs to one CVE record and appears in that
        /// record's match list.
        /// </summary>
        [ForeignKey(nameof(VulnerabilitiesCveRecord))]
        public Guid VulnerabilitiesCveRecordId { get; set; }
        public VulnerabilitiesCveRecordEF VulnerabilitiesCveRecord { get; set; }
    }
}
