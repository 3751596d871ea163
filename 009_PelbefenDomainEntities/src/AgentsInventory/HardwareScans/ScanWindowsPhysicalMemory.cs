/*
 * Holds one memory module from a Windows hardware scan. FromDto builds it from the WMI DTO by
 * copying the common element fields (Name, Description, InstallDate, Caption, Status) and every
 * module field one to one, with no change of unit or type. The object initializer runs the
 * constructor first, so each result gets a new Id.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One PhysicalMemory element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsPhysicalMemory : ScanWindowsElement
{
	public ScanWindowsPhysicalMemory()
	{
		Id = Guid.NewGuid();
	}

	public string BankLabel { get; set; }
	public ulong Capacity { get; set; }
	public uint ConfiguredClockSpeed { get; set; }
	public string DeviceLocator { get; set; }
	public string Manufacturer { get; set; }
	public uint MaxVoltage { get; set; }
	public uint MinVoltage { get; set; }
	public string Model { get; set; }
	public string PartNumber { get; set; }
	public string SerialNumber { get; set; }
	public uint Speed { get; set; }
	public string Tag { get; set; }

	/// <summary>
	/// A null dto throws a NullReferenceException on the first member read.
	/// </summary>
	public static ScanWindowsPhysicalMemory FromDto(ScanWindowsPhysicalMemoryWmiDto dto)
	{
		return new ScanWindowsPhysicalMemory
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			BankLabel = dto.BankLabel,
			Capacity = dto.Capacity,
			ConfiguredClockSpeed = dto.ConfiguredClockSpeed,
			DeviceLocator = dto.DeviceLocator,
			Manufacturer = dto.Manufacturer,
			MaxVoltage = dto.MaxVoltage,
			MinVoltage = dto.MinVoltage,
			Model = dto.Model,
			PartNumber = dto.PartNumber,
			SerialNumber = dto.SerialNumber,
			Speed = dto.Speed,
			Tag = dto.Tag
		};
	}
}
