/*
 * Holds a user's protocol parameters and maps to one access level type; unlike the null-only
 * checks, emptiness is delegated to the parameters.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class ProtocolDataAccessLevel : DataAccessLevel
{
	public ProtocolDataAccessLevel(Guid userId) : base(userId) { }
	public ProtocolDataAccessLevelParams ProtocolAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.ProtocolDataAccessLevel];
	}

	/// <summary>
	/// A null parameter set yields true through the fallback; otherwise the parameter object's own
	/// IsEmpty decides.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.ProtocolAccessLevel?.IsEmpty() ?? true;
	}
}
