using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// <summary>
/// Path-level details shared by many UniqueFileEF rows through their optional UniquePathEFId.
/// UniqueFileEFs starts null, so check it before enumerating when it was not loaded.
/// </summary>
public class UniquePathEF : BasicEntity
{
	/// <summary>
	/// Version of the unique path details.
	/// </summary>
	public EnumUniqueFileDetailsVersion UniqueFileDetailsVersion { get; set; }

	/// <summary>
	/// Captures the company producing software discovered during scanning.
	/// </summary>
	[StringLength(50)]
	public String? Company { get; set; }

	/// <summary>
	/// Short description of the discovered software or file.
	/// </summary>
	[StringLength(50)]
	public String? Description { get; set; }

	/// <summary>
	/// Normalized file name matching batch-scan naming.
	/// </summary>
	[StringLength(50)]
	public String? FileName { get; set; }

	/// Navigation property to all files in this path.
	public ICollection<UniqueFileEF> UniqueFileEFs { get; set; } = null;

	public String? Path { get; set; }
}
