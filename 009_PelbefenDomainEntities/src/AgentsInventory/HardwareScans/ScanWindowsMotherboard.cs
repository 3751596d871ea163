using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One Motherboard element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsMotherboard : ScanWindowsElement
{
	public ScanWindowsMotherboard()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string ConfigOptions { get; set; }

	public string Manufacturer { get; set; }
	public string Product { get; set; }
	public string SerialNumber { get; set; }

	public static ScanWindowsMotherboard FromDto(ScanWindowsMotherboardWmiDto dto)
	{
		return new ScanWindowsMotherboard
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			Manufacturer = dto.Manufacturer,
			Product = dto.Product,
			SerialNumber = dto.SerialNumber
		};
	}
}
