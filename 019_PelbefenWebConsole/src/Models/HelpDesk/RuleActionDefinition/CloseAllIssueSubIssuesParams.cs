/*
 * Holds the optional status for the rule action that closes all sub-issues of a ticket. ActionType
 * identifies the action, and FromJson rebuilds the settings from stored JSON, leaving
 * IssueStatusId null when the JSON omits it.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class CloseAllIssueSubIssuesParams : BaseRuleActionParamsVM
{
    [Display(Name = "Status")]
    public Guid? IssueStatusId { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.CloseAllTicketSubIssues;

    public CloseAllIssueSubIssuesParams() { }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<CloseAllIssueSubIssuesParams>(value);
    }
}
