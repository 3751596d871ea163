/*
 * Carries the integer threshold for SLARemainingTimeCondition. The copying constructor keeps the
 * base data and reads ThresholdValue from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class SLARemainingTimeConditionParams : ConditionParams
{
	public int ThresholdValue { get; set; }

	public SLARemainingTimeConditionParams( ) { }

	public SLARemainingTimeConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<SLARemainingTimeConditionParams>( c.RightOperandValue );

		ThresholdValue = _params.ThresholdValue;
	}
}
