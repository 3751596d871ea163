/*
 * Holds the task template ids chosen for the rule action that adds checklist tasks to a ticket.
 * Only the ids go into JSON. TaskTemplates is display data that is excluded from JSON and set to
 * an empty list by the constructor, which also runs during FromJson.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignIssueChecklistItemToIssueParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Task templates")]
    [Required(ErrorMessage = "No task template has been selected!")]
    public List<Guid> TaskTemplateIds { get; set; }

    [JsonIgnore]
    public List<IssueChecklistItemTemplateVM> TaskTemplates { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AssignTasksToTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AssignIssueChecklistItemToIssueParamsVM>(value);
    }

    public AssignIssueChecklistItemToIssueParamsVM()
    {
        TaskTemplates = [];
    }
}
