using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.Network;

/// Basic EntityFramework model for the Network Scan. Holds log properties for scans executed
public class NetworkScanLogEF : BasicEntity
{
	/// Id reference for the used <see cref="NetworkScanConfigurationEF"/>.
	public Guid NetworkScanConfigurationEFId { get; set; }

	/// Navigation property for the Network Scan Configuration.
	///
	/// One to many, <see cref="NetworkScanLogEF"/>
	public NetworkScanConfigurationEF NetworkScanConfigurationEF { get; set; }

	#region Computed Columns by EF Core

	/// Start date of the scan. Read only.
	public DateTime ExecutionStart { get; set; }

	/// End date of the scan. Read only.
	public DateTime? ExecutionEnd { get; set; }

	/// <summary>
	/// The elapsed time (in milliseconds) it took to complete discovery.
	/// </summary>
	/// <remarks>
	/// Set after discovery/network scanning completes. Determines how the UI
	/// interprets <see cref="NetworkScanProgress"/>:
	/// - If this is null, UI shows logarithmic progress (based on estimated timing)
	/// - If this has a value, UI shows determinate progress (network scanning is complete, shows progress percentage)
	/// </remarks>
	public Double? DiscoveryElapsedMilliseconds { get; set; }

	/// <summary>
	/// The elapsed time (in milliseconds) it took to complete network scanning.
	/// </summary>
	/// <remarks>
	/// Set after network scanning completes. Determines how the UI interprets <see cref="NetworkScanProgress"/>:
	/// - If this is null, UI shows logarithmic progress (based on estimated timing)
	/// - If this has a value, UI shows determinate progress (network scanning is complete, shows progress percentage)
	/// </remarks>
	public Double? NetworkScanElapsedMilliseconds { get; set; }

	/// Captures the progress of the scan.
	///
	/// Updated during network scanning, allowing UI to show smooth determinate progress.
	[StringLength(5000)]
	public String? NetworkScanProgress { get; set; }

	#endregion
}
