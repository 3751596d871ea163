namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// Software inventory result collected from an agent or remote scan.
/// Stores executable file metadata and extended installation details.
public class ScanSoftwareEF : BasicEntity
{
	/// Foreign key pointing to extended file metadata.
	public Guid? ScanFileDetailEFId { get; set; }

	/// Extended file information associated with this scan result.
	public ScanFileDetailEF ScanFileDetailEF { get; set; }

	/// Foreign key referencing the normalized file record.
	public Guid? UniqueFileEFId { get; set; }

	/// Unique file or application identifier.
	public UniqueFileEF UniqueFileEF { get; set; }

	public Guid AgentId { get; set; }

	public AgentEF Agent { get; set; }

	public DateTime? ScanDate { get; set; }

	public Guid? ScanFileId { get; set; }

	public ScanFileEF? ScanFile { get; set; }

	public ICollection<ScanArpEF> ScanARP { get; set; } = new List<ScanArpEF>();
}
