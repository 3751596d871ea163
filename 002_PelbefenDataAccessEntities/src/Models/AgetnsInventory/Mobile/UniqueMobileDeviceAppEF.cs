using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// Unique identifier components for mobile application inventory deduplication.
public class UniqueMobileDeviceAppEF : BasicEntity
{
	/// The name of the mobile application.
	public String AppName { get; set; }

	/// The version of the mobile application.
	[StringLength(50)]
	public String AppVersion { get; set; }
}
