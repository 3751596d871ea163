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
