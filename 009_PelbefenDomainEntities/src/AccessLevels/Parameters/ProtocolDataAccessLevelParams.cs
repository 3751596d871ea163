namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to protocols.
/// </summary>
public class ProtocolDataAccessLevelParams : BasicDataAccessLevelParameters
{

    /// <summary>
    /// Allows access to any protocol independent of assignee or assigner person.
    /// </summary>
    public bool AnyProtocol { get; set; } = false;
    /// <summary>
    /// Allows access to protocols assigned to the current user or assigned by the current user.
    /// </summary>
    public bool MyProtocols { get; set; } = false;
    /// <summary>
    /// Allows access to protocols assigned to or by people that the current user can manage.
    /// </summary>
    public bool MySubordinateProtocols { get; set; } = false;
    /// <summary>
    /// Specific person ids allowed by this access level.
    /// </summary>
    public List<Guid> AllowedPersonIds { get; set; } = [];

    /// <summary>
    /// Only the three flags decide emptiness. AllowedPersonIds is not consulted here.
    /// </summary>
    public bool IsEmpty() => !AnyProtocol && !MyProtocols && !MySubordinateProtocols;
}
