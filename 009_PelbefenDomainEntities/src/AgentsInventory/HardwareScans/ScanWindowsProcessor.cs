using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One Processor element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsProcessor : ScanWindowsElement
{
	public ScanWindowsProcessor()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string PowerManagementCapabilities { get; set; }

	public string AssetTag { get; set; }
	public string Manufacturer { get; set; }
	public string SerialNumber { get; set; }
	public uint NumberOfLogicalProcessors { get; set; }
	public uint L2CacheSize { get; set; }
	public uint L3CacheSize { get; set; }

	public static ScanWindowsProcessor FromDto(ScanWindowsProcessorWmiDto dto)
	{
		return new ScanWindowsProcessor
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			AssetTag = dto.AssetTag,
			Manufacturer = dto.Manufacturer,
			SerialNumber = dto.SerialNumber,
			NumberOfLogicalProcessors = dto.NumberOfLogicalProcessors,
			L2CacheSize = dto.L2CacheSize,
			L3CacheSize = dto.L3CacheSize
		};
	}
}
