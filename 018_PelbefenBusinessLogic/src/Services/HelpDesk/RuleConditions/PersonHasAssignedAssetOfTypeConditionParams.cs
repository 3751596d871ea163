/*
 * Carries a boolean and a list of asset type ids. The copying constructor keeps the base data and
 * reads both from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class PersonHasAssignedAssetOfTypeConditionParams
	: ConditionParams
{
	public bool Value { get; set; }
	public List<Guid> AssetTypeIds { get; set; }

	public PersonHasAssignedAssetOfTypeConditionParams( ) { }

	public PersonHasAssignedAssetOfTypeConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<PersonHasAssignedAssetOfTypeConditionParams>( c.RightOperandValue );

		Value = _params.Value;
		AssetTypeIds = _params.AssetTypeIds;
	}
}
