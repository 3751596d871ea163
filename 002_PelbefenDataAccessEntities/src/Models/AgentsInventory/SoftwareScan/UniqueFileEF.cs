using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// Deduplicated representation of a scanned file.
/// Minimizes storage by normalizing file identity and version details.
[Index(nameof(Hash), IsUnique = false, AllDescending = true)]
[Index(nameof(Sha256), IsUnique = false, AllDescending = true, Name = "IX_UniqueFileEF_Sha256")]
public class UniqueFileEF : BasicEntity
{
	/// Size in bytes of the file/application.
	public Int64? Size { get; set; }

	/// MD5 hash of the file.
	[StringLength(32)]
	[RegularExpression("^[a-fA-F0-9]{32}$")]
	public String? Hash { get; set; }

	/// Uniquely identifies the file, application, or instance of an application.
	public String? Identifier { get; set; }

	/// <summary>SHA-256 hash of the file.</summary>
	[StringLength(64)]
	[RegularExpression("^[a-fA-F0-9]{64}$")]
	public String? Sha256 { get; set; }

	/// Indicates whether the file is an executable.
	public Boolean IsExecutable { get; set; }

	/// Indicates whether the file is a driver.
	public Boolean IsDriver { get; set; }

	/// Software type classification.
	public SoftwareType SoftwareType { get; set; } = SoftwareType.None;

	/// Foreign key of the related file path entry.
	public Guid? UniquePathEFId { get; set; }

	/// Associated directory path entry for the file.
	public UniquePathEF? UniquePathEF { get; set; }

	/// Indicates whether the file is marked as invalid.
	public Boolean IsInvalid { get; set; }

	public String? FileName { get; set; }

	public String? FileExtension { get; set; }
}
