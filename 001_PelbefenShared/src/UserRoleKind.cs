namespace Pelbefen.Shared;

/// <summary>
/// The agent kind a role gives: service desk agent, management agent or business approver.
/// </summary>
public enum UserRoleKind
{
    AgentServiceDesk = 0,
    AgentManagement = 1,
    BusinessApprover = 2,
}
