/*
 * An empty class with no members, so a remote wipe task result carries no data.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.Mobile;

public class MobileDeviceRemotelyWipeTaskResultDto
{
}
