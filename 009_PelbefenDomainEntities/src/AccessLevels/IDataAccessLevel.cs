/*
 * Requires implementing types to state, through a static member, which access level types they
 * cover.
 */
namespace Pelbefen.Domain.Entities.AccessLevels;

using Pelbefen.Shared;

public interface IDataAccessLevel
{
	static abstract List<DataAccessLevelType> GetAccessLevelTypes();
}
