/*
 * Carries the double threshold for NumericCondition. The copying constructor keeps the base data
 * and reads ThresholdValue from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class NumericConditionParams : ConditionParams
{
	public double ThresholdValue { get; set; }

	public NumericConditionParams( ) { }

	public NumericConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<NumericConditionParams>( c.RightOperandValue );

		ThresholdValue = _params.ThresholdValue;
	}
}
