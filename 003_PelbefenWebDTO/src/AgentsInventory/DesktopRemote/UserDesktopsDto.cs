/*
 * A user's name, session id and desktops; Desktops has no default, so it can be null.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class UserDesktopsDto
{
    public string Username { get; set; }
    public string SessionId { get; set; }
    public List<UserDesktopDto> Desktops { get; set; }
}
