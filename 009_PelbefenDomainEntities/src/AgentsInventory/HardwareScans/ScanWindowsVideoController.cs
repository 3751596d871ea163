/*
 * Holds one video controller from a Windows hardware scan. FromDto builds it from the WMI DTO by
 * copying the common element fields and the adapter and display mode fields one to one. The object
 * initializer runs the constructor first, so each result gets a new Id.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One VideoController element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsVideoController : ScanWindowsElement
{
	public ScanWindowsVideoController()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string AcceleratorCapabilities { get; set; }
	public string CapabilityDescriptions { get; set; }
	public string PowerManagementCapabilities { get; set; }

	public string AdapterCompatibility { get; set; }
	public string AdapterDACType { get; set; }
	public uint AdapterRAM { get; set; }
	public uint CurrentBitsPerPixel { get; set; }
	public uint CurrentHorizontalResolution { get; set; }
	public ulong CurrentNumberOfColors { get; set; }
	public uint CurrentRefreshRate { get; set; }
	public uint CurrentVerticalResolution { get; set; }
	public string DriverVersion { get; set; }
	public string VideoModeDescription { get; set; }
	public string VideoProcessor { get; set; }

	/// <summary>
	/// AcceleratorCapabilities, CapabilityDescriptions and PowerManagementCapabilities are not set
	/// here and stay null. AdapterRAM stays a uint, so it cannot exceed 4294967295, while
	/// CurrentNumberOfColors keeps the wider ulong. A null dto throws on the first member read.
	/// </summary>
	public static ScanWindowsVideoController FromDto(ScanWindowsVideoControllerWmiDto dto)
	{
		return new ScanWindowsVideoController
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			AdapterCompatibility = dto.AdapterCompatibility,
			AdapterDACType = dto.AdapterDACType,
			AdapterRAM = dto.AdapterRAM,
			CurrentBitsPerPixel = dto.CurrentBitsPerPixel,
			CurrentHorizontalResolution = dto.CurrentHorizontalResolution,
			CurrentNumberOfColors = dto.CurrentNumberOfColors,
			CurrentRefreshRate = dto.CurrentRefreshRate,
			CurrentVerticalResolution = dto.CurrentVerticalResolution,
			DriverVersion = dto.DriverVersion,
			VideoModeDescription = dto.VideoModeDescription,
			VideoProcessor = dto.VideoProcessor
		};
	}
}
