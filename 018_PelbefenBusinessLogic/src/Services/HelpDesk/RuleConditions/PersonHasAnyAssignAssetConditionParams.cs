/*
 * Carries the expected boolean. The copying constructor keeps the base data and reads Value from
 * the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class PersonHasAnyAssignAssetConditionParams : ConditionParams
{
	public bool Value { get; set; }

	public PersonHasAnyAssignAssetConditionParams( ) { }

	public PersonHasAnyAssignAssetConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<PersonHasAnyAssignAssetConditionParams>( c.RightOperandValue );

		Value = _params.Value;
	}
}
