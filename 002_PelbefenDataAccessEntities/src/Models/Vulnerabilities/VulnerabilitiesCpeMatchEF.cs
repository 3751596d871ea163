using Pelbefen.Shared.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Entities.Models.Vulnerabilities;

/// CPE match entry belonging to a CVE record.
public class VulnerabilitiesCpeMatchEF : BasicEntity
{
	/// CVE record identifier.
	public Guid VulnerabilitiesCveRecordEFId { get; set; }

	/// Navigation property for the CVE record.
	public VulnerabilitiesCveRecordEF VulnerabilitiesCveRecordEF { get; set; }

	#region EntityFrameworkComputedColumns

	/// CVSS base score for the CVE.
	public Decimal? CvssBaseScore { get; set; }

	/// CVSS version (e.g., "v2", "v3", "v4" etc.).
	[StringLength(50)]
	[RegularExpression("^[a-zA-Z0-9:]+$")]
	public String? CvssVersion { get; set; }

	/// CVSS base severity rating (e.g., "NONE", "LOW", "MEDIUM", "HIGH", "CRITICAL").
	public EnumCveStatus? CvssBaseSeverity { get; set; }

	/// CVSS attack vector (e.g., "LOCAL", "NETWORK", etc.).
	[StringLength(50)]
	public String? CvssAttackVector { get; set; }

	/// CVSS attack complexity rating (e.g., "LOW", "HIGH", etc.).
	[StringLength(50)]
	public String? CvssAttackComplexity { get; set; }

	/// CVSS privileges required rating (e.g., "NONE", "LOW", "HIGH", etc.).
	[StringLength(50)]
	public String? CvssPrivilegesRequired { get; set; }

	/// CVSS user interaction rating (e.g., "NONE", "REQUIRED", etc.).
	[StringLength(50)]
	public String? CvssUserInteraction { get; set; }

	/// CVSS scope rating (e.g., "UNCHANGED", "CHANGED", etc.).
	[StringLength(50)]
	public String? CvssScope { get; set; }

	/// CVSS confidentiality impact rating (e.g., "NONE", "LOW", "HIGH", etc.).
	[StringLength(50)]
	public String? CvssConfidentialityImpact { get; set; }

	/// CVSS integrity impact rating (e.g., "NONE", "LOW", "HIGH", etc.).
	[StringLength(50)]
	public String? CvssIntegrityImpact { get; set; }

	/// CVSS availability impact rating (e.g., "NONE", "LOW", "HIGH", etc.).
	[StringLength(50)]
	public String? CvssAvailabilityImpact { get; set; }

	/// Exploitability subscore for CVSS.
	public Decimal? CvssExploitabilityScore { get; set; }

	/// Impact subscore for CVSS.
	public Decimal? CvssImpactScore { get; set; }

	/// Vendor identifier for the CPE.
	[StringLength(50)]
	[RegularExpression("^[a-zA-Z0-9]+$")]
	public String? CpeVendor { get; set; }

	/// Product identifier for the CPE.
	[StringLength(50)]
	[RegularExpression("^[a-zA-Z0-9]+$")]
	public String? CpeProduct { get; set; }

	/// Version identifier for the CPE.
	[StringLength(50)]
	public String? CpeVersion { get; set; }

	/// Flag indicating if this CPE match uses wildcards.
	public Boolean? CpeIsWildcard { get; set; }

	/// Flag indicating whether the match is vulnerable.
	public Boolean? VulnerabilityMatchDetail { get; set; }

	#endregion
}
