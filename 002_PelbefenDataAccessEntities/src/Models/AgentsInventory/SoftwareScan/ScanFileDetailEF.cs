
namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// Extended metadata for a file discovered during an agent scan.
public class ScanFileDetailEF : BasicEntity
{
	public String? Company { get; set; }

	/// <summary>
	/// Criticality starts at None. Company and Description have no length limit here, while the
	/// matching fields on UniquePathEF allow at most 50 characters.
	/// </summary>
	public EnumCriticalityLevel CriticalityLevel { get; set; } = EnumCriticalityLevel.None;
	public String? Description { get; set; }

	/// Foreign key to the parent scan file record.
	public Guid ScanFileId { get; set; }

	/// Version of the extra file details.
	public EnumExtraFileDetailsVersion ExtraFileDetailsVersion { get; set; }

	/// Original file name as recorded by the scan.
	public String? FileName { get; set; }

	/// Navigation property back to the parent scan record.
	public ScanFileEF ScanFile { get; set; }

	/// Navigation property to the normalized unique file record.
	public UniqueFileEF UniqueFile { get; set; }

	public Guid? UniqueFileId { get; set; }

	public Guid? UniquePathId { get; set; }

	public UniquePathEF? UniquePath { get; set; }
}
