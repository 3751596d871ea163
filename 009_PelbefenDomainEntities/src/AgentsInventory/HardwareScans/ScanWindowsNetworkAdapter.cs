using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One NetworkAdapter element of a Windows hardware scan, as WMI reported it.
/// </summary>
public class ScanWindowsNetworkAdapter : ScanWindowsElement
{
	public ScanWindowsNetworkAdapter()
	{
		Id = Guid.NewGuid();
	}

	// WMI list values joined with commas (AutoMapProfile MapWindowsScans)
	public string NetworkAddresses { get; set; }
	public string PowerManagementCapabilities { get; set; }

	public static ScanWindowsNetworkAdapter FromDto(ScanWindowsNetworkAdapterWmiDto dto)
	{
		return new ScanWindowsNetworkAdapter
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status
		};
	}
}
