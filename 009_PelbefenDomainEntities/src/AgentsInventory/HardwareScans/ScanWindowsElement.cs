/*
 * Abstract base entity holding shared name, description, install date, caption and status fields,
 * plus a link to its parent ScanHardware by both object and Guid.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

public abstract class ScanWindowsElement : BaseModel
{
	public ScanHardware ScanWindows { get; set; }
	public Guid ScanWindowsId { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public DateTime InstallDate { get; set; }
	public string Caption { get; set; }
	public string Status { get; set; }
}
