/*
 * Compares whether any asset lists the person as its user, as the asset repository reports, with
 * the configured Value. CheckCondition blocks on the async check.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


/// <summary>
/// Has any assign asset condition
/// </summary>
public class PersonHasAnyAssignAssetCondition :
	PersonCondition,
	ISubjectCondition
{
	private readonly DAOContext context;

	public bool Value { get; private set; }

	public PersonHasAnyAssignAssetCondition(
		Person person,
		PersonHasAnyAssignAssetConditionParams _params,
		DAOContext context ) :
		base( person, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;

		Value = _params.Value;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var hasAssets = await context.AssetRepository.AnyWithPersonAsUsedBy( person.Id );

		// Value is the expected answer. Value false with no assets gives true, and Value true with
		// no assets gives false.
		return Value == hasAssets;
	}
}
