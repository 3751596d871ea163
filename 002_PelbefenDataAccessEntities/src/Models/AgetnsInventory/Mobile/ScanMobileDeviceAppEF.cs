using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// Agent-provided mobile application record from an inventory scan.
[Index("ConductedScanEFId", IsUnique = false)]
public class ScanMobileDeviceAppEF : BasicEntity
{
	/// Foreign key referencing the unique mobile application record.
	public Guid UniqueMobileDeviceAppId { get; set; }

	/// Navigation property to the unique mobile application record.
	public UniqueMobileDeviceAppEF? UniqueMobileDeviceApp { get; set; }

	/// Id of the agent scan that found the application; the index above serves lookups by it.
	public Guid? ConductedScanEFId { get; set; }

	public Guid? ScanSoftwareId { get; set; }

	public ScanSoftwareEF? ScanSoftware { get; set; }

	public String? Version { get; set; }

	public Boolean IsEnabled { get; set; }
}
