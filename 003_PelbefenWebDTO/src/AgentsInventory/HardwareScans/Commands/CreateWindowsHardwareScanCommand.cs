/*
 * Create command carrying one Windows hardware scan: two agent identifiers plus one list for each
 * WMI-derived category, such as processors, memory, disks, network adapters, monitors and user
 * accounts. None of the lists has a default, so any list left unset stays null. A subclass adds a
 * TenantId Guid alongside the same scan data.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;

public class CreateWindowsHardwareScanCommand : CreateCommand
{
    /// <summary>
    /// AgentId is an int and PelbefenAgentId a nullable Guid; they are separate fields.
    /// </summary>
    public int AgentId { get; set; }
    public Guid? PelbefenAgentId { get; set; }
    public List<ScanWindowsProcessorWmiDto> Processors { get; set; }

    /// <summary>
    /// OperatingSystem and Motherboard are lists as well, so one scan can hold several entries of
    /// each.
    /// </summary>
    public List<ScanWindowsOperatingSystemWmiDto> OperatingSystem { get; set; }

    public List<ScanWindowsPhysicalMemoryWmiDto> PhysicalMemory { get; set; }

    public List<ScanWindowsBiosWmiDto> Bios { get; set; }

    public List<ScanWindowsDiskDriveWmiDto> DiskDrives { get; set; }

    public List<ScanWindowsMotherboardWmiDto> Motherboard { get; set; }

    public List<ScanWindowsNetworkAdapterWmiDto> NetworkAdapters { get; set; }

    public List<ScanWindowsVideoControllerWmiDto> VideoControllers { get; set; }

    public List<ScanWindowsMonitorWmiDto> Monitors { get; set; }

    public List<ScanWindowsUserAccountWmiDto> UserAccounts { get; set; }
}

public class CreateWindowsHardwareScanCommandWithTenantId : CreateWindowsHardwareScanCommand
{
    public Guid TenantId { get; set; }
}
