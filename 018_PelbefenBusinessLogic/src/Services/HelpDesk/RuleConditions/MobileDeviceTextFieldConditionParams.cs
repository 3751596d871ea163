/*
 * Carries the searched phrase for device text-field conditions. The copying constructor keeps the
 * base condition data and reads SearchedPhrase from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// Mobile device condition params
/// </summary>
public class MobileDeviceTextFieldConditionParams : ConditionParams
{
	public string SearchedPhrase { get; set; }

	public MobileDeviceTextFieldConditionParams( ) { }

	public MobileDeviceTextFieldConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<MobileDeviceTextFieldConditionParams>( c.RightOperandValue );

		SearchedPhrase = _params.SearchedPhrase;
	}
}
