/*
 * Holds the optional status for the close-ticket rule action. FromJson rebuilds it from stored
 * JSON, and a missing IssueStatusId stays null.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class CloseIssueParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Status")]
    public Guid? IssueStatusId { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.CloseTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<CloseIssueParamsVM>(value);
    }
}
