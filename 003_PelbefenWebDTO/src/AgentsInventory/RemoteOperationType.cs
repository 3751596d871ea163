namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Remote actions that can be run on an agent's machine.
/// </summary>
public enum RemoteOperationType
{
    WakeOnLan,
    ChatWithUser,
    FileTransfer,
    RemoteCommandLine,
    MSIInstall
}
