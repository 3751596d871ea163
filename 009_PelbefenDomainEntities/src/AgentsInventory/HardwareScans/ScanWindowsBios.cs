using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One Bios element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsBios : ScanWindowsElement
{
	public ScanWindowsBios()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string BiosCharacteristics { get; set; }
	public string BIOSVersion { get; set; }
	public string ListOfLanguages { get; set; }

	public string Manufacturer { get; set; }
	public string SMBIOSBIOSVersion { get; set; }

	public static ScanWindowsBios FromDto(ScanWindowsBiosWmiDto dto)
	{
		return new ScanWindowsBios
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			Manufacturer = dto.Manufacturer,
			SMBIOSBIOSVersion = dto.SMBIOSBIOSVersion
		};
	}
}
