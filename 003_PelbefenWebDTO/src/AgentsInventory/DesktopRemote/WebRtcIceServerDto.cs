/*
 * WebRTC ICE server entry: Urls defaults to an empty string, while username and credential are
 * optional.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class WebRtcIceServerDto
{
    public string Urls { get; set; } = string.Empty;
    public string? Username { get; set; }
    public string? Credential { get; set; }
}
