using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// Agent-provided mobile application record from an inventory scan.
[Index("ConductedScanEFId", IsUnique = false)]
public class ScanMobileDeviceAppEF : BasicEntity
{
	/// Foreign key referencing the unique mobile application record.
	public Int32? UniqueMobileDeviceAppEFId { get; set; }

	/// Navigation property to the unique mobile application record.
	public UniqueMobileDeviceAppEF? UniqueMobileDeviceAppEF { get; set; }

	/// Id of the agent scan that found the application; the index above serves lookups by it.
	public Guid? ConductedScanEFId { get; set; }
}
