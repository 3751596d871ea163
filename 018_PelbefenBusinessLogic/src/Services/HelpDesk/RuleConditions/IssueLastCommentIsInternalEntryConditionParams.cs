/*
 * Holds the expected boolean for the internal-entry condition, read from the Value property of the
 * JSON in RightOperandValue when it is built from generic ConditionParams.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueLastCommentIsInternalEntryConditionParams : ConditionParams
{
    public IssueLastCommentIsInternalEntryConditionParams() { }

    public IssueLastCommentIsInternalEntryConditionParams(ConditionParams c) : base(c)
    {
        this.Value = JsonConvert.DeserializeObject<IssueCreateTypeConditionParams>(c.RightOperandValue).Value;
    }

    public bool Value { get; set; }
}
