using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Answer to an agent's registration: its id and status, signed over the id, the status and the
/// challenge the agent sent. Legacy registrations carry the id only.
/// </summary>
public class AgentRegistrationResultDto
{
    public Guid? Id { get; set; }

    public AgentRegistrationStatus RegistrationStatus { get; set; }

    public string? Challenge { get; set; }

    public string? Signature { get; set; }
}
