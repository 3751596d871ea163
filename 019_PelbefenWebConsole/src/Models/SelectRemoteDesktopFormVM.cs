using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.Console.Models;

/// <summary>
/// Remote desktop connection form: Reverse is "true" when the agent reported desktop sessions (a
/// reverse VNC connection to the chosen session), "false" for a direct connection and "mobile" for
/// a mobile agent.
/// </summary>
public class SelectRemoteDesktopFormVM : ModalContentVM
{
    public Guid AgentId { get; set; }

    public string Reverse { get; set; }

    public string SessionId { get; set; }

    public string LastIP { get; set; }

    public RemoteDesktopInfoDto DesktopInfo { get; set; }
}
