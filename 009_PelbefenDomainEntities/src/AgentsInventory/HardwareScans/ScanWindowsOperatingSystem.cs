using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One OperatingSystem element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsOperatingSystem : ScanWindowsElement
{
	public ScanWindowsOperatingSystem()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string MUILanguages { get; set; }
	public string Version { get; set; }
	public string BuildNumber { get; set; }

	public static ScanWindowsOperatingSystem FromDto(ScanWindowsOperatingSystemWmiDto dto)
	{
		return new ScanWindowsOperatingSystem
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status
		};
	}
}
