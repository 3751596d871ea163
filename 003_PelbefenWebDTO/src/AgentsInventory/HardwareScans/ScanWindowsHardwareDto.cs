/*
 * Gathers the results of one Windows hardware scan: optional links to an agent and a network host,
 * each as both an object and an id, and one list per hardware component kind.
 */
using System;
using System.Collections.Generic;

using Pelbefen.Web.DTO.CMDB.NetworkDiscovery;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

public class ScanWindowsHardwareDto : BaseDto
{
    public Guid Id { get; set; }
    public AgentDto? Agent { get; set; }
    public Guid? AgentId { get; set; }
    public NetworkHostDto? NetworkHost { get; set; }
    public Guid? NetworkHostId { get; set; }
    public DateTime? ScanDate { get; set; }
    
    /// <summary>
    /// Each list starts empty rather than null, so callers can enumerate or add to it without a
    /// null check unless a setter assigns null.
    /// </summary>
    public List<ScanWindowsProcessorDto> Processors { get; set; } = new();
    public List<ScanWindowsOperatingSystemDto> OperatingSystems { get; set; } = new();
    public List<ScanWindowsPhysicalMemoryDto> PhysicalMemory { get; set; } = new();
    public List<ScanWindowsBiosDto> Bios { get; set; } = new();
    public List<ScanWindowsDiskDriveDto> DiskDrives { get; set; } = new();
    public List<ScanWindowsMotherboardDto> Motherboard { get; set; } = new();
    public List<ScanWindowsNetworkAdapterDto> NetworkAdapters { get; set; } = new();
    public List<ScanWindowsVideoControllerDto> VideoControllers { get; set; } = new();
    public List<ScanWindowsMonitorDto> Monitors { get; set; } = new();
}
