namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing rule definitions for Access Level definitions.
/// </summary>
public class RuleDefinitionDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to any rule definition independent of selected IDs.
    /// </summary>
    public bool AnyRuleDefinitions { get; set; } = false;
    
    /// <summary>
    /// Specific rule definition IDs allowed by this access level. 
    /// </summary>
    public List<Guid> AllowedRuleDefinitions { get; set; } = [];

    /// <summary>
    /// Indicates whether any rule-definition access users are defined.
    /// </summary>
    /// <returns><see langword="true"/> when there are no explicit or wildcard rule-definition access users; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty() => !AllowedRuleDefinitions.Any() && !AnyRuleDefinitions;
}
