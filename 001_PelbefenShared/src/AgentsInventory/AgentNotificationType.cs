namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Kind of notification an agent shows for the send-notification action.
/// </summary>
public enum AgentNotificationType
{
    Information = 0,
    Warning = 1,
    Error = 2,
}
