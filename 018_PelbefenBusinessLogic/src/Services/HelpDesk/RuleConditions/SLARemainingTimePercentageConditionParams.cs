/*
 * Carries an integer threshold for a remaining-time percentage condition. The copying constructor
 * keeps the base data and reads ThresholdValue from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class SLARemainingTimePercentageConditionParams : ConditionParams
{
	public int ThresholdValue { get; set; }

	public SLARemainingTimePercentageConditionParams( ) { }

	public SLARemainingTimePercentageConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<SLARemainingTimePercentageConditionParams>( c.RightOperandValue );

		ThresholdValue = _params.ThresholdValue;
	}
}
