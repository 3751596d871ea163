/*
 * Holds a user's service category parameters and maps the class to the service catalog access
 * level type, the only type it returns.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class ServiceCategoryDataAccessLevel : DataAccessLevel
{
	public ServiceCategoryDataAccessLevel(Guid userId) : base(userId) { }
	public ServiceCategoryDataAccessLevelParams ServiceCategoryAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.ServiceCatalogDataAccessLevel];
	}

	/// <summary>
	/// Empty only when the parameter object is absent.
	/// </summary>
	public override bool IsEmpty()
	{
		return ServiceCategoryAccessLevel is null;
	}
}
