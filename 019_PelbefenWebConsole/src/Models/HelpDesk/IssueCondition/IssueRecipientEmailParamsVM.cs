/*
 * Works like the CC class but for the main recipient list. The RecipientEmails string comes from
 * the rule DTO's RightOperandValue JSON and goes unchanged into the create and update rule
 * commands.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssueRecipientEmailParamsVM : BaseConditionParamsVM
{
    #region Properties

    public override int ConditionType => 50;

    [Display(Name = "Email addresses")]
    [Required(ErrorMessage = "Email addresses are required!")]
    public string? RecipientEmails { get; set; }

    #endregion

    #region Constructors

    public IssueRecipientEmailParamsVM()
    {
    }

    public IssueRecipientEmailParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // Nothing here splits or checks the addresses. An object without RecipientEmails leaves
        // null, and a JSON null throws NullReferenceException despite the !.
        this.RecipientEmails = JsonConvert.DeserializeObject<IssueRecipientEmailParamsVM>(condition.RightOperandValue)!.RecipientEmails;
    }

    #endregion

    #region Methods

    public CreateIssueRecipientEmailRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssueRecipientEmailRuleConditionCommand { RuleId = this.RuleId!.Value, RecipientEmails = this.RecipientEmails };
        return command;
    }

    public UpdateIssueRecipientEmailConditionCommand GetUpdateRuleConditionCommand()
    {
        // Only the addresses are set. RuleId is not read, so it may still be null here.
        var command = new UpdateIssueRecipientEmailConditionCommand() { RecipientEmails = this.RecipientEmails };
        return command;
    }

    #endregion
}
