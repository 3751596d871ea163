/*
 * Holds a user's rule definition parameters and maps to one access level type, letting the
 * parameter object judge its own emptiness.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class RuleDefinitionDataAccessLevel : DataAccessLevel
{
	public RuleDefinitionDataAccessLevel(Guid userId) : base(userId) { }
	public RuleDefinitionDataAccessLevelParams RuleDefinitionDataAccess { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.RuleDefinitionDataAccessLevel];
	}

	/// <summary>
	/// Null parameters count as empty through the fallback to true; otherwise the parameters'
	/// IsEmpty result is returned.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.RuleDefinitionDataAccess?.IsEmpty() ?? true;
	}
}
