/*
 * Holds one disk drive from a Windows hardware scan. FromDto copies the common element fields and
 * the drive fields from the WMI DTO one to one. The object initializer runs the constructor first,
 * so each result gets a new Id.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One DiskDrive element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsDiskDrive : ScanWindowsElement
{
	public ScanWindowsDiskDrive()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string Capabilities { get; set; }
	public string CapabilityDescriptions { get; set; }
	public string PowerManagementCapabilities { get; set; }

	public string DeviceID { get; set; }
	public string FirmwareRevision { get; set; }
	public string InterfaceType { get; set; }
	public string Manufacturer { get; set; }
	public string Model { get; set; }
	public uint Partitions { get; set; }
	public string SerialNumber { get; set; }
	public ulong Size { get; set; }

	/// <summary>
	/// The three comma-joined list properties are not copied here and stay null in the result; a
	/// null dto throws on the first member read.
	/// </summary>
	public static ScanWindowsDiskDrive FromDto(ScanWindowsDiskDriveWmiDto dto)
	{
		return new ScanWindowsDiskDrive
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			DeviceID = dto.DeviceID,
			FirmwareRevision = dto.FirmwareRevision,
			InterfaceType = dto.InterfaceType,
			Manufacturer = dto.Manufacturer,
			Model = dto.Model,
			Partitions = dto.Partitions,
			SerialNumber = dto.SerialNumber,
			Size = dto.Size
		};
	}
}
