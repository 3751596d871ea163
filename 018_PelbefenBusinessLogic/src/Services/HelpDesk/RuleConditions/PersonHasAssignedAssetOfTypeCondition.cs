/*
 * Checks the types of the assets a person uses against a list of asset type ids. Matching uses the
 * ANY OF or ALL OF operator, compared through ConditionOperators.EqualsOperator. CheckCondition
 * blocks on the async check.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


public class PersonHasAssignedAssetOfTypeCondition :
	PersonCondition,
	ISubjectCondition
{
	private readonly DAOContext context;
	private bool _value;
	private List<Guid> _assetTypeIds;

	public PersonHasAssignedAssetOfTypeCondition(
		Person person,
		PersonHasAssignedAssetOfTypeConditionParams _params,
		DAOContext context ) :
		base( person, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;
		this._value = _params.Value;
		this._assetTypeIds = _params.AssetTypeIds;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var personAssets = await context.AssetRepository.GetAssetsUsedByAsync( person.Id );

		// ANY OF is true when at least one asset has a listed type. Example: assets of type {A}
		// against list {A, B} give true.
		if( ConditionOperators.EqualsOperator( "ANY OF", _operator ) )
		{
			return personAssets.Any( x => _assetTypeIds.Contains( x.AssetTypeId ) );
		}

		// ALL OF needs every listed type among the assets, so {A} against {A, B} gives false. An
		// empty list gives true. Other operators give false.
		return ConditionOperators.EqualsOperator( "ALL OF", _operator )
			? _assetTypeIds.All( assetTypeId => personAssets.Any( x => x.AssetTypeId == assetTypeId ) )
			: false;

	}
}
