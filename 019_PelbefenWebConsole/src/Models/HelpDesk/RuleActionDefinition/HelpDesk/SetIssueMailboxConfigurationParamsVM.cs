/*
 * Holds the single required setting for the rule action that assigns a mailbox configuration to a
 * ticket, and restores itself from JSON.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetIssueMailboxConfigurationParamsVM : BaseRuleActionParamsVM
{
    /// <summary>
    /// Nullable, so an unselected value is null and fails the Required check.
    /// </summary>
    [Display(Name = "Mailbox configuration")]
    [Required(ErrorMessage = "Mailbox configuration is required!")]
    public Guid? MailboxConfigurationId { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.SetTicketMailboxConfiguration;

    public override BaseRuleActionParamsVM FromJson(string value) => JsonConvert.DeserializeObject<SetIssueMailboxConfigurationParamsVM>(value);
}
