namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// The Windows session an agent reports: who is logged on and in which domain.
/// </summary>
public class WindowsSessionDto
{
    public string? LoggedUser { get; set; }

    public string? DomainName { get; set; }

    /// <summary>
    /// The signed-in person when the agent already knows it; otherwise it is looked up from
    /// DomainName and LoggedUser.
    /// </summary>
    public Guid? LoggedPersonId { get; set; }

    public string? LastSignInDetails { get; set; }
}
