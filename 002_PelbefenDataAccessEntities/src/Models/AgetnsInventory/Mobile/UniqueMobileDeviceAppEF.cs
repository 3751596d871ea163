using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// Unique identifier components for mobile application inventory deduplication.
public class UniqueMobileDeviceAppEF : BasicEntity
{
	/// The name of the mobile application.
	public String Name { get; set; }

	/// The version of the mobile application.
	[StringLength(50)]
	public String? AppVersion { get; set; }

	public String? PackageName { get; set; }

	public Boolean IsSystem { get; set; }

	public Guid? IconId { get; set; }
}
