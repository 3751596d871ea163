/*
 * Holds the category ids a rule condition checks against. The converting constructor copies the
 * base fields, then reads IssueCategoryIds from RightOperandValue, which is deserialized as this
 * type's JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueCategoryConditionParams : ConditionParams
{
	public List<Guid> IssueCategoryIds { get; set; } = null!;

	public IssueCategoryConditionParams()
	{
	}

	public IssueCategoryConditionParams(ConditionParams c) : base(c)
	{
		IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParams>(c.RightOperandValue)!.IssueCategoryIds;
	}

}
