/*
 * Carries the comment type ids for the last-comment-type condition, deserializing
 * RightOperandValue as a JSON object of this same class and keeping only its IssueCommentTypeIds.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueLastCommentTypeConditionParams : ConditionParams
{
	public List<Guid> IssueCommentTypeIds { get; set; }

    public IssueLastCommentTypeConditionParams() { }

    public IssueLastCommentTypeConditionParams(ConditionParams c) : base(c)
    {
	    this.IssueCommentTypeIds = JsonConvert.DeserializeObject<IssueLastCommentTypeConditionParams>(c.RightOperandValue).IssueCommentTypeIds;
    }
}
