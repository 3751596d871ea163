/*
 * Carries the tag ids for the rule action that adds tags to a ticket. ActionType ties it to that
 * action kind, and FromJson turns stored JSON back into this type; Tags stays null when the JSON
 * omits it.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AddTagsToIssueParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Tags")]
    public List<Guid> Tags { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AddTagsToTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AddTagsToIssueParamsVM>(value);
    }
}
