namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// The agent roles a person may hold through the roles of his user identities.
/// </summary>
public enum UserRoleKind
{
    AgentServiceDesk,
    AgentManagement,
    BusinessApprover
}
