/*
 * CanAuthenticate is true only for the Unauthenticated and Authenticated statuses and false for
 * every other status.
 */
namespace Pelbefen.Shared.AgentsInventory;

public static class AgentRegistrationStatusExtensions {
    public static bool CanAuthenticate(this AgentRegistrationStatus status)
        => status == AgentRegistrationStatus.Unauthenticated || status == AgentRegistrationStatus.Authenticated;
}
