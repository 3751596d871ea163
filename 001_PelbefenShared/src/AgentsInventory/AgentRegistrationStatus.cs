namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Registration state of an agent. 0-5 are the values the agent grid shows (pending approval,
/// approved, active, rejected, suspended, revoked).
/// </summary>
public enum AgentRegistrationStatus
{
    PendingApproval = 0,
    Approved = 1,
    Active = 2,
    Rejected = 3,
    Suspended = 4,
    Revoked = 5,
    NotStarted = 6,
    Completed = 9,

    // Names some callers use for the same states (an agent may sign in while pending approval,
    // which approves it, or once approved: CreateAgentSession, AgentHub).
    Pending = PendingApproval,
    Unauthenticated = PendingApproval,
    Registered = Approved,
    Authenticated = Approved,
}
