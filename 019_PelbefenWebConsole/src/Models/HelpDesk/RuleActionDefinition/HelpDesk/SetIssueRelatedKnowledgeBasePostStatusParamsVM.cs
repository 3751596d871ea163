/*
 * Holds the settings for a rule action that sets the status of knowledge base posts related to an
 * issue: the status to apply and an integer scope value, both required.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueRelatedKnowledgeBasePostStatusParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus;

    [Display(Name = "Knowledge base post status")]
    [Required(ErrorMessage = "Knowledge base post status is required!")]
    public Guid? KnowledgeBasePostStatusId { get; set; }
    /// <summary>
    /// The scope is an int?, so a missing value stays null and fails validation rather than
    /// defaulting to zero.
    /// </summary>
    [Display(Name = "Knowledge base posts scope")]
    [Required(ErrorMessage = "Knowledge base post scope is required!")]
    public int? KnowledgeBasePostsScope { get; set; }

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusParamsVM>(value);
}
