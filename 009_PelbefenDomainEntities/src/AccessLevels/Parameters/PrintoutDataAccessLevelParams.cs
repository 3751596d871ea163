namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to printouts.
/// </summary>
public class PrintoutDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to all printouts.
    /// </summary>
    public bool AnyPrintout { get; set; } = false;
    /// <summary>
    /// Specific printout IDs allowed by this access level.
    /// </summary>
    public List<Guid> AllowedPrintouts { get; set; } = [];
}
