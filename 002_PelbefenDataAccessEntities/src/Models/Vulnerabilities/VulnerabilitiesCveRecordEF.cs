using Pelbefen.Shared.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Entities.Models.Vulnerabilities
{
	/// <summary>
	/// Represents an advisory for known vulnerabilities (CVEs) or other security advisories.
	/// </summary>
	/// <remarks>
	/// Serves as the parent record for multiple <see cref="VulnerabilitiesCpeMatchEF"/> entries (the "child registry").
	/// </remarks>
	public class VulnerabilitiesCveRecordEF : BasicEntity
	{
		/// <summary>Formal CVE identifier or advisory code.</summary>
		[StringLength(50)]
		[RegularExpression("^[a-zA-Z0-9:-]+$")]
		public string? CVE { get; set; }

		/// <summary>Date the CVE was reserved.</summary>
		public DateTime? DateReserved { get; set; }

		/// <summary>Date the CVE was made public.</summary>
		public DateTime? DatePublished { get; set; }

		/// <summary>Date the CVE record was last updated.</summary>
		public DateTime? DateUpdated { get; set; }

		/// <summary>Human-readable or machine-readable details describing the advisory.</summary>
		public string? Details { get; set; }

		/// <summary>Current severity status for this advisory.</summary>
		public EnumCveStatus Status { get; set; } = EnumCveStatus.NONE;

		#region CVSS Metrics

		/// <summary>CVSS base score for the CVE.</summary>
		public decimal? CvssBaseScore { get; set; }

		/// <summary>CVSS version (e.g., "v2", "v3", "v4" etc.).</summary>
		[StringLength(50)]
		[RegularExpression("^[a-zA-Z0-9:]+$")]
		public string? CvssVersion { get; set; }

		/// <summary>CVSS base severity rating (e.g., "NONE", "LOW", "MEDIUM", "HIGH", "CRITICAL").</summary>
		public EnumCveStatus? CvssBaseSeverity { get; set; }

		/// <summary>CVSS attack vector (e.g., "LOCAL", "NETWORK", etc.).</summary>
		[StringLength(50)]
		public string? CvssAttackVector { get; set; }

		/// <summary>CVSS attack complexity rating (e.g., "LOW", "HIGH", etc.).</summary>
		[StringLength(50)]
		public string? CvssAttackComplexity { get; set; }

		/// <summary>CVSS privileges required rating (e.g., "NONE", "LOW", "HIGH", etc.).</summary>
		[StringLength(50)]
		public string? CvssPrivilegesRequired { get; set; }

		/// <summary>CVSS user interaction rating (e.g., "NONE", "REQUIRED", etc.).</summary>
		[StringLength(50)]
		public string? CvssUserInteraction { get; set; }

		/// <summary>CVSS scope rating (e.g., "UNCHANGED", "CHANGED", etc.).</summary>
		[StringLength(50)]
		public string? CvssScope { get; set; }

		/// <summary>CVSS confidentiality impact rating (e.g., "NONE", "LOW", "HIGH", etc.).</summary>
		[StringLength(50)]
		public string? CvssConfidentialityImpact { get; set; }

		/// <summary>CVSS integrity impact rating (e.g., "NONE", "LOW", "HIGH", etc.).</summary>
		[StringLength(50)]
		public string? CvssIntegrityImpact { get; set; }

		/// <summary>CVSS availability impact rating (e.g., "NONE", "LOW", "HIGH", etc.).</summary>
		[StringLength(50)]
		public string? CvssAvailabilityImpact { get; set; }

		/// <summary>Exploitability subscore for CVSS.</summary>
		public decimal? CvssExploitabilityScore { get; set; }

		/// <summary>Impact subscore for CVSS.</summary>
		public decimal? CvssImpactScore { get; set; }

		#endregion
	}
}
