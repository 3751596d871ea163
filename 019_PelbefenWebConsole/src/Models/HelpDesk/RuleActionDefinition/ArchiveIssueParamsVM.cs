/*
 * Holds the single flag of the archive-issue rule action, which says whether attachments are
 * removed too. FromJson restores it from JSON, and a missing flag stays false.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class ArchiveIssueParamsVM : BaseRuleActionParamsVM
{
    public bool RemoveAllIssueAttachemnts { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.ArchiveIssue; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<ArchiveIssueParamsVM>(value);
    }
}
