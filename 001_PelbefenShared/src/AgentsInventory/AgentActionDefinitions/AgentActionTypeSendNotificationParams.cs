/*
 * Notification action parameters: an AgentNotificationType value and the notification text,
 * alongside the shared base fields.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeSendNotificationParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.SendNotification;
    public AgentNotificationType NotificationType { get; set; }
    public string Notification { get; set; }
}
