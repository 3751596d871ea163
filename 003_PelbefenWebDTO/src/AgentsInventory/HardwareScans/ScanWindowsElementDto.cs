/*
 * One element record from a Windows hardware scan, tied to its parent scan through ScanWindowsId.
 */
using System;

using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

public class ScanWindowsElementDto : BaseDto
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// InstallDate is not nullable, so an unset value reads as DateTime.MinValue rather than null.
    /// </summary>
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public Guid ScanWindowsId { get; set; }
}
