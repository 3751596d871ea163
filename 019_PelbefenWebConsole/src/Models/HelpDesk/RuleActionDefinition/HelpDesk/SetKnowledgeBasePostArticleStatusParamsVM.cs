/*
 * Holds the one setting, a status id, for the rule action that changes a knowledge base article's
 * status. ActionType ties the settings to that action, and FromJson rebuilds them from stored
 * JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetKnowledgeBasePostArticleStatusParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus;

    [Required(ErrorMessage = "Status is required!")]
    [Display(Name = "Status")]
    public Guid StatusId { get; set; }

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetKnowledgeBasePostArticleStatusParamsVM>(value);
}
