/*
 * Carries a list of person ids and an optional system-author flag for a last status change author
 * condition, both copied from the JSON in RightOperandValue.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueLastStatusChangeAuthorConditionParams : ConditionParams
{
	public List<Guid> PersonIds { get; set; }
	/// <summary>
	/// Nullable, so it stays null when the JSON omits it.
	/// </summary>
	public bool? LastAuthorIsSystem { get; set; }

	public IssueLastStatusChangeAuthorConditionParams() { }

    public IssueLastStatusChangeAuthorConditionParams(ConditionParams c) : base(c)
    {
	    var p=JsonConvert.DeserializeObject<IssueLastStatusChangeAuthorConditionParams>(c.RightOperandValue);
		this.PersonIds = p.PersonIds;
		this.LastAuthorIsSystem = p.LastAuthorIsSystem;
    }
}
