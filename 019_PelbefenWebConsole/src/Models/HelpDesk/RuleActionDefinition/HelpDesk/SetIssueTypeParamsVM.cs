/*
 * Holds the required issue type for the rule action that sets a ticket's type, and rebuilds an
 * instance of this class from JSON through Newtonsoft.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueTypeParamsVM : BaseRuleActionParamsVM
{
    [Display(Name = "Type")]
    [Required(ErrorMessage = "Type is required!")]
    public Guid? IssueTypeId { get; set; }
    public override int ActionType => (int)RuleActionTypeEnum.SetTicketType;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetIssueTypeParamsVM>(value);
}
