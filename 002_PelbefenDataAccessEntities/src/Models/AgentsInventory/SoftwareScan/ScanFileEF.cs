namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// <summary>
/// Basic metadata for a file discovered during an agent scan.
/// Captures identification information and version details for files
/// gathered during hardware or software inventory operations.
/// Useful for auditing installed applications and verifying vulnerability remediation.
/// </summary>
public class ScanFileEF : BasicEntity
{
	/// <summary>
	/// Optional. The details of a scan name it through ScanFileDetailEF.ScanFileId (many per
	/// scan); this link is kept by its own key.
	/// </summary>
	public ScanFileDetailEF? ScanFileDetailEF { get; set; }

	/// Optional file hash.
	public String? Hash { get; set; }

	/// <summary>30-character identifier returned by the agent.</summary>
	public String? RemoteFileId { get; set; }

	/// <summary>File path on the endpoint (with drive letter or mount path).</summary>
	public String? FilePath { get; set; }

	/// Foreign key to the normalized unique file record.
	public Guid? UniqueFileEFId { get; set; }

	/// Navigation property to the normalized unique file record.
	public UniqueFileEF UniqueFileEF { get; set; }

	public Guid AgentId { get; set; }

	public DateTime ScanDate { get; set; }
}
