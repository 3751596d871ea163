/*
 * MSRA invitation data: file contents held as a string, the file name, a password and a result
 * status.
 */
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class MsraInvitationDto
{
    public string FileData { get; set; }
    public string Password { get; set; }
    public string FileName { get; set; }
    public ResultStatus StatusCode { get; set; }
}
