namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;

/// <summary>
/// A network definition chosen for scanning, by its Id.
/// </summary>
public class NetworkToScanDto
{
    public Guid Id { get; set; }
}
