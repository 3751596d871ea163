/*
 * Holds the same element fields as ScanWindowsElementDto but has no scan link; being abstract, it
 * is only created through derived classes.
 */
using System;

using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

public abstract class ScanWindowsElementWmiDto : BaseDto
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
}
