/*
 * Carries the expected boolean and a field name. The copying constructor reads only Value from the
 * JSON in RightOperandValue, so FieldName stays unset there.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class PersonHasAnyOpenedIssueConditionParams : ConditionParams
{
	public bool Value { get; set; }
	public string FieldName { get; set; }

	public PersonHasAnyOpenedIssueConditionParams( ) { }

	public PersonHasAnyOpenedIssueConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<PersonHasAnyOpenedIssueConditionParams>( c.RightOperandValue );

		Value = _params.Value;
	}
}
